/************************************************
 *           FreeDrawingPopUp
 * 
 * Class to host our FreeDrawingPopUp information
 * 
 * 
 ***********************************************/
using UnityEngine;

/// <summary>
/// Holds only the popup type; the parameterless constructor sets PopUpType.None.
/// </summary>
public class FreeDrawingPopUp : BasePopUp
{
    public FreeDrawingPopUp()
    {
        this.PopUpType = PopUpType.None;
    }

    public FreeDrawingPopUp(PopUpType type)
    {
        this.PopUpType = type;
    }
}
