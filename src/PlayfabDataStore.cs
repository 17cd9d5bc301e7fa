/*
	PLAYFAB DATASTORE CLASS
	A class with static variables that can be accessed to retrieve the current users data from
	their playfab account. The static variables are where the data is first stored when the playfab functions
	return from the server. Other scripts will grab the data and perform other operations on it.
*/
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Holds the signed-in player's data in static fields so any script can read it without a reference
/// to this component; the values live for the whole app run and are only as current as the last
/// server response that wrote them.
/// </summary>
public class PlayfabDataStore : MonoBehaviour
{
    //collection of Display Names
    public static string playFabReturnedDisplayName;

    //google play auth code for play store
    public static string playStoreServerAuthCode;

    //Nullable -- Wierd workaround :/
    public static DateTime? nextBoardResetDateTime = null;

    //List of all leaderboard entries
    public static string leaderboardWinValue;
    public static string playFabID;
    public static PlayerLeaderboardEntry playerLeaderboardEntry;
    /// <summary>
    /// Ranked entries that the leaderboard screen turns into rows; it is read when the leaderboard
    /// tab is first opened, so it must be filled by then.
    /// </summary>
    public static List<PlayerLeaderboardEntry> leaderboardEntryList;

    //google avatar sprite
    public static string googleAvatarURL;

    //default avatar sprite
    public static string defaultAvatarURL;

    //Avatar sprite returned from playfab
    public static string playfabReturnedAvatarURL;  //returned from first downloaded request

    //needed playfab data for login
    public static bool resetRecurringMissions;
    public static bool userHasConnection;
    public static List<CatalogItem> catalogItems;
    public static UserCustomIdInfo customLinkInfo;
    public static UserGoogleInfo googlePlayLinkInfo;
    public static UserAndroidDeviceInfo androidDeviceLinkInfo;
    public static UserGameCenterInfo gameCenterLinkInfo;
    public static UserIosDeviceInfo iOSDeviceLinkInfo;
    public static string socialUserName;
    public static int currentStatisticVersion;
    /// <summary>
    /// Kept as a number so a recovered value can be compared against the current one, and the
    /// stored winnings json is only rewritten when this one is higher.
    /// </summary>
    public static int lastWinValue;     //the value of the winning function at that time - if a player recovers the data then this will compare to see if they do not match and if its higher then the playerWinnings json will be updated
    public static Sprite avatarSprite;
    public static int ratingManagerScoreInterval;

    //Needed playfab data for the initial UI refresh
    public static string gamesListJson; //returned from json network request
    public static string referralJson; //raw referral rules from JSON
    public static string redeemPlayBucksListJson; //raw redeem play bucks rules from JSON
    /// <summary>
    /// Kept as the raw publisher data string; code that needs the number must parse it.
    /// </summary>
    public static string playBucksEarnedLastSessionUserPublisherData;   //How many playbucks were earned last session - needed for the pop of during finishing a session
    public static string playBucksRewardedLastSessionUserPublisherData; //How many playbucks were rewarded last session

    public static string membershipUserPublisherData;               // the membership status of the user
    public static int playBucksAmountVC;                            // the play bucks balance
    public static string historyJsonUserPublisherData;              //json of a list of strings containing all play bucks that were gained and earned
    public static string profileJsonUserTitleData;                  //profile json data
    public static bool hasMembership;                               //does the user have playbucks membership
    public static int membershipReward;                             //membership reward only - can break this out into a separate item later to include the factory price
    public static string lifetimePlayBucksEarnedUserPublisherData;  // lifetime playbucks earned by member
    public static string lifetimePlayBucksUserPublisherData;        // lifetime playbucks earned including non members

    public static string leaderboardPayoutsJson;                    //requested from network load
    public static string applicationVersion;                        //requested from network load
    public static string profileEntriesJson;                        //requested from network load
    public static string levelingDataJson;                          //requested from network load
    public static string freeDrawingJson;                           //requested from network load
    public static string statisticResetTimesJson;                    //requested from network load
    public static string userEmail;                                 //requested from network load
    /// <summary>
    /// Set from the profile json when it arrives, so it is only valid after that json has been
    /// received.
    /// </summary>
    public static int playerLevel;                                  //extracted from profileJsonUserTitleData when received. This is handed to the UI controller where it will determine the stats about the user
    public static float playerXPRatio;                              //extracted from profileJsonUserTitleData when received. This is handed to the UI controller where it will determine the stats about the user
    public static string newsTitle;                                  //requested from network load
    public static string newsBody;                                   //requested from network load
    public static string playerWinningsJsonUserTitleData;           //extracted from playfab whenever a win happens or users first login
    public static string advertisingID;                             //from UnityAdsHandler
    public static string deviceID;                                  //from UnityAdsHandler
    public static string infoJson;                                  //requested from network load
    public static string multiplierTimeStampUserPublisherData;      //used to store bonus multiplier timer info such as returned playbucks and information about the multiplier itself
    public static bool isComingFromNonPlayBucksFirstTime;           //needed to determine if the play bucks mode should be activated or not when true

    //Leaderboard values
    public static string gameCenterID;                              //requested from machine - used as an id incase the user doesnt allow the game center nativeF
    /// <summary>
    /// Chooses which leaderboard address is loaded, so it must be set before the leaderboard
    /// request goes out.
    /// </summary>
    public static bool isPlayBucksMember;                           //Used to tell the leaderboard load to use the address specific to PlayBucks Mode

    public static int playerCurrentLevel;                           //current level of the users profile

    //Vars for recovering profile data from final fail safe trigger
    public static bool isPlayerWinningsDataMissing;

    //Rating Manager Vars
    public static bool hasUserRatedApp;

    //iOS Push Notification Token
    public static byte[] iosPushNoteDeviceToken;

    //get referrals tab data
    public static string referralCode;
    /// <summary>
    /// Kept as a string rather than a bool, so callers compare text values, not true or false.
    /// </summary>
    public static string isAlreadyReferred;
    public static int referralPlayBucksAmount;

    //PlayBucks membership
    public static int playBucksMembershipInGameCurrencyAmountReward;

    //Recover Data
    public static bool isUserPublisherDataMissing;

    //Referral Program
    public static string userHasCompletedReferralRequirement;
    public static int referralPlayBucksRequirementAmount;
    public static bool showReferralCompletionPopUp;

    //Free Drawing Variables
    public static DateTime? nextFreeDrawingResetDateTime = null;
    public static string yesterdayWinnerName;
    public static int numberTicketsEntered;
    public static int itDoesNotMakeSense;
    public static int itDoesNotMakeSense2;
    public static int itDoesNotMakeSense3;
    public static string isFreeDrawingWin;

    /// <summary>
    /// Replaces the catalog list with an empty one when this component starts, so anything written
    /// to it before then is lost.
    /// </summary>
    public void Start()
    {
        catalogItems = new List<CatalogItem>();
    }

    /// <summary>
    /// Logs the two main json blobs, printing "Null" in place of a missing value so the log line
    /// still shows which one is absent.
    /// </summary>
    public static void OutputData()
    {
        Debug.Log(">PLAYFAB DATA STORE -- PROFILE JSON: " + (profileJsonUserTitleData == null ? "Null" : profileJsonUserTitleData));
        Debug.Log(">PLAYFAB DATA STORE -- PLAYERWINNINGS JSON: " + (playerWinningsJsonUserTitleData == null ? "Null" : playerWinningsJsonUserTitleData));
        Debug.Log(">PLAYFAB DATA STORE -- PlayFab Returned User Name: " + playFabReturnedDisplayName);
    }
}
