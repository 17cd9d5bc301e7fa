/// <summary>
/// Describes one trophy road reward as a reward type, a PlayBucks amount and a multiplier duration
/// in minutes. The parameterless constructor makes a PlayBucks reward with zero amount and zero
/// minutes. ToString joins the three values into one labelled line. For example, type Playbucks,
/// amount 50 and 0 minutes gives "TROPHY ROAD: TYPE: Playbucks | PLAYBUCKS AMOUNT: 50 | MINUTES:
/// 0".
/// </summary>
public class TrophyRoadReward
{

    private TrophyRoadRewardType rewardType;
    private int rewardPlayBucksAmount;
    private int rewardMultiplierMinutes;

    public TrophyRoadReward()
    {
        RewardType = TrophyRoadRewardType.Playbucks;
        RewardPlayBucksAmount = 0;
        RewardMultiplierMinutes = 0;
    }

    public TrophyRoadReward(TrophyRoadRewardType type, int playBucksAmount, float multiplierAmount, int multiplierMinutes)
    {
        RewardType = type;
        RewardPlayBucksAmount = playBucksAmount;
        RewardMultiplierMinutes = multiplierMinutes;

    }

	public TrophyRoadRewardType RewardType
	{
		get
		{
			return this.rewardType;
		}
		set
		{
			this.rewardType = value;
		}
	}

	public int RewardPlayBucksAmount
	{
		get
		{
			return this.rewardPlayBucksAmount;
		}
		set
		{
			this.rewardPlayBucksAmount = value;
		}
	}

	public int RewardMultiplierMinutes
	{
		get
		{
			return this.rewardMultiplierMinutes;
		}
		set
		{
			this.rewardMultiplierMinutes = value;
		}
	}

    public override string ToString()
    {
        return string.Format("TROPHY ROAD: TYPE: {0} | PLAYBUCKS AMOUNT: {1} | MINUTES: {2}", RewardType, RewardPlayBucksAmount, RewardMultiplierMinutes);
    }
}
