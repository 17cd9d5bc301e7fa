/*
 * Pop-up data type that records only its PopUpType, which is None unless one is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaintenancePopUp : BasePopUp 
{
    // Constructor
    public MaintenancePopUp()
    {
        PopUpType = PopUpType.None;
    }

    // Constructor
    public MaintenancePopUp(PopUpType type)
    {
        PopUpType = type; 
    }
}
