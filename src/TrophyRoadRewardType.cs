/// <summary>
/// What a level reached on the trophy road rewards.
/// </summary>
public enum TrophyRoadRewardType
{
    Playbucks,
    Multiplier
}
