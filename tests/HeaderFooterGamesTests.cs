/*
 * Checks the header, the footer, the games screen and the store of cached game images.
 * SetMultiplier and EditState rewrite the saved player state before Start so the multiplier end
 * time and membership fit each case. SecondsLeft reads the countdown text back as seconds. Some
 * tests point HUB_HTTP_BASE at a local port with nothing listening to see how icons behave without
 * a web server. They then start again to check what was cached or fetched anew.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeaderFooterGamesTests : SceneTest
{
    /// <summary>
    /// The theory below expects exactly one of these to be active for each case.
    /// </summary>
    private static readonly string[] multiplierImages = { "multiplier1XImage", "multiplierMembershipImage", "multipliertwoXImage" };

    // the player's 2X multiplier ends that many seconds from now (the sample's has ended); with or without membership
    private void SetMultiplier(int secondsLeft, bool member)
    {
        // Swaps the sample's end time for now plus secondsLeft in round-trip format, so a negative
        // value gives a time already past. Membership is switched by replacing its literal false.
        EditState(s => s.Replace("2025-06-08T20:00:00Z", DateTime.UtcNow.AddSeconds(secondsLeft).ToString("o"))
            .Replace("\"membershipactive\": false", "\"membershipactive\": " + (member ? "true" : "false")));
    }

    private static int SecondsLeft()
    {
        // The text holds minutes and seconds before a space, as in 02:05 Remaining, which gives 2
        // * 60 + 5 = 125.
        string[] time = TextOf("multiplierTimeLeftText").Split(' ')[0].Split(':');
        return int.Parse(time[0]) * 60 + int.Parse(time[1]);
    }

    private static GameBoxUIController[] Boxes()
    {
        return Find("GameBoxContentContainer").GetComponentsInChildren<GameBoxUIController>();
    }

    [Fact]
    public void HeaderShowsThePlayerTheBalanceAndTheTwoXCountdown()
    {
        SetMultiplier(12, false);
        EditState(s => s.Replace("\"leaderboardwin\": 0", "\"leaderboardwin\": 1"));
        StartAndLogIn();
        Assert.Equal("PlayerOne", TextOf("userNameHeaderText"));
        Assert.Equal("12,500", TextOf("playBucksAmountHeaderText"));
        Assert.NotNull(Find("multipliertwoXImage"));
        Assert.NotNull(Find("multiplierGlow"));
        Assert.Null(Find("multiplier1XImage"));
        int left = SecondsLeft();
        Do("wait 3");
        // Three waited seconds should take about three off the countdown; the range allows a
        // second either way for frame timing.
        Assert.InRange(left - SecondsLeft(), 2, 4);
        Do("wait 10");
        // Once the twelve seconds run out, the 1X image replaces the 2X one and the text stops at
        // zero instead of going negative.
        Assert.NotNull(Find("multiplier1XImage"));
        Assert.Null(Find("multipliertwoXImage"));
        Assert.Equal("00:00 Remaining", TextOf("multiplierTimeLeftText"));
        // a later end time starts the countdown again
        UIController.instance.SetUpMultiplierText(DateTime.UtcNow.AddSeconds(30));
        Do("wait 3");
        Assert.InRange(SecondsLeft(), 25, 29);
        Assert.NotNull(Find("multipliertwoXImage"));

        Animator pill = Find("Header").GetComponent<Animator>();
        Do("UIController ToggleHeaderPillExpandShrink");
        Assert.True(pill.GetBool("isExpanding"));
        Do("UIController ToggleHeaderPillExpandShrink");
        Assert.False(pill.GetBool("isExpanding"));

        // claiming the leaderboard prize (after the level pop-up) updates the balance
        Do("LevelingPopUp OkayButtonPress");
        Do("LeaderboardWinPopUp OkayButtonPress");
        Do("wait 2");
        Assert.Equal("14,000", TextOf("playBucksAmountHeaderText"));
    }

    [Theory]
    [InlineData(-60, false, "multiplier1XImage")]
    [InlineData(-60, true, "multiplierMembershipImage")]
    [InlineData(600, false, "multipliertwoXImage")]
    [InlineData(600, true, "multipliertwoXImage")]
    public void MultiplierShowsOneImageByTheEndTimeAndMembership(int secondsLeft, bool member, string image)
    {
        SetMultiplier(secondsLeft, member);
        StartAndLogIn();
        foreach (string name in multiplierImages)
            Assert.Equal(name == image, Find(name) != null);
        // Only an end time in the future shows the glow and a countdown above zero.
        Assert.Equal(secondsLeft > 0, Find("multiplierGlow") != null);
        Assert.Equal(secondsLeft > 0, SecondsLeft() > 0);
    }

    [Fact]
    public void FooterButtonsShowTheirPanelScrollHighlightAndBuzz()
    {
        StartAndLogIn();
        string[] panels = { "profilePanel", "drawingPanel", "gamesPanel", "leaderboardPanel", "walletPanel" };
        // Console output is captured to count haptic messages. It is restored in finally, so a
        // failed assertion does not leave later tests writing into this buffer.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            for (int i = 0; i < 5; i++)
            {
                // the leaderboard's button also opens its panel, whose controller then builds it
                if (i == 3)
                    Do("UIController OpenLeaderboardPanel");
                // Even indexes call FooterButtonPressed and odd ones CallFooterButtonPressEvent,
                // so both paths are covered.
                Do((i % 2 == 0 ? "UIController FooterButtonPressed " : "UIController CallFooterButtonPressEvent ") + i);
                Do("wait 1");
                for (int p = 0; p < 5; p++)
                {
                    Assert.Equal(p == i, Find(panels[p]) != null);
                    // Only the pressed button is tinted orange, and all others return to white.
                    Assert.Equal(p == i ? new Color(1f, 0.6f, 0f) : Color.white, Find("buttonImage#" + (p + 1)).GetComponent<Image>().color);
                }
                // The bar scrolls to the panel's share of the width: index 2 gives 0.5 and index 4
                // gives 1, checked to three decimals.
                Assert.Equal(i / 4f, Find("mainHorizontalBar").GetComponent<Scrollbar>().value, 3);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        // There is one selection buzz per footer press, five in all; the extra leaderboard open
        // adds none.
        Assert.Equal(5, Regex.Matches(log.ToString(), "Haptic: Selection").Count);
    }

    [Fact]
    public void GamesShowABoxPerActiveGameWithItsIconAndTheNews()
    {
        StartAndLogIn();
        GameBoxUIController[] boxes = Boxes();
        Assert.Equal(new[] { "SKY DASH", "BLOCK PARTY", "SURVEYS", "GALAXY GOLF" }, boxes.Select(b => b.gameTitleText.text));
        Assert.Equal(new[] { "5,000", "3,000", "1,000", "4,000" }, boxes.Select(b => b.playBucksAmountText.text));
        Assert.Equal(new[] { true, false, false, false }, boxes.Select(b => b.promotionBox.activeSelf));
        // Icons from the web server are 4 pixels wide; the failure test below expects 2 when
        // nothing could be downloaded.
        Assert.All(boxes, b => Assert.Equal(4, b.gameIconImage.sprite.texture.width));
        Assert.Equal("DOUBLE PLAYBUCKS WEEKEND", TextOf("titleText"));
        Assert.Equal("Earn 2X PlayBucks in every game until Sunday night.", TextOf("bodyText"));

        // a second start without a web server shows the cached icons
        Environment.SetEnvironmentVariable("HUB_HTTP_BASE", "http://127.0.0.1:1");
        Start();
        WaitLoaded();
        Assert.All(Boxes(), b => Assert.Equal(4, b.gameIconImage.sprite.texture.width));

        // a title without news still ends the loading
        EditState(s => Regex.Replace(s, "\"news\": \\[[^\\]]*\\]", "\"news\": []"));
        Start();
        WaitLoaded();
        Assert.Equal(4, Boxes().Length);
    }

    [Fact]
    public void FailedIconDownloadIsTriedAgainOnTheNextStart()
    {
        string server = Environment.GetEnvironmentVariable("HUB_HTTP_BASE");
        Environment.SetEnvironmentVariable("HUB_HTTP_BASE", "http://127.0.0.1:1");
        StartAndLogIn();
        // With no download the icons are 2 wide. Restoring the saved base lets the next start
        // fetch the 4-wide ones, so the failure was not stored as final.
        Assert.All(Boxes(), b => Assert.Equal(2, b.gameIconImage.sprite.texture.width));
        Environment.SetEnvironmentVariable("HUB_HTTP_BASE", server);
        Start();
        WaitLoaded();
        Assert.All(Boxes(), b => Assert.Equal(4, b.gameIconImage.sprite.texture.width));
    }

    [Fact]
    public void DataStoreSavesLoadsAndResetsTheCachedImages()
    {
        int loads = 0;
        // Counts OnLoadFinished raises. Each of the three loads before the check raises it once,
        // including the one that finds no save.
        DataStore.OnLoadFinished += () => loads++;
        DataStore.Load();
        Assert.Empty(PlayerDataStore.GamesData);
        // GamesData is replaced before saving and cleared before loading, so the asserted values
        // can only come from the file.
        PlayerDataStore.GamesData = new Dictionary<string, GameData> { { "Sky Dash", new GameData(Png(4, 3), Png(8, 2), "icon", "banner") } };
        DataStore.Save();
        PlayerDataStore.GamesData = null;
        DataStore.Load();
        Assert.Equal(Png(4, 3), PlayerDataStore.GamesData["Sky Dash"].GameIcon);
        Assert.Equal("banner", PlayerDataStore.GamesData["Sky Dash"].GameBannerURL);
        // After Reset a load finds nothing and starts an empty store.
        DataStore.Reset();
        PlayerDataStore.GamesData = null;
        DataStore.Load();
        Assert.Empty(PlayerDataStore.GamesData);
        Assert.Equal(3, loads);

        // a file that is not a save starts an empty store and is closed, so it can be saved over
        File.WriteAllText(Application.persistentDataPath + DataStore.saveFilePath, "not a save file");
        // Load must cope with the bad contents and leave GamesData empty, not null, since
        // Assert.Empty needs a collection.
        DataStore.Load();
        Assert.Empty(PlayerDataStore.GamesData);
        DataStore.Save();
    }
}
