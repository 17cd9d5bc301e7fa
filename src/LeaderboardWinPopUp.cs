/************************************************
 *               LeaderboardWinPopUp
 * 
 * Class to host our LeaderboardWinPopUp information
 * 
 * 
 * 
 ***********************************************/
using UnityEngine;

public class LeaderboardWinPopUp : BasePopUp
{
    /// <summary>
    /// The UI controller uses this rank to build the payout tier key, and it is also sent with the
    /// leaderboard win cloud call.
    /// </summary>
    private int rankWon;

    /// <summary>
    /// Leaves RankWon at 0, which would look up the key "tier0".
    /// </summary>
    public LeaderboardWinPopUp()
    {
        this.PopUpType = PopUpType.None;
    }

    public LeaderboardWinPopUp(PopUpType type, int rankWon)
    {
        this.PopUpType = type;
        this.RankWon = rankWon;
    }

    public int RankWon
    {
        get
        {
            return rankWon;
        }

        set
        {
            rankWon = value;
        }
    }
}
