using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The confirmation before entering free drawing tickets with PlayBucks.
/// </summary>
public class RaffleTicketConfirmUIController : MonoBehaviour
{
    public static RaffleTicketConfirmUIController instance;

    [SerializeField] private GameObject confirmationPanel;
    [SerializeField] private Text confirmationText;
    [SerializeField] private Button yesButton;

    private int ticketAmount;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void OpenConfirmation(int ticketAmount)
    {
        this.ticketAmount = ticketAmount;

        confirmationText.text = "Enter " + ticketAmount.ToString("n0") + (ticketAmount == 1 ? " ticket" : " tickets") + " in the free drawing?";
        yesButton.interactable = true;
        confirmationPanel.SetActive(true);
    }

    // The yes button stays off until the server's answer (PlayfabApiCalls calls ReactivateButton) or the next confirmation.
    public void YesButtonPress()
    {
        yesButton.interactable = false;
        PlayfabApiCalls.instance.PlayFabUpdatePlayerStatisticFreeDrawingTicketsEnteredWithPlayBucksCloudScript(ticketAmount);
    }

    public void NoButtonPress()
    {
        confirmationPanel.SetActive(false);
    }

    public void ReactivateButton()
    {
        yesButton.interactable = true;
    }
}
