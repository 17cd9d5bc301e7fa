/*
 * Pop-up view with nothing to fill in, whose okay button quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaintenancePopUpUIController : BasePopUpUIController
{
    private MaintenancePopUp popUpScript;
    public MaintenancePopUp PopUpScript{
        get{
            return popUpScript;
        }
        set{
            popUpScript = value;
        }
    }

    public override void SetUpUI()
    {
    }

    public override void OkayButtonPress()
    {
        Debug.Log("QUIT MAINTENANCE POP UP");
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }
}
