/************************************************
 *             LinkGameHubPopUp
 * 
 * Class to host our LinkGameHubPopUp information
 * 
 * 
 * 
 ***********************************************/

using UnityEngine;

/// <summary>
/// Holds only the popup type, which is None when built without arguments.
/// </summary>
public class LinkGameHubPopUp : BasePopUp
{
    public LinkGameHubPopUp()
    {
        this.PopUpType = PopUpType.None;
    }

    public LinkGameHubPopUp(PopUpType type)
    {
        this.PopUpType = type;
    }
}
