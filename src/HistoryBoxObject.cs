/// <summary>
/// Serializable record of one history entry: a name, a date and a signed currency amount.
/// </summary>
[System.Serializable]
public class HistoryBoxObject{
    private string name;
    private System.DateTime date;
    private int playBucksAmount;

    // Constructor
    public HistoryBoxObject()
    {
        // Properties
        Name = null;
        // The default entry has no name, is dated at the current local time and has a zero amount.
        Date = System.DateTime.Now;
        PlayBucksAmount = 0;
    }

    public HistoryBoxObject(string n, System.DateTime d, int pb)
    {
        // Properties
        Name = n;
        Date = d;
        // pb may be negative; HistoryBoxUIController shows it without a plus sign.
        PlayBucksAmount = pb;
    }

    public string Name{
        get{
            return name;
        }
        set{
            name = value;
        }
    }

    public System.DateTime Date{
        get{
            return date;
        }
        set{
            date = value;
        }
    }

    public int PlayBucksAmount{
        get{
            return playBucksAmount;
        }
        set{
            playBucksAmount = value;
        }
    }
}
