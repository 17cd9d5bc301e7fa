/************************************************
 *         FreeDrawingPopUpUIController
 * 
 * Handles the UI for our Free Drawing PopUp
 * 
 * 
 ***********************************************/

using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class FreeDrawingPopUpUIController : BasePopUpUIController
{
    #region UI REFERENCES
    [SerializeField] Text prizeText;
    #endregion

    #region UI OBJ REFS
    FreeDrawingPopUp popUpScript;

    /// <summary>
    /// Both parsed forms of the drawing data are rebuilt on every SetUpUI call and are read only
    /// inside it.
    /// </summary>
    JSONNode freeDrawingData;
    JSONObject freeDrawingJsonObject;
    #endregion

    #region PROPERTIES
    public FreeDrawingPopUp PopUpScript
    {
        get
        {
            return popUpScript;
        }

        set
        {
            popUpScript = value;
        }
    }
    #endregion


    #region UI METHODS
    /// <summary>
    /// These overrides only forward to the base, so the subscription, open and close behaviour is
    /// the base class's.
    /// </summary>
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
        // The cloud call comes after base.ClosePopUp, so it starts after the next queued popup has
        // already been requested.
        PlayfabApiCalls.instance.PlayFabSetFreeDrawingWinFalseCloudScript();
    }

    public override void OkayButtonPress()
    {
        base.OkayButtonPress();
    }

    public override void OpenPopUp()
    {
        base.OpenPopUp();
    }
    #endregion

    public override void SetUpUI()
    {
        // Reads PlayfabDataStore.freeDrawingJson fresh on each setup, so the prize always matches
        // the stored JSON at the time the popup is prepared.
        freeDrawingData = JSON.Parse(PlayfabDataStore.freeDrawingJson);
        freeDrawingJsonObject = freeDrawingData.AsObject;
        int amount = freeDrawingJsonObject["freedrawingwinneramount"].AsInt;
        // "n0" gives grouped digits with no decimals, so 25000 shows as "25,000" under an en-US
        // culture.
        prizeText.text = "Prize: " + amount.ToString("n0");
    }
}
