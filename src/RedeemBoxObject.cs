/// <summary>
/// Holds one redeem option as three plain integers: a dollar amount, a PlayBucks amount and an
/// animation delay. None of them is validated. The class is marked serializable so serializers can
/// store it, and the parameterless constructor sets all three values to zero.
/// </summary>
[System.Serializable]
public class RedeemBoxObject
{
    private int dollarAmount;
    private int playBucksAmount;
    private int animationDelay;

    public RedeemBoxObject()
    {
        DollarAmount = 0;
        PlayBucksAmount = 0;
        AnimationDelay = 0;
    }

    /// <summary>
    /// Values are stored exactly as given, so negative or zero amounts are accepted.
    /// </summary>
    public RedeemBoxObject(int dAmount, int pbAmount, int delay)
    {
        DollarAmount = dAmount;
        PlayBucksAmount = pbAmount;
        AnimationDelay = delay;
    }

    public int AnimationDelay
    {
        get
        {
            return animationDelay;
        }

        set
        {
            animationDelay = value;
        }
    }

    public int DollarAmount
    {
        get
        {
            return dollarAmount;
        }

        set
        {
            dollarAmount = value;
        }
    }

    public int PlayBucksAmount
    {
        get
        {
            return playBucksAmount;
        }

        set
        {
            playBucksAmount = value;
        }
    }
}
