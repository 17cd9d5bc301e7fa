/*
 * Drives the hub scene through scripted commands and checks the games view, the gift card purchase
 * and the wallet history. Each test starts and logs in, acts through Do, and reads the screen with
 * the helpers at the end. History flattens the history list into one string. Texts joins named
 * text fields, and Rows does the same for each shown row. EditHistory rewrites the player's stored
 * history so later reads of the history see the chosen entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GamesWalletHistoryTests : SceneTest
{
    [Fact]
    public void GameBoxExpandsItsViewAndGoesBackAndSurveysOpensPollfish()
    {
        StartAndLogIn();
        // The second game box is the one tracked as BlockParty; pressing it records the click and
        // expands that game's view.
        Do("GameBox(Clone)#2 BoxButtonPress");
        Assert.Equal("ClickedGame BlockParty", AdjustMMP.instance.TrackedEvents.Last());
        Assert.False(Find("OverlayCanvas").GetComponent<Animator>().GetBool("isOpening"));
        Assert.NotNull(Find("bannerImage").GetComponent<Image>().sprite);
        // Texts joins the named fields with spaces in the order given, so title, cost and
        // description read as one line.
        Assert.Equal("BLOCK PARTY 3,000 Clear rows of blocks before the board fills up.", Texts("gameViewPanel", "gameTitleText", "playBucksAmountText", "descriptionText"));
        Assert.Equal("Clear 10 rows +20|Reach level 5 +50|Finish a daily puzzle +100", Rows("objectiveContentContainer", "objectiveDescriptionText", "objectiveRewardText"));

        // back: the close clip ends in ShrinkGameView
        Do("ExpandableGameView BackButtonPress");
        // Back removes the view panel and sets the overlay animator's isOpening flag again.
        Assert.Null(Find("gameViewPanel"));
        Assert.True(Find("OverlayCanvas").GetComponent<Animator>().GetBool("isOpening"));

        // the next game's view keeps none of the earlier rows
        Do("GameBox(Clone)#1 BoxButtonPress");
        Assert.Equal("Collect a PlayBucks shield +10|Score 30 points +25", Rows("objectiveContentContainer", "objectiveDescriptionText", "objectiveRewardText"));
        Do("ExpandableGameView BackButtonPress");

        // The overlay is hidden first, so IsShown being true below can only come from pressing the
        // survey box, which opens no game view.
        Pollfish.HidePollfish();
        Do("GameBox(Clone)#3 BoxButtonPress");
        Assert.Equal("ClickedSurvey", AdjustMMP.instance.TrackedEvents.Last());
        Assert.True(Pollfish.IsShown);
        Assert.Null(Find("gameViewPanel"));
    }

    [Fact]
    public void GiftCardIsConfirmedAndPurchasedAndTheHistoryRefreshed()
    {
        StartAndLogIn();
        Do("UIController CallFooterButtonPressEvent 4");
        Assert.Equal("$5 5,000|$10 10,000|$25 25,000", Rows("RedeemBoxContentContainer", "dollarAmountText", "playBucksAmountText"));
        Do("RedeemBox(Clone)#2 BoxButtonPress");
        Assert.Equal("$10 10,000", Texts("confirmationPanel", "dollarAmountText", "playBucksAmountText"));

        // the server records the purchase in the player's history
        EditHistory(dates => { dates.AsArray().Add(JsonNode.Parse("{\"2025-06-10\": {\"Gift Card $10\": -10000}}")); return dates; });
        Do("GiftCardRedeemerScript YesButtonPress");
        Do("wait 1");
        Assert.Null(Find("confirmationPanel"));
        Assert.Equal("PURCHASE SUCCESSFUL", Texts("messagePanel", "titleText"));
        Assert.Equal("Your $10 gift card is on its way", Texts("messagePanel", "bodyText"));
        // The 12,500 balance at login less the card's 10,000 leaves 2,500.
        Assert.Equal("2,500", TextOf("playBucksAmountHeaderText"));
        Assert.StartsWith("JUNE 10|Gift Card $10 -10,000|JUNE 9|Level 3 Reached +500|", History());
    }

    [Fact]
    public void RefusedGiftCardPurchaseKeepsTheBalance()
    {
        StartAndLogIn();
        Do("UIController CallFooterButtonPressEvent 4");
        // The third box costs 25,000, more than the 12,500 balance, and after the refusal the
        // header still shows 12,500.
        Do("RedeemBox(Clone)#3 BoxButtonPress");
        Do("GiftCardRedeemerScript YesButtonPress");
        Do("wait 1");
        Assert.Equal("PURCHASE FAILED", Texts("messagePanel", "titleText"));
        Assert.Equal("12,500", TextOf("playBucksAmountHeaderText"));
    }

    [Fact]
    public void HistoryShowsTheLastSevenDaysGroupedByDateNewestFirst()
    {
        StartAndLogIn();
        Do("UIController CallFooterButtonPressEvent 4");
        // Each date is an upper-case header followed by its entries, and days with no entries get
        // no header.
        Assert.Equal("JUNE 9|Level 3 Reached +500|Sky Dash +350|JUNE 7|Free Drawing Tickets -300|Gift Card $5 -5,000|"
            + "JUNE 5|Block Party +600|JUNE 3|Surveys +200|Sky Dash +450", History());
        Assert.Equal("JUNE 9", Find("HistoryBox(Clone)").GetComponent<HistoryBoxUIController>().dateText.text);
    }

    // the window ends at the last entry's date and starts seven days before it, that day included
    [Theory]
    [InlineData("[{\"2025-05-31\": {\"Old\": 1}}, {\"2025-06-01\": {\"Edge\": 2}}, {\"2025-06-08\": {\"A\": 3, \"B\": 0}}]", "JUNE 8|B 0|A +3|JUNE 1|Edge +2")]
    [InlineData("[{\"2025-06-28\": {\"Old\": 5}}, {\"2025-07-02\": {\"New\": -200}}]", "JULY 2|New -200|JUNE 28|Old +5")]
    [InlineData("[]", "")]
    public void HistoryWindowGroupsAndOrder(string dates, string expected)
    {
        // In the first case the entry eight days before the last is dropped and the one seven days
        // before is kept. Entries within a day show in reverse of their JSON order (B before A),
        // and a zero amount has no sign. The second case spans a change of month, and an empty
        // array leaves the list empty. The history is set before the start so that login loads it.
        EditHistory(old => JsonNode.Parse(dates));
        StartAndLogIn();
        Do("UIController CallFooterButtonPressEvent 4");
        Assert.Equal(expected, History());
    }

    /// <summary>
    /// The player is found by a fixed place in the players array. The date list is deep-cloned
    /// before edit sees it, because in System.Text.Json a node that already has a parent cannot be
    /// assigned elsewhere. This lets the lambda change the node it was given and return it.
    /// </summary>
    private void EditHistory(Func<JsonNode, JsonNode> edit)
    {
        EditState(text =>
        {
            JsonNode state = JsonNode.Parse(text);
            JsonObject history = state["players"][4]["publisherData"]["History"].AsObject();
            history["date"] = edit(history["date"].DeepClone());
            return state.ToJsonString();
        });
    }

    // the history rows as shown: a date, or an event's name and amount
    private static string History()
    {
        List<string> rows = new List<string>();
        // Children carrying neither an entry controller nor a Text are skipped.
        foreach (Transform row in Find("HistoryBoxContentContainer").transform)
        {
            HistoryBoxUIController box = row.GetComponent<HistoryBoxUIController>();
            if (box != null)
                rows.Add(box.historyNameText.text + " " + box.playBucksAmountText.text);
            else if (row.GetComponent<Text>() != null)
                rows.Add(row.GetComponent<Text>().text);
        }
        return string.Join("|", rows);
    }

    // the texts of those names under the active object, in that order
    private static string Texts(string parent, params string[] names)
    {
        return Texts(Find(parent), names);
    }

    private static string Texts(GameObject parent, string[] names)
    {
        // GetComponentsInChildren without arguments skips inactive objects, and First throws when
        // no shown text has the name, which fails the test.
        return string.Join(" ", names.Select(name => parent.GetComponentsInChildren<Text>().First(t => t.name == name).text));
    }

    // the same for each active child of the container
    private static string Rows(string container, params string[] names)
    {
        // Inactive children are left out so only rows now shown count; rows are joined by '|' and
        // fields within a row by spaces.
        return string.Join("|", Find(container).transform.Cast<Transform>().Where(row => row.gameObject.activeSelf).Select(row => Texts(row.gameObject, names)));
    }
}
