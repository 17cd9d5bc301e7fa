/*
 * These tests start the app on fresh data and check the first start: the terms gate, quitting on
 * rejection, the loading data, and a later start that skips the terms. One test edits the state
 * while the login runs, so a refused cloud script sends the login round again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void TermsShowOnFirstStartAndAcceptLogsIn()
    {
        Start();
        Assert.NotNull(Find("TOSCanvas"));
        // The accept button stays disabled until the terms box is ticked.
        Assert.False(Find("yesButton").GetComponent<Button>().interactable);
        Do("TOS ToggleButtonPress");
        Assert.True(Find("yesButton").GetComponent<Button>().interactable);
        // a second tick unticks
        Do("TOS ToggleButtonPress");
        Assert.False(Find("yesButton").GetComponent<Button>().interactable);
        Do("TOS ToggleButtonPress");
        Do("UIController TOSAcceptButtonPress");
        WaitLoaded();
        Assert.Null(Find("TOSCanvas"));
        Assert.Equal("PlayerOne", TextOf("userNameHeaderText"));
        Assert.Equal("12,500", TextOf("playBucksAmountHeaderText"));

        // a later start skips the terms and finds the same account
        Start();
        Assert.Null(Find("TOSCanvas"));
        WaitLoaded();
        Assert.Equal("PlayerOne", TextOf("userNameHeaderText"));
    }

    [Fact]
    public void RejectingTheTermsQuits()
    {
        Start();
        Do("UIController TOSRejectButtonPress");
        Assert.True(EngineHost.QuitRequested);
        // Rejecting quits before any login, so no id is stored.
        Assert.Null(PlayfabDataStore.playFabID);
    }

    [Fact]
    public void LoginLoadsTheDataBuildsTheUIAndHidesTheLoading()
    {
        Start();
        // The search includes inactive texts, and the reference is kept so the bar can still be
        // read after the loading canvas is gone.
        Text bar = Array.Find(Find("Scene").GetComponentsInChildren<Text>(true), t => t.name == "loadingBarText");
        Do("TOS ToggleButtonPress");
        Do("UIController TOSAcceptButtonPress");
        WaitLoaded();
        Assert.Equal("LOADING (100%)", bar.text);
        Assert.Null(Find("LoadingCanvas"));
        Assert.Equal("5A1E0C0DE0000001", PlayfabDataStore.playFabID);
        Assert.Equal(3, PlayfabDataStore.playerLevel);
        // This compares to three decimal places.
        Assert.Equal(0.28f, PlayfabDataStore.playerXPRatio, 3);
        Assert.Equal("SKY DASH", TextOf("gameTitleText"));
    }

    // the player's Profile is missing, so SetProfileUserTitleData runs; the state then loses the logged-in
    // player's id, so the cloud script is refused and the login restarts, logging in again
    [Fact]
    public void FailedSetCloudScriptRestartsTheLogin()
    {
        // Renaming the key makes the player's Profile look missing.
        EditState(s => s.Replace("\"Profile\": { \"level\": 3", "\"Gone\": { \"level\": 3"));
        Start();
        // The callback returns true to keep running each frame. Once the version is loaded, it
        // edits the state once and returns false.
        EngineHost.EveryFrame(() =>
        {
            if (PlayfabDataStore.applicationVersion == null)
                return true;
            EditState(s => s.Replace("\"Gone\"", "\"Profile\"").Replace("5A1E0C0DE0000001", "5A85E6534D90AAA5"));
            return false;
        });
        Do("TOS ToggleButtonPress");
        Do("UIController TOSAcceptButtonPress");
        WaitLoaded();
        // The finished login reports the changed id.
        Assert.Equal("5A85E6534D90AAA5", PlayfabDataStore.playFabID);
        Assert.Equal("PlayerOne", TextOf("userNameHeaderText"));
        Assert.Equal(3, PlayfabDataStore.playerLevel);
    }
}
