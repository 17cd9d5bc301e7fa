/*
 * Popup data holding only a type; without an argument the type is PopUpType.None.
 */
using UnityEngine;

public class WelcomePopUp : BasePopUp
{
    public WelcomePopUp()
    {
        PopUpType = PopUpType.None;
    }

    public WelcomePopUp(PopUpType type)
    {
        PopUpType = type;
    }
}
