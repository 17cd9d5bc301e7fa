using System;
using System.Collections.Generic;
using System.IO;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class DrawingStoreSceneTests : SceneTest
{
    /// <summary>
    /// Searches only the children of the named parent, so the Text read is the one inside that
    /// panel even if another object uses the same child name.
    /// </summary>
    static string TextIn(string parent, string child)
    {
        return Find(parent).transform.Find(child).GetComponent<Text>().text;
    }

    // what the action prints (the stand-ins log each call)
    static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // The finally puts the real writer back even when the action throws, so a failing call
        // does not leave later output captured in the StringWriter.
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void FreeDrawingShowsItsValuesAndEntersTicketsAfterConfirmation()
    {
        // the next drawing written so that it is 8:30 PM on the machine's clock
        EditState(s => s.Replace("2030-01-01T00:00:00Z", new DateTime(2030, 1, 1, 20, 30, 0).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ")));
        StartAndLogIn();
        Do("UIController FooterButtonPressed 1");
        Assert.Equal("12,500", TextOf("playBucksBalanceText"));
        Assert.Equal("3", TextOf("ticketsEnteredText"));
        Assert.Equal("10,000", TextIn("FreeDrawing", "prizeText"));
        // Whatever the machine's time zone, turning local 20:30 into UTC and formatting it back in
        // local time gives 8:30 PM on 1 January 2030, which is a Tuesday.
        Assert.Equal("Tuesday, January 1st at 8:30 PM", TextOf("nextDrawingText"));
        Assert.Equal("Mia R.", TextOf("yesterdayWinnerText"));

        // 0 tickets are not sent, and the next confirmation can still be answered
        Do("RaffleTicketConfirmUIController OpenConfirmation 0");
        Do("RaffleTicketConfirmUIController YesButtonPress");
        Assert.False(Find("yesButton").GetComponent<Button>().interactable);
        // The 0-ticket press left the yes button off. Opening a new confirmation must make it
        // interactable again, as the next assertion checks.
        Do("RaffleTicketConfirmUIController OpenConfirmation 7");
        Assert.Equal("Enter 7 tickets in the free drawing?", TextOf("confirmationText"));
        Button yes = Find("yesButton").GetComponent<Button>();
        Assert.True(yes.interactable);
        // The captured log must show the cloud script request carrying amount 7. The button is off
        // right after the press and on again after half a second of waiting.
        Assert.Contains("\"FunctionParameter\":{\"amount\":7,", Log(() => RaffleTicketConfirmUIController.instance.YesButtonPress()));
        Assert.False(yes.interactable);
        Do("wait 0.5");
        Assert.True(yes.interactable);
        Assert.Null(Find("confirmationPanel"));
        // Although 7 tickets were requested, the expected message says 4 tickets and the balance
        // says 12,400. That is one ticket more than the 3 and 100 PlayBucks fewer than the 12,500
        // shown before.
        Assert.Equal("You have successfully entered 4 tickets", TextIn("messagePanel", "bodyText"));
        Assert.Equal("12,400", TextOf("playBucksBalanceText"));
        Assert.Equal("4", TextOf("ticketsEnteredText"));
        Assert.Equal("12,400", TextOf("playBucksAmountHeaderText"));
        Do("RaffleTicketConfirmUIController OpenConfirmation 1");
        // With 1 ticket the wording is singular, "ticket" rather than "tickets".
        Assert.Equal("Enter 1 ticket in the free drawing?", TextOf("confirmationText"));
        Do("RaffleTicketConfirmUIController NoButtonPress");
        Assert.Null(Find("confirmationPanel"));

        Do("UIController OpenRaffleRulesInfoBox");
        Assert.NotNull(Find("raffleRulesPanel"));
        Do("RaffleRulesInfoBoxUIController CloseMessage");
        Assert.Null(Find("raffleRulesPanel"));
    }

    [Fact]
    public void MembershipIsGrantedOnlyForAPaidAndValidatedPurchase()
    {
        StartAndLogIn();
        // The store is still unpaid here, so the purchase fails before any validation request is
        // logged. Membership stays off, the purchasing flag is cleared and no membership image is
        // shown.
        Assert.DoesNotContain("ValidateGooglePlayPurchase", Log(() => Do("Purchaser BuyMembership")));
        Assert.False(PlayfabDataStore.hasMembership);
        Assert.False(Purchaser.instance.isPurchasingProduct);
        Assert.Null(Find("multiplierMembershipImage"));

        // From here the store pays and hands back a receipt. The app must then send it to
        // ValidateGooglePlayPurchase before membership is set and the multiplier image appears.
        TestStore.PayPurchases(true);
        Assert.Contains("[PlayFab] ValidateGooglePlayPurchase", Log(() => Do("Purchaser BuyMembership")));
        Assert.True(PlayfabDataStore.hasMembership);
        Assert.NotNull(Find("multiplierMembershipImage"));
    }

    [Fact]
    public void PollfishIsSetUpWithThePlayersIdShownHiddenAndToldOfTheBackKey()
    {
        Pollfish.PollfishInitFunction(null, new Pollfish.PollfishParams());
        StartAndLogIn();
        // The UUID given to Pollfish must equal the player id from the logged-in state.
        Assert.Equal("5A1E0C0DE0000001", Pollfish.Params.requestUUID);
        Do("PollfishController ShowPollfish");
        Assert.True(Pollfish.IsShown);
        Do("PollfishController HidePollfish");
        Assert.False(Pollfish.IsShown);
        Do("PollfishController ShowPollfish");
        // Escape pressed while the survey is shown must be passed on and logged as a back key, and
        // it leaves the survey hidden.
        Assert.Contains("Pollfish: back key", Log(() => Do("key Escape")));
        Assert.False(Pollfish.IsShown);
    }

    [Theory]
    [InlineData("PlayFabUpdatePlayBucksShieldCollected", "10", "+10")]
    [InlineData("PlayFabUpdatePlayBucksCollider30Points", "10", "+25")]
    [InlineData("PlayFabUpdatePlayBucksShieldCollected", "0", null)]
    public void ObjectiveCompletedInAGameShowsItsPlayBucks(string call, string shieldPlayBucks, string shown)
    {
        // string.Replace changes every occurrence of "playBucksToAdd": 10. The collider row still
        // expects +25, so its amount is not one of the replaced values, and a shield amount of 0
        // must show no panel at all.
        EditState(s => s.Replace("\"playBucksToAdd\": 10", "\"playBucksToAdd\": " + shieldPlayBucks));
        StartAndLogIn();
        Assert.Null(Find("objectiveCompletionUIController"));
        Do("PlayfabApiCalls " + call);
        if (shown == null)
        {
            Assert.Null(Find("objectiveCompletionUIController"));
            return;
        }
        Assert.Equal("PLAYBUCKS", TextIn("objectiveCompletionUIController", "entryBoxNameText"));
        Assert.Equal(shown, TextIn("objectiveCompletionUIController", "playBucksAmountText"));
    }

    [Fact]
    public void SpeedChoiceSnapsAndIsRememberedAcrossARestart()
    {
        Start();
        Find("SpeedSlider").GetComponent<Slider>().value = 1.6f;
        // The event data passed is null, so the test expects the snap handler not to read it.
        Find("SpeedSlider").GetComponent<UISliderSnapToValue>().OnEndDrag(null);
        Do("wait 1");
        Assert.Equal(1.5f, Find("SpeedSlider").GetComponent<Slider>().value);
        Assert.Equal(1.5f, ScoreSpeedManager.Instance.SpeedMultiplier);
        // A second Start restarts the scene, so the 1.5 must come back from stored data for both
        // the slider and the speed multiplier.
        Start();
        Assert.Equal(1.5f, Find("SpeedSlider").GetComponent<Slider>().value);
        Assert.Equal(1.5f, ScoreSpeedManager.Instance.SpeedMultiplier);
    }

    // the snap values are 0.5, 1, 1.5 and 2; on a tie the earlier value wins
    [Theory]
    [InlineData(0.74f, 0.5f)]
    [InlineData(0.75f, 0.5f)]
    [InlineData(0.76f, 1f)]
    [InlineData(1.25f, 1f)]
    [InlineData(1.9f, 2f)]
    public void SliderSnapsToTheNearestValue(float dragged, float snapped)
    {
        // At 0.75 both 0.5 and 1 are 0.25 away, so the tie rule picks 0.5. At 0.76 the value is
        // 0.24 from 1 and 0.26 from 0.5, and 1.25 is again a tie, this time between 1 and 1.5, so
        // it gives 1.
        Start();
        Slider slider = Find("SpeedSlider").GetComponent<Slider>();
        slider.value = dragged;
        slider.GetComponent<UISliderSnapToValue>().OnEndDrag(null);
        Do("wait 1");
        Assert.Equal(snapped, slider.value);
        Assert.Equal(snapped, ScoreSpeedManager.Instance.SpeedMultiplier);
    }

    [Fact]
    public void ScenePartsDoTheirJobs()
    {
        StartAndLogIn();
        Do("FooterButton#1 click");
        Do("wait 1");
        // After one second the readout may show 29 or 30 frames per second, so both are accepted.
        Assert.Matches("^(29|30) FPS$", TextOf("display_Text"));
        // the avatar's ring: level 3, 28 % of the way from 2,500 to 5,000 XP
        Assert.Equal("3", TextOf("levelText"));
        // 28 % of the 2,500 XP span from 2,500 to 5,000 puts the player at 3,200 XP. The range
        // 0.27 to 0.31 leaves a margin around 0.28.
        Assert.InRange(Find("purpleFillImage").GetComponent<Image>().fillAmount, 0.27f, 0.31f);
        // LoadImage reads only the image header, so this checks that the avatar bytes were fetched
        // and describe an image 4 pixels wide.
        Assert.Equal(4, Find("avatarImage").GetComponent<Image>().sprite.texture.width);
        Assert.Null(Find("assetLoadingGameObject"));
        // The default 1080x1920 screen must give a match of 0.
        Assert.Equal(0f, Find("MainCanvas").GetComponent<CanvasScaler>().matchWidthOrHeight);

        Find("Obstacle").GetComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f);
        Do("wait 0.1");
        // After 0.1 seconds the label must have taken on the obstacle's new colour.
        Assert.Equal(new Color(1f, 0f, 0f), Find("ObstacleLabel").GetComponent<Text>().color);
        // 540, 960 is the centre of the default 1080x1920 screen.
        Assert.Equal(new Vector3(540f, 960f, 1f), Find("WorldObject").transform.position);
        // A collision with the UI marker must leave the shield in place. A collision with the
        // obstacle must remove both objects.
        Do("collide Shield UIMarker");
        Assert.NotNull(Find("Shield"));
        Do("collide Shield Obstacle");
        Assert.Null(Find("Obstacle"));
        Assert.Null(Find("Shield"));
        Assert.Contains("INVOKED UNITY EVENT", Log(() => Do("InvokeUnityEvent InvokeEvent")));

        Do("UIController ToggleGenderButtonsPanel True");
        // The selected state means a white pill and orange text. NotSelected then means a clear
        // pill and white text.
        Do("MALE SetSelected");
        Assert.Equal(Color.white, Find("MALE").transform.Find("pillImage").GetComponent<Image>().color);
        Assert.Equal(new Color(1f, 0.6f, 0f), TextColour("MALE"));
        Do("MALE NotSelected");
        Assert.Equal(Color.clear, Find("MALE").transform.Find("pillImage").GetComponent<Image>().color);
        Assert.Equal(Color.white, TextColour("MALE"));

        // a tablet's screen matches the canvas to its height
        Environment.SetEnvironmentVariable("HUB_SCREEN", "1536x2048");
        // 1536x2048 gives a width-to-height ratio of 0.75, against 0.5625 for the default screen,
        // and the scaler's match must switch from 0 to 1.
        Start();
        Assert.Equal(1f, Find("MainCanvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
    }

    static Color TextColour(string button)
    {
        return Find(button).transform.Find("genderText").GetComponent<Text>().color;
    }

    [Fact]
    public void OtherApiCallsReachTheServerAndKeepTheirAnswers()
    {
        StartAndLogIn();
        PlayfabApiCalls api = PlayfabApiCalls.instance;
        PlayfabLoginManager login = PlayfabLoginManager.instance;
        // The id and the Google auth code are kept from the first login, so the login rows can
        // check that logging in again returns the same player.
        string id = PlayfabDataStore.playFabID, google = PlayfabDataStore.playStoreServerAuthCode;
        PlayfabDataStore.gameCenterID = "gc-local";
        // The file is read again on every call, so each kept check sees what the rows before it
        // wrote.
        Func<string> state = () => File.ReadAllText(Path.Combine(dataPath, "server-state.json"));
        // each call, whether the server takes it (success event) or refuses it (fail event), and what it keeps
        var table = new (Action call, bool taken, Func<bool> kept)[]
        {
            (() => api.PlayFabUpdateUserTitleDisplayName("Nova Two"), true, () => PlayfabDataStore.playFabReturnedDisplayName == "Nova Two"),
            (() => api.PlayFabUpdateUserTitleDisplayName(""), false, () => PlayfabDataStore.playFabReturnedDisplayName == "Nova Two"),
            (() => api.PlayFabUpdateAvatarUrl("https://avatars.example/new.png"), true, () => state().Contains("avatars.example/new.png")),
            (() => api.PlayFabLinkAndroidDeviceID("ad-second", false), true, () => state().Contains("ad-second")),
            (() => api.PlayFabLinkAndroidDeviceID("ad-2b6d", false), false, () => true),
            (() => api.PlayFabLinkGameCenter(false), true, () => state().Contains("gc-local")),
            (() => api.PlayFabLinkIOSDeviceID(false, true), true, () => true),
            (() => api.PlayFabLinkCustomID(), true, () => true),
            (() => api.PlayFabLinkGoogleAccount(google, false), true, () => PlayfabDataStore.googlePlayLinkInfo != null),
            (() => api.PlayFabLoginWithCustomID(false), true, () => PlayfabDataStore.playFabID == id),
            (() => api.PlayFabLoginWithIOSDevice(false, true), true, () => PlayfabDataStore.playFabID == id),
            (() => api.PlayFabLoginWithGoogleAccount(google, false), true, () => PlayfabDataStore.playFabID == id),
            (() => api.PlayFabLoginWithGameCenter(false), true, () => PlayfabDataStore.playFabID == id),
            (() => api.PlayFabUpdatePlayerStatistic(new List<StatisticUpdate> { new StatisticUpdate { StatisticName = "freeDrawing", Value = 9 } }), true, () => state().Contains("\"freeDrawing\": 9")),
            (() => api.PlayFabUpdateUserData(new Dictionary<string, string> { { "Note", "kept" } }), true, () => state().Contains("\"Note\": \"kept\"")),
            (() => api.PlayFabUpdateUserPublisherData(new Dictionary<string, string> { { "Seen", "yes" } }), true, () => state().Contains("\"Seen\": \"yes\"")),
            (() => api.PlayFabGetPlayerStatisticVersions("freeDrawing"), true, () => true),
            (() => api.PlayFabGetUserPublisherDataSingle(new List<string> { "History" }), true, () => !PlayfabDataStore.isComingFromNonPlayBucksFirstTime),
            (() => api.PlayFabCheckPlayerWinningsTitleData(), true, () => !PlayfabDataStore.isPlayerWinningsDataMissing),
            (() => { PlayfabDataStore.historyJsonUserPublisherData = null; api.PlayFabGetHistoryData(); }, true, () => PlayfabDataStore.historyJsonUserPublisherData.Contains("Gift Card $5")),
            (() => api.PlayFabCheckIfRatedApp(), true, () => !PlayfabDataStore.hasUserRatedApp),
            // a cloud script that answers no value
            (() => { EditState(s => s.Replace("\"CheckIfRatedApp\": false,", "")); api.PlayFabCheckIfRatedApp(); }, true, () => !PlayfabDataStore.hasUserRatedApp),
            (() => { EditState(s => s.Replace("\"CheckFreeDrawingWinValue\": false,", "")); api.PlayFabCheckFreeDrawingWinValueAppsFlyerCloudScript(); }, true, () => true),
            (() => api.PlayFabCheckPlayBucksMembershipStatusCloudScript(), true, () => !PlayfabDataStore.isPlayBucksMember),
            (() => api.PlayFabUpdatePlayBucksSurveyCompleted(100), true, () => true),
            (() => { PlayfabDataStore.newsTitle = null; api.InvokeMethods(new List<string> { "PlayFabGetTitleNews" }); }, true, () => PlayfabDataStore.newsTitle == "DOUBLE PLAYBUCKS WEEKEND"),
            // no game center id yet
            (() => { PlayfabDataStore.gameCenterID = null; api.PlayFabLoginWithGameCenter(false); }, false, () => PlayfabDataStore.playFabID == id),
            (() => api.PlayFabLinkGameCenter(false), false, () => true),
        };
        // Rows run in order and share one state. The empty display name row checks the name set by
        // the row before it, and the last two rows need the game center id cleared by the row
        // above them.
        for (int i = 0; i < table.Length; i++)
        {
            // Both flags are cleared before each row, so the result checked can only come from
            // that row's own call.
            login.isPlayFabNextCallSuccess = login.isPlayFabNextCallFailed = false;
            table[i].call();
            EngineHost.RunFor(0.5f);
            // A taken row needs the success flag set and the failure flag clear; a refused row
            // needs the reverse. The "row i" message names the row that failed.
            Assert.True(table[i].taken == login.isPlayFabNextCallSuccess && table[i].taken != login.isPlayFabNextCallFailed && table[i].kept(), "row " + i);
        }

        // test accounts: two hundred, one after another
        api.MakeTestAcc();
        // Sixty seconds of engine time give all two hundred account calls time to answer.
        EngineHost.RunFor(60f);
        // With two hundred accounts numbered from 0, the last one is 199.
        Assert.Contains("TESTACCOUNTv5 199", state());
    }
}
