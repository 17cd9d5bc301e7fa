/*
 * Drives the app's main menu. It lays out five panels side by side, slides a horizontal scrollbar
 * between them with parallax background layers, and shows only the panel picked by a footer
 * button. It holds login back until the terms screen is accepted. It then fills the games, redeem,
 * profile entry and history lists from JSON strings passed in by other components, and it shows
 * loading progress, the currency total, a multiplier countdown and profile text entry through the
 * on-screen keyboard. Footer presses go through FooterButtonPressed, which starts the scroll lerp
 * that FixedUpdate runs and then raises a static event that this same object handles to switch
 * panels. CreateProfileEntryBoxObjects sets a flag that makes later calls to the games, redeem and
 * profile builders do nothing, so those lists must be built before it.
 */
using System.Collections;
using System.Collections.Generic;
using ZRand;
using UnityEngine;
using UnityEngine.UI;
using Stores;
using SimpleJSON;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using System;
using UnityEngine.Purchasing;

public class UIController : MonoBehaviour {

    // Singleton Instance Member
    public static UIController instance;

    // determining tablet
    public bool isTablet = false; // whether this device is a tablet or not, these are for main panel uis

    
    // -----------------------------
    // INSPECTOR VAR
    // ----------------------------- 

    [Header("Main UI References")]
    [SerializeField] private GameObject profilePanel;
    [SerializeField] private GameObject drawingPanel;
    [SerializeField] private GameObject gamesPanel;
    [SerializeField] private GameObject leaderboardPanel;
    [SerializeField] private GameObject walletPanel;
    [SerializeField] private GameObject loadingCanvas;
    /// <summary>
    /// Start resizes and moves these five RectTransforms only on tablet-shaped screens; on other
    /// screens their scene layout is kept.
    /// </summary>
    [SerializeField] private RectTransform profilePanelRectTrans;
    [SerializeField] private RectTransform drawingPanelRectTrans;
    [SerializeField] private RectTransform gamesPanelRectTrans;
    [SerializeField] private RectTransform leaderboardPanelRectTrans;
    [SerializeField] private RectTransform walletPanelRectTrans;
    [SerializeField] private Animator overlayCanvasAnimator;
    [SerializeField] private Scrollbar mainHorizontalBar;
    /// <summary>
    /// Multiplies scrollLerpDelta to give the amount the lerp step grows on each FixedUpdate. With
    /// the defaults of 1 and 0.1 the step is 0.1, so a slide takes about ten fixed steps.
    /// </summary>
    [SerializeField] private float scrollBarLerpSpeed = 1f;
    [SerializeField] private RectTransform mainPanelScrollView;
    [SerializeField] private GameObject mainContentContainer; // this is the group holding on to the subpanels
    /// <summary>
    /// Their count sets the scrollbar stops computed in Start, so every index passed to
    /// FooterButtonPressed needs an entry here.
    /// </summary>
    [SerializeField] private RectTransform[] mainContentContainerChildPanels; // this is the subpanels holding UI elements
    [SerializeField] private GameObject raffleRulesButton;

    [Header("Header UI References")]
    [SerializeField] private Text userNameHeaderText;
    [SerializeField] private Text playBucksAmountHeaderText;
    [SerializeField] private GameObject multiplier1XImage;
    [SerializeField] private GameObject multiplierMembershipImage;
    [SerializeField] private GameObject multipliertwoXImage;
    [SerializeField] private GameObject multiplierGlow;
    [SerializeField] private Text multiplierTimeLeftText;
    [SerializeField] private Animator headerPillExpandShrinkAnimatorController;
    [SerializeField] private GameObject headerPlayBucksObject;

    /// <summary>
    /// Scrollbar value for each child panel, filled in Start as i/(count-1); index 0 keeps the
    /// array default of 0.
    /// </summary>
    private float[] mainContentContainerPanelScrollBarValue;

    [Header("Loading Panel UI References")]
    [SerializeField] private Image loadingBarFillImage;
    [SerializeField] private LoadingBarRoundedEndFollow loadingBarRoundedEndFollowScript;
    [SerializeField] private Text loadingBarText;
    [SerializeField] private RectTransform parallaxLayer1;
    [SerializeField] private RectTransform parallaxLayer2;
    [SerializeField] private RectTransform parallaxLayer3;
    /// <summary>
    /// Each layer's offset is the scrollbar's distance from 0.5, negated, times its factor, so with
    /// these defaults layer 1 moves three times as far as layer 3.
    /// </summary>
    [SerializeField] private float layer1ParallaxFactor = 0.75f;
    [SerializeField] private float layer2ParallaxFactor = 0.5f;
    [SerializeField] private float layer3ParallaxFactor = 0.25f;
    [Header("Parallax Background UI References")]
    [SerializeField] private float scrollLerpDelta = 0.1f;

    [Header("Game Panel References and Variables")]
    [SerializeField] private GameObject GameBoxObjectPrefab;
    [SerializeField] private GameObject GameBoxContentContainer;
    [SerializeField] private NewsUIController newsUIController;

    [Header("Redeem Panel References and Variables")]
    [SerializeField] private GameObject RedeemBoxObjectPrefab;
    [SerializeField] private GameObject RedeemBoxContentContainer;

    [Header("History Panel References and Variables")]
    [SerializeField] private GameObject HistoryBoxObjectPrefab;
    [SerializeField] private GameObject HistoryBoxContentContainer;
    [SerializeField] private GameObject historyHeaderText;

    [SerializeField] private GameObject HistoryDatePrefab;
    /// <summary>
    /// Tracks every history date header and history box created, so ClearHistory can destroy them;
    /// CreateHistoryBoxObjectsCoroutine swaps in a new empty list when it starts.
    /// </summary>
    [SerializeField] private List<GameObject> historyObjectList;



    [Header("Profile Entry Panel References and Variables")]
    [SerializeField] private Text userNameProfileText;
    [SerializeField] private GameObject ProfileEntryBoxObjectPrefab;
    [SerializeField] private GameObject ProfileEntryBoxContentContainer;
    [SerializeField] ProfileEntryPanelUIController entryPanelUIController;
    public ProfileEntryPanelUIController ProfileEntryPanelUIController { get { return entryPanelUIController; } private set { entryPanelUIController = value; } }
    // reference to the animator that contains the info entry panel booleans
    [SerializeField] private Animator profileTopContainerAnimatorController;

    [SerializeField] private GameObject genderButtonsContainer;


    [Header("Expanding Game View References and Variables")]
    [SerializeField] ExpandableGameViewUIController expandGameViewScript;
    [SerializeField] private RectTransform expandingImageRectTrans;
    [Header("TOS UI References")]
    [SerializeField] GameObject TOSCanvas;

    private RectTransform originalExpandingImageRectTransform;
    /// <summary>
    /// Panel scroll lerp state: FooterButtonPressed records the start and target scrollbar values
    /// and resets the step, and FixedUpdate advances the step while isLerping is set.
    /// </summary>
    private float scrollBarLerpStep;
    private float currentScrollBarPosition;
    private float targetScrollBarPosition;

    /// <summary>
    /// Raised by FooterButtonPressed after the scroll starts; this class subscribes its own handler
    /// in OnEnable, and other scripts may subscribe to react to the selected index.
    /// </summary>
    public delegate void OnFooterButtonPress(int index);
    public static event OnFooterButtonPress OnFooterButtonPressEvent;

    /// <summary>
    /// Set once CreateProfileEntryBoxObjects has run; while it is true, the games, redeem and
    /// profile entry builders skip their JSON. Start and OnApplicationQuit reset it to false.
    /// </summary>
    private bool isFirstTimeLaunch = false;
    private bool isLerping = false;
    /// <summary>
    /// Last selected footer index, read by DeactivateProfilePanelAnimationEnd.
    /// </summary>
    private int panelIndex;

    

    /// <summary>
    /// Seconds left on the multiplier; FormatTimer waits for isTimerReady and then lowers
    /// timerAmount once per real-time second.
    /// </summary>
    private float timerAmount;
    private bool isTimerReady = false;
    private Coroutine multiplierCountdownCoroutine;

    /// <summary>
    /// Keyboard opened by StartKeyboardInput and polled by QueryKeyboardInput;
    /// keyboardInputCoroutine stays non-null while polling, so a second poller is not started.
    /// </summary>
    private TouchScreenKeyboard keyboard;
    private Coroutine keyboardInputCoroutine;


    /// <summary>
    /// Entry being edited, set through SetProfileInfoEntryVariables before StartKeyboardInput;
    /// infoEntryType also decides which animator bool ToggleInfoEntryPanel drives.
    /// </summary>
    private ProfileEntryObject profileEntryObject;
    private InfoEntryType infoEntryType;
    /// <summary>
    /// While true, footer presses leave the profile panel's active state alone and the
    /// animation-end callback does not hide it.
    /// </summary>
    private bool isProfileEntryActive;

    private bool isUpdatingPlayBucksAmountUI = false;

    /// <summary>
    /// Set back to null when ChangePlayBucksAmountText finishes.
    /// </summary>
    private Coroutine playBucksAmountUpdateCoroutine;
    // -----------------------------
    // UIController Methods
    // -----------------------------

    private void Awake() {
        // Awake runs before OnEnable and Start, so the frame cap and DOTween setup are in place
        // before any panel work or tween begins.
        isUpdatingPlayBucksAmountUI = false;

        // stops vsync
        QualitySettings.vSyncCount = 0;
        // changes frame limit
        Application.targetFrameRate = 30;

        isProfileEntryActive = false;

        // explicitly initializes DOTween
        DG.Tweening.DOTween.Init(true, true, DG.Tweening.LogBehaviour.Default);
    }

    private void OnEnable() {
        // Only the first controller enabled becomes the static instance; a later one still runs
        // but cannot be reached through it.
        if (instance == null)
            instance = this;

        // subscribe to Footer button press event
        Purchaser.OnMembershipPurchase += OnMembershipPurchaseEventHandler;
        OnFooterButtonPressEvent += OnFooterButtonPressEventHandler;

    }

    private void OnDisable() {
        // unsubscribe to Footer button press event
        Purchaser.OnMembershipPurchase -= OnMembershipPurchaseEventHandler;
        // Removing both handlers stops a disabled controller from toggling panels or reacting to
        // membership purchases.
        OnFooterButtonPressEvent -= OnFooterButtonPressEventHandler;
    }

    /// <summary>
    /// Shows only the panel matching the footer index (0 profile, 1 drawing, 2 games, 3
    /// leaderboard, 4 wallet) and hides the rest, with the two exceptions below.
    /// </summary>
    private void OnFooterButtonPressEventHandler(int index) {
        panelIndex = index;
        // While profile info entry is open, the profile panel keeps its current state whatever the
        // index.
        if (!isProfileEntryActive) {
            profilePanel.SetActive(index == 0);
        }
        drawingPanel.SetActive(index == 1);
        gamesPanel.SetActive(index == 2);
        // The leaderboard controller can block this toggle through canTurnOffPanel, in which case
        // the leaderboard keeps its current active state.
        if (PlayfabLeaderBoardUIController.instance.canTurnOffPanel) {
            leaderboardPanel.SetActive(index == 3);
        }
        
        walletPanel.SetActive(index == 4);
    }

    // used for animation event end function
    public void DeactivateProfilePanelAnimationEnd() {
        // Called from an animation event. It hides the profile panel only if another footer index
        // is selected and no info entry is in progress, so an animation that ends after the user
        // has gone back to index 0 does not hide the panel.
        if (panelIndex != 0 && !isProfileEntryActive) {
            profilePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point for UI callbacks; it takes the same path as FooterButtonPressed.
    /// </summary>
    public void CallFooterButtonPressEvent(int index) {
        FooterButtonPressed(index);
    }

    void Start() {
        #region Set size based off of resolution/device

        isTablet = false;

        // Screens at least 0.6 wide per unit of height count as tablets: 1536x2048 gives 0.75 and
        // qualifies, while 1080x1920 gives 0.5625 and keeps the scene layout.
        int width = Screen.width;
        int height = Screen.height;
        float aspectRatio = (float)width / height;
        if (aspectRatio >= 0.60f) {
            // tablet size
            isTablet = true;
        
            mainPanelScrollView.sizeDelta = new Vector2(width, 0);

            // The container is five screen widths wide and the panels sit at -2w through +2w. With
            // width 1536, the profile panel sits at -3072 and the wallet at 3072.
            mainContentContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(width * 5, 0);

            profilePanelRectTrans.sizeDelta = new Vector2(width, 0);
            profilePanelRectTrans.anchoredPosition = new Vector2((width * -2), 0);

            drawingPanelRectTrans.sizeDelta = new Vector2(width, 0);
            drawingPanelRectTrans.anchoredPosition = new Vector2((width * -1), 0);

            gamesPanelRectTrans.sizeDelta = new Vector2(width, 0);
            gamesPanelRectTrans.anchoredPosition = new Vector2((width * 0), 0);

            leaderboardPanelRectTrans.sizeDelta = new Vector2(width, 0);
            leaderboardPanelRectTrans.anchoredPosition = new Vector2((width), 0);

            walletPanelRectTrans.sizeDelta = new Vector2(width, 0);
            walletPanelRectTrans.anchoredPosition = new Vector2((width * 2), 0);


        }
        #endregion

        // flag for whether this is after a first time launch
        isLerping = false;
        // set the named version of the flag to false
        isFirstTimeLaunch = false;

        originalExpandingImageRectTransform = expandingImageRectTrans;


        // sets up non-hardcoded values for the scroll bar positions of the panels in main panel scroll view
        mainContentContainerPanelScrollBarValue = new float[mainContentContainerChildPanels.Length];
        // Starts at 1 because index 0 already holds 0. With five panels the stops are 0, 0.25,
        // 0.5, 0.75 and 1; with a single panel the loop does nothing.
        for (int i = 1; i < mainContentContainerChildPanels.Length; i++) {
            mainContentContainerPanelScrollBarValue[i] = (float)i / (mainContentContainerChildPanels.Length - 1);
        }

        // Started here so that multiplierCountdownCoroutine is non-null before SetUpMultiplierText
        // stops and restarts it; it idles until isTimerReady is set.
        multiplierCountdownCoroutine = StartCoroutine(FormatTimer());
        TOSCanvas.SetActive(false);
        // if player has not agreed to terms and conditions, we pop them up
        if (!ZPlayerPrefs.HasKey("TOSAccepted")) {
            // Only the key's presence is checked, not its stored value; login waits until
            // TOSAcceptButtonPress writes it.
            Debug.Log("TURNING ON TOS");
            TOSCanvas.SetActive(true);
        }
        else {
            Debug.Log("TOS ALREADY ACCEPTED - LOGGING IN");
            // The loading canvas goes up, then device login and PlayFab login start in the same
            // frame in this order; TOSAcceptButtonPress runs the same sequence.
            ToggleLoadingCanvas(true);
            DeviceLoginManager.instance.LogIn();
            PlayfabLoginManager.instance.PlayFabLogIn();
        }
    }

    private void OnApplicationQuit() {
        isFirstTimeLaunch = false;
    }


    public void ToggleTOSCanvas(bool value) {
        TOSCanvas.SetActive(value);
    }

    public void TOSAcceptButtonPress() {
        // Because the key is written first, later launches skip the terms screen and log in
        // straight from Start.
        ZPlayerPrefs.SetString("TOSAccepted", "True");
        TOSCanvas.SetActive(false);
        ToggleLoadingCanvas(true);
        Debug.Log("TOS ACCEPTED - LOGGING IN");
        DeviceLoginManager.instance.LogIn();
        PlayfabLoginManager.instance.PlayFabLogIn();
    }

    public void TOSRejectButtonPress() {
        // Quit has no effect when running in the editor.
        Application.Quit();
    }

    private void FixedUpdate() {
        // scrollbar lerping
        if (isLerping) {
            // Mathf.Lerp clamps t to 1, so a last step past 1 still stops the bar exactly at the
            // target; the next FixedUpdate then clears isLerping.
            if (scrollBarLerpStep <= 1f) {
                scrollBarLerpStep += scrollLerpDelta * scrollBarLerpSpeed;
                // The bar is set first so the parallax layers read the new value. For example, a
                // value of 1 gives x = -0.5, which puts layer 1 at -0.375, layer 2 at -0.25 and
                // layer 3 at -0.125; at 0.5 every layer sits at 0.
                mainHorizontalBar.value = Mathf.Lerp(currentScrollBarPosition, targetScrollBarPosition, scrollBarLerpStep);
                //use either the horizontal bar or the scroll view, they have pretty much the same value. but the horizontal bar needs to check for values higher than it would normally see
                parallaxLayer1.anchoredPosition = new Vector2((mainHorizontalBar.value - 0.5f) * -1f, 0f) * layer1ParallaxFactor;
                parallaxLayer2.anchoredPosition = new Vector2((mainHorizontalBar.value - 0.5f) * -1f, 0f) * layer2ParallaxFactor;
                parallaxLayer3.anchoredPosition = new Vector2((mainHorizontalBar.value - 0.5f) * -1f, 0f) * layer3ParallaxFactor;
            }
            else {
                isLerping = false;
            }
        }
    }

    // should never be null

    public GameObject GetHeaderPlayBucksObject() {
        return headerPlayBucksObject;
    }

    /// <summary>
    /// Switches panels directly. Unlike the footer handler, it ignores the entry flag and
    /// canTurnOffPanel and does not move the scrollbar.
    /// </summary>
    public void TurnOffAllPanelsExceptGames() {
        profilePanel.SetActive(false);
        drawingPanel.SetActive(false);
        gamesPanel.SetActive(true);
        leaderboardPanel.SetActive(false);
        walletPanel.SetActive(false);
    }

    public void OpenLeaderboardPanel() {
        leaderboardPanel.SetActive(true);
    }

    /// <summary>
    /// The index must be valid for the scroll stop array; a larger one throws before any panel
    /// toggles or the event fires.
    /// </summary>
    public void FooterButtonPressed(int index) {
        panelIndex = index;

        // The lerp starts from the bar's current value, so a press during an unfinished slide
        // carries on from that midpoint.
        currentScrollBarPosition = mainHorizontalBar.value;
        targetScrollBarPosition = mainContentContainerPanelScrollBarValue[index];
        scrollBarLerpStep = 0f;

        // turn on the isLerping flag so the lerp happens
        isLerping = true;
        MMVibrationManager.Haptic(HapticTypes.Selection);

        overlayCanvasAnimator.SetBool("isOnProfile", index == 0);

        // Closing the info entry panel also stops any keyboard polling coroutine, so switching
        // tabs ends text entry.
        ToggleInfoEntryPanel(false);

        // The static event is null when nothing has subscribed, so it is checked before raising.
        if (OnFooterButtonPressEvent != null)
            OnFooterButtonPressEvent(index);

    }




    /// <summary>
    /// Must be called before StartKeyboardInput, which reads the stored entry object for every type
    /// except Gender and Refer.
    /// </summary>
    public void SetProfileInfoEntryVariables(ProfileEntryObject entryObject, InfoEntryType entryType) {
        profileEntryObject = entryObject;
        infoEntryType = entryType;
    }

    /// <summary>
    /// Opens the keyboard type that matches the entry's ProfileEntryType; Gender and Refer entries
    /// get no keyboard, and Gender shows the gender buttons instead. LinkGameHub entries return
    /// before the entry panel opens. All other entries set the panel's entry type, open it, clear
    /// it and label it with the box name.
    /// </summary>
    public void StartKeyboardInput() {
        // resets the flag to ensure that game hub log in does not override the user info input
        DeviceLoginManager.instance.attemptedGameHubLogIn = false;


        if (infoEntryType != InfoEntryType.Gender && infoEntryType != InfoEntryType.Refer) {
            switch (profileEntryObject.ProfileEntryType) {
                case ProfileEntryType.DEFAULT:
                    keyboard = TouchScreenKeyboard.Open(null, TouchScreenKeyboardType.Default, false, false, false, false);
                    break;
                case ProfileEntryType.EMAIL:
                    keyboard = TouchScreenKeyboard.Open(null, TouchScreenKeyboardType.EmailAddress, false, false, false, false);
                    break;
                case ProfileEntryType.NUMERICAL:
                    // integer type, with max character count set to 3, as it is used to set the user age
                    keyboard = TouchScreenKeyboard.Open(null, TouchScreenKeyboardType.NumberPad, false, false, false, false, null, 3);
                    break;
                case ProfileEntryType.LINKGAMEHUB:
                    // This case opens no keyboard; the account link call is made directly.
                    PlayfabLoginManager.instance.LinkGooglePlayAccount();
                    break;
                default:
                    break;
            }
        }

        // if it's gender panel only toggle the gender buttons and no keyboard input (option to choose between male, female, non-binary, or ineligible for raffle)
        if (infoEntryType == InfoEntryType.Gender) {
            ToggleGenderButtonsPanel(true);
        }

        // early return path
        if (infoEntryType == InfoEntryType.LinkGameHub) {
            return;
        }

        // entry panel UI
        ProfileEntryPanelUIController.EntryType = infoEntryType;
        ToggleInfoEntryPanel(true);
        ProfileEntryPanelUIController.ClearText();
        ProfileEntryPanelUIController.SetUpUI(profileEntryObject.BoxName);
        // if it's gender only toggle the gender buttons and no keyboard input
        if (keyboardInputCoroutine == null && infoEntryType != InfoEntryType.Gender && infoEntryType != InfoEntryType.Refer) {
            keyboardInputCoroutine = StartCoroutine(QueryKeyboardInput());
        }

    }

    /// <summary>
    /// Polls the keyboard once per frame. While it is visible, the typed text is mirrored into the
    /// entry panel; on Done, Canceled or LostFocus, the final text is written and polling stops.
    /// The two waits at the top cover the frames before the keyboard exists and becomes active.
    /// </summary>
    IEnumerator QueryKeyboardInput() {
        // wait for keyboard object to be created
        while (keyboard == null) {
            yield return null;
        }
        // wait for keyboard open
        while (keyboard.active == false) {
            yield return null;
        }

        bool isUserInputting = true;
        while (isUserInputting) {
            if (keyboard.status == TouchScreenKeyboard.Status.Done) {
                isUserInputting = false;
                ProfileEntryPanelUIController.EnterText(keyboard.text);
                
            } else if (keyboard.status == TouchScreenKeyboard.Status.Canceled) {
                isUserInputting = false;
                ProfileEntryPanelUIController.EnterText(keyboard.text);

            } else if (keyboard.status == TouchScreenKeyboard.Status.LostFocus) {
                isUserInputting = false;
                ProfileEntryPanelUIController.EnterText(keyboard.text);

            }else if (keyboard.status == TouchScreenKeyboard.Status.Visible) {
                ProfileEntryPanelUIController.EnterText(keyboard.text);
            }
            yield return null;

        }
        // after keyboard input is done, allow device log in at this point
        DeviceLoginManager.instance.attemptedGameHubLogIn = true;
        yield break;
    }


    private void OnMembershipPurchaseEventHandler() {
        // if the membership is just purchased
        if (!multipliertwoXImage.activeSelf) {
            multiplierMembershipImage.SetActive(true);
        }
    }

    public void OpenRaffleRulesInfoBox() {
        RaffleRulesInfoBoxUIController.instance.OpenMessage();
    }

    // setting up a timer
    public void SetUpMultiplierText(DateTime timestamp) {
        // Converts the end time to UTC before comparing it with UTC now, so local and UTC
        // timestamps compare the same way; ToUniversalTime treats a timestamp of unspecified kind
        // as local.
        Debug.Log("SetUpMultiplierText");
        DateTime now = DateTime.UtcNow;
        DateTime endTimestamp = timestamp.ToUniversalTime();

        // Exactly one badge state shows: 1X when the time has passed without membership, the
        // membership badge when it has passed with membership, and 2X plus glow while the end time
        // is still ahead.
        multiplier1XImage.SetActive(now >= endTimestamp && PlayfabDataStore.hasMembership == false);
        multiplierMembershipImage.SetActive(now >= endTimestamp && PlayfabDataStore.hasMembership == true);

        multipliertwoXImage.SetActive(now < endTimestamp);
        multiplierGlow.SetActive(now < endTimestamp);
        TimeSpan dateDifference = endTimestamp - now;
        
        // Only a future end time arms the countdown, starting it again if it has ended. A past or
        // current timestamp leaves the 1X or membership image shown and writes a zero text instead.
        if (dateDifference.TotalSeconds > 0d) {
            // Example: an end time 90 seconds away stores 90, and the restarted FormatTimer shows
            // 01:29 Remaining after its first tick.
            timerAmount = (float)dateDifference.TotalSeconds;
            isTimerReady = true;
            StopCoroutine(multiplierCountdownCoroutine);
            multiplierCountdownCoroutine = StartCoroutine(FormatTimer());
        }
        else {
            // end the timer
            StopCoroutine(multiplierCountdownCoroutine);
            multiplierTimeLeftText.text = "00:00 Remaining";
        }
    }

    /// <summary>
    /// Counts down by one real-time second per loop, unaffected by timeScale, and lowers the value
    /// before writing it, never below 0. At 0 it clears isTimerReady and calls SetUpMultiplierText
    /// with the current time, which takes the else branch, swaps the badges and writes 00:00
    /// Remaining.
    /// </summary>
    IEnumerator FormatTimer() {
        while (!isTimerReady){
            yield return null;
        }
            while (isTimerReady) {
            // only decrement if timer is > 0;
            timerAmount = Mathf.Max(0, timerAmount - 1);
            TimeSpan timeSpan = TimeSpan.FromSeconds(timerAmount);
            // Minutes and seconds are zero-padded to two digits, so 65 seconds shows 01:05.
            multiplierTimeLeftText.text = timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00") +  " Remaining";
            yield return new WaitForSecondsRealtime(1f);
            if (timerAmount <= 0) {
                isTimerReady = false;
                SetUpMultiplierText(DateTime.UtcNow);
                StopCoroutine(multiplierCountdownCoroutine);
            }

        }
    }

    public void SetUpNewsBox(string titleText, string bodyText) {
        Debug.Log("SetUpNewsBox");
        newsUIController.SetUpUI(titleText, bodyText);
    }


    /// <summary>
    /// Each top-level key except version describes one game, and entries whose isactive is false
    /// create nothing. Each call appends new boxes to the container without removing existing ones.
    /// </summary>
    public void CreateLORVOZAGameBoxObjects(string jsonString) {
        Debug.Log("CreateLORVOZAGameBoxObjects");
        if (!isFirstTimeLaunch) {
            JSONObject jsonStringObject = (JSONObject)JSON.Parse(jsonString);

            foreach (KeyValuePair<string, JSONNode> obj in jsonStringObject) {
                if (obj.Key != "version") {
                    // only split if isactive is true, so it will not appear at all
                    if (obj.Value["isactive"].AsBool) {
                        GameObject gameBox = Instantiate(GameBoxObjectPrefab, GameBoxContentContainer.transform);

                        // simulating 2D array does not fit for google sheets
                        GameBoxObject gameBoxObject = new GameBoxObject();
                        GameBoxUIController gameBoxController = gameBox.GetComponent<GameBoxUIController>();

                        gameBoxObject.GameTitle = obj.Value["gamename"].Value;
                        gameBoxObject.PlayBucksAmount = obj.Value["playbucksamount"].Value;
                        gameBoxObject.GameIconURL = obj.Value["gameiconurl"].Value;
                        gameBoxObject.GameBannerURL = obj.Value["gamebannerurl"].Value;
                        gameBoxObject.GooglePlayURL = obj.Value["downloadlinkgoogle"].Value;
                        gameBoxObject.AppleStoreURL = obj.Value["downloadlinkapple"].Value;
                        gameBoxObject.Description = obj.Value["description"].Value;
                        gameBoxObject.IsPromotion = obj.Value["promotion"].AsBool;

                        gameBoxObject.PackageNameAndroid = obj.Value["packagenameandroid"].Value;
                        gameBoxObject.PackageNameIOS = obj.Value["packagenameios"].Value;

                        // Descriptions and payouts are parallel arrays read by the same index; the
                        // count comes from descriptions, so payout needs at least as many entries.
                        int objectivesCount = obj.Value["objectives"]["descriptions"].Count;
                        GameObjective[] gameObjectives = new GameObjective[objectivesCount];
                        for (int i = 0; i < objectivesCount; i++) {
                            string description = obj.Value["objectives"]["descriptions"][i];
                            int payout = obj.Value["objectives"]["payout"][i].AsInt;
                            gameObjectives[i] = new GameObjective(description, payout);
                        }
                        gameBoxObject.Objectives = gameObjectives;


                        //grab the GameBoxUIController script on the newly instantiated object to send components of the GameBox object into it to adjust ui
                        gameBoxController.GameBoxScript = gameBoxObject;
                        // These three flags are set on the controller rather than the data object,
                        // before SetUpUI builds the box.
                        gameBoxController.isComingSoon = obj.Value["iscomingsoon"].AsBool;
                        gameBoxController.isClickable = obj.Value["isclickable"].AsBool;
                        gameBoxController.isActive = obj.Value["isactive"].AsBool;
                        gameBoxController.SetUpUI();
                    }
                }
            }
        }
    }

    public void SetHistoryChildPosition() {
        Debug.Log("SetHistoryChildPosition");
        // Moves the history header to sibling index 4 within its parent, fixing its place in the
        // layout order.
        historyHeaderText.transform.SetSiblingIndex(4);
    }

    public void SetUpUI() {
        Debug.Log("SetUpUI");
        userNameHeaderText.text = PlayfabDataStore.playFabReturnedDisplayName;
        userNameProfileText.text = PlayfabDataStore.playFabReturnedDisplayName;
        // n0 formats a grouped integer with no decimals, so 12345 shows as 12,345 under an English
        // culture; ChangePlayBucksAmountText strips those commas back out.
        playBucksAmountHeaderText.text =  PlayfabDataStore.playBucksAmountVC.ToString("n0");
    }


    /// <summary>
    /// With add set, val is a delta added to the current fill; otherwise it replaces the fill. Both
    /// paths move the rounded end marker and write a truncated percentage, so a fill of 0.456 shows
    /// LOADING (45%).
    /// </summary>
    public void SetLoadingBarFillImageAmount(float val, bool add = false) {
        if (add) {
            loadingBarFillImage.fillAmount += val;
            loadingBarRoundedEndFollowScript.SetPosition(loadingBarFillImage.fillAmount); // sets the position of rounded edge
            loadingBarText.text = "LOADING (" + (int)(loadingBarFillImage.fillAmount * 100f)  + "%)";
            
        } else {
            loadingBarFillImage.fillAmount = val;
            loadingBarRoundedEndFollowScript.SetPosition(val);
            loadingBarText.text = "LOADING (" + (int)(val * 100f) + "%)";
        }
    }

    public void ToggleLoadingBar(bool value) {
        // Toggles the whole parent object of the percentage text rather than the text alone.
        loadingBarText.transform.parent.gameObject.SetActive(value);
    }


    public void ToggleLoadingCanvas(bool value) {
        loadingCanvas.SetActive(value);
    }

    public void UpdatePlayBucksCurrencyUI() {
        playBucksAmountHeaderText.text = PlayfabDataStore.playBucksAmountVC.ToString("n0");
    }

    /// <summary>
    /// Counts the header up from the number currently displayed to the stored total, one unit per
    /// step. It parses the displayed text, so that text must be a plain integer once commas are
    /// removed. A stored total lower than the displayed number makes the loop run zero times.
    /// </summary>
    IEnumerator ChangePlayBucksAmountText() {
        // current amount
        string currentString = playBucksAmountHeaderText.text.Replace(",", "");
        int currentAmount = int.Parse(currentString);

        // PlayfabDataStore.playbucksamountvc
        float difference = (PlayfabDataStore.playBucksAmountVC - currentAmount);
        // 2 seconds total
        float waitSecondsInterval = difference / 2000;

        for (int i = 1; i <= difference; i++) {
            playBucksAmountHeaderText.text = (currentAmount + i).ToString("n0");
            yield return new WaitForSeconds(waitSecondsInterval);

        }
        playBucksAmountUpdateCoroutine = null;
        yield return null;
    }

    public void SetInfoEntryFlag(bool value) {
        isProfileEntryActive = value;
    }
    /// <summary>
    /// Stopping the keyboard coroutine first means a closed panel no longer receives typed text.
    /// The animator bool depends on the last stored infoEntryType, so closing uses the same kind of
    /// panel that was opened.
    /// </summary>
    public void ToggleInfoEntryPanel(bool value) {
        if (keyboardInputCoroutine != null) {
            StopCoroutine(keyboardInputCoroutine);
            keyboardInputCoroutine = null;
        }

        if (infoEntryType == InfoEntryType.Refer) {
            profileTopContainerAnimatorController.SetBool("isOpeningReferralPanel", value);
        } else if (infoEntryType == InfoEntryType.Contact) {
            profileTopContainerAnimatorController.SetBool("isOpeningContactPanel", value);
        } else {
            profileTopContainerAnimatorController.SetBool("isOpeningInfoEntryPanel", value);
        }

    }

    public void ToggleGenderButtonsPanel(bool value) {
        genderButtonsContainer.SetActive(value);
    }

    public void ToggleHeaderPillExpandShrink() {
        // Flips the current expanding bool, so each call reverses the previous state.
        headerPillExpandShrinkAnimatorController.SetBool("isExpanding", !headerPillExpandShrinkAnimatorController.GetBool("isExpanding"));
    }

    /// <summary>
    /// Every top-level key is read as a product group whose dollaramount and playbucksamount arrays
    /// pair up by index, and each box receives its index within its group. The builder is skipped
    /// once isFirstTimeLaunch is set.
    /// </summary>
    public void CreateRedeemPlayBucksBoxObjects(string jsonString) {
        Debug.Log("CreateRedeemPlayBucksBoxObjects");
        if (!isFirstTimeLaunch) {
            JSONObject jsonStringObject = (JSONObject)JSON.Parse(jsonString);

            foreach (KeyValuePair<string, JSONNode> obj in jsonStringObject) {
                int productsCount = obj.Value["products"]["dollaramount"].Count;
                for (int i = 0; i < productsCount; i++) {
                    GameObject redeemObject = Instantiate(RedeemBoxObjectPrefab, RedeemBoxContentContainer.transform);
                    RedeemBoxUIController redeemBoxController = redeemObject.GetComponent<RedeemBoxUIController>();
                    RedeemBoxObject redeemObjectScript = new RedeemBoxObject(obj.Value["products"]["dollaramount"][i], obj.Value["products"]["playbucksamount"][i], i);
                    redeemBoxController.RedeemBoxScript = redeemObjectScript;
                    redeemBoxController.SetUpUI();
                }
            }
        }
    }

    public void CreateHistoryBoxObjects(string jsonString) {
        Debug.Log("CreateHistoryBoxObjects");
        // Returns at once; the build runs as a coroutine spread over frames.
        StartCoroutine(CreateHistoryBoxObjectsCoroutine(jsonString));
    }

    // in case we need to refresh history once we close a drawing
    public void RefreshHistory() {
        StartCoroutine(RefreshHistoryCoroutine());
    }

    // destroys all history objects
    public void ClearHistory() { 
        // destroy all objects
        foreach (GameObject obj in historyObjectList) {
            // Destroy takes effect at the end of the frame, but the list is emptied right away, so
            // a rebuild starts with nothing tracked.
            Destroy(obj);
        }
        historyObjectList.Clear();  
    }

    public void CreateProfileEntryBoxObjects(string jsonString) {
        Debug.Log("CreateProfileEntryBoxObjects");

        if (!isFirstTimeLaunch) {
            JSONObject jsonStringObject = (JSONObject)JSON.Parse(jsonString);
            // getting referral play bucks object
            PlayfabDataStore.referralPlayBucksAmount = jsonStringObject["referral"]["playbucksamount"].AsInt;

            foreach (KeyValuePair<string, JSONNode> obj in jsonStringObject) {

                GameObject entryBoxObject = Instantiate(ProfileEntryBoxObjectPrefab, ProfileEntryBoxContentContainer.transform);
                ProfileEntryBoxUIController profileEntryController = entryBoxObject.GetComponent<ProfileEntryBoxUIController>();
                // enums cannot be serialized or deserialized by unity.. so we obtain it using int instead
                // 0: default, 1: email, 2: numerical, 3: game hub, 4: urllink, 5: refer, 6: contact

                ProfileEntryType entryType = ProfileEntryType.DEFAULT;
                // Codes 1 to 6 map to specific types; 0 and any unknown code leave DEFAULT.
                switch (obj.Value["infoentrytype"].AsInt) {
                    case 1:
                        entryType = ProfileEntryType.EMAIL;
                        break;
                    case 2:
                        entryType = ProfileEntryType.NUMERICAL;
                        break;
                    case 3:
                        entryType = ProfileEntryType.LINKGAMEHUB;
                        break;
                    case 4:
                        entryType = ProfileEntryType.URLLINK;
                        break;
                    case 5:
                        entryType = ProfileEntryType.REFER;
                        break;
                    case 6:
                        entryType = ProfileEntryType.CONTACT;
                        break;
                }

                ProfileEntryObject infoEntryObject = new ProfileEntryObject(obj.Value["entryname"],
                    entryType,
                    obj.Value["playbucksamount"].AsInt);

                profileEntryController.ProfileEntryObject = infoEntryObject;
                profileEntryController.SetUpUI();

            }
        }

        // Set even when the block above was skipped, so from here on the games, redeem and profile
        // builders do nothing until Start or OnApplicationQuit resets the flag.
        isFirstTimeLaunch = true;
    }


    // expands game view panel and preps new UI
    public void ExpandGameView(GameObject obj) {
        expandGameViewScript.ExpandGameViewPanel(obj);
    }


    public void ToggleOverlayCanvas(bool value) {
        overlayCanvasAnimator.SetBool("isOpening", value);
    }
    IEnumerator ScrollViewLerp(int index) {
        scrollBarLerpStep = 0f;
        while (scrollBarLerpStep <= 1f) {
            scrollBarLerpStep += scrollLerpDelta * scrollBarLerpSpeed;
            mainHorizontalBar.value = Mathf.Lerp(currentScrollBarPosition, targetScrollBarPosition, scrollBarLerpStep);
            yield return null;
        }
        // stop coroutine here since it's exceeding 1f
        yield return null;
    }

    // builds the history box objects over several frames
    IEnumerator CreateHistoryBoxObjectsCoroutine(string jsonString) {
        // Replaces the tracked list rather than clearing it, so call ClearHistory before
        // rebuilding, as RefreshHistoryCoroutine does; otherwise earlier objects stay in the scene
        // untracked.
        historyObjectList = new List<GameObject>();

        // A stack reverses the read order, so the last qualifying entry read is shown first.
        Stack<HistoryBoxObject> historyObjectStack = new Stack<HistoryBoxObject>();

        JSONObject jsonStringObject = (JSONObject)JSON.Parse(jsonString);
        // Expects date to be an array of objects, each keyed by one date string that maps child
        // keys to integer values.
        int historyCount = jsonStringObject["date"].Count;
        // if there is nothing in history, no point in looping
        if (historyCount != 0) {
            // The cutoff is seven days before the first key of the array's last element. An entry
            // dated exactly seven days earlier gives 0 total days and is kept.
            JSONNode.KeyEnumerator enumerator = jsonStringObject["date"][historyCount - 1].Keys;
            enumerator.MoveNext();
            // a week from last day
            DateTime priorWeekDate = DateTime.Parse(enumerator.Current).AddDays(-7);

            for (int i = 0; i < historyCount; i++) {
                // should be only one object in here
                foreach (KeyValuePair<string, JSONNode> pair in jsonStringObject["date"][i]) {
                    if ((DateTime.Parse(pair.Key.ToString()) - priorWeekDate).TotalDays >= 0) {
                        foreach (KeyValuePair<string, JSONNode> childPair in pair.Value) {
                            HistoryBoxObject historyObj = new HistoryBoxObject(childPair.Key, DateTime.Parse(pair.Key), childPair.Value.AsInt);
                            historyObjectStack.Push(historyObj);
                            // Yields after each child, each date key and each array element spread
                            // the parsing over frames, so the list appears some frames after the
                            // call.
                            yield return null;
                        }
                    }
                    yield return null;
                }
                yield return null;
            }

            // day starts at 0, which no day of month equals, so the first box always gets a date
            // header; after that, a header is added whenever the day of month differs from the
            // previous box.
            int day = 0;
            // use ienumerable to go through the list
            foreach (HistoryBoxObject historyObj in historyObjectStack) {
                if (day != historyObj.Date.Day) {
                    day = historyObj.Date.Day;
                    GameObject historyDateObject = Instantiate(HistoryDatePrefab, HistoryBoxContentContainer.transform);
                    historyObjectList.Add(historyDateObject);
                    // The header text is DateTimeFormatter.GetMonth for the month number,
                    // upper-cased, followed by the day number.
                    historyDateObject.GetComponent<Text>().text = DateTimeFormatter.GetMonth(historyObj.Date.Month).ToUpper() + " " + historyObj.Date.Day;
                }

                GameObject newHistoryObject = Instantiate(HistoryBoxObjectPrefab, HistoryBoxContentContainer.transform);
                historyObjectList.Add(newHistoryObject);
                HistoryBoxUIController historyBoxUIController = newHistoryObject.GetComponent<HistoryBoxUIController>();
                historyBoxUIController.HistoryBoxScript = historyObj;
                historyBoxUIController.SetUpUI();
                yield return null;
            }
        }

    }


    /// <summary>
    /// Clears first, waits a quarter of a real-time second, then resets both result flags so an
    /// earlier call's result is not read. It then requests the history and waits for either flag.
    /// The rebuild runs on failure too, using whatever history JSON the data store holds.
    /// </summary>
    IEnumerator RefreshHistoryCoroutine() {
        // clear it first then make sure we are not listening to failed or success messages
        ClearHistory();
        yield return new WaitForSecondsRealtime(0.25f);
        PlayfabLoginManager.instance.isPlayFabNextCallSuccess = false;
        PlayfabLoginManager.instance.isPlayFabNextCallFailed = false;
        PlayfabApiCalls.instance.PlayFabGetHistoryData();
        yield return new WaitUntil(() => PlayfabLoginManager.instance.isPlayFabNextCallSuccess || PlayfabLoginManager.instance.isPlayFabNextCallFailed);
        CreateHistoryBoxObjects(PlayfabDataStore.historyJsonUserPublisherData);
    }
}
