/*
 * Lets the player type a friend's referral code and send it for redemption. OpenMessage clears the
 * text and disables Submit. StartKeyboardInput has KeyboardInputController write into the text,
 * and its callback enables Submit. SubmitButtonPress shows a buttonless wait message and passes
 * the text to PlayfabApiCalls.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Entry of a friend's referral code; PlayfabApiCalls closes it when the code is valid.
/// </summary>
public class ReferralEntryUIController : MonoBehaviour
{
    public static ReferralEntryUIController instance;

    [SerializeField] private GameObject referralEntryPanel;
    [SerializeField] private Text referralCodeText;
    [SerializeField] private Button submitButton;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void OpenMessage()
    {
        referralCodeText.text = "";
        // Submit stays off until the keyboard has called back at least once after opening.
        submitButton.interactable = false;
        referralEntryPanel.SetActive(true);
    }

    public void StartKeyboardInput()
    {
        KeyboardInputController.instance.StartKeyboardInputWithCallback(referralCodeText, false, (int callBack) =>
        {
            submitButton.interactable = true;
        });
    }

    public void SubmitButtonPress()
    {
        MessageManager.instance.ShowMessageNoButtons("PLEASE WAIT", "We are checking your code");
        PlayfabApiCalls.instance.PlayFabRedeemReferralCode(referralCodeText.text);
    }

    public void CloseMessage()
    {
        referralEntryPanel.SetActive(false);
    }
}
