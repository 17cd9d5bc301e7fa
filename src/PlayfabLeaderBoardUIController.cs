/*
 * Builds the leaderboard screen the first time footer button 3 is pressed. It parses the payout
 * and reset-time JSON held in PlayfabDataStore, shows when the board resets, and spawns one entry
 * row per player with a positive score, stepping one list item per frame, before filling the
 * player's own row. Rows read the parsed payouts back through the static instance, so the parse
 * has to happen before any row is filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;
using SimpleJSON;

public class PlayfabLeaderBoardUIController : MonoBehaviour
{
    public static PlayfabLeaderBoardUIController instance;

    [Header("Player Leaderboard Entry")]
    public PlayfabLeaderboardEntry playerLeaderboardEntry;

    [Header("Timer UI References")]
    public Text timerText;

    [Header("Leaderboard UI References")]
    public Sprite defaultAvatarSprite;
    public List<GameObject> leaderboardEntryObjects;

    [SerializeField] private GameObject entryPrefab;
    [SerializeField] private GameObject leaderboardContentContainer;

    public bool canTurnOffPanel;

    float timerAmount;
    bool isTimerReady;

    TimeSpan timeSpan;

    bool hasCreatedEntries;

    Coroutine timerCoroutine;

    JSONNode leaderboardPayoutsData;
    JSONObject leaderboardPayoutsJsonObject;

    JSONNode statisticResetTimeData;
    JSONObject statisticResetTimeJsonObject;
    
    // Use this for initialization
    void Start()
    {
        isTimerReady = false;
        leaderboardEntryObjects = new List<GameObject>();
    }

    public JSONObject GetLeaderboardPayoutsJsonObject()
    {
        return leaderboardPayoutsJsonObject;
    }

    private void OnEnable()
    {
        // Only the first controller to be enabled becomes instance, and every entry row looks up
        // its payouts through it.
        if (instance == null)
        {
            instance = this;
        }

        UIController.OnFooterButtonPressEvent += OnFooterButtonPressEventHandler;
    }

    private void OnDisable()
    {
        if(timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
        }

        // The handler is added in OnEnable and removed here, so a disabled controller does not
        // react to footer presses.
        UIController.OnFooterButtonPressEvent -= OnFooterButtonPressEventHandler;
    }

    void OnFooterButtonPressEventHandler(int index)
    {
        if(index == 3)
        {
            // The flag makes the board build only once; later presses of button 3 keep the rows
            // already made.
            if (!hasCreatedEntries)
            {
                hasCreatedEntries = true;
                SetUpUI(PlayfabDataStore.leaderboardEntryList);
                // StartCoroutine runs SetUpLeaderBoardUICoroutine up to its first yield before
                // returning, so ParseLeaderboardJSONS has already filled the payouts object this
                // row reads.
                SetUpPlayerEntryUI(PlayfabDataStore.playerLeaderboardEntry);
            }
        }
    }

    public void SetUpUI(List<PlayerLeaderboardEntry> entries)
    {
        StartCoroutine(SetUpLeaderBoardUICoroutine(entries));
    }

    public void ParseLeaderboardJSONS()
    {
        leaderboardPayoutsData = JSON.Parse(PlayfabDataStore.leaderboardPayoutsJson);
        leaderboardPayoutsJsonObject = (JSONObject)leaderboardPayoutsData;

        statisticResetTimeData = JSON.Parse(PlayfabDataStore.statisticResetTimesJson);
        statisticResetTimeJsonObject = (JSONObject)statisticResetTimeData;
    }

    IEnumerator SetUpLeaderBoardUICoroutine(List<PlayerLeaderboardEntry> entries)
    {
        // Stays false until the loop has gone through every entry, marking the panel as busy for
        // code that checks it.
        canTurnOffPanel = false;
        ParseLeaderboardJSONS();

        //destroy prexisting leaderboard ui first
        if (leaderboardEntryObjects.Count != 0)
        {
            foreach (GameObject g in leaderboardEntryObjects)
            {
                Debug.Log("DESTROY");
                Destroy(g);
            }
            leaderboardEntryObjects.Clear();
        }

        //set the time for the board reset
        DateTime dt = Convert.ToDateTime((string)statisticResetTimeJsonObject["leaderboard"]).ToLocalTime();
        // The hour is turned into 12-hour form: (0+11)%12+1 gives 12 for midnight and (13+11)%12+1
        // gives 1 for 1 PM, while tt with the invariant culture adds AM or PM.
        timerText.text = dt.ToString("dddd") + ", " + dt.ToString("MMMM") + " " + DateTimeFormatter.AddOrdinal(dt.Day) + " at " + (((dt.Hour + 11) % 12) + 1) + ":" + (dt.Minute.ToString("00")) + " " + dt.ToString("tt", CultureInfo.InvariantCulture);

        int numberEntries = entries.Count;

        if (numberEntries != 0)
        {
            for (int i = 0; i < numberEntries; i++)
            {
                // Rows are made only for scores above zero, yet the loop still waits a frame for
                // each skipped entry.
                if (entries[i].StatValue > 0)
                {
                    PlayerLeaderboardEntry entry = entries[i];
                    GameObject go = Instantiate(entryPrefab, leaderboardContentContainer.transform);
                    PlayfabLeaderboardEntry entryScript = go.GetComponent<PlayfabLeaderboardEntry>();
                    leaderboardEntryObjects.Add(go);
                    // Position is zero-based, so the top entry, Position 0, shows as placement 1.
                    entryScript.SetEntryInformation(entry.DisplayName, entry.StatValue, entry.Profile.AvatarUrl, entry.Position + 1);
                }
                
                yield return null;
            }
        }
        canTurnOffPanel = true;
    }

    public void SetUpPlayerEntryUI(PlayerLeaderboardEntry entry)
    {
        Debug.Log("SetUpPlayerEntryUI");
        playerLeaderboardEntry.SetEntryInformation(entry.DisplayName, entry.StatValue, entry.Position+1);
    }
}
