/************************************************
 *               LevelingPopUp
 * 
 * Class to host our LevelingPopUp information
 * 
 * 
 * 
 ***********************************************/
using UnityEngine;

public class LevelingPopUp : BasePopUp
{   
    /// <summary>
    /// The reward for reaching the level; the UI controller reads its RewardType and amounts from
    /// it.
    /// </summary>
    private TrophyRoadReward trophyRoadReward;

    /// <summary>
    /// The level just reached; the UI shows it together with the level before and after it.
    /// </summary>
    private int startingLevel;

    public int StartingLevel
    {
        get
        {
            return startingLevel;
        }

        set
        {
            startingLevel = value;
        }
    }

    public TrophyRoadReward TrophyRoadReward
    {
        get
        {
            return trophyRoadReward;
        }

        set
        {
            trophyRoadReward = value;
        }
    }

    /// <summary>
    /// Leaves StartingLevel at 0 and TrophyRoadReward null, while SetUpUI needs a reward object.
    /// </summary>
    public LevelingPopUp()
    {
        this.PopUpType = PopUpType.None;
    }

    public LevelingPopUp(PopUpType type, int level, TrophyRoadReward rewardScript)
    {
        this.PopUpType = type;
        this.StartingLevel = level;
        this.TrophyRoadReward = rewardScript;
    }
}
