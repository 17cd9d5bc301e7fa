/************************************************
 *         LeaderboardWinPopUpUIController
 * 
 * Handles the UI for our Leaderboard Win PopUp
 * 
 * 
 * 
 ***********************************************/

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class LeaderboardWinPopUpUIController : BasePopUpUIController
{
    #region UI REFERENCES
    [SerializeField] Text youHaveWonText, prizeText;
    #endregion

    #region UI OBJ REFS
    LeaderboardWinPopUp popUpScript;

    JSONNode leaderboardPayoutsData;
    JSONObject leaderboardPayoutsJsonObject;
    #endregion

    #region PROPERTIES
    public LeaderboardWinPopUp PopUpScript
    {
        get
        {
            return popUpScript;
        }

        set
        {
            popUpScript = value;
        }
    }
    #endregion

    public override void SetUpUI()
    {
        // PopUpScript must be set before this runs, because its RankWon picks the payout.
        leaderboardPayoutsData = JSON.Parse(PlayfabDataStore.leaderboardPayoutsJson);
        leaderboardPayoutsJsonObject = leaderboardPayoutsData.AsObject;
        // The amount is read as payouts → "tier" + rank, so rank 2 reads payouts["tier2"].
        int amount = leaderboardPayoutsData["payouts"]["tier" + PopUpScript.RankWon].AsInt;
        youHaveWonText.text = "You won a prize on the leaderboard!";
        prizeText.text = "Prize: " + amount.ToString("n0");
        Debug.Log("LEADERBOARD SET UP UI");
    }

    #region UI METHODS
    public override void OpenPopUp()
    {
        base.OpenPopUp();
    }

    public override void ClosePopUp()
    {
        base.ClosePopUp();
        // After the base close moves the queue on, this clears the leaderboard win on the server.
        PlayfabApiCalls.instance.PlayFabSetLeaderboardTiersWinFalseCloudScript();
    }

    public override void OkayButtonPress()
    {
        Debug.Log("LEADERBOARD BUTTON PRESS");

        // Unlike the base, the Close trigger is not set at once; the coroutine first waits for the
        // server reply.
        StartCoroutine(LeaderboardWinCallCloudScript());
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void OnAppPauseEventHandler()
    {
        base.OnAppPauseEventHandler();
    }

    IEnumerator LeaderboardWinCallCloudScript()
    {
        MessageManager.instance.ShowMessageNoButtons("PLEASE WAIT", "We are communicating with our servers");
        // Both flags are reset before the call, so a result left over from an earlier call cannot
        // end the wait below early.
        PlayfabLoginManager.instance.isPlayFabNextCallSuccess = false;
        PlayfabLoginManager.instance.isPlayFabNextCallFailed = false;
        PlayfabApiCalls.instance.PlayFabLeaderboardWinCloudScript(PopUpScript.RankWon);
        // The wait ends on either success or failure, with no time limit, so the popup closes in
        // both cases.
        yield return new WaitUntil(() => PlayfabLoginManager.instance.isPlayFabNextCallSuccess == true || PlayfabLoginManager.instance.isPlayFabNextCallFailed == true);
        // Keeps the please-wait message on screen for one more second before it is removed.
        yield return new WaitForSeconds(1f);
        MessageManager.instance.CloseMessage();
        // Only now is the animator's Close trigger set, through the base implementation.
        base.OkayButtonPress();
        yield return null;
    }
    #endregion
}
