using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void TermsShowOnFirstStartAndAcceptLogsIn()
    {
        Start();
        Assert.NotNull(Find("TOSCanvas"));
        Assert.False(Find("yesButton").GetComponent<UnityEngine.UI.Button>().interactable);
        Do("TOS ToggleButtonPress");
        Assert.True(Find("yesButton").GetComponent<UnityEngine.UI.Button>().interactable);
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
}
