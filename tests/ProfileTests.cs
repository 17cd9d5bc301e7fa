/*
 * These tests check the profile panel through its rows for email, gender, age, Google Play
 * linking, referral and contact. Each test may first edit the fifth entry of the server state's
 * players array, then starts and logs in and opens the panel with footer button 0. After that it
 * drives the panel with the same commands a player would use. The results are read back from three
 * places: the texts in each row, the message panel's title and the saved server state file. The
 * balance in the header text is also checked.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProfileTests : SceneTest
{
    // a row per profile entry: the stored value, else the reward
    [Theory]
    [InlineData(false, "EMAIL +1,000 +1,000|GENDER FEMALE|AGE +500 +500|LINK GOOGLE PLAY UNLINKED|REFER A FRIEND +2,500 +2,500|CONTACT US")]
    [InlineData(true, "EMAIL ANN@EXAMPLE.COM|GENDER FEMALE|AGE 27|LINK GOOGLE PLAY LINKED|CONTACT US")]
    public void ProfileRowsShowTheStoredValueOrTheReward(bool stored, string expected)
    {
        // The state is edited before StartAndLogIn because the app reads the state file when it
        // starts.
        if (stored)
            EditPlayer(player =>
            {
                player["email"] = "ann@example.com";
                player["googleIds"] = new JsonArray("TurboTina");
                player["userData"]["Profile"]["age"] = "27";
                // Root reaches the top of the state, outside the player. With this flag false, the
                // expected list has no REFER A FRIEND row, so only five rows stay active.
                player.Root["titleData"]["Referral"]["activeandroid"] = false;
            });
        StartAndLogIn();
        Do("UIController CallFooterButtonPressEvent 0");
        // For example, the email row joins its name and its two reward texts, giving "EMAIL +1,000
        // +1,000". The rows are then joined with "|".
        Assert.Equal(expected, Rows());
    }

    [Fact]
    public void EmailAndAgeAreTypedAndConfirmed()
    {
        StartAndLogIn();
        Do("UIController CallFooterButtonPressEvent 0");
        Do("ProfileEntryBox(Clone)#1 BoxButtonPress");
        Do("type ann@example.com");
        Do("InfoEntryPanel ConfirmButtonPress");
        // The wait lets the request finish before the state file and the header are read.
        Do("wait 1");
        Assert.Equal("ann@example.com", (string)Player()["email"]);
        Assert.Equal("EMAIL ANN@EXAMPLE.COM", Row(1));
        // Entering the email moves the balance from 12,500 to 13,500.
        Assert.Equal("13,500", TextOf("playBucksAmountHeaderText"));
        Assert.Equal("EmailEntered", AdjustMMP.instance.TrackedEvents.Last());

        // the age, on a later visit to the panel
        Do("UIController CallFooterButtonPressEvent 2");
        Do("UIController CallFooterButtonPressEvent 0");
        Do("ProfileEntryBox(Clone)#3 BoxButtonPress");
        Do("type 27");
        Do("InfoEntryPanel ConfirmButtonPress");
        Do("wait 1");
        Assert.Equal("AGE 27", Row(3));
        Assert.Equal("13,000", TextOf("playBucksAmountHeaderText"));
        Assert.Equal("PROFILE UPDATED", Message());
        Assert.False(EntryAnimator().GetBool("isOpeningInfoEntryPanel"));
    }

    [Fact]
    public void GenderIsPickedAndEmptyOrBusyRequestsAreRefused()
    {
        StartAndLogIn();
        Do("UIController CallFooterButtonPressEvent 0");
        Do("ProfileEntryBox(Clone)#3 BoxButtonPress");
        // This types nothing, so the age stays empty and the confirm press is refused.
        Do("type ");
        Do("InfoEntryPanel ConfirmButtonPress");
        Assert.Equal("Please enter an age", TextIn("messagePanel", "bodyText"));
        Do("key Escape");
        Assert.False(EntryAnimator().GetBool("isOpeningInfoEntryPanel"));

        Do("ProfileEntryBox(Clone)#2 BoxButtonPress");
        Assert.NotNull(Find("MALE"));
        // The gender entry shows choice buttons instead of the keyboard button.
        Assert.Null(Find("openKeyboardButton"));
        Do("InfoEntryPanel ConfirmButtonPress");
        Assert.Equal("Please select a gender", TextIn("messagePanel", "bodyText"));

        Do("MALE SetSelected");
        Do("InfoEntryPanel EnterGender male");
        ProfileEntryPanelUIController panel = Find("InfoEntryPanel").GetComponent<ProfileEntryPanelUIController>();
        // The two presses are made directly, with no frame run between them. The second press
        // finds the first request still pending and shows PLEASE WAIT.
        panel.ConfirmButtonPress();
        panel.ConfirmButtonPress();
        Assert.Equal("PLEASE WAIT", Message());
        Do("wait 1");
        Assert.Equal("PROFILE UPDATED", Message());
        Assert.Equal("GENDER MALE", Row(2));
        Assert.Equal("13,000", TextOf("playBucksAmountHeaderText"));
        // Once the gender is saved, the choice buttons are removed.
        Assert.Null(Find("genderButtonsContainer"));
    }

    [Fact]
    public void LinkRowLinksGooglePlay()
    {
        StartAndLogIn();
        Do("UIController CallFooterButtonPressEvent 0");
        Do("ProfileEntryBox(Clone)#4 BoxButtonPress");
        Do("wait 1");
        Assert.Equal("LINK GOOGLE PLAY LINKED", Row(4));
        // The email row still offers its reward, because linking fills only the link row.
        Assert.Equal("EMAIL +1,000 +1,000", Row(1));
        Assert.Single(Player()["googleIds"].AsArray());
    }

    [Fact]
    public void ReferralCodeIsShownThenSharedAndAFriendsCodeRedeemed()
    {
        StartAndLogIn();
        // This is cleared so that the null check below reflects only this test's presses.
        SocialShareManager.instance.LastSharedText = null;
        Do("UIController CallFooterButtonPressEvent 0");
        // the referral opens right after another entry has closed
        Do("ProfileEntryBox(Clone)#3 BoxButtonPress");
        Do("key Escape");
        Do("wait 1");
        Do("ProfileEntryBox(Clone)#5 BoxButtonPress");
        Assert.Equal("YOUR REFERRAL CODE 5A1E-0C0D-E000-0001", TextIn("InfoEntryPanel", "entryNameText") + " " + TextIn("InfoEntryPanel", "userEntryText"));

        // the first press shows the info, later presses share the code
        Do("InfoEntryPanel ConfirmButtonPress");
        Assert.StartsWith("Share your code with a friend.", TextIn("infoBoxPanel", "infoText"));
        Assert.Null(SocialShareManager.instance.LastSharedText);
        Do("InfoBoxUIController CloseMessage");
        Do("InfoEntryPanel ConfirmButtonPress");
        Assert.Contains("Code:\n5A1E-0C0D-E000-0001\n", SocialShareManager.instance.LastSharedText);
        Assert.False(EntryAnimator().GetBool("isOpeningReferralPanel"));
        Do("wait 1");
        Assert.Null(Find("InfoEntryPanel"));

        // ReferralEntry is a separate panel where a friend's code is typed and submitted.
        Do("ReferralEntry OpenMessage");
        Do("ReferralEntry StartKeyboardInput");
        Do("type 2B6D-8E0F-93A1-4C77");
        Do("ReferralEntry SubmitButtonPress");
        Do("wait 1");
        Assert.Equal("VALID REFERRAL", Message());
        Assert.Null(Find("referralEntryPanel"));
    }

    [Fact]
    public void UnknownReferralCodeIsRefused()
    {
        // The state's cloud script reply for RedeemReferral is set at the state root, so the
        // submitted code is refused.
        EditPlayer(player => player.Root["cloudScript"]["RedeemReferral"]["returncode"] = "user_not_exist");
        StartAndLogIn();
        Do("UIController CallFooterButtonPressEvent 0");
        Do("ReferralEntry OpenMessage");
        Do("ReferralEntry StartKeyboardInput");
        Do("type 0000-0000-0000-0000");
        Do("ReferralEntry SubmitButtonPress");
        Do("wait 1");
        Assert.Equal("INVALID CODE", Message());
        // The panel stays open after a refusal, unlike the valid case where it is removed.
        Assert.NotNull(Find("referralEntryPanel"));
    }

    [Fact]
    public void ContactFormIsPostedWithTheAccountEmail()
    {
        EditPlayer(player => player["email"] = "ann@example.com");
        StartAndLogIn();
        Do("UIController CallFooterButtonPressEvent 0");
        // The email entry is opened and dismissed first, so the contact entry opens right after
        // another has closed.
        Do("ProfileEntryBox(Clone)#1 BoxButtonPress");
        Do("key Escape");
        Do("wait 1");
        Do("ProfileEntryBox(Clone)#6 BoxButtonPress");
        Do("ContactUsPanel StartKeyboardInput False");
        Do("type Lost my balance");
        // The toggle is set on its component directly, not through a command.
        Find("AccountToggle").GetComponent<Toggle>().isOn = true;
        Do("InfoEntryPanel ConfirmButtonPress");
        Do("wait 1");
        // Assert.Single returns the only body posted to the test's web server. Its fields are
        // URL-encoded, so a space becomes %20 and @ becomes %40.
        Assert.Equal("entry.playfabID=5A1E0C0DE0000001&entry.contactType=Account%20Issue&entry.contactDetails=Lost%20my%20balance&entry.email=ann%40example.com", Assert.Single(posted));
        Assert.Equal("CONTACT FORM SENT", Message());
        Assert.False(EntryAnimator().GetBool("isOpeningContactPanel"));
        Assert.Null(Find("ContactUsPanel"));
    }

    /// <summary>
    /// Each case leaves out one part: the details, the type toggle, or the email that an account
    /// issue needs. In every case nothing is posted.
    /// </summary>
    [Theory]
    [InlineData("", "BugToggle", "DETAILS NEEDED")]
    [InlineData("Help", null, "INVALID REQUEST TYPE")]
    [InlineData("Help", "AccountToggle", "EMAIL REQUIRED")]
    public void ContactFormRefusesMissingDetailsTypeOrEmail(string details, string type, string title)
    {
        StartAndLogIn();
        Do("UIController CallFooterButtonPressEvent 0");
        Do("ProfileEntryBox(Clone)#6 BoxButtonPress");
        Do("ContactUsPanel StartKeyboardInput False");
        Do("type " + details);
        if (type != null)
            Find(type).GetComponent<Toggle>().isOn = true;
        Do("InfoEntryPanel ConfirmButtonPress");
        Do("wait 1");
        Assert.Equal(title, Message());
        Assert.Empty(posted);
    }

    /// <summary>
    /// The file is parsed, the fifth player is handed to the edit, and the whole state is written
    /// back.
    /// </summary>
    private void EditPlayer(System.Action<JsonNode> edit)
    {
        EditState(text =>
        {
            JsonNode state = JsonNode.Parse(text);
            edit(state["players"][4]);
            return state.ToJsonString();
        });
    }

    private JsonNode Player()
    {
        // The file is read again on each call, so it shows what was saved during the test.
        return JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "server-state.json")))["players"][4];
    }

    private static Animator EntryAnimator()
    {
        return Find("ProfileTopContainer").GetComponent<Animator>();
    }

    private static string Message()
    {
        return TextIn("messagePanel", "titleText");
    }

    private static string TextIn(string parent, string name)
    {
        // First throws if no active child text has that name.
        return Find(parent).GetComponentsInChildren<Text>().First(t => t.name == name).text;
    }

    // the nth profile row's shown texts: name, value or reward, link status
    private static string Row(int n)
    {
        // Empty texts are dropped, so a row without a reward or status has no doubled spaces.
        return string.Join(" ", Find("ProfileEntryBox(Clone)#" + n).GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != ""));
    }

    private static string Rows()
    {
        // Only active children are counted, so a hidden row is left out. Rows 1 to count are then
        // read by their numbered names.
        int count = Find("ProfileEntryBoxContentContainer").transform.Cast<Transform>().Count(row => row.gameObject.activeSelf);
        return string.Join("|", Enumerable.Range(1, count).Select(Row));
    }
}
