/************************************************
 *         PlayfabLoginManager
 * 
 * Runs the start after the terms: logs in,
 * loads the player's data one call at a time
 * or together, builds the UI and queues the
 * pop-ups that the loaded data calls for.
 * 
 ***********************************************/
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using ZRand;

public class PlayfabLoginManager : MonoBehaviour
{
    public static PlayfabLoginManager instance;

    public delegate void OnSetUpProfileUIEvent(int level, float xpRatio, Sprite avatar);
    /// <summary>
    /// Invoked when the avatar download ends, whether it succeeded or not, with the level, the XP
    /// ratio and whatever sprite PlayfabDataStore holds at that time.
    /// </summary>
    public static event OnSetUpProfileUIEvent OnSetUpProfileUI;

    public delegate void OnAppPauseEvent();
    /// <summary>
    /// Fires only when the app goes into pause, not when it resumes.
    /// </summary>
    public static event OnAppPauseEvent OnAppPause;

    /// <summary>
    /// LogInCoroutine waits for this before it hides the loading canvas; DownloadAvatarCoroutine
    /// sets it false at its start and true at its end.
    /// </summary>
    public bool isAvatarDownloadCoroutineFinished;
    public bool isIconBannerDownloadCoroutineFinished;
    /// <summary>
    /// These two flags are set by PlayfabApiCalls' success and fail events and are never cleared by
    /// the handlers, so every caller clears both before a call (as Call and the gift card purchase
    /// do); otherwise a leftover true ends the next wait at once.
    /// </summary>
    public bool isPlayFabNextCallSuccess;
    public bool isPlayFabNextCallFailed;

    private const string lastLevelSeenKey = "LastLevelSeen";

    /// <summary>
    /// Counts the answers to the parallel loading calls through IncrementReturnedCallsCounter.
    /// </summary>
    private int returnedCallsCounter;
    /// <summary>
    /// Starts at 1, so the bar ratio cannot divide by zero before LogInCoroutine sets the real
    /// count.
    /// </summary>
    private int loadingCallsCount = 1;
    private Coroutine loginCoroutine;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    private void OnEnable()
    {
        // The handlers are removed in OnDisable, so a disabled manager leaves nothing attached to
        // PlayfabApiCalls' static events.
        PlayfabApiCalls.OnApiCallSuccess += OnApiCallSuccessEventHandler;
        PlayfabApiCalls.OnApiCallFail += OnApiCallFailEventHandler;
    }

    private void OnDisable()
    {
        PlayfabApiCalls.OnApiCallSuccess -= OnApiCallSuccessEventHandler;
        PlayfabApiCalls.OnApiCallFail -= OnApiCallFailEventHandler;
    }

    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
            OnAppPause?.Invoke();
    }

    private void OnApiCallSuccessEventHandler()
    {
        isPlayFabNextCallSuccess = true;
    }

    private void OnApiCallFailEventHandler()
    {
        isPlayFabNextCallFailed = true;
    }

    public void PlayFabLogIn()
    {
        loginCoroutine = StartCoroutine(LogInCoroutine());
    }

    public void RestartPlayFabLogin()
    {
        Debug.Log("RESTARTING PLAYFAB LOGIN");
        // The running login is stopped before the counter and bar are reset, so the old coroutine
        // cannot go on waiting against the new count.
        StopPlayFabLogin();
        returnedCallsCounter = 0;
        UIController.instance.SetLoadingBarFillImageAmount(0f);
        PlayFabLogIn();
    }

    public void StopPlayFabLogin()
    {
        if (loginCoroutine != null)
            StopCoroutine(loginCoroutine);
        // Cleared whether or not a coroutine was running, so the field never points at a stopped
        // coroutine.
        loginCoroutine = null;
    }

    public void IncrementReturnedCallsCounter()
    {
        returnedCallsCounter++;
        // The fill is answers over expected calls, capped at 1: with 13 calls, 5 answers give
        // about 0.38, and extra answers keep the bar full.
        UIController.instance.SetLoadingBarFillImageAmount(Mathf.Min(1f, (float)returnedCallsCounter / loadingCallsCount));
    }

    public void LinkGooglePlayAccount()
    {
        StartCoroutine(LinkGooglePlayAccountCoroutine());
    }

    private IEnumerator LinkGooglePlayAccountCoroutine()
    {
        // Without a server auth code, the device login runs first and linking waits, with no
        // timeout, until that login stores a code.
        if (PlayfabDataStore.playStoreServerAuthCode == null)
        {
            DeviceLoginManager.instance.LogIn();
            yield return new WaitUntil(() => PlayfabDataStore.playStoreServerAuthCode != null);
        }
        PlayfabApiCalls.instance.PlayFabLinkGoogleAccount(PlayfabDataStore.playStoreServerAuthCode, true);
    }

    // one step of the login: clears both flags, makes the call and waits for either
    private IEnumerator Call(Action call)
    {
        isPlayFabNextCallSuccess = false;
        isPlayFabNextCallFailed = false;
        call();
        // Call does not say which flag ended the wait; callers read isPlayFabNextCallFailed
        // themselves afterwards.
        yield return new WaitUntil(() => isPlayFabNextCallSuccess || isPlayFabNextCallFailed);
    }

    // makes each missing value again with its Set cloud script, then reads them all again
    private IEnumerator RemakeMissingData(Action read, params (string value, Action set)[] data)
    {
        bool isDataMissing = false;
        // The tuple values were read when RemakeMissingData was called, so the Set calls below do
        // not change what this loop sees; only the final read refreshes PlayfabDataStore.
        foreach ((string value, Action set) in data)
        {
            // Only null counts as missing; an empty string is kept as it is.
            if (value == null)
            {
                isDataMissing = true;
                // Each Set call is awaited before the next, and a failed one does not stop the
                // loop.
                yield return Call(set);
            }
        }
        // The read runs once, and only if some Set ran: with the profile missing and player
        // winnings present, this means one Set call and then one read.
        if (isDataMissing)
            yield return Call(read);
    }

    private IEnumerator LogInCoroutine()
    {
        PlayfabApiCalls api = PlayfabApiCalls.instance;

        // the device answers the advertising id on a later frame
        yield return new WaitUntil(() => PlayfabDataStore.advertisingID != null);
        // Only a failed device login ends the coroutine; later calls carry on whether they succeed
        // or fail.
        yield return Call(() => api.PlayFabLoginWithAndroidDevice(true));
        if (isPlayFabNextCallFailed)
            yield break;

        // each stops the login with its pop-up
        yield return Call(api.PlayFabCheckIfPlayBucksOffline);
        // The version is checked for the "android" platform.
        yield return Call(() => api.PlayFabGetApplicationVersionCloudScript("android"));

        // For a new account, the title data is set up first and then the publisher data, one after
        // the other; the welcome bonus pop-up is only queued here and shows when OpenQueue runs
        // near the end.
        if (api.isAccountNewlyMade)
        {
            yield return Call(api.PlayFabSetUpFirstTimeUserTitleDataCloudScript);
            yield return Call(api.PlayFabSetUpFirstTimeUserPublisherDataCloudScript);
            PopUpQueueController.instance.CreateWelcomeBonusPopUp();
        }

        List<string> userTitleDataKeys = new List<string> { "Profile", "playerWinnings" };
        List<string> userPublisherDataKeys = new List<string> { "playBucksEarnedLastSession", "History", "membership", "lifetimePlayBucksEarned", "lifetimePlayBucks", "multiplierTimeStamp" };
        List<string> gameContentKeys = new List<string> { "GamesList", "RedeemPlayBucksList", "LeaderboardPayouts", "ProfileEntries", "LevelingData", "Info", "FreeDrawing", "StatisticResetTimes", "Referral" };

        // These calls all start at once, with no waiting between them. The wait below counts
        // IncrementReturnedCallsCounter calls rather than the success and fail flags, so it ends
        // only once that method has been called as many times as there are entries here.
        List<Action> loadingCalls = new List<Action>
        {
            api.PlayFabGetAccountInfo,
            api.PlayFabGetEmail,
            () => api.PlayFabGetGameContentData(gameContentKeys),
            () => api.PlayFabGetUserTitleData(userTitleDataKeys),
            () => api.PlayFabGetUserPublisherData(userPublisherDataKeys),
            api.PlayFabGetPlayBucksBalanceCloudScript,
            api.PlayFabUpdatePlayBucksVirtualCurrencyCloudScript,
            () => api.PlayFabGetLeaderboard(100, 0, "playBucksAcquired"),
            () => api.PlayFabGetLeaderboardAroundPlayer("playBucksAcquired"),
            () => api.PlayFabGetLeaderboardAroundPlayer("freeDrawing"),
            api.PlayFabGetTitleNews,
            api.PlayFabGetCatalogItems,
            api.PlayFabCheckFreeDrawingWinValueCloudScript
        };

        // The counter, the expected count and the bar are reset before any call starts, so an
        // early answer is not lost or counted against the wrong total.
        returnedCallsCounter = 0;
        loadingCallsCount = loadingCalls.Count;
        UIController.instance.SetLoadingBarFillImageAmount(0f);
        foreach (Action call in loadingCalls)
            call();
        // Using >= means extra answers still end the wait; there is no timeout.
        yield return new WaitUntil(() => returnedCallsCounter >= loadingCallsCount);

        // user data that is missing is made again and read again
        yield return RemakeMissingData(() => api.PlayFabGetUserTitleData(userTitleDataKeys),
            (PlayfabDataStore.profileJsonUserTitleData, api.PlayFabSetProfileUserTitleDataCloudScript),
            (PlayfabDataStore.playerWinningsJsonUserTitleData, api.PlayFabSetPlayerWinningsUserTitleDataCloudScript));
        // Publisher data goes through the same remake-and-reread step, with up to six Set calls
        // followed by one read.
        yield return RemakeMissingData(() => api.PlayFabGetUserPublisherData(userPublisherDataKeys),
            (PlayfabDataStore.playBucksEarnedLastSessionUserPublisherData, api.PlayFabSetPlayBucksEarnedLastSessionPublisherDataCloudScript),
            (PlayfabDataStore.historyJsonUserPublisherData, api.PlayFabSetHistoryPublisherDataCloudScript),
            (PlayfabDataStore.membershipUserPublisherData, api.PlayFabSetMembershipPublisherDataCloudScript),
            (PlayfabDataStore.lifetimePlayBucksEarnedUserPublisherData, api.PlayFabSetLifeTimePlayBucksEarnedPublisherDataCloudScript),
            (PlayfabDataStore.lifetimePlayBucksUserPublisherData, api.PlayFabSetLifeTimePlayBucksPublisherDataCloudScript),
            (PlayfabDataStore.multiplierTimeStampUserPublisherData, api.PlayFabSetMultiplierTimeStampPublisherDataCloudScript));

        // level and XP ratio from the profile and the leveling data
        JSONNode profile = JSON.Parse(PlayfabDataStore.profileJsonUserTitleData);
        // The levels array is indexed by level: levels[level - 1] holds the XP at which the
        // current level starts and levels[level] the XP for the next.
        JSONNode levels = JSON.Parse(PlayfabDataStore.levelingDataJson)["levels"];
        // A missing or zero level is read as 1, so the lowest index used is 0.
        int level = Mathf.Max(1, profile["level"].AsInt);
        int xp = profile["xp"].AsInt;
        int levelStartXP = levels[level - 1]["xp"].AsInt;
        int nextLevelXP = levels[level]["xp"].AsInt;
        PlayfabDataStore.playerLevel = level;
        PlayfabDataStore.playerCurrentLevel = level;
        // For example, start 200, next 500 and xp 350 give 150 / 300 = 0.5; when the next
        // threshold is not above the start, the ratio is 0 instead of a division by zero.
        PlayfabDataStore.playerXPRatio = nextLevelXP > levelStartXP ? (float)(xp - levelStartXP) / (nextLevelXP - levelStartXP) : 0f;
        // Kept as a string; later checks compare it with "true".
        PlayfabDataStore.isAlreadyReferred = profile["isreferred"].Value;
        PlayfabDataStore.referralPlayBucksRequirementAmount = JSON.Parse(PlayfabDataStore.referralJson)["requirement"].AsInt;

        // builds the UI
        UIController ui = UIController.instance;
        ui.SetUpUI();
        ui.CreateLORVOZAGameBoxObjects(PlayfabDataStore.gamesListJson);
        ui.CreateRedeemPlayBucksBoxObjects(PlayfabDataStore.redeemPlayBucksListJson);
        ui.CreateHistoryBoxObjects(PlayfabDataStore.historyJsonUserPublisherData);
        ui.CreateProfileEntryBoxObjects(PlayfabDataStore.profileEntriesJson);
        ui.SetUpNewsBox(PlayfabDataStore.newsTitle, PlayfabDataStore.newsBody);
        string multiplierEndTime = JSON.Parse(PlayfabDataStore.multiplierTimeStampUserPublisherData)["endtime"].Value;
        // An empty endtime falls back to the current UTC time; RoundtripKind keeps the UTC or
        // offset kind written in an ISO string.
        ui.SetUpMultiplierText(multiplierEndTime == "" ? DateTime.UtcNow : DateTime.Parse(multiplierEndTime, null, System.Globalization.DateTimeStyles.RoundtripKind));
        PlayfabFreeDrawingUIController.instance.RefreshFreeDrawing();
        PollfishController.instance.InitializePollfish();
        // The avatar and the icon/banner downloads run alongside the rest of the login; only the
        // avatar is waited for before the loading canvas closes.
        StartCoroutine(DownloadAvatarCoroutine(level, PlayfabDataStore.playerXPRatio));
        StartCoroutine(DownloadIconsAndBannersCoroutine());

        // Referral progress is fetched before the referral pop-ups below read
        // showReferralCompletionPopUp and referralPlayBucksAmount.
        if (PlayfabDataStore.isAlreadyReferred == "true")
            yield return Call(api.CheckReferralProgressCloudScript);

        // queues the pop-ups the loaded data calls for
        PopUpQueueController popUps = PopUpQueueController.instance;
        int playBucksEarned;
        // TryParse fails on null or non-numeric text, so a missing value queues no pop-up; the XP
        // still needed for the next level is clamped to at least 0.
        if (int.TryParse(PlayfabDataStore.playBucksEarnedLastSessionUserPublisherData, out playBucksEarned) && playBucksEarned > 0)
            popUps.CreatePlayBucksGainedPopUp(playBucksEarned, Mathf.Max(0, nextLevelXP - xp));

        int playBucksRewarded;
        if (int.TryParse(PlayfabDataStore.playBucksRewardedLastSessionUserPublisherData, out playBucksRewarded) && playBucksRewarded > 0)
            popUps.CreatePlayBucksCashBackPopUp(playBucksRewarded);

        // PlayerPrefs keeps the last level for which a pop-up was shown, defaulting to 1. A jump
        // from 2 to 4 therefore shows a single pop-up for level 4, and level 1 never shows one.
        if (level > PlayerPrefs.GetInt(lastLevelSeenKey, 1))
        {
            // The reward for reaching this level is read from the same entry that gives the
            // level's starting XP.
            JSONNode levelData = levels[level - 1];
            TrophyRoadReward reward = new TrophyRoadReward((TrophyRoadRewardType)levelData["rewardtype"].AsInt, levelData["playbucks"].AsInt, 2f, levelData["minutes"].AsInt);
            popUps.CreateLevelingPopUp(level, reward);
            // The level is saved as seen before the cloud script call, so the pop-up is not queued
            // again on the next start even if that call fails.
            PlayerPrefs.SetInt(lastLevelSeenKey, level);
            api.PlayFabLevelUpCloudScript();
        }

        // The comparison is case-sensitive against "True".
        if (PlayfabDataStore.isFreeDrawingWin == "True")
            PlayfabFreeDrawingUIController.instance.ClaimReward();

        // A tier of 0, or a missing key, queues no pop-up.
        int leaderboardTierWon = JSON.Parse(PlayfabDataStore.playerWinningsJsonUserTitleData)["leaderboardwin"].AsInt;
        if (leaderboardTierWon > 0)
            popUps.CreateLeaderboardWinnerPopUp(leaderboardTierWon);

        if (PlayfabDataStore.googlePlayLinkInfo == null)
            popUps.CreateLinkGameHubPopUp();

        if (PlayfabDataStore.isAlreadyReferred == "true")
        {
            if (PlayfabDataStore.showReferralCompletionPopUp)
                popUps.CreateReferralCompletionPopUp(PlayfabDataStore.referralPlayBucksAmount);
            else
            {
                int lifetimePlayBucksEarned;
                // A failed parse leaves the value at 0, and the requirement pop-up is still
                // queued.
                int.TryParse(PlayfabDataStore.lifetimePlayBucksEarnedUserPublisherData, out lifetimePlayBucksEarned);
                popUps.CreateReferralRequirementPopUp(lifetimePlayBucksEarned, PlayfabDataStore.referralPlayBucksRequirementAmount);
            }
        }

        // The queue opens only after every pop-up for this login is queued, so they show one after
        // another from the first.
        PopUpQueueUIController.instance.OpenQueue(1f);

        // the profile and leaderboard take the avatar before their panels go off
        yield return new WaitUntil(() => isAvatarDownloadCoroutineFinished);
        // After the avatar is handed to OnSetUpProfileUI, one more frame passes before the loading
        // canvas and the other panels are turned off.
        yield return null;
        ui.ToggleLoadingCanvas(false);
        ui.TurnOffAllPanelsExceptGames();
        // Cleared at a normal finish, so StopPlayFabLogin then has nothing to stop.
        loginCoroutine = null;
    }

    private IEnumerator DownloadAvatarCoroutine(int level, float xpRatio)
    {
        isAvatarDownloadCoroutineFinished = false;
        string avatarURL = PlayfabDataStore.playfabReturnedAvatarURL;
        // Tries the URL from PlayFab first, then the cached URL, then the default.
        if (string.IsNullOrEmpty(avatarURL))
            avatarURL = ZPlayerPrefs.HasKey("cachedAvatarURL") ? ZPlayerPrefs.GetString("cachedAvatarURL") : PlayfabDataStore.defaultAvatarURL;

        if (!string.IsNullOrEmpty(avatarURL))
        {
            WWW www = new WWW(avatarURL);
            yield return www;
            // On an error the previous avatarSprite is kept, and the flag and event below still
            // run.
            if (www.error == null)
            {
                // LoadImage replaces the 2x2 placeholder size with the image's own size.
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(www.bytes);
                // The sprite covers the whole texture, with its pivot at the centre.
                PlayfabDataStore.avatarSprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                Debug.LogWarning("AVATAR DOWNLOAD FAILED: " + www.error);
            }
        }

        isAvatarDownloadCoroutineFinished = true;
        OnSetUpProfileUI?.Invoke(level, xpRatio, PlayfabDataStore.avatarSprite);
    }

    private IEnumerator DownloadIconsAndBannersCoroutine()
    {
        isIconBannerDownloadCoroutineFinished = false;
        // The saved cache is loaded before the comparisons below and is written back once after
        // the loop.
        DataStore.Load();

        foreach (KeyValuePair<string, JSONNode> game in (JSONObject)JSON.Parse(PlayfabDataStore.gamesListJson))
        {
            // The "version" entry of the games list is not a game, and inactive games get no
            // download.
            if (game.Key == "version" || !game.Value["isactive"].AsBool)
                continue;

            string title = game.Value["gamename"].Value;
            string iconURL = game.Value["gameiconurl"].Value;
            string bannerURL = game.Value["gamebannerurl"].Value;
            GameData gameData;
            PlayerDataStore.GamesData.TryGetValue(title, out gameData);

            // A game is downloaded again when it has no cache entry or when either URL has
            // changed; a stored null URL never matches, so failed downloads are retried.
            if (gameData == null || gameData.GameIconURL != iconURL || gameData.GameBannerURL != bannerURL)
            {
                WWW icon = new WWW(iconURL);
                // The icon and banner download one after the other, and each game waits for the
                // one before it.
                yield return icon;
                WWW banner = new WWW(bannerURL);
                yield return banner;
                // a failed download keeps no URL, so the next start tries again
                PlayerDataStore.GamesData[title] = new GameData(icon.error == null ? icon.bytes : new byte[0],
                    banner.error == null ? banner.bytes : new byte[0],
                    icon.error == null ? iconURL : null,
                    banner.error == null ? bannerURL : null);
            }
        }

        DataStore.Save();
        isIconBannerDownloadCoroutineFinished = true;
    }
}
