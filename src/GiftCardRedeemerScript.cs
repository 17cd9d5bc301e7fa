/*
 * Shows a confirmation panel for trading PlayBucks for a gift card of a given dollar amount, and
 * on Yes runs a coroutine that asks the cloud script to buy it. The coroutine waits on the login
 * manager's shared success or failure flag, then reports the outcome and refreshes the history.
 * ShowConfirmation must run before YesButtonPress because it stores the dollar amount that the
 * purchase sends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The confirmation for redeeming PlayBucks for a gift card, and the purchase through the cloud script.
/// </summary>
public class GiftCardRedeemerScript : MonoBehaviour
{
    public static GiftCardRedeemerScript instance;

    [SerializeField] private GameObject confirmationPanel;
    [SerializeField] private Text headerText;
    [SerializeField] private Text dollarAmountText;
    [SerializeField] private Text playBucksAmountText;

    private int dollarAmount;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void ShowConfirmation(string header, int dollarAmount, int playBucksAmount)
    {
        // The purchase coroutine and its success message use this stored value; the PlayBucks
        // amount is never stored here, only displayed.
        this.dollarAmount = dollarAmount;

        headerText.text = header;
        // The "n0" format groups digits and shows no decimals, so under an English culture 1500
        // shows as "$1,500".
        dollarAmountText.text = "$" + dollarAmount.ToString("n0");
        playBucksAmountText.text = playBucksAmount.ToString("n0");
        confirmationPanel.SetActive(true);
    }

    public void YesButtonPress()
    {
        confirmationPanel.SetActive(false);
        StartCoroutine(PurchaseGiftCardCoroutine());
    }

    public void NoButtonPress()
    {
        confirmationPanel.SetActive(false);
    }

    IEnumerator PurchaseGiftCardCoroutine()
    {
        MessageManager.instance.ShowMessageNoButtons("PLEASE WAIT", "We are communicating with our servers");

        // All three flags are cleared before the call, so results left over from an earlier call
        // can neither end the wait below nor mark this purchase valid.
        PlayfabApiCalls.instance.isPurchaseValid = false;
        PlayfabLoginManager.instance.isPlayFabNextCallSuccess = false;
        PlayfabLoginManager.instance.isPlayFabNextCallFailed = false;
        PlayfabApiCalls.instance.PlayFabPurchaseGiftCardCloudScript(dollarAmount);
        // This wait has no timeout and ends on whichever flag is set first.
        yield return new WaitUntil(() => PlayfabLoginManager.instance.isPlayFabNextCallSuccess || PlayfabLoginManager.instance.isPlayFabNextCallFailed);

        MessageManager.instance.CloseMessage();

        if (PlayfabApiCalls.instance.isPurchaseValid)
            MessageManager.instance.ShowMessage("PURCHASE SUCCESSFUL", "Your $" + dollarAmount.ToString("n0") + " gift card is on its way", false);
        else
            MessageManager.instance.ShowMessage("PURCHASE FAILED", "Your gift card could not be purchased", false);

        // The history is refreshed after both success and failure.
        UIController.instance.RefreshHistory();
    }
}
