/*
 * Popup data holding only a type; without an argument the type is PopUpType.None.
 */
using UnityEngine;

public class VersionPopUp : BasePopUp
{
    public VersionPopUp()
    {
        PopUpType = PopUpType.None;
    }

    public VersionPopUp(PopUpType type)
    {
        PopUpType = type;
    }
}
