/************************************************
 *           PlayBucksGainedPopUp
 * 
 * Class to host our PlayBucksGainedPopUp information
 * 
 * 
 * 
 ***********************************************/
using UnityEngine;

public class PlayBucksGainedPopUp : BasePopUp
{
    /// <summary>
    /// The meaning depends on PopUpType: PlayBucks earned, a cash-back reward, referral progress or
    /// the referral bonus.
    /// </summary>
    private int pbgained;

    /// <summary>
    /// For PBGain this is the distance to the next level; for ReferralRequirementLeft the
    /// controller subtracts PBGained from it.
    /// </summary>
    private int pbLeft;

    public int PBGained
    {
        get
        {
            return pbgained;
        }

        set
        {
            pbgained = value;
        }
    }

    public int PBLeft
    {
        get
        {
            return pbLeft;
        }

        set
        {
            pbLeft = value;
        }
    }

    /// <summary>
    /// Unlike the other popups, the default here is PBGain rather than None, and both amounts are
    /// 0.
    /// </summary>
    public PlayBucksGainedPopUp()
    {
        this.PopUpType = PopUpType.PBGain;
        PBGained = 0;
        PBLeft = 0;
    }
    
    public PlayBucksGainedPopUp(PopUpType type, int pbGained, int pbLeft)
    {
        this.PopUpType = type;
        this.PBGained = pbGained;
        this.PBLeft = pbLeft;
    }

    /// <summary>
    /// Sets PBLeft to 0, for callers that have only a gained amount.
    /// </summary>
    public PlayBucksGainedPopUp(PopUpType type, int pbGained)
    {
        this.PopUpType = type;
        this.PBGained = pbGained;
        this.PBLeft = 0;
    }
}
