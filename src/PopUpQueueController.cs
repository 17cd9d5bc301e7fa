/*
 * Keeps a first-in, first-out queue of popup data objects. Other code fills it through the Create
 * methods and empties it through PopQueue. Each Create method builds a BasePopUp subclass, tags it
 * with a PopUpType and any amounts, and enqueues it. Nothing here shows a popup, so display order
 * is just the order in which the Create calls were made. Start creates the queue, so any enqueue
 * or count before Start runs hits a null queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopUpQueueController : MonoBehaviour
{
    /// <summary>
    /// Set only by the first controller whose Start runs; a later one keeps its own queue but does
    /// not replace this reference.
    /// </summary>
    public static PopUpQueueController instance;
    public Queue<BasePopUp> popUpQueue;

    // Use this for initialization
    private void Start()
    {
        if (instance == null)
            instance = this;

        // Replaced on each Start, so entries added to an earlier queue object are not carried
        // over.
        popUpQueue = new Queue<BasePopUp>();
    }

    public void AddToQueue(BasePopUp popUp)
    {
        popUpQueue.Enqueue(popUp);
    }

    public BasePopUp PopQueue()
    {
        // Queue.Dequeue throws InvalidOperationException when empty, so check GetQueueCount before
        // calling.
        return popUpQueue.Dequeue();
    }

    #region CREATE POPUP METHODS

    public void CreatePlayBucksGainedPopUp(int PBGained, int PBLeft)
    {
        PlayBucksGainedPopUp popUp = new PlayBucksGainedPopUp(PopUpType.PBGain, PBGained, PBLeft);

        AddToQueue(popUp);
    }

    public void CreatePlayBucksCashBackPopUp(int PBGained)
    {
        // Cash-back reuses the PlayBucks-gained popup with zero as the amount left.
        PlayBucksGainedPopUp popUp = new PlayBucksGainedPopUp(PopUpType.IAPCashBack, PBGained, 0);

        AddToQueue(popUp);
    }

    public void CreateLevelingPopUp(int startingLevel, TrophyRoadReward rewardScript)
    {
        LevelingPopUp popUp = new LevelingPopUp(PopUpType.Leveling, startingLevel, rewardScript);

        AddToQueue(popUp);
    }

    public void CreateVersionPopUp()
    {
        VersionPopUp popUp = new VersionPopUp(PopUpType.Version);

        AddToQueue(popUp);
    }

    public void CreateFreeDrawingPopUp()
    {
        FreeDrawingPopUp popUp = new FreeDrawingPopUp(PopUpType.FreeDrawing);

        AddToQueue(popUp);
    }

    public void CreateWelcomeBonusPopUp()
    {
        WelcomePopUp popUp = new WelcomePopUp(PopUpType.Welcome);

        AddToQueue(popUp);
    }

    public void CreateMaintenancePopUp()
    {
        MaintenancePopUp popUp = new MaintenancePopUp(PopUpType.Maintenance);

        AddToQueue(popUp);
    }

    public void CreateLeaderboardWinnerPopUp(int rankWon)
    {
        LeaderboardWinPopUp popUp = new LeaderboardWinPopUp(PopUpType.Leaderboard, rankWon);

        AddToQueue(popUp);
    }

    public void CreateLinkGameHubPopUp()
    {
        LinkGameHubPopUp popUp = new LinkGameHubPopUp(PopUpType.LinkGameHub);

        AddToQueue(popUp);
    }

    public void CreateReferralRequirementPopUp(int PBGained, int PBLeft)
    {
        PlayBucksGainedPopUp popUp = new PlayBucksGainedPopUp(PopUpType.ReferralRequirementLeft, PBGained, PBLeft);

        AddToQueue(popUp);
    }

    public void CreateReferralCompletionPopUp(int PBGained)
    {
        // Unlike the requirement popup above, no amount-left value is passed.
        PlayBucksGainedPopUp popUp = new PlayBucksGainedPopUp(PopUpType.ReferralCompletion, PBGained);

        AddToQueue(popUp);
    }

    #endregion CREATE POPUP METHODS

    public void OutputQueue()
    {
        Debug.Log("@@@@@@@@ POP UP QUEUE");

        // Enumeration leaves the queue unchanged and logs runtime type names from the front (next
        // to pop) to the back.
        foreach (BasePopUp b in popUpQueue)
            Debug.Log(b.GetType());
    }

    public void ClearQueue()
    {
        popUpQueue.Clear();
    }

    public int GetQueueCount()
    {
        return popUpQueue.Count;
    }
}
