/************************************************
 *          LinkGameHubPopUpUIController
 * 
 * Handles the UI for our Link Game Hub PopUp
 * 
 * 
 * 
 ***********************************************/

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This view overrides neither OkayButtonPress nor ClosePopUp, so the base trigger and queue
/// behaviour applies.
/// </summary>
public class LinkGameHubPopUpUIController : BasePopUpUIController
{
    #region UI REFERENCES
    [Header("UI References")]
    [SerializeField] GameObject googlePlayLogo, gameCenterLogo;
    #endregion

    #region UI OBJ REFS
    /// <summary>
    /// This class keeps the popup data but never reads it.
    /// </summary>
    LinkGameHubPopUp popUpScript;
    #endregion

    #region PROPERTIES
    public LinkGameHubPopUp PopUpScript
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
    public override void SetUpUI()
    {
        // The Google Play logo is always shown and the Game Center logo always hidden, whatever
        // the platform.
        googlePlayLogo.SetActive(true);
        gameCenterLogo.SetActive(false);
    }
    #endregion
}
