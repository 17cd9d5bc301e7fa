/************************************************
 *             BasePopUp
 * 
 * This is the class for all PopUps to extend
 * from.
 * 
 * 
 * 
 ***********************************************/
using UnityEngine;

/// <summary>
/// Plain data, not a MonoBehaviour; subclasses add the values their UI controllers display.
/// </summary>
public abstract class BasePopUp
{
    private PopUpType popUpType;

    public PopUpType PopUpType
    {
        get
        {
            return popUpType;
        }

        set
        {
            popUpType = value;
        }
    }
}
