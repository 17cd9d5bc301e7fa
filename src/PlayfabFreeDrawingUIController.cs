/*
 * Fills the free drawing panel from PlayfabDataStore: the balance and ticket count as grouped
 * numbers, the prize and yesterday's winner from the FreeDrawing JSON, and the next drawing time.
 * UpdateFreeDrawingUI stores the new values first, then redraws this panel and the header
 * currency. ClaimReward triggers the server payout, queues the free drawing pop-up and opens the
 * queue.
 */
using System;
using System.Globalization;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The free drawing panel: PlayBucks balance, tickets entered, next drawing (PlayfabDataStore), and the
/// prize and yesterday's winner (the FreeDrawing title data).
/// </summary>
public class PlayfabFreeDrawingUIController : MonoBehaviour
{
    public static PlayfabFreeDrawingUIController instance;

    [SerializeField] private Text playBucksBalanceText;
    [SerializeField] private Text ticketsEnteredText;
    [SerializeField] private Text prizeText;
    [SerializeField] private Text nextDrawingText;
    [SerializeField] private Text yesterdayWinnerText;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void RefreshFreeDrawing()
    {
        playBucksBalanceText.text = PlayfabDataStore.playBucksAmountVC.ToString("n0");
        ticketsEnteredText.text = PlayfabDataStore.numberTicketsEntered.ToString("n0");
        JSONNode freeDrawing = JSON.Parse(PlayfabDataStore.freeDrawingJson);
        prizeText.text = freeDrawing["freedrawingwinneramount"].AsInt.ToString("n0");

        if (PlayfabDataStore.nextFreeDrawingResetDateTime.HasValue)
        {
            // The stored reset time is converted to the device's local time before it is
            // formatted.
            DateTime dt = PlayfabDataStore.nextFreeDrawingResetDateTime.Value.ToLocalTime();
            // Produces the weekday name, month name, day with ordinal suffix, then a 12-hour time
            // with AM or PM; the invariant culture keeps the names in English whatever the device
            // language.
            nextDrawingText.text = dt.ToString("dddd, MMMM ", CultureInfo.InvariantCulture) + DateTimeFormatter.AddOrdinal(dt.Day) + dt.ToString(" 'at' h:mm tt", CultureInfo.InvariantCulture);
        }
        else
        {
            // With no reset time known, the text is cleared instead of keeping an older value.
            nextDrawingText.text = "";
        }

        yesterdayWinnerText.text = freeDrawing["yesterdaywinner"].Value;
    }

    public void UpdateFreeDrawingUI(int newBalance, int ticketsEntered)
    {
        PlayfabDataStore.playBucksAmountVC = newBalance;
        PlayfabDataStore.numberTicketsEntered = ticketsEntered;
        // RefreshFreeDrawing reads back from PlayfabDataStore, so the two stores above must come
        // first or the panel would show the old numbers.
        RefreshFreeDrawing();
        UIController.instance.UpdatePlayBucksCurrencyUI();
    }

    // The player won the drawing: the prize is paid on the server and the free drawing pop-up shows.
    public void ClaimReward()
    {
        PlayfabApiCalls.instance.PlayFabFreeDrawingWinCloudScript();
        PopUpQueueController.instance.CreateFreeDrawingPopUp();
        // After the one-second delay, the queue shows this pop-up only if no other pop-up is
        // active; otherwise it waits its turn.
        PopUpQueueUIController.instance.OpenQueue(1f);
    }
}
