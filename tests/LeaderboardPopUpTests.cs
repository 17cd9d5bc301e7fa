/*
 * Checks the leaderboard panel and the queue of pop-ups shown at login, plus the ordinal and
 * payout formatting they use. Most tests edit the saved state so login produces chosen pop-ups.
 * They then close them one by one with Close and read their texts through TextIn and Shown. Others
 * skip login and call controllers directly: the payout test parses its own payouts JSON before
 * filling the player's row, and the queue test adds pop-ups itself and opens the queue. The
 * maintenance and version tests check that the login stops before the games list loads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardPopUpTests : SceneTest
{
    // a child's text, e.g. TextIn("LeaderboardEntry(Clone)#2", "entryUserNameText")
    static string TextIn(string parent, string child)
    {
        // Transform.Find looks among direct children by name, so a nested field would need its
        // path.
        return Find(parent).transform.Find(child).GetComponent<Text>().text;
    }

    static bool Shown(string parent, string child)
    {
        // activeSelf reads the child's own flag, not whether its parents are shown.
        return Find(parent).transform.Find(child).gameObject.activeSelf;
    }

    static void Close(string popUp)
    {
        Do(popUp + " OkayButtonPress");
        // The wait lets the closing pop-up leave and the next one in the queue appear.
        Do("wait 1");
    }

    [Fact]
    public void LeaderboardIsBuiltOnFirstOpen()
    {
        // the reset time written so that it is 1:05 PM on the machine's clock
        EditState(s => s.Replace("2030-01-07T00:00:00Z", new DateTime(2030, 1, 7, 13, 5, 0).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ")));
        StartAndLogIn();
        // No rows exist until the leaderboard is first opened.
        Assert.Null(Find("LeaderboardEntry(Clone)"));
        Do("FooterButton#4 click");
        Assert.Equal("Monday, January 7th at 1:05 PM", TextOf("timerText"));
        // five ranked players; QuietQuinn's score of 0 gets no row
        Assert.Null(Find("LeaderboardEntry(Clone)#6"));
        Assert.Equal("NovaQueen", TextIn("LeaderboardEntry(Clone)", "entryUserNameText"));
        Assert.Equal("48,250", TextIn("LeaderboardEntry(Clone)", "entryScoreText"));
        Assert.Equal("1", TextIn("LeaderboardEntry(Clone)", "entryPlacementText"));
        // Place 1 takes the first payout, and 25,000 shows as 25K.
        Assert.Equal("25K", TextIn("LeaderboardEntry(Clone)", "leaderboardPayoutText"));
        Assert.True(Shown("LeaderboardEntry(Clone)", "top3Laurel"));
        Assert.Equal(4, Find("LeaderboardEntry(Clone)").transform.Find("entryAvatarImage").GetComponent<Image>().sprite.texture.width);
        Assert.Equal("Mia R.", TextIn("LeaderboardEntry(Clone)#4", "entryUserNameText"));
        Assert.Equal("1.5K", TextIn("LeaderboardEntry(Clone)#4", "leaderboardPayoutText"));
        Assert.False(Shown("LeaderboardEntry(Clone)#4", "top3Laurel"));
        // The logged-in player's own row stands apart from the list and shows place 5.
        Assert.Equal("5", TextIn("playerLeaderboardEntry", "entryPlacementText"));
        Assert.Equal("3,200", TextIn("playerLeaderboardEntry", "entryScoreText"));

        // a row filled again with a score of 0 keeps no payout of its earlier placement
        Find("LeaderboardEntry(Clone)").GetComponent<PlayfabLeaderboardEntry>().SetEntryInformation("NovaQueen", 0, null);
        Assert.Equal("0", TextIn("LeaderboardEntry(Clone)", "leaderboardPayoutText"));
        Assert.Equal("0", TextIn("LeaderboardEntry(Clone)", "payoutExpansionText"));

        // once built, the panel closes with the footer and a second open builds no more rows
        Do("UIController FooterButtonPressed 4");
        Assert.Null(Find("leaderboardPanel"));
        Do("FooterButton#4 click");
        Assert.NotNull(Find("LeaderboardEntry(Clone)#5"));
        Assert.Null(Find("LeaderboardEntry(Clone)#6"));
    }

    [Fact]
    public void LoginPopUpsShowOneAtATime()
    {
        // Each replacement turns on one pop-up: earnings since the last session, a rewarded
        // amount, a free drawing win, a leaderboard win of tier 2 and a referral.
        EditState(s => s.Replace("\"playBucksEarnedLastSession\": \"0\"", "\"playBucksEarnedLastSession\": \"150\"")
            .Replace("\"rewardedplaybucks\": 0", "\"rewardedplaybucks\": 400")
            .Replace("\"CheckFreeDrawingWinValue\": false", "\"CheckFreeDrawingWinValue\": true")
            .Replace("\"leaderboardwin\": 0", "\"leaderboardwin\": 2")
            .Replace("\"isreferred\": \"false\"", "\"isreferred\": \"true\""));
        StartAndLogIn();
        // the free drawing prize is paid at login
        Assert.Equal("22,500", TextOf("playBucksAmountHeaderText"));
        Assert.Equal("You earned 150 PlayBucks since your last session", TextIn("PlayBucksGainedPopUp", "popUpBodyText"));
        Assert.Equal("You are 1800 PlayBucks from the next level", TextIn("PlayBucksGainedPopUp", "popUpFooterText"));
        // Only one pop-up is open at a time, so the level pop-up waits until the earnings ones
        // close.
        Assert.Null(Find("LevelingPopUp"));
        Do("PlayBucksGainedPopUp OkayButtonPress");
        // the earned PlayBucks fly to the header
        Assert.NotNull(Find("PlayBucksTween(Clone)"));
        Do("wait 1");
        Assert.Null(Find("PlayBucksTween(Clone)"));
        // The rewarded amount appears in a PlayBucksGainedPopUp again, with new footer text.
        Assert.Equal("Your reward amount of 400 has been awarded!", TextIn("PlayBucksGainedPopUp", "popUpFooterText"));
        Close("PlayBucksGainedPopUp");
        Assert.Equal("You have reached Level 3", TextIn("LevelingPopUp", "youHaveReachedText"));
        Close("LevelingPopUp");
        Assert.Equal("Prize: 10,000", TextIn("FreeDrawingPopUp", "prizeText"));
        Close("FreeDrawingPopUp");

        // the leaderboard prize of tier 2 is claimed on the server
        Assert.Equal("Prize: 10,000", TextIn("LeaderboardWinPopUp", "prizeText"));
        Do("LeaderboardWinPopUp OkayButtonPress");
        // While the claim runs, a message panel asks the player to wait; after two seconds it is
        // gone and the header balance has changed.
        Assert.Equal("PLEASE WAIT", TextIn("messagePanel", "titleText"));
        Do("wait 2");
        Assert.Null(Find("messagePanel"));
        Assert.Equal("14,000", TextOf("playBucksAmountHeaderText"));

        // The link pop-up comes after the leaderboard prize and shows its store logo.
        Assert.True(Shown("LinkGameHubPopUp", "googlePlayLogo"));
        Close("LinkGameHubPopUp");
        // The referral progress pop-up comes last, after the link pop-up.
        Assert.Equal("You are 1800 PlayBucks away from earning 2,500 PlayBucks!", TextIn("PlayBucksGainedPopUp", "popUpFooterText"));
        // pausing the app hides the open pop-up
        Do("pause");
        Assert.Null(Find("PlayBucksGainedPopUp"));
    }

    [Fact]
    public void ANewAccountIsWelcomed()
    {
        // A new ad id leads to the welcome pop-up. The link pop-up waits until the welcome pop-up
        // is closed.
        Environment.SetEnvironmentVariable("HUB_AD_ID", "ad-new-player");
        StartAndLogIn();
        Assert.NotNull(Find("WelcomePopUp"));
        Assert.Null(Find("LinkGameHubPopUp"));
        Close("WelcomePopUp");
        Assert.Null(Find("WelcomePopUp"));
        Assert.NotNull(Find("LinkGameHubPopUp"));
    }

    [Fact]
    public void CompletedReferralShowsItsPopUp()
    {
        // Marks the player as referred and the referral as completed; after the level and link
        // pop-ups the completion pop-up appears.
        EditState(s => s.Replace("\"isreferred\": \"false\"", "\"isreferred\": \"true\"").Replace("\"incomplete\"", "\"completed\""));
        StartAndLogIn();
        Close("LevelingPopUp");
        Close("LinkGameHubPopUp");
        Assert.Equal("Referral Complete!", TextIn("PlayBucksGainedPopUp", "popUpHeaderText"));
    }

    [Fact]
    public void MaintenanceStopsTheLoginAndItsButtonQuits()
    {
        // With the offline flag set, accepting the terms leads to the maintenance pop-up over the
        // loading screen.
        EditState(s => s.Replace("\"PlayBucksOffline\": \"false\"", "\"PlayBucksOffline\": \"true\""));
        Start();
        Do("TOS ToggleButtonPress");
        Do("UIController TOSAcceptButtonPress");
        Do("wait 3");
        Assert.NotNull(Find("LoadingCanvas"));
        Assert.NotNull(Find("MaintenancePopUp"));
        // the login stops: nothing more is loaded
        Assert.Null(PlayfabDataStore.gamesListJson);
        Do("MaintenancePopUp OkayButtonPress");
        // The maintenance button asks the engine host to quit.
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void AnOlderVersionIsAskedToUpdate()
    {
        // An app version older than the one the pop-up offers stops the login the way maintenance
        // does.
        Environment.SetEnvironmentVariable("HUB_APP_VERSION", "0.9.0");
        Start();
        Do("TOS ToggleButtonPress");
        Do("UIController TOSAcceptButtonPress");
        Do("wait 3");
        Assert.NotNull(Find("LoadingCanvas"));
        Assert.Null(PlayfabDataStore.gamesListJson);
        Assert.Equal("UPDATE AVAILABLE", TextIn("VersionPopUp", "popUpHeaderText"));
        Assert.Contains("You are on PlayBucks v0.9.0", TextIn("VersionPopUp", "popUpBodyText"));
        Assert.Contains("update to PlayBucks v1.0.0", TextIn("VersionPopUp", "popUpBodyText"));
        Do("VersionPopUp OkayButtonPress");
        // The button opens the store page and leaves the pop-up in place.
        Assert.Contains("play.google.com", EngineHost.LastOpenedURL);
        Assert.NotNull(Find("VersionPopUp"));
    }

    [Theory]
    [InlineData(1, "1st")]
    [InlineData(2, "2nd")]
    [InlineData(3, "3rd")]
    [InlineData(4, "4th")]
    [InlineData(11, "11th")]
    [InlineData(12, "12th")]
    [InlineData(13, "13th")]
    [InlineData(21, "21st")]
    [InlineData(22, "22nd")]
    [InlineData(23, "23rd")]
    [InlineData(101, "101st")]
    [InlineData(111, "111th")]
    [InlineData(0, "0")]
    public void DaysGetTheirOrdinals(int day, string shown)
    {
        // 11, 12, 13 and 111 end in 1 to 3 yet take th like the other teens, and 0 gets no suffix
        // at all.
        Assert.Equal(shown, DateTimeFormatter.AddOrdinal(day));
    }

    // payouts by tier: 1 to 3 with the laurel, then places 4-25, 26-50 and 51-100; none past 100; a score of 0 is unranked
    [Theory]
    [InlineData(1, 10, "25K", true, "1")]
    [InlineData(2, 10, "10K", true, "2")]
    [InlineData(3, 10, "999", true, "3")]
    [InlineData(4, 10, "1.5K", false, "4")]
    [InlineData(25, 10, "1.5K", false, "25")]
    [InlineData(26, 10, "1K", false, "26")]
    [InlineData(50, 10, "1K", false, "50")]
    [InlineData(51, 10, "500", false, "51")]
    [InlineData(100, 10, "500", false, "100")]
    [InlineData(101, 10, "", false, null)]
    [InlineData(2, 0, "0", false, "-")]
    public void LeaderboardRowShowsThePayoutOfItsPlacement(int placement, int score, string payout, bool laurel, string placementShown)
    {
        // Starts without login, sets the payouts JSON and an empty reset-time JSON, and parses
        // them. The row's payout then comes from these six tiers: place 3 shows 999 as it is and
        // 1,500 becomes 1.5K. Past 100 the payout text is empty and the placement hidden. A score
        // of 0 shows payout 0 and placement '-' even at place 2.
        Start();
        PlayfabDataStore.leaderboardPayoutsJson = "{\"payouts\": {\"tier1\": 25000, \"tier2\": 10000, \"tier3\": 999, \"tier4\": 1500, \"tier5\": 1000, \"tier6\": 500}}";
        PlayfabDataStore.statisticResetTimesJson = "{}";
        PlayfabLeaderBoardUIController.instance.ParseLeaderboardJSONS();
        PlayfabLeaderBoardUIController.instance.playerLeaderboardEntry.SetEntryInformation("Ann", score, placement);
        Assert.Equal(payout, TextIn("playerLeaderboardEntry", "leaderboardPayoutText"));
        Assert.Equal(payout, TextIn("playerLeaderboardEntry", "payoutExpansionText"));
        Assert.Equal(laurel, Shown("playerLeaderboardEntry", "top3Laurel"));
        // A hidden placement text is read as null, so one InlineData column covers both cases.
        Assert.Equal(placementShown, Shown("playerLeaderboardEntry", "entryPlacementText") ? TextIn("playerLeaderboardEntry", "entryPlacementText") : null);
    }

    [Fact]
    public void QueueShowsPopUpsInArrivalOrderEachWithItsOwnTexts()
    {
        Start();
        // an empty queue opens nothing
        Do("PopUpQueue OpenQueue 0");
        Assert.Null(Find("PlayBucksGainedPopUp"));
        // The referral bonus named in the progress and completion texts is set here, since no
        // login loaded it.
        PlayfabDataStore.referralPlayBucksAmount = 2500;
        PopUpQueueController queue = PopUpQueueController.instance;
        // Progress of 120 toward 500 leaves 500 - 120 = 380, as the footer shows below.
        queue.CreateReferralRequirementPopUp(120, 500);
        queue.CreatePlayBucksGainedPopUp(150, 300);
        queue.CreateLevelingPopUp(1, new TrophyRoadReward(TrophyRoadRewardType.Playbucks, 500, 2f, 0));
        queue.CreateLevelingPopUp(5, new TrophyRoadReward(TrophyRoadRewardType.Multiplier, 0, 2f, 30));
        queue.CreateReferralCompletionPopUp(2500);
        // Pop-ups open in the order they were created, not grouped by kind.
        Do("PopUpQueue OpenQueue 0");
        // opening again while one shows changes nothing
        Do("PopUpQueue OpenQueue 0");
        // This is still the first pop-up created, so the second open did not skip ahead.
        Assert.Equal("Referral Progress", TextIn("PlayBucksGainedPopUp", "popUpHeaderText"));
        Assert.Equal("You are 380 PlayBucks away from earning 2,500 PlayBucks!", TextIn("PlayBucksGainedPopUp", "popUpFooterText"));
        // The progress pop-up has no confetti, while earnings and the completed referral do.
        Assert.False(Shown("PlayBucksGainedPopUp", "confettiParticleSystem"));
        Close("PlayBucksGainedPopUp");
        Assert.Equal("PlayBucks Earned!", TextIn("PlayBucksGainedPopUp", "popUpHeaderText"));
        Assert.True(Shown("PlayBucksGainedPopUp", "confettiParticleSystem"));
        Close("PlayBucksGainedPopUp");

        Assert.Equal("0 1 2", TextIn("LevelingPopUp", "levelUpNode1") + " " + TextIn("LevelingPopUp", "levelUpNode2") + " " + TextIn("LevelingPopUp", "levelUpNode3"));
        Assert.Equal("Prize: 500", TextIn("LevelingPopUp", "prizeText"));
        // A PlayBucks reward enables only the PlayBucks image, and a multiplier reward enables
        // only the multiplier image; the prize text takes 2x and 30 minutes from the reward.
        Assert.Equal("True False", Icons());
        Close("LevelingPopUp");
        Assert.Equal("You have reached Level 5", TextIn("LevelingPopUp", "youHaveReachedText"));
        Assert.Equal("Prize: 2x PlayBucks for 30 minutes", TextIn("LevelingPopUp", "prizeText"));
        Assert.Equal("False True", Icons());
        Close("LevelingPopUp");

        Assert.Equal("You have earned your referral bonus of 2,500 PlayBucks!", TextIn("PlayBucksGainedPopUp", "popUpFooterText"));
        Assert.True(Shown("PlayBucksGainedPopUp", "confettiParticleSystem"));
        Close("PlayBucksGainedPopUp");
        Assert.Null(Find("PlayBucksGainedPopUp"));
        // Every created pop-up has been shown and removed.
        Assert.Equal(0, queue.GetQueueCount());
    }

    // the leveling pop-up's PlayBucks and multiplier icons
    static string Icons()
    {
        Transform popUp = Find("LevelingPopUp").transform;
        // A bool's ToString gives True or False, and the two are joined by a space.
        return popUp.Find("playBucksPrizeImage").GetComponent<Image>().enabled + " " + popUp.Find("playBucksMultiplierImage").GetComponent<Image>().enabled;
    }
}
