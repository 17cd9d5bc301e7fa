/*
 * Runs the pop-up queue. OpenQueue waits a delay and then shows the next queued pop-up, unless one
 * is already on screen. ShowNextPopUp takes a BasePopUp from PopUpQueueController, gives it to the
 * controller for its type, sets that controller up and opens it. When a pop-up closes,
 * OpenNextInQueue first launches a PlayBucks fly-to-header effect if the closed pop-up paid
 * PlayBucks, then moves on. currentPopUp and currentPopUpController track what is on screen and
 * are cleared each time the queue advances.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the pop-ups queued in PopUpQueueController one at a time, each on the controller of its
/// type. Closing a pop-up (BasePopUpUIController.ClosePopUp) opens the next one.
/// </summary>
public class PopUpQueueUIController : MonoBehaviour
{
    public static PopUpQueueUIController instance;

    // The pop-up canvas; PlayBucksTweenMove parents itself to it.
    public GameObject canvas;

    [SerializeField] private PlayBucksGainedPopUpUIController playBucksGainedPopUp;
    [SerializeField] private LevelingPopUpUIController levelingPopUp;
    [SerializeField] private VersionPopUpUIController versionPopUp;
    [SerializeField] private FreeDrawingPopUpUIController freeDrawingPopUp;
    [SerializeField] private WelcomePopUpUIController welcomePopUp;
    [SerializeField] private MaintenancePopUpUIController maintenancePopUp;
    [SerializeField] private LeaderboardWinPopUpUIController leaderboardWinPopUp;
    [SerializeField] private LinkGameHubPopUpUIController linkGameHubPopUp;
    [SerializeField] private GameObject playBucksTweenMovePrefab;

    private BasePopUp currentPopUp;
    private BasePopUpUIController currentPopUpController;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    /// <summary>
    /// Several calls may overlap; each one checks after its own delay whether a pop-up is already
    /// showing, so only one is shown at a time.
    /// </summary>
    public void OpenQueue(float delay)
    {
        StartCoroutine(OpenQueueCoroutine(delay));
    }

    IEnumerator OpenQueueCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);

        // A pop-up already showing opens the next one itself when it closes.
        if (currentPopUpController == null || !currentPopUpController.gameObject.activeSelf)
            ShowNextPopUp();
    }

    /// <summary>
    /// currentPopUp is read before ShowNextPopUp replaces it; in the other order, the effect would
    /// be judged on the next pop-up instead of the one just closed.
    /// </summary>
    public void OpenNextInQueue()
    {
        // The pop-up just closed paid PlayBucks: they fly to the header, which then shows the balance.
        if (currentPopUp != null && PaysPlayBucks(currentPopUp))
            Instantiate(playBucksTweenMovePrefab, canvas.transform);

        ShowNextPopUp();
    }

    private void ShowNextPopUp()
    {
        // Both are cleared first, so an empty queue or an unshown type leaves nothing recorded and
        // a later OpenQueue call can show the next pop-up.
        currentPopUp = null;
        currentPopUpController = null;

        if (PopUpQueueController.instance.GetQueueCount() == 0)
            return;

        currentPopUp = PopUpQueueController.instance.PopQueue();

        // Each cast relies on the queued object's class matching its PopUpType; the four
        // PlayBucks-style types all share one controller.
        switch (currentPopUp.PopUpType)
        {
            case PopUpType.PBGain:
            case PopUpType.IAPCashBack:
            case PopUpType.ReferralRequirementLeft:
            case PopUpType.ReferralCompletion:
                playBucksGainedPopUp.PopUpScript = (PlayBucksGainedPopUp)currentPopUp;
                currentPopUpController = playBucksGainedPopUp;
                break;
            case PopUpType.Leveling:
                levelingPopUp.PopUpScript = (LevelingPopUp)currentPopUp;
                currentPopUpController = levelingPopUp;
                break;
            case PopUpType.Version:
                versionPopUp.PopUpScript = (VersionPopUp)currentPopUp;
                currentPopUpController = versionPopUp;
                break;
            case PopUpType.FreeDrawing:
                freeDrawingPopUp.PopUpScript = (FreeDrawingPopUp)currentPopUp;
                currentPopUpController = freeDrawingPopUp;
                break;
            case PopUpType.Welcome:
                // The welcome pop-up gets no data from the queued object.
                currentPopUpController = welcomePopUp;
                break;
            case PopUpType.Maintenance:
                maintenancePopUp.PopUpScript = (MaintenancePopUp)currentPopUp;
                currentPopUpController = maintenancePopUp;
                break;
            case PopUpType.Leaderboard:
                leaderboardWinPopUp.PopUpScript = (LeaderboardWinPopUp)currentPopUp;
                currentPopUpController = leaderboardWinPopUp;
                break;
            case PopUpType.LinkGameHub:
                linkGameHubPopUp.PopUpScript = (LinkGameHubPopUp)currentPopUp;
                currentPopUpController = linkGameHubPopUp;
                break;
            default:
                // None or an unlisted type shows nothing, and the rest of the queue waits for the
                // next OpenQueue call.
                return;
        }

        // SetUpUI runs before OpenPopUp so the contents are filled before the pop-up appears.
        currentPopUpController.SetUpUI();
        currentPopUpController.OpenPopUp();
    }

    /// <summary>
    /// ReferralRequirementLeft uses the gained controller but pays nothing. A leveling pop-up pays
    /// only when its trophy road reward is PlayBucks, so a reward of any other type sends no
    /// effect.
    /// </summary>
    private bool PaysPlayBucks(BasePopUp popUp)
    {
        switch (popUp.PopUpType)
        {
            case PopUpType.PBGain:
            case PopUpType.IAPCashBack:
            case PopUpType.ReferralCompletion:
            case PopUpType.FreeDrawing:
            case PopUpType.Leaderboard:
                return true;
            case PopUpType.Leveling:
                return ((LevelingPopUp)popUp).TrophyRoadReward.RewardType == TrophyRoadRewardType.Playbucks;
            default:
                return false;
        }
    }
}
