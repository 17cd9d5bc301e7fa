/*
 * Shows the update-available popup. SetUpUI fills the body with the running Application.version
 * and the version held in PlayfabDataStore.applicationVersion. The okay button opens the Google
 * Play store page. The remaining overrides only call the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionPopUpUIController : BasePopUpUIController
{
    [SerializeField] private Text popUpHeaderText;
    [SerializeField] private Text popUpBodyText;

    private VersionPopUp popUpScript;

    public override void OpenPopUp()
    {
        base.OpenPopUp();
    }

    public VersionPopUp PopUpScript
    {
        get { return popUpScript; }
        set { popUpScript = value; }
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void OnAppPauseEventHandler()
    {
        base.OnAppPauseEventHandler();
    }

    public override void ClosePopUp()
    {
        base.ClosePopUp();
    }

    public override void SetUpUI()
    {
        popUpHeaderText.text = "UPDATE AVAILABLE";

        // The double newlines leave blank lines between the sentences of the message.
        popUpBodyText.text = "A new version is out!\n\n You are on PlayBucks v" + Application.version + "\n\nPlease visit the store to update to PlayBucks v" + PlayfabDataStore.applicationVersion;
    }

    public override void OkayButtonPress()
    {
        // This override does not call base.OkayButtonPress, so pressing okay only opens the store
        // page.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.playbucks");
    }
}
