/*
 * Renders one HistoryBoxObject into a list row. The caller assigns HistoryBoxScript first, then
 * calls SetUpUI, which dereferences it to fill the name, date and amount texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryBoxUIController : BaseBoxUIController
{
    [Header("UI References")]
    public Text historyNameText;
    public Text dateText;
    public Text playBucksAmountText;
    public Text bluePillExpandText;

    private HistoryBoxObject historyBoxScript;
    public HistoryBoxObject HistoryBoxScript
    {
        get
        {
            return historyBoxScript;
        }
        set
        {
            historyBoxScript = value;
        }
    }

    public override void SetUpUI()
    {
        historyNameText.text = HistoryBoxScript.Name;
        // Shows the upper-cased month text from DateTimeFormatter and the day number, with no year
        // or time.
        dateText.text = DateTimeFormatter.GetMonth(HistoryBoxScript.Date.Month).ToUpper() + " " + HistoryBoxScript.Date.Day;
        // Only positive amounts get a plus sign, so 250 shows "+250", -250 shows "-250" and 0
        // shows "0".
        playBucksAmountText.text = HistoryBoxScript.PlayBucksAmount > 0 ? "+" + HistoryBoxScript.PlayBucksAmount.ToString("n0") : HistoryBoxScript.PlayBucksAmount.ToString("n0");
        // The expanded pill repeats the same amount text.
        bluePillExpandText.text = HistoryBoxScript.PlayBucksAmount > 0 ? "+" + HistoryBoxScript.PlayBucksAmount.ToString("n0") : HistoryBoxScript.PlayBucksAmount.ToString("n0");
    }

    public override void BoxButtonPress()
    {
        Debug.Log("HISTORY BOX BUTTON PRESS");
    }
}
