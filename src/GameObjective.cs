/// <summary>
/// Serializable value type that pairs an objective's description text with an integer reward; the
/// constructor sets both through the plain get/set properties.
/// </summary>
[System.Serializable]
public class GameObjective
{
    private string description;
    private int reward;

    // Constructor
    public GameObjective(string desc, int payout)
    {
        // Properties
        Description = desc;
        // Reward has no range check, so zero or negative payouts are stored as given.
        Reward = payout;
    }

    public string Description{
        get{
            return description;
        }
        set{
            description = value;
        }
    }

    public int Reward{
        get{
            return reward;
        }
        set{
            reward = value;
        }
    }
}
