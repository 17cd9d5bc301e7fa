/************************************************
 *      PlayBucksGainedPopUpUIController
 * 
 * Handles the UI for our PlayBucks Gained PopUp
 * 
 * 
 * 
 ***********************************************/

using UnityEngine;
using UnityEngine.UI;

public class PlayBucksGainedPopUpUIController : BasePopUpUIController
{
    #region UI REFERENCES
    [Header("UI References")]
    [SerializeField] Text popUpHeaderText, popUpBodyText, popUpFooterText;
    /// <summary>
    /// Confetti is turned on for every case except referral progress.
    /// </summary>
    [SerializeField] GameObject confettiParticleSystem;
    #endregion

    #region UI OBJ REFS
    PlayBucksGainedPopUp popUpScript;
    #endregion

    #region PROPERTIES
    public PlayBucksGainedPopUp PopUpScript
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
        // The popup type chooses the texts; any other type leaves the texts and the confetti state
        // as they were.
        switch(PopUpScript.PopUpType)
        {
            case PopUpType.PBGain:
                confettiParticleSystem.SetActive(true);
                popUpHeaderText.text = "PlayBucks Earned!";
                // The PBGain and IAPCashBack amounts are shown unformatted, while referral
                // completion uses "n0".
                popUpBodyText.text = "You earned " + popUpScript.PBGained + " PlayBucks since your last session";               
                popUpFooterText.text = "You are " + PopUpScript.PBLeft + " PlayBucks from the next level";
                break;
            case PopUpType.IAPCashBack:
                confettiParticleSystem.SetActive(true);
                popUpHeaderText.text = "PlayBucks Rewarded!";
                popUpBodyText.text = "You have been rewarded PlayBucks since your last session";
                popUpFooterText.text = "Your reward amount of " + popUpScript.PBGained + " has been awarded!";
                break;
            case PopUpType.ReferralRequirementLeft:
                confettiParticleSystem.SetActive(false);
                popUpHeaderText.text = "Referral Progress";
                popUpBodyText.text = "You have earned " + popUpScript.PBGained + " PlayBucks towards your referral reward";
                // The remaining amount is PBLeft minus PBGained, so PBLeft 500 and PBGained 120
                // give "380 PlayBucks away". The target is
                // PlayfabDataStore.referralPlayBucksAmount, formatted with "n0".
                popUpFooterText.text = "You are " + (PopUpScript.PBLeft - PopUpScript.PBGained) + " PlayBucks away from earning " + PlayfabDataStore.referralPlayBucksAmount.ToString("n0") + " PlayBucks!";
                break;
            case PopUpType.ReferralCompletion:
                confettiParticleSystem.SetActive(true);
                popUpHeaderText.text = "Referral Complete!";
                popUpBodyText.text = "You have earned the required amount of PlayBucks for your referral!";
                popUpFooterText.text = "You have earned your referral bonus of " + PopUpScript.PBGained.ToString("n0") + " PlayBucks!";
                break;
        }        
    }
    #endregion
}
