/*
 * Wraps PlayFab client calls for a Unity game: logins and account links, leaderboards and
 * statistics, reads and writes of per-player title and publisher data, title data, the catalog,
 * purchase validation, and many named CloudScript functions that change a currency balance,
 * free-drawing tickets and profile data. Each public method sends one asynchronous request and
 * does its work later inside the result or error lambda. That work mostly means copying values
 * into the static PlayfabDataStore and refreshing UI singletons. Most callbacks end by raising the
 * static OnApiCallSuccess or OnApiCallFail event, and many success paths first call
 * PlayfabLoginManager.instance.IncrementReturnedCallsCounter. Those events and that counter are
 * the only completion signals the methods expose, and InvokeMethods lets a caller run a list of
 * these methods by name.
 */
using System;
using UnityEngine.Purchasing;
using PlayFab.ClientModels;
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using UnityEngine;
using System.Security.Cryptography;
using System.Linq;
using System.Text;


/// <summary>
/// Every public method returns as soon as its request is queued, so nothing a method writes to
/// PlayfabDataStore is visible until its callback has run. Callers that need the data must wait for
/// OnApiCallSuccess or the login manager's counter rather than reading the store right after the
/// call.
/// </summary>
public class PlayfabApiCalls : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first Awake that finds it null; a later instance of this component leaves it
    /// pointing at the first one.
    /// </summary>
    public static PlayfabApiCalls instance;

    public delegate void OnApiCallSuccessEvent();
    /// <summary>
    /// Raised through FirePlayFabApiCallSuccessEvent. It carries no arguments, so a listener cannot
    /// tell which request finished and must know from its own call order what it is waiting for.
    /// Some flows raise it twice for one call, such as a Google link or an email update, because
    /// they chain a second request that raises it as well.
    /// </summary>
    public static event OnApiCallSuccessEvent OnApiCallSuccess;

    public delegate void OnApiCallFailEvent();
    /// <summary>
    /// Not every error path raises this. Several CloudScript wrappers only log the error, and the
    /// Set...Data scripts call RestartPlayFabLogin instead. A listener that waits for either event
    /// can therefore wait forever on those calls.
    /// </summary>
    public static event OnApiCallFailEvent OnApiCallFail;

    public delegate void OnProfileDataUpdateEvent();
    /// <summary>
    /// Raised after the UpdateProfileData script succeeds and after a contact email is stored, each
    /// time just before the info entry panel is closed.
    /// </summary>
    public static event OnProfileDataUpdateEvent OnProfileDataUpate;

    public delegate void OnGameHubLinkedEvent();
    /// <summary>
    /// Raised only from the success callback of PlayFabLinkGoogleAccount, after the display-name
    /// update has been sent and the local Google link record has been set.
    /// </summary>
    public static event OnGameHubLinkedEvent OnGameHubLinked;

    /// <summary>
    /// Set to true by each login callback whose result reports a newly created account. Nothing in
    /// this class resets it to false, so it stays true for the rest of the session once any login
    /// created an account.
    /// </summary>
    public bool isAccountNewlyMade;
    /// <summary>
    /// Written only from the purchasevalid field returned by the gift-card script. If that script
    /// returns a null result, the previous value is kept.
    /// </summary>
    public bool isPurchaseValid;

    [SerializeField]
    private PlayfabLeaderBoardUIController playFabLeaderboardUIController;

    /// <summary>
    /// Title-data keys read by PlayFabGetGameContentData. Each one is copied into a matching
    /// PlayfabDataStore JSON string field.
    /// </summary>
    private const string gamesListGameContentKey = "GamesList";
    private const string leaderboardPayoutsGameContentKey = "LeaderboardPayouts";
    private const string profileEntriesGameContentKey = "ProfileEntries";
    private const string redeemPlayBucksListGameContentKey = "RedeemPlayBucksList";
    private const string applicationVersionGameContentKey = "Version";
    private const string freeDrawingGameContentKey = "FreeDrawing";
    private const string statisticResetTimesGameContentKey = "StatisticResetTimes";
    private const string levelingDataGameContentKey = "LevelingData";

    /// <summary>
    /// Further title-data keys that PlayFabGetGameContentData copies in the same way.
    /// </summary>
    private const string infoGameContentKey = "Info";
    private const string referralGameContentKey = "Referral";

    /// <summary>
    /// Keys into per-player title data, fetched with GetUserData by PlayFabGetUserTitleData and
    /// PlayFabCheckPlayerWinningsTitleData.
    /// </summary>
    private const string profileUserTitleDataKey = "Profile";
    private const string iapPurchaseTitleDataKey = "iap_purchase";
    private const string playerWinningsUserTitleDataKey = "playerWinnings";
    /// <summary>
    /// Although it sits with the title-data keys, this key is looked up in the publisher-data
    /// response inside PlayFabGetUserPublisherData.
    /// </summary>
    private const string playBucksEarnedLastSession = "playBucksEarnedLastSession";
    
    /// <summary>
    /// Keys into per-player publisher data, read by PlayFabGetUserPublisherData,
    /// PlayFabGetHistoryData and PlayFabGetUserPublisherDataSingle.
    /// </summary>
    private const string historyUserPublisherDataKey = "History";
    private const string membershipUserPublisherDataKey = "membership";
    private const string lifetimePlayBucksEarnedUserPublisherDataKey = "lifetimePlayBucksEarned";
    private const string lifetimePlayBucksPublisherDataKey = "lifetimePlayBucks";
    private const string multiplierTimeStampPublisherDataKey = "multiplierTimeStamp";
    private const string playBucksRewardedLastSession = "playBucksRewardedLastSession";
    private const string playBucksMembershipBonusRewardedLastSession = "playBucksMembershipBonusRewardedLastSession";

    /// <summary>
    /// PlayFabGetLeaderboardAroundPlayer compares its argument against these two names to choose
    /// which store fields to fill. The comparison is exact and case-sensitive, so any other string
    /// still makes the request but stores nothing from it.
    /// </summary>
    private string playBucksStatisticName = "playBucksAcquired";
    private string freeDrawingStatisticName = "freeDrawing";

    /// <summary>
    /// Sets up the singleton and the one-entry statistic list that the test-account loop later
    /// writes into.
    /// </summary>
    public void Awake()
    {
        // The null check keeps the first registered instance, so a duplicate component in another
        // scene does not take over the static reference.
        if (instance == null)
        {
            instance = this;
        }

        // PlayFabUpdateUserTitleDisplayNameTESTACCOUNTLOOP writes to element 0 of this list, so
        // the list must hold at least one entry before that loop runs.
        teststatisticUpdateList = new List<StatisticUpdate>();
        StatisticUpdate statisticUpdate = new StatisticUpdate();
        statisticUpdate.StatisticName = "leaderboard_score";
        statisticUpdate.Value = 0;
        teststatisticUpdateList.Add(statisticUpdate);
    }

    /// <summary>
    /// Sends the caller's list unchanged, and PlayFab applies each StatisticUpdate to the statistic
    /// of that name. On success it only raises OnApiCallSuccess and stores nothing locally.
    /// </summary>
    public void PlayFabUpdatePlayerStatistic(List<StatisticUpdate> statisticUpdate)
    {
       PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest
       {
           Statistics = statisticUpdate
       },
       result => 
       {
           FirePlayFabApiCallSuccessEvent();
       },
       error=> 
       {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
       }
       ); 
    }

    /// <summary>
    /// Logs in using PlayfabDataStore.advertisingID as the custom ID. When createAccount is false,
    /// PlayFab rejects an ID it has never seen instead of creating an account, and the error path
    /// raises OnApiCallFail. On success the PlayFab ID is stored, new accounts are flagged, and the
    /// result goes to the push notification controller before the success event.
    /// </summary>
    public void PlayFabLoginWithCustomID(bool createAccount)
    {
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest()
        {
            CustomId = PlayfabDataStore.advertisingID,
            CreateAccount = createAccount,
            TitleId = PlayFabSettings.TitleId
        }, result => 
        {
            // The ID is stored before the success event so that listeners reacting to that event
            // can already use PlayfabDataStore.playFabID in follow-up requests.
            PlayfabDataStore.playFabID = result.PlayFabId;
            if(result.NewlyCreated)
            {
                isAccountNewlyMade = true;
            }

            // The push notification controller gets the login result first, and only afterwards
            // does the success event go out to listeners.
            PushNotificationController.instance.OnPfLogin(result);
            Debug.Log(">PLAYFAB: LOGGED IN WITH CUSTOM ID");

            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.LogWarning(">PLAYFAB: PlayFabLoginWithCustomID {" + createAccount + "} ERROR");
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// Links advertisingID as a custom ID to whichever account is currently logged in, so a login
    /// must have completed first. The request sets no ForceLink.
    /// </summary>
    public void PlayFabLinkCustomID()
    {
        PlayFabClientAPI.LinkCustomID(new LinkCustomIDRequest()
        {
            CustomId = PlayfabDataStore.advertisingID
        }, result => 
        {
            Debug.Log(">PLAYFAB: LINKED CUSTOM ID");
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.LogError(">PLAYFAB: PlayFabLinkCustomID ERROR");
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// Same flow as the custom-ID login, but advertisingID is sent as the Android device ID.
    /// </summary>
    public void PlayFabLoginWithAndroidDevice(bool createAccount)
    {
        PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest()
        {
            AndroidDeviceId = PlayfabDataStore.advertisingID,
            CreateAccount = createAccount,
            TitleId = PlayFabSettings.TitleId
        }, result => 
        {
            PlayfabDataStore.playFabID = result.PlayFabId;
            if(result.NewlyCreated)
            {
                isAccountNewlyMade = true;
            }

            PushNotificationController.instance.OnPfLogin(result);
            Debug.Log(">PLAYFAB: LOGGED IN WITH ANDROID DEVICE");
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.LogWarning(">PLAYFAB: PlayFabLoginWithAndroidDevice {" + createAccount + "} ERROR");
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// Runs the CheckMembershipStatus script. Only a true result changes local state. A false or
    /// null result leaves PlayfabDataStore.isPlayBucksMember as it was, so this call can turn
    /// membership on but never off.
    /// </summary>
    public void PlayFabCheckPlayBucksMembershipStatusCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "CheckMembershipStatus",
            GeneratePlayStreamEvent = true
        },
        result => 
        {
            OutputLog(result);
            Debug.Log(result.FunctionResult);

            if(result.FunctionResult != null)
            {
                // Unboxes FunctionResult as a bool, so the script is expected to return a plain
                // JSON boolean rather than an object.
                if((bool)result.FunctionResult)
                {
                    PlayfabDataStore.isPlayBucksMember = true;
                }
            }
            else
            {
                Debug.Log("FUNCTION RESUT NULL");
            }

            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// When useDeviceID is true the Unity device identifier is sent, otherwise advertisingID is.
    /// PlayFabLinkIOSDeviceID makes the same choice, so a login and a link with the same flag use
    /// the same ID.
    /// </summary>
    public void PlayFabLoginWithIOSDevice(bool createAccount, bool useDeviceID)
    {
        PlayFabClientAPI.LoginWithIOSDeviceID(new LoginWithIOSDeviceIDRequest()
        {
            DeviceId  = useDeviceID ? SystemInfo.deviceUniqueIdentifier:PlayfabDataStore.advertisingID,
            CreateAccount = createAccount,
            TitleId = PlayFabSettings.TitleId
        }, result => 
        {
            PlayfabDataStore.playFabID = result.PlayFabId;
            if(result.NewlyCreated)
            {
                isAccountNewlyMade = true;
            }
            
            PushNotificationController.instance.OnPfLogin(result);
            Debug.Log(">PLAYFAB: LOGGED IN WITH IOS DEVICE");
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.LogWarning(">PLAYFAB: PlayFabLoginWithIOSDevice {" + createAccount + "} ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// The guard tests the stored PlayfabDataStore.playStoreServerAuthCode, while the request sends
    /// the serverAuthCode argument. When the stored code is null, no request is made and
    /// OnApiCallFail is raised at once.
    /// </summary>
    public void PlayFabLoginWithGoogleAccount(string serverAuthCode, bool createAccount)
    {
        if(PlayfabDataStore.playStoreServerAuthCode != null)
        {
            PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                ServerAuthCode = serverAuthCode,
                CreateAccount = createAccount,
        
            }, result => 
            {
                PlayfabDataStore.playFabID = result.PlayFabId;
                if(result.NewlyCreated)
                {
                    isAccountNewlyMade = true;
                }

                PushNotificationController.instance.OnPfLogin(result);
                Debug.Log(">PLAYFAB: LOGGED IN WITH GOOGLE PLAY");
                FirePlayFabApiCallSuccessEvent();
            },
            error=> 
            {
                Debug.LogWarning(">PLAYFAB: PlayFabLoginWithGoogleAccount {" + createAccount + "} ERROR");
                Debug.Log(error.ErrorMessage);
                Debug.Log(error.ErrorDetails);
                FirePlayFabApiCallFailEvent();
            }
            );

            
        }
        else
        {
            FirePlayFabApiCallFailEvent();
        }
    }

    /// <summary>
    /// Requires PlayfabDataStore.gameCenterID. When it is null the method raises OnApiCallFail
    /// without sending a request. Unlike the device and Google logins, this success path does not
    /// pass the result to PushNotificationController.
    /// </summary>
    public void PlayFabLoginWithGameCenter(bool createAccount)
    {
        if (PlayfabDataStore.gameCenterID != null)
        {
            PlayFabClientAPI.LoginWithGameCenter(new LoginWithGameCenterRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = createAccount,
                PlayerId = PlayfabDataStore.gameCenterID,
            }, result =>
            {
                PlayfabDataStore.playFabID = result.PlayFabId;

                if(result.NewlyCreated)
                {
                    isAccountNewlyMade = true;
                }

                Debug.Log(">PLAYFAB: LOGGED IN WITH GAME CENTER");
                FirePlayFabApiCallSuccessEvent();
            },
        error =>
        {
                Debug.LogWarning(">PLAYFAB: PlayFabLoginWithGameCenter {" + createAccount + "} ERROR");
                Debug.Log(error.ErrorMessage);
                Debug.Log(error.ErrorDetails);
                FirePlayFabApiCallFailEvent();
            });

        }
        else
        {
            FirePlayFabApiCallFailEvent();
        }
    }

    /// <summary>
    /// Links the stored Game Center ID to the logged-in account, and forceLink is passed straight
    /// through. A null ID fails immediately, in the same way as the Game Center login.
    /// </summary>
    public void PlayFabLinkGameCenter(bool forceLink)
    {
        if (PlayfabDataStore.gameCenterID != null)
        {
            PlayFabClientAPI.LinkGameCenterAccount(new LinkGameCenterAccountRequest()
            {
                GameCenterId = PlayfabDataStore.gameCenterID,
                ForceLink = forceLink,
            }, result =>
            {
                Debug.Log(">PLAYFAB: LINKED GAME CENTER");
                FirePlayFabApiCallSuccessEvent();
            },
        error =>
        {
                Debug.LogError(">PLAYFAB: PlayFabLinkGameCenter ERROR");
                Debug.Log(error.ErrorMessage);
                Debug.Log(error.ErrorDetails);
                FirePlayFabApiCallFailEvent();
            });

        }
        else
        {
            FirePlayFabApiCallFailEvent();
        }
    }


    /// <summary>
    /// Asks only for contact emails in the profile and keeps the first address. With no addresses
    /// it logs and leaves the previous userEmail in place. Either way it reports to the login
    /// manager's counter and raises success.
    /// </summary>
    public void PlayFabGetEmail()
    {
        Debug.Log("PlayFabGetEmail");
        PlayFabClientAPI.GetPlayerProfile(new GetPlayerProfileRequest()
        {
            PlayFabId = PlayfabDataStore.playFabID,
            ProfileConstraints = new PlayerProfileViewConstraints()
            {
                ShowContactEmailAddresses = true
            }
        },
        result => 
        {
            if (result.PlayerProfile.ContactEmailAddresses != null && result.PlayerProfile.ContactEmailAddresses.Count > 0)
            {
                PlayfabDataStore.userEmail = result.PlayerProfile.ContactEmailAddresses[0].EmailAddress;
            }
            else
            {
                Debug.Log("EMAIL ADDRESS NULL");
            }

            Debug.Log(">PLAYFAB: RETRIEVED EMAIL");
            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.LogError(">PLAYFAB: PlayFabGetEmail ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// Requests the version list of one statistic, reads the Version of the last entry, and then
    /// raises the success event.
    /// </summary>
    public void PlayFabGetPlayerStatisticVersions(string statisticName)
    {
        PlayFabClientAPI.GetPlayerStatisticVersions(new GetPlayerStatisticVersionsRequest()
        {
            StatisticName = statisticName
        },
        result => 
        {
            int version = result.StatisticVersions[result.StatisticVersions.Count-1].Version;
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.LogError(">PLAYFAB: PlayFabGetPlayerStatisticVersions ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// Links a caller-supplied Android device ID. forceRelink is sent as ForceLink, which lets
    /// PlayFab move that ID off another account.
    /// </summary>
    public void PlayFabLinkAndroidDeviceID(string deviceID, bool forceRelink)
    {
        PlayFabClientAPI.LinkAndroidDeviceID(new LinkAndroidDeviceIDRequest()
        {
            AndroidDeviceId = deviceID,
            ForceLink = forceRelink
        },
        result => 
        {
            Debug.Log(">PLAYFAB: LINKED ANDROID DEVICE");
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.LogError(">PLAYFAB: PlayFabLinkAndroidDeviceID ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// Chooses the ID in the same way as PlayFabLoginWithIOSDevice: the Unity device identifier
    /// when useDeviceID is true, otherwise advertisingID.
    /// </summary>
    public void PlayFabLinkIOSDeviceID(bool forceLink, bool useDeviceID)
    {
        PlayFabClientAPI.LinkIOSDeviceID(new LinkIOSDeviceIDRequest()
        {
            DeviceId = useDeviceID ? SystemInfo.deviceUniqueIdentifier:PlayfabDataStore.advertisingID,
            ForceLink = forceLink
        },
        result => 
        {
            Debug.Log(">PLAYFAB: LINKED IOS DEVICE");
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.LogError(">PLAYFAB: PlayFabLinkIOSDeviceID ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// A null code returns after a log line, with neither event raised, so a caller waiting on the
    /// events gets no answer.
    /// </summary>
    public void PlayFabLinkGoogleAccount(string serverAuthCode, bool forceLink)
    {
        if(serverAuthCode == null)
        {
            Debug.Log(">PLAYFAB: SERVER AUTH CODE NULL - ABORTING GOOGLE LINK");
            return;
        }
        PlayFabClientAPI.LinkGoogleAccount(new LinkGoogleAccountRequest()
        {
            ServerAuthCode = serverAuthCode,
            ForceLink = forceLink
        },
        result => 
        {
            // Starts a second request. Its callback stores the returned name, reports to the login
            // manager's counter and raises its own success event, so one link produces two success
            // events, and the second one arrives later.
            PlayFabUpdateUserTitleDisplayName(PlayfabDataStore.socialUserName);
            // Marks the account as linked locally with an empty, non-null record instead of
            // fetching account info again.
            PlayfabDataStore.googlePlayLinkInfo = new UserGoogleInfo();
            OnGameHubLinked?.Invoke();


            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.LogError(">PLAYFAB: PlayFabLinkGoogleAccount ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// Stores the display name that the server sends back, not the argument. It then reports to the
    /// login manager's counter before raising success.
    /// </summary>
    public void PlayFabUpdateUserTitleDisplayName(string displayName)
    {
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest()
        {
            DisplayName = displayName
        },
        result => 
        {
            PlayfabDataStore.playFabReturnedDisplayName = result.DisplayName;

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// A null URL returns without a request or any event. Any other string is sent unchanged as the
    /// avatar image URL.
    /// </summary>
    public void PlayFabUpdateAvatarUrl(string url)
    {
        if (url == null)
            return;

        PlayFabClientAPI.UpdateAvatarUrl(new UpdateAvatarUrlRequest()
        {
            ImageUrl = url
        },
        result =>
        {
            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// Copies the title display name and the custom-ID, Google and Android-device link records out
    /// of one account-info response. A link record is null in the response when that link does not
    /// exist on the account.
    /// </summary>
    public void PlayFabGetAccountInfo()
    {
        Debug.Log("PlayFabGetAccountInfo");
        PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest()
        {
            PlayFabId = PlayfabDataStore.playFabID
        },
        result => 
        {
            PlayfabDataStore.playFabReturnedDisplayName = result.AccountInfo.TitleInfo.DisplayName;
            PlayfabDataStore.customLinkInfo = result.AccountInfo.CustomIdInfo;
            PlayfabDataStore.googlePlayLinkInfo = result.AccountInfo.GoogleInfo;
            PlayfabDataStore.androidDeviceLinkInfo = result.AccountInfo.AndroidDeviceInfo;
            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// With MaxResultsCount set to 1, the response holds only the caller's own row, so
    /// Leaderboard[0] is the player's entry whenever the list is non-empty. The statistic name
    /// chooses which store fields that row fills.
    /// </summary>
    public void PlayFabGetLeaderboardAroundPlayer(string statisticName)
    {
        Debug.Log("PlayFabGetLeaderboardAroundPlayer");
        PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
        {
            StatisticName = statisticName,
            MaxResultsCount = 1,
            ProfileConstraints = new PlayerProfileViewConstraints()
            {
                ShowDisplayName = true,
                ShowAvatarUrl = true
            }
        },
        result =>
        {
            // For the free-drawing statistic, StatValue is stored as numberTicketsEntered along
            // with the statistic's next reset time. An empty leaderboard resets both to 0 and
            // null.
            if (statisticName == freeDrawingStatisticName)
            {
                if (result != null && result.Leaderboard.Count > 0)
                {
                    PlayfabDataStore.numberTicketsEntered = result.Leaderboard[0].StatValue;
                    PlayfabDataStore.nextFreeDrawingResetDateTime = result.NextReset;
                }
                else
                {
                    PlayfabDataStore.numberTicketsEntered = 0;
                    PlayfabDataStore.nextFreeDrawingResetDateTime = null;
                }
            }
            else if (statisticName == playBucksStatisticName)
            {
                if (result != null && result.Leaderboard.Count > 0)
                {
                    // Stores the whole row, then pulls the avatar URL from its profile. The
                    // request asked for ShowAvatarUrl, which is what fills that field.
                    PlayfabDataStore.playerLeaderboardEntry = result.Leaderboard[0];
                    PlayfabDataStore.playfabReturnedAvatarURL = PlayfabDataStore.playerLeaderboardEntry.Profile.AvatarUrl;
                    if (PlayfabDataStore.playfabReturnedAvatarURL != null)
                    {
                        // The preference is written only when the URL differs from the cached
                        // value, which avoids rewriting the same string after every fetch.
                        if (PlayfabDataStore.playfabReturnedAvatarURL != ZPlayerPrefs.GetString("cachedAvatarURL"))
                        {
                            ZPlayerPrefs.SetString("cachedAvatarURL", PlayfabDataStore.playfabReturnedAvatarURL);
                        }
                    }
                }
                else
                {
                    //if nobody is in the leaderboard display your own stats
                    PlayfabDataStore.playerLeaderboardEntry = new PlayerLeaderboardEntry()
                    {
                        DisplayName = PlayfabDataStore.playFabReturnedDisplayName,
                        Position = 0,
                        StatValue = 0,

                    };
                }
            }
            // Runs for every statistic name, including names that match neither branch, so the
            // counter and the success event fire even when nothing was stored.
            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
          Debug.Log(error.ErrorMessage);
          Debug.Log(error.ErrorDetails);
          FirePlayFabApiCallFailEvent();
        }
        );
    }//  GetLeaderboardAroundPlayer


    /// <summary>
    /// Fetches one page of the board. StartPosition is zero-based, so a start of 10 with a count of
    /// 10 returns ranks 10 to 19. Each call replaces leaderboardEntryList and
    /// nextBoardResetDateTime rather than appending.
    /// </summary>
    public void PlayFabGetLeaderboard(int maxResultsCount, int startPosition, string statisticName)
    {
        Debug.Log("PlayFabGetLeaderboard");
        PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest()
        {
            MaxResultsCount = maxResultsCount,
            ProfileConstraints = new PlayerProfileViewConstraints()
            {
                ShowDisplayName = true,
                ShowAvatarUrl = true
            },
            StartPosition = startPosition,
            StatisticName = statisticName
        },
        result => 
        {
            PlayfabDataStore.nextBoardResetDateTime = result.NextReset;
            PlayfabDataStore.leaderboardEntryList = result.Leaderboard;

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// Writes the caller's key and value pairs to per-player title data. Nothing is stored locally
    /// and no counter is touched.
    /// </summary>
    public void PlayFabUpdateUserData(Dictionary<string, string> dict)
    {
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest()
        {
            Data = dict
        },
        result => 
        {
            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// Sends the player's rank to LeaderboardWinAddVCAndHistory. A non-null result must be a JSON
    /// object with a newbalance field. The history refresh runs whether or not a result came back.
    /// </summary>
    public void PlayFabLeaderboardWinCloudScript(int rank)
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "LeaderboardWinAddVCAndHistory",
            FunctionParameter = new { rank = rank },
            GeneratePlayStreamEvent = true
        },
        result => 
        {
            OutputLog(result);
            if(result.FunctionResult != null)
            {
                // FunctionResult arrives as a deserialized object, so it is turned back into text
                // and parsed again with SimpleJSON. For example, {"newbalance":250} sets
                // playBucksAmountVC to 250 before the free-drawing and currency UI refresh.
                var jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString());
                PlayfabDataStore.playBucksAmountVC = (int)((SimpleJSON.JSONObject)jsonResult)["newbalance"];
                PlayfabFreeDrawingUIController.instance.RefreshFreeDrawing();
                UIController.instance.UpdatePlayBucksCurrencyUI();
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
            }
            UIController.instance.RefreshHistory();

            

            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Same balance, UI and history handling as PlayFabLeaderboardWinCloudScript, but the script
    /// takes no parameters.
    /// </summary>
    public void PlayFabFreeDrawingWinCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "FreeDrawingWinAddVCAndHistory",
            GeneratePlayStreamEvent = true
        },
        result => 
        {
            OutputLog(result);
            if (result.FunctionResult != null)
            {
                var jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString());
                PlayfabDataStore.playBucksAmountVC = (int)((SimpleJSON.JSONObject)jsonResult)["newbalance"];
                PlayfabFreeDrawingUIController.instance.RefreshFreeDrawing();
                UIController.instance.UpdatePlayBucksCurrencyUI();
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
            }
            UIController.instance.RefreshHistory();

            FirePlayFabApiCallSuccessEvent();
        },
        error=> 
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Always sends platform "android", whatever the device. Only a returncode of exactly
    /// "completed" sets showReferralCompletionPopUp to true. Any other code, or a null result,
    /// leaves that flag unchanged and still raises success.
    /// </summary>
    public void CheckReferralProgressCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "CheckReferralProgress",
            FunctionParameter = new { platform = "android" },
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            if (result.FunctionResult != null)
            {
                var jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString());
                // SimpleJSON compares the node's string value here, so a missing returncode just
                // fails the test and does not throw.
                if (jsonResult["returncode"] == "completed")
                {
                    Debug.Log("COMPLETED REFERRAL");
                    PlayfabDataStore.showReferralCompletionPopUp = true;
                }
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
            }

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Sends the enum member's name, so InfoEntryType.Age goes as "Age", together with both data
    /// strings. On success the order is: optional thank-you message, balance update, history
    /// refresh, OnProfileDataUpate, panel close, then OnApiCallSuccess.
    /// </summary>
    public void PlayFabUpdateProfileDataCloudScript(InfoEntryType entryType, string data, string profileJson)
    {
        Debug.Log("ENTRY TYPE: " + entryType);

        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "UpdateProfileData",
            FunctionParameter = new { entrytype = entryType.ToString(), datavalue = data, datavalue2 = profileJson },
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            // Only Gender and Age updates show the thank-you message here. Other entry types get
            // no message from this method.
            if(entryType == InfoEntryType.Gender || entryType == InfoEntryType.Age)
            {
                MessageManager.instance.ShowMessage("PROFILE UPDATED", "Thank you for updating your profile", false);
            }
            
            OutputLog(result);
            Debug.Log("ATTEMPTING TO FIRE EVENT");
            if (result.FunctionResult != null)
            {
                var jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString());
                PlayfabDataStore.playBucksAmountVC = (int)((SimpleJSON.JSONObject)jsonResult)["newbalance"];
                PlayfabFreeDrawingUIController.instance.RefreshFreeDrawing();
                UIController.instance.UpdatePlayBucksCurrencyUI();
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
            }
            UIController.instance.RefreshHistory();
            
            OnProfileDataUpate?.Invoke();
            UIController.instance.ToggleInfoEntryPanel(false);

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Runs the LevelUp script with no parameters. It only logs the script output and raises
    /// success.
    /// </summary>
    public void PlayFabLevelUpCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "LevelUp",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Writes every CloudScript log entry to the Unity console. A message containing the lowercase
    /// text "error" also prints its data and level and raises a console error, because Contains is
    /// case-sensitive and "Error" alone does not match. Levels other than "Info" are printed as an
    /// extra line.
    /// </summary>
    private static void OutputLog(PlayFab.ClientModels.ExecuteCloudScriptResult result)
    {
        foreach (LogStatement log in result.Logs)
        {
            Debug.Log("LOG - " + log.Message);
            if(log.Message!= null && log.Message.Contains("error"))
            {
                Debug.Log(log.Message);
                Debug.Log(log.Data);
                Debug.Log(log.Level);
                Debug.LogError("CLICK HERE");
            }
            if(log.Data != null)
            {
                Debug.Log("LOG - " + log.Data);
            }
            if(log.Level != "Info")
            {
                Debug.Log("LOG - " + log.Level);
            }
        }
    }

    /// <summary>
    /// The dollar amount becomes part of the function name, so 25 calls "PurchaseGiftCard25". A
    /// script must exist on the server for each amount a caller passes.
    /// </summary>
    public void PlayFabPurchaseGiftCardCloudScript(int dollarAmount)
    {
        string functionString = "PurchaseGiftCard" + dollarAmount;

        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = functionString,
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            Debug.Log(result.FunctionResult);
            if (result.FunctionResult != null)
            {
                // Parses the result as a JSON object. Its purchasevalid and newbalance fields feed
                // isPurchaseValid and the stored balance, and the free-drawing and currency UI are
                // refreshed afterwards.
                SimpleJSON.JSONObject jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString()) as SimpleJSON.JSONObject;
                isPurchaseValid = jsonResult["purchasevalid"].AsBool;

                PlayfabDataStore.playBucksAmountVC = (int)jsonResult["newbalance"];
                PlayfabFreeDrawingUIController.instance.RefreshFreeDrawing();
                UIController.instance.UpdatePlayBucksCurrencyUI();
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
            }

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Errors from SetFreeDrawingWinFalse are only logged, and OnApiCallFail is not raised.
    /// </summary>
    public void PlayFabSetFreeDrawingWinFalseCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "SetFreeDrawingWinFalse",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Success reports to the login manager's counter and raises success. On error it logs the HTTP
    /// details and calls RestartPlayFabLogin, and neither event fires. The Set...PublisherData
    /// methods below follow the same pattern, each running its own script name.
    /// </summary>
    public void PlayFabSetProfileUserTitleDataCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetProfileUserTitleData",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            Debug.Log("FINISHED - PlayFabSetProfileUserTitleDataCloudScript");

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            Debug.Log(error.ApiEndpoint);
            Debug.Log(error.HttpCode);
            Debug.Log(error.HttpStatus);

            PlayfabLoginManager.instance.RestartPlayFabLogin();
        });
    }

    /// <summary>
    /// On success it also sets isFreeDrawingWin to the string "False". That is the same text
    /// PlayFabCheckFreeDrawingWinValueCloudScript stores when the server's boolean result is false,
    /// because a boxed bool's ToString gives "False".
    /// </summary>
    public void PlayFabSetPlayerWinningsUserTitleDataCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetPlayerWinningsUserTitleData",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            PlayfabDataStore.isFreeDrawingWin = "False";
            Debug.Log("FINISHED - PlayFabSetPlayerWinningsUserTitleDataCloudScript");

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            Debug.Log(error.ApiEndpoint);
            Debug.Log(error.HttpCode);
            Debug.Log(error.HttpStatus);

            PlayfabLoginManager.instance.RestartPlayFabLogin();
        });
    }

    /// <summary>
    /// Runs SetPlayBucksEarnedLastSessionPublisherData with no parameters. On success it counts and
    /// signals success, and on error it restarts the login.
    /// </summary>
    public void PlayFabSetPlayBucksEarnedLastSessionPublisherDataCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetPlayBucksEarnedLastSessionPublisherData",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            Debug.Log("FINISHED - PlayFabSetPlayBucksEarnedLastSessionPublisherDataCloudScript");

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            Debug.Log(error.ApiEndpoint);
            Debug.Log(error.HttpCode);
            Debug.Log(error.HttpStatus);

            PlayfabLoginManager.instance.RestartPlayFabLogin();
        });
    }

    /// <summary>
    /// Runs SetHistoryPublisherData. It has the same counter, success and restart-on-error
    /// behaviour as the methods around it.
    /// </summary>
    public void PlayFabSetHistoryPublisherDataCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetHistoryPublisherData",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            Debug.Log("FINISHED - PlayFabSetHistoryPublisherDataCloudScript");

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            Debug.Log(error.ApiEndpoint);
            Debug.Log(error.HttpCode);
            Debug.Log(error.HttpStatus);

            PlayfabLoginManager.instance.RestartPlayFabLogin();
        });
    }

    /// <summary>
    /// Runs SetMembershipPublisherData. Success is counted, and an error restarts the login instead
    /// of raising OnApiCallFail.
    /// </summary>
    public void PlayFabSetMembershipPublisherDataCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetMembershipPublisherData",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            Debug.Log("FINISHED - PlayFabSetMembershipPublisherDataCloudScript");

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            Debug.Log(error.ApiEndpoint);
            Debug.Log(error.HttpCode);
            Debug.Log(error.HttpStatus);

            PlayfabLoginManager.instance.RestartPlayFabLogin();
        });
    }

    /// <summary>
    /// Runs SetLifeTimePlayBucksEarnedPublisherData, using the shared counter and restart pattern.
    /// </summary>
    public void PlayFabSetLifeTimePlayBucksEarnedPublisherDataCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetLifeTimePlayBucksEarnedPublisherData",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            Debug.Log("FINISHED - PlayFabSetLifeTimePlayBucksEarnedPublisherDataCloudScript");

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            Debug.Log(error.ApiEndpoint);
            Debug.Log(error.HttpCode);
            Debug.Log(error.HttpStatus);

            PlayfabLoginManager.instance.RestartPlayFabLogin();
        });
    }

    /// <summary>
    /// Runs SetLifeTimePlayBucksPublisherData. It differs from the method above only in the script
    /// name.
    /// </summary>
    public void PlayFabSetLifeTimePlayBucksPublisherDataCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetLifeTimePlayBucksPublisherData",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            Debug.Log("FINISHED - PlayFabSetLifeTimePlayBucksPublisherDataCloudScript");

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            Debug.Log(error.ApiEndpoint);
            Debug.Log(error.HttpCode);
            Debug.Log(error.HttpStatus);

            PlayfabLoginManager.instance.RestartPlayFabLogin();
        });
    }

    /// <summary>
    /// Runs SetMultiplierTimeStampPublisherData, using the shared counter and restart pattern.
    /// </summary>
    public void PlayFabSetMultiplierTimeStampPublisherDataCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetMultiplierTimeStampPublisherData",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            Debug.Log("FINISHED - PlayFabSetMultiplierTimeStampPublisherDataCloudScript");

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            Debug.Log(error.ApiEndpoint);
            Debug.Log(error.HttpCode);
            Debug.Log(error.HttpStatus);

            PlayfabLoginManager.instance.RestartPlayFabLogin();
        });
    }

    /// <summary>
    /// Runs SetPlayBucksRewardedLastSessionPublisherData, using the shared counter and restart
    /// pattern.
    /// </summary>
    public void PlayFabSetPlayBucksRewardedLastSessionPublisherDataCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetPlayBucksRewardedLastSessionPublisherData",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            Debug.Log("FINISHED - PlayFabSetPlayBucksRewardedLastSessionPublisherDataCloudScript");

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            Debug.Log(error.ApiEndpoint);
            Debug.Log(error.HttpCode);
            Debug.Log(error.HttpStatus);

            PlayfabLoginManager.instance.RestartPlayFabLogin();
        });
    }

    /// <summary>
    /// Unlike the Set... methods above it, success here raises the event without reporting to the
    /// login manager's counter. Errors still restart the login.
    /// </summary>
    public void PlayFabSetLeaderboardTiersWinFalseCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetLeaderboardTiersWinFalse",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.Error);
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            Debug.Log(error.ApiEndpoint);
            Debug.Log(error.HttpCode);
            Debug.Log(error.HttpStatus);

            PlayfabLoginManager.instance.RestartPlayFabLogin();
        });
    }

    /// <summary>
    /// Only the first news item is kept, as newsTitle and newsBody. An empty list leaves the
    /// previous values in place. Every item is still logged.
    /// </summary>
    public void PlayFabGetTitleNews()
    {
        Debug.Log("PlayFabGetTitleNews");
        PlayFabClientAPI.GetTitleNews(new GetTitleNewsRequest()
        {
        },
        result =>
        {
            if (result.News.Count > 0)
            {
                PlayfabDataStore.newsTitle = result.News[0].Title;
                PlayfabDataStore.newsBody = result.News[0].Body;
            }
            foreach(TitleNewsItem tni in result.News)
            {
                Debug.Log("NEWS TIMESTAMP: " + tni.Timestamp);
                Debug.Log("NEWS TITLE: " + tni.Title);
                Debug.Log("NEWS BODY: " + tni.Body);
            }

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }


    /// <summary>
    /// Sends the history name and reward amount to CreateHistoryEvent. Errors are only logged, with
    /// no fail event.
    /// </summary>
    public void PlayFabCreateHistoryEvent(string historyEventName, int playbucksAmount)
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "CreateHistoryEvent",
            FunctionParameter = new { HistoryName = historyEventName, RewardedPlaybucksAmount = playbucksAmount },
            GeneratePlayStreamEvent = true
        },
        result => 
        {
            OutputLog(result);
            FirePlayFabApiCallSuccessEvent();
        },
        error => 
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Fetches whichever keys the caller passes, but only the History key is examined. If the
    /// caller's list leaves out History, the record is always missing and
    /// isComingFromNonPlayBucksFirstTime becomes true.
    /// </summary>
    public void PlayFabGetUserPublisherDataSingle(List<string> key)
    {
        PlayFabClientAPI.GetUserPublisherData(new GetUserDataRequest()
        {
            Keys = key
        },
        result => 
        {
            UserDataRecord record = null;

            result.Data.TryGetValue(historyUserPublisherDataKey, out record);
            // The flag is true exactly when no History record was returned.
            PlayfabDataStore.isComingFromNonPlayBucksFirstTime = record == null;

            FirePlayFabApiCallSuccessEvent();
        },
        error => 
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Fetches only the playerWinnings title-data key and records whether it is absent. It does not
    /// read the record's value.
    /// </summary>
    public void PlayFabCheckPlayerWinningsTitleData()
    {
        List<string> keys = new List<string>();
        keys.Add(playerWinningsUserTitleDataKey);

        PlayFabClientAPI.GetUserData(new GetUserDataRequest()
        {
            Keys = keys
        },
        result =>
        {
            UserDataRecord record = null;

            result.Data.TryGetValue(playerWinningsUserTitleDataKey, out record);

            PlayfabDataStore.isPlayerWinningsDataMissing = record == null;

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Stores the History publisher-data JSON string, or null when the player has no such record.
    /// </summary>
    public void PlayFabGetHistoryData()
    {
        List<string> keys = new List<string>();
        keys.Add(historyUserPublisherDataKey);

        PlayFabClientAPI.GetUserPublisherData(new GetUserDataRequest()
        {
            Keys = keys
        },
        result =>
        {
            UserDataRecord record = null;

            result.Data.TryGetValue(historyUserPublisherDataKey, out record);
            PlayfabDataStore.historyJsonUserPublisherData = record == null ? null : record.Value;

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Writes the caller's key and value pairs to per-player publisher data. Success and failure
    /// only raise the matching event.
    /// </summary>
    public void PlayFabUpdateUserPublisherData(Dictionary<string, string> data)
    {
        PlayFabClientAPI.UpdateUserPublisherData(new UpdateUserDataRequest
        {
            Data = data
        },
        result => 
        {

            FirePlayFabApiCallSuccessEvent();
        },
        error => 
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Stores the full catalog and only then calls Purchaser.instance.Initialize, so catalogItems
    /// is already set when the purchaser starts.
    /// </summary>
    public void PlayFabGetCatalogItems()
    {
        Debug.Log("PlayFabGetCatalogItems");
        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest()
        {

        },
        result =>
        {
            PlayfabDataStore.catalogItems = result.Catalog;

            foreach (CatalogItem item in result.Catalog)
            {
                Debug.Log(">PLAYFAB: RETRIEVED ITEM: " + item.DisplayName);
            }
            Purchaser.instance.Initialize();

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Validates a Unity IAP purchase with Google Play through PlayFab. The price is sent in minor
    /// units, with the decimal part after two places truncated: a localized price of 4.99 becomes
    /// 499. Success hands the product ID to the purchaser. Failure clears its isPurchasingProduct
    /// flag so that another purchase can start.
    /// </summary>
    public void PlayFabValidateGooglePlayPurchase(PurchaseEventArgs args, Purchaser.GooglePurchase googleReceipt)
    {
        PlayFabClientAPI.ValidateGooglePlayPurchase(new ValidateGooglePlayPurchaseRequest()
        {
            // Pass in currency code in ISO format
            CurrencyCode = args.purchasedProduct.metadata.isoCurrencyCode,
            // Convert and set Purchase price
            PurchasePrice = (uint)(args.purchasedProduct.metadata.localizedPrice * 100),
            // Pass in the receipt (Unity IAPs format is different from standard Google Play format)
            ReceiptJson = googleReceipt.PayloadData.json,
            // Pass in the signature
            Signature = googleReceipt.PayloadData.signature
        }, result => {
            Debug.Log(">PLAYFAB: VALIDATED PURCHASE FOR: " + args.purchasedProduct.definition.id);
            Purchaser.instance.PurchaseSuccessful(args.purchasedProduct.definition.id);
            FirePlayFabApiCallSuccessEvent();
        }, error => {
            Debug.Log("Validation failed: " + error.GenerateErrorReport());
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            Purchaser.instance.isPurchasingProduct = false;
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Sends remainingTime as datevalue to SetMembershipExpiryDate. hasMembership takes the
    /// purchasevalid field, or false on a null result. Errors are only logged.
    /// </summary>
    public void PlayfabSetMembershipExpiryDate(double remainingTime)
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "SetMembershipExpiryDate",
            FunctionParameter = new { datevalue = remainingTime },
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            if (result.FunctionResult != null)
            {
                SimpleJSON.JSONObject jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString()) as SimpleJSON.JSONObject;
                PlayfabDataStore.hasMembership = jsonResult["purchasevalid"].AsBool;
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
                PlayfabDataStore.hasMembership = false;
            }
            FirePlayFabApiCallSuccessEvent();
        },
        error => 
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Returns silently when Unity reports no network. The points value comes from the PlayerPrefs
    /// key "itDoesNotMakeSense", which is 0 when unset. Errors are only logged.
    /// </summary>
    public void PlayFabUpdatePlayerStatisticCloudScript(int score)
    {
        if (!CheckIfConnected())
        {
            return;
        }

        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "UpdateStatistic",
            FunctionParameter = new { amount = score, points = PlayerPrefs.GetInt("itDoesNotMakeSense") },
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }
    /// <summary>
    /// Runs MadeIAPPurchase with no parameters. Success only logs the output and raises the event,
    /// and errors are only logged.
    /// </summary>
    public void PlayFabMadeIAPCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "MadeIAPPurchase",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Stores the script result as text, so a boolean true becomes "True" and a null result becomes
    /// null. PlayFabSetPlayerWinningsUserTitleDataCloudScript later resets it to "False".
    /// </summary>
    public void PlayFabCheckFreeDrawingWinValueCloudScript()
    {
        Debug.Log("PlayFabCheckFreeDrawingWinValueCloudScript");
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "CheckFreeDrawingWinValue",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            Debug.Log(result.FunctionResult);
            PlayfabDataStore.isFreeDrawingWin = result.FunctionResult != null ? result.FunctionResult.ToString() : null;

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            // Builds a three-line report: the HTTP code, the error enum with its message, and one
            // line per ErrorDetails entry. With no details the third line is empty.
            string errorStr = string.Format("HTTP:{0}", error.HttpCode);
            string errorStr2 = string.Format("ERROR:{0} -- {1}", error.Error, error.ErrorMessage);
            string errorDetails = string.Empty;

            if (error.ErrorDetails != null)
            {
                foreach (var pair in error.ErrorDetails)
                {
                    errorDetails += string.Format("{0} \n", pair.ToString());
                }
            }

            Debug.LogError(string.Format("{0}\n {1}\n {2}\n", errorStr, errorStr2, errorDetails));
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Runs the same CheckFreeDrawingWinValue script, but here a true boolean result triggers
    /// ClaimReward directly. Null or false just raises success.
    /// </summary>
    public void PlayFabCheckFreeDrawingWinValueAppsFlyerCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "CheckFreeDrawingWinValue",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            if(result.FunctionResult != null && (bool)result.FunctionResult)
            {
                PlayfabFreeDrawingUIController.instance.ClaimReward();
            }
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);

            FirePlayFabApiCallFailEvent();
        });
    }
    /// <summary>
    /// Reads the Profile and playerWinnings records from whatever keys were requested. TryGetValue
    /// sets record back to null on a miss, so reusing one variable cannot leak the first key's
    /// value into the second.
    /// </summary>
    public void PlayFabGetUserTitleData(List<string> keys)
    {
        Debug.Log("PlayFabGetUserTitleData");
        PlayFabClientAPI.GetUserData(new GetUserDataRequest()
        {
            Keys = keys
        },
        result =>
        {
            UserDataRecord record = null;

            result.Data.TryGetValue(profileUserTitleDataKey, out record);
            PlayfabDataStore.profileJsonUserTitleData = record == null ? null : record.Value;

            result.Data.TryGetValue(playerWinningsUserTitleDataKey, out record);
            PlayfabDataStore.playerWinningsJsonUserTitleData = record == null ? null : record.Value;

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.LogError(">PLAYFAB: PlayFabGetUserTitleData ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Each TryGetValue writes straight into a static store field, and a miss sets it to null. A
    /// key the caller did not request therefore clears the stored JSON for that key instead of
    /// keeping an older value.
    /// </summary>
    public void PlayFabGetGameContentData(List<string> keys)
    {
        Debug.Log("PlayFabGetGameContentData");
        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest()
        {
            Keys = keys
        },
        result =>
        {
            result.Data.TryGetValue(gamesListGameContentKey, out PlayfabDataStore.gamesListJson);
            result.Data.TryGetValue(redeemPlayBucksListGameContentKey, out PlayfabDataStore.redeemPlayBucksListJson);
            result.Data.TryGetValue(leaderboardPayoutsGameContentKey, out PlayfabDataStore.leaderboardPayoutsJson);
            result.Data.TryGetValue(profileEntriesGameContentKey, out PlayfabDataStore.profileEntriesJson);
            result.Data.TryGetValue(levelingDataGameContentKey, out PlayfabDataStore.levelingDataJson);
            result.Data.TryGetValue(infoGameContentKey, out PlayfabDataStore.infoJson);
            result.Data.TryGetValue(freeDrawingGameContentKey, out PlayfabDataStore.freeDrawingJson);
            result.Data.TryGetValue(statisticResetTimesGameContentKey, out PlayfabDataStore.statisticResetTimesJson);
            result.Data.TryGetValue(referralGameContentKey, out PlayfabDataStore.referralJson);

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.LogError(">PLAYFAB: PlayFabGetGameContentData ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Copies six publisher-data records into the store as strings, with null for any missing key.
    /// The membership JSON is parsed on the spot into hasMembership and membershipReward.
    /// </summary>
    public void PlayFabGetUserPublisherData(List<string> keys)
    {
        Debug.Log("PlayFabGetUserPublisherData");
        PlayFabClientAPI.GetUserPublisherData(new GetUserDataRequest()
        {
            Keys = keys
        },
        result =>
        {
            UserDataRecord record = null;
            result.Data.TryGetValue(playBucksEarnedLastSession, out record);
            PlayfabDataStore.playBucksEarnedLastSessionUserPublisherData = record == null ? null : record.Value;

            result.Data.TryGetValue(historyUserPublisherDataKey, out record);
            PlayfabDataStore.historyJsonUserPublisherData = record == null ? null : record.Value;

            result.Data.TryGetValue(membershipUserPublisherDataKey, out record);
            PlayfabDataStore.membershipUserPublisherData = record == null ? null : record.Value;

            // This must stay right after the membership lookup, because record is reused by the
            // lookups below. For example, {"membershipactive":true,"rewardamount":50} sets
            // hasMembership to true and membershipReward to 50.
            if(PlayfabDataStore.membershipUserPublisherData != null)
            {
                var jsonResult = SimpleJSON.JSON.Parse(record.Value);
                PlayfabDataStore.hasMembership = jsonResult["membershipactive"].AsBool;
                PlayfabDataStore.membershipReward = jsonResult["rewardamount"].AsInt;
            }

            result.Data.TryGetValue(lifetimePlayBucksEarnedUserPublisherDataKey, out record);
            PlayfabDataStore.lifetimePlayBucksEarnedUserPublisherData = record == null ? null : record.Value;

            result.Data.TryGetValue(lifetimePlayBucksPublisherDataKey, out record);
            PlayfabDataStore.lifetimePlayBucksUserPublisherData = record == null ? null : record.Value;

            result.Data.TryGetValue(multiplierTimeStampPublisherDataKey, out record);
            PlayfabDataStore.multiplierTimeStampUserPublisherData = record == null ? null : record.Value;

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.LogError(">PLAYFAB: PlayFabGetUserPublisherData ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Uses MonoBehaviour.Invoke with a zero delay. Each name must match a parameterless method on
    /// this component, and each call is scheduled rather than run inline, so completion is known
    /// only through the events.
    /// </summary>
    public void InvokeMethods(List<string> functionNameList)
    {
        foreach (string x in functionNameList)
        {
            Invoke(x, 0f);
        }
    }

    /// <summary>
    /// Returns without any event when offline or when ticketAmount is 0. The points value sent with
    /// the request is PlayfabDataStore.itDoesNotMakeSense3.
    /// </summary>
    public void PlayFabUpdatePlayerStatisticFreeDrawingTicketsEnteredWithPlayBucksCloudScript(int ticketAmount)
    {
        if (!CheckIfConnected())
        {
            return;
        }

        if(ticketAmount == 0)
        {
            return;
        }

        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "UpdateFreeDrawingTicketsStatisticEnteredWithPlayBucks",
            FunctionParameter = new { amount = ticketAmount, points = PlayfabDataStore.itDoesNotMakeSense3 },
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            if (result.FunctionResult != null)
            {
                SimpleJSON.JSONObject jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString()) as SimpleJSON.JSONObject;

                // The result must be a JSON object with newbalance and ticketsentered fields. Both
                // go to the free-drawing UI before the confirm dialog closes.
                PlayfabFreeDrawingUIController.instance.UpdateFreeDrawingUI((int)jsonResult["newbalance"], (int)jsonResult["ticketsentered"]);
                RaffleTicketConfirmUIController.instance.NoButtonPress();
                // The noun follows the count: 1 gives "You have successfully entered 1 ticket",
                // and 3 gives "... 3 tickets".
                MessageManager.instance.ShowMessage("ENTERED", "You have successfully entered " + (string)jsonResult["ticketsentered"] + ((int)jsonResult["ticketsentered"] == 1 ? " ticket" : " tickets"), false);
                UIController.instance.RefreshHistory();
                RaffleTicketConfirmUIController.instance.ReactivateButton();
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
                // The confirm button is reactivated on a null result too. The error path below
                // does not reactivate it.
                RaffleTicketConfirmUIController.instance.ReactivateButton();
            }


            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Same offline and zero guards as the ticket-entry method. The points value comes from
    /// ZPlayerPrefs key "itDoesNotMakeSense2". The result is only logged.
    /// </summary>
    public void PlayFabAddFreeDrawingTicketsCloudScript(int amount)
    {
        if (!CheckIfConnected())
        {
            return;
        }

        if (amount == 0)
        {
            return;
        }
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "AddFreeDrawingTickets",
            FunctionParameter = new { amount = amount, points = ZPlayerPrefs.GetInt("itDoesNotMakeSense2")},
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            Debug.Log("AddFreeDrawingTickets FunctionResult: " + result.FunctionResult);
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    

    /// <summary>
    /// Only NetworkReachability.NotReachable counts as offline. Wi-Fi or carrier reachability
    /// returns true without proving that PlayFab's servers answer.
    /// </summary>
    public bool CheckIfConnected()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Runs RetrieveBalanceFreeDrawing and only logs the result. Nothing is stored in
    /// PlayfabDataStore.
    /// </summary>
    public void PlayFabGetFreeDrawingCurrencyBalanceCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "RetrieveBalanceFreeDrawing",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            Debug.Log(result.FunctionResult);

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Compares the server's version string with Application.version by exact text, so "1.4" and
    /// "1.4.0" count as a mismatch. A mismatch queues the version pop-up and stops the login
    /// without raising either event. A null result raises OnApiCallFail.
    /// </summary>
    public void PlayFabGetApplicationVersionCloudScript(string devicePlatform)
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "GetApplicationVersion",
            FunctionParameter = new { platform = devicePlatform},
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            if (result.FunctionResult != null)
            {
                PlayfabDataStore.applicationVersion = result.FunctionResult.ToString();
                if (PlayfabDataStore.applicationVersion != Application.version)
                {
                    Debug.Log(">PLAYFAB: VERSIONS MISMATCH");
                    PopUpQueueController.instance.CreateVersionPopUp();
                    PopUpQueueUIController.instance.OpenQueue(1f);

                    PlayfabLoginManager.instance.StopPlayFabLogin();
                }
                else
                {
                    Debug.Log(">PLAYFAB: VERSIONS MATCH");
                    FirePlayFabApiCallSuccessEvent();
                }
            }
            else
            {
                Debug.Log(">PLAYFAB: VERSION FUNCTION RESULT NULL");
                FirePlayFabApiCallFailEvent();
            }
        },
        error =>
        {
            Debug.LogError(">PLAYFAB: PlayFabGetApplicationVersionCloudScript ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// A null result counts as not rated. Otherwise the boolean result is stored directly.
    /// </summary>
    public void PlayFabCheckIfRatedApp()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "CheckIfRatedApp",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            PlayfabDataStore.hasUserRatedApp = result.FunctionResult != null && (bool)result.FunctionResult;
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Only the exact string "true" counts as offline, so "True" does not. Offline shows the
    /// maintenance pop-up and stops the login with no event. Any other value raises success.
    /// </summary>
    public void PlayFabCheckIfPlayBucksOffline()
    {
        List<string> keys = new List<string>();
        keys.Add("PlayBucksOffline");

        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest()
        {
            Keys = keys
        },
        result =>
        {
            if(result.Data["PlayBucksOffline"] == "true")
            {
                Debug.Log(">PLAYFAB: PLAYBUCKS OFFLINE");
                PopUpQueueController.instance.CreateMaintenancePopUp();
                PopUpQueueUIController.instance.OpenQueue(1f);
                PlayfabLoginManager.instance.StopPlayFabLogin();
            }
            else
            {
                Debug.Log(">PLAYFAB: PLAYBUCKS NOT OFFLINE");
                FirePlayFabApiCallSuccessEvent();
            }
        },
        error =>
        {
            Debug.LogError(">PLAYFAB: PlayFabCheckIfPlayBucksOffline ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }


    /// <summary>
    /// Convert.ToInt32 accepts whatever numeric type the deserializer produced. A floating value is
    /// rounded to the nearest integer with ties to even, so 2.5 becomes 2. A null result keeps the
    /// old balance, but the counter and success still fire.
    /// </summary>
    public void PlayFabGetPlayBucksBalanceCloudScript()
    {
        Debug.Log("PlayFabGetPlayBucksBalanceCloudScript");
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "RetrieveBalancePlayBucks",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            Debug.Log(result.FunctionResult);

            if(result.FunctionResult != null)
            {
                PlayfabDataStore.playBucksAmountVC = System.Convert.ToInt32(result.FunctionResult);
            }
            else
            {
                Debug.Log("FUNCTIONRESULT IS NULL");
            }

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Success stores the email locally and chains EmailUpdatedAddCurrency, which raises its own
    /// success event later. On error the user sees an invalid-email message and the panel closes,
    /// but OnApiCallFail is not raised.
    /// </summary>
    public void PlayFabUpdateEmail(string email)
    {
        PlayFabClientAPI.AddOrUpdateContactEmail(new AddOrUpdateContactEmailRequest()
        {
            EmailAddress = email
        },
        result =>
        {
            PlayFabEmailUpdatedAddCurrencyCloudScript();
            PlayfabDataStore.userEmail = email;
            MessageManager.instance.ShowMessage("PROFILE UPDATED", "Thank you for updating your profile", false);
            OnProfileDataUpate?.Invoke();
            UIController.instance.ToggleInfoEntryPanel(false);
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            MessageManager.instance.ShowMessage("INVALID EMAIL", "Please check your entered email address", false);
            UIController.instance.ToggleInfoEntryPanel(false);
        });
    }

    /// <summary>
    /// Reads playBucksToAdd as a float and truncates it toward zero, so 2.7 shows 2 and 0.4 counts
    /// as zero. A zero amount raises success and returns early, so the event fires once on every
    /// success path. Errors are only logged.
    /// </summary>
    public void PlayFabUpdatePlayBucksShieldCollected()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "AddPlayBucksShieldCollected",
        GeneratePlayStreamEvent = true
        },
        result =>
        {
            Debug.Log(">PLAYFAB: Cloud Script AddPlayBucksLevelComplete SUCCESS");
            foreach (LogStatement log in result.Logs)
            {
                Debug.Log(log.Message);
            }

            if (result.FunctionResult != null)
            {
                SimpleJSON.JSONObject jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString()) as SimpleJSON.JSONObject;

                if ((int)jsonResult["playBucksToAdd"].AsFloat == 0)
                {
                    FirePlayFabApiCallSuccessEvent();
                    return;
                }
                PlayBucksUIController.instance.ToggleObjectiveComplete("PLAYBUCKS", (int)jsonResult["playBucksToAdd"].AsFloat);
                // Starts DelayedBoolChange, which sets the device login manager's flag one second
                // later.
                StartCoroutine(DelayedBoolChange());
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
            }
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(">PLAYFAB: Cloud Script AddPlayBucksLevelComplete FAILED");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Sends the caller's value as amount to AddPlayBucksSurveyCompleted and prints each log
    /// message. Errors are only logged.
    /// </summary>
    public void PlayFabUpdatePlayBucksSurveyCompleted(int value)
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "AddPlayBucksSurveyCompleted",
            FunctionParameter = new { amount = value },
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            Debug.Log(">PLAYFAB: Cloud Script AddPlayBucksSurveyCompleted SUCCESS");
            foreach (LogStatement log in result.Logs)
            {
                Debug.Log(log.Message);
            }
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(">PLAYFAB: Cloud Script AddPlayBucksSurveyCompleted FAILED");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Handles the AddPlayBucksCollider30Points result with the same zero check, truncation and
    /// delayed flag as PlayFabUpdatePlayBucksShieldCollected.
    /// </summary>
    public void PlayFabUpdatePlayBucksCollider30Points()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "AddPlayBucksCollider30Points",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            Debug.Log(">PLAYFAB: Cloud Script AddPlayBucksLevelComplete SUCCESS");
            foreach (LogStatement log in result.Logs)
            {
                Debug.Log(log.Message);
            }

            if (result.FunctionResult != null)
            {
                SimpleJSON.JSONObject jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString()) as SimpleJSON.JSONObject;

                if ((int)jsonResult["playBucksToAdd"].AsFloat == 0)
                {
                    FirePlayFabApiCallSuccessEvent();
                    return;
                }
                PlayBucksUIController.instance.ToggleObjectiveComplete("PLAYBUCKS", (int)jsonResult["playBucksToAdd"].AsFloat);
                StartCoroutine(DelayedBoolChange());
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
            }
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(">PLAYFAB: Cloud Script AddPlayBucksLevelComplete FAILED");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Called from PlayFabUpdateEmail's success path. Applies the returned newbalance and refreshes
    /// the currency, free-drawing and history UI. Errors are only logged.
    /// </summary>
    public void PlayFabEmailUpdatedAddCurrencyCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "EmailUpdatedAddCurrency",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            Debug.Log(">PLAYFAB: Cloud Script EmailUpdatedAddCurrency SUCCESS");
            OutputLog(result);

            if (result.FunctionResult != null)
            {
                SimpleJSON.JSONObject jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString()) as SimpleJSON.JSONObject;
                PlayfabDataStore.playBucksAmountVC = (int)jsonResult["newbalance"];
                PlayfabFreeDrawingUIController.instance.RefreshFreeDrawing();
                UIController.instance.UpdatePlayBucksCurrencyUI();
                UIController.instance.RefreshHistory();
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
            }

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Same balance and UI handling as the email reward, but it runs RatingGivePlayBucks.
    /// </summary>
    public void PlayFabRatingGivePlayBucksAddCurrencyCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "RatingGivePlayBucks",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            Debug.Log(">PLAYFAB: Cloud Script RatingGivePlayBucks SUCCESS");
            OutputLog(result);

            if (result.FunctionResult != null)
            {
                SimpleJSON.JSONObject jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString()) as SimpleJSON.JSONObject;
                PlayfabDataStore.playBucksAmountVC = (int)jsonResult["newbalance"];
                PlayfabFreeDrawingUIController.instance.RefreshFreeDrawing();
                UIController.instance.UpdatePlayBucksCurrencyUI();
                UIController.instance.RefreshHistory();
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
            }

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Sends subtractAmount to SubtractFreeDrawingTickets and only logs the output. No local ticket
    /// count is changed, and errors are only logged.
    /// </summary>
    public void PlayFabSubtractFreeDrawingTicketsCloudScript(int subtractAmount)
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "SubtractFreeDrawingTickets",
            FunctionParameter = new { amount = subtractAmount },
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            Debug.Log(">PLAYFAB: Cloud Script ExecuteCloudScript SubtractFreeDrawingTickets SUCCESS");
            OutputLog(result);
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// On a non-null result, reads avatarindex, which is 0 when the field is missing. It appends
    /// that number to a fixed avatar URL pattern, then stores and caches the URL under the same
    /// preference key the leaderboard path compares against.
    /// </summary>
    public void PlayFabSetUpFirstTimeUserTitleDataCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetFirstTimeValues",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            if (result != null && result.FunctionResult != null)
            {
                SimpleJSON.JSONObject jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString()) as SimpleJSON.JSONObject;

                int avatarIndex = jsonResult["avatarindex"].AsInt;
                PlayfabDataStore.defaultAvatarURL = "https://avatars.example/playbucks/avatar" + avatarIndex + ".png";
                ZPlayerPrefs.SetString("cachedAvatarURL", PlayfabDataStore.defaultAvatarURL);
            }
            Debug.Log(">PLAYFAB: SET UP USER TITLE DATA");

            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.LogError(">PLAYFAB: PlayFabSetUpFirstTimeUserTitleDataCloudScript ERROR");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Runs SetFirstTimeUserPublisherValues and ignores its result and logs. It only counts and
    /// signals success.
    /// </summary>
    public void PlayFabSetUpFirstTimeUserPublisherDataCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest
        {
            FunctionName = "SetFirstTimeUserPublisherValues",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Only the returncodes "user_not_exist" and "valid_referral" show a message. Any other code,
    /// or a null result, raises success silently. Errors close the open message, log a formatted
    /// report and raise OnApiCallFail.
    /// </summary>
    public void PlayFabRedeemReferralCode(string code)
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "RedeemReferral",
            FunctionParameter = new { referralcode = code },
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);
            if (result.FunctionResult != null)
            {
                var jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString());
                if (jsonResult["returncode"] == "user_not_exist")
                {
                    MessageManager.instance.CloseMessage();
                    Debug.Log("USER DOES NOT EXIST");
                    MessageManager.instance.ShowMessage("INVALID CODE", "THE CODE ENTERED IS NOT VALID", false);
                }
                else if (jsonResult["returncode"] == "valid_referral")
                {
                    Debug.Log("VALID REFERRAL");
                    MessageManager.instance.CloseMessage();
                    ReferralEntryUIController.instance.CloseMessage();
                    MessageManager.instance.ShowMessage("VALID REFERRAL", "Play games and earn " + PlayfabDataStore.referralPlayBucksRequirementAmount + " PlayBucks to receive your reward!", false);
                }
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
            }

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            string errorStr = string.Format("HTTP:{0}", error.HttpCode);
            string errorStr2 = string.Format("ERROR:{0} -- {1}", error.Error, error.ErrorMessage);
            string errorDetails = string.Empty;
            
            if(error.ErrorDetails != null)
            {
                foreach (var pair in error.ErrorDetails)
                {
                    errorDetails += string.Format("{0} \n", pair.ToString());
                }
            }

            Debug.LogError(string.Format("{0}\n {1}\n {2}\n", errorStr, errorStr2, errorDetails));
            MessageManager.instance.CloseMessage();
            FirePlayFabApiCallFailEvent();
        });
    }

    private void FirePlayFabApiCallSuccessEvent()
    {
        // With no subscribers the null-conditional call does nothing, so raising an event is
        // harmless before any listener exists.
        OnApiCallSuccess?.Invoke();
    }

    private void FirePlayFabApiCallFailEvent()
    {
        OnApiCallFail?.Invoke();
    }

    //TEST STUFF
    public void MakeTestAcc()
    {
        // Starts the coroutine that creates 200 accounts one after another.
        StartCoroutine(MakeTestAccounts());
    }

    /// <summary>
    /// Set to true when a test login starts and back to false only by the display-name callback,
    /// which is the signal that lets MakeTestAccounts move to the next index.
    /// </summary>
    public static bool isMakingTestAccount;

    /// <summary>
    /// Runs indices 0 to 199 strictly in sequence. An error in either the login or the name update
    /// leaves isMakingTestAccount true, so the loop waits on that index indefinitely.
    /// </summary>
    IEnumerator MakeTestAccounts()
    {
        for (int i = 0; i < 200; i++)
        {
            PlayFabCustomIDLogInTESTACCOUNTLOOPS(i); 
            yield return new WaitUntil(() => !isMakingTestAccount);
        }
        FirePlayFabApiCallSuccessEvent();
    }

    List<StatisticUpdate> teststatisticUpdateList;
    /// <summary>
    /// Appending i to the fixed prefix gives each iteration a distinct custom ID. CreateAccount is
    /// true, so a new ID creates an account.
    /// </summary>
    public void PlayFabCustomIDLogInTESTACCOUNTLOOPS(int i)
    {
        isMakingTestAccount = true;
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest()
        {
            CustomId = "TESTACCOUNTv5 " + i,
            CreateAccount = true
        }, result =>
        {
            Debug.Log("CREATE ACCOUNT " + i);

            // Chains the name update, whose callback clears isMakingTestAccount. The success event
            // raised here does not release the loop.
            PlayFabUpdateUserTitleDisplayNameTESTACCOUNTLOOP(i);
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log("User Data Can’t Updated");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Stores rewardedplaybucks through SimpleJSON's string conversion. A null result stores "0"
    /// instead, so later code always gets a string. Both paths count and raise success.
    /// </summary>
    public void PlayFabUpdatePlayBucksVirtualCurrencyCloudScript()
    {
        Debug.Log("PlayFabUpdatePlayBucksVirtualCurrencyCloudScript");
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "UpdatePlayBucksVirtualCurrency",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            if (result.FunctionResult != null)
            {
                SimpleJSON.JSONObject jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString()) as SimpleJSON.JSONObject;
                PlayfabDataStore.playBucksRewardedLastSessionUserPublisherData = jsonResult["rewardedplaybucks"];
            }
            else
            {
                Debug.LogError("FUNCTION RESULT NULL");
                PlayfabDataStore.playBucksRewardedLastSessionUserPublisherData = "0";
            }
            PlayfabLoginManager.instance.IncrementReturnedCallsCounter();
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        });
    }

    /// <summary>
    /// Applies the newbalance returned by GiveMembershipVirtualCurrencyReward and refreshes the
    /// currency and free-drawing UI. It does not refresh history.
    /// </summary>
    public void PlayFabGiveMembershipVirtualCurrencyRewardCloudScript()
    {
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "GiveMembershipVirtualCurrencyReward",
            GeneratePlayStreamEvent = true
        },
        result =>
        {
            OutputLog(result);

            if (result.FunctionResult != null)
            {
                SimpleJSON.JSONObject jsonResult = SimpleJSON.JSON.Parse(result.FunctionResult.ToString()) as SimpleJSON.JSONObject;
                PlayfabDataStore.playBucksAmountVC = (int)jsonResult["newbalance"];
                PlayfabFreeDrawingUIController.instance.RefreshFreeDrawing();
                UIController.instance.UpdatePlayBucksCurrencyUI();
            }
            else
            {
                Debug.Log("FUNCTION RESULT NULL");
            }

            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
            FirePlayFabApiCallFailEvent();
        }
        );
    }

    /// <summary>
    /// Uses the platform social user name as the display name. UnityEngine.Random.Range with
    /// integers excludes the upper bound, so element 0 gets a value from 1 to 49.
    /// </summary>
    public void PlayFabUpdateUserTitleDisplayNameTESTACCOUNTLOOP(int i)
    {
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest()
        {
            DisplayName = UnityEngine.Social.localUser.userName
        },
        result =>
        {
            Debug.Log("UPDATE NAME TEST " + i);
            Debug.Log(result.DisplayName);
            teststatisticUpdateList[0].Value = UnityEngine.Random.Range(1, 50);
            Debug.Log(teststatisticUpdateList[0].Value);
            isMakingTestAccount = false;
            FirePlayFabApiCallSuccessEvent();
        },
        error =>
        {
            Debug.Log("User Data Can’t Updated");
            Debug.Log(error.ErrorMessage);
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Waits one second of scaled game time before setting attemptedGameHubLogIn, so a
    /// Time.timeScale of 0 holds the change back.
    /// </summary>
    private IEnumerator DelayedBoolChange()
    {
        Debug.Log("DELAYED CHANGE");
        yield return new WaitForSeconds(1f);
        DeviceLoginManager.instance.attemptedGameHubLogIn = true;
    }
}
