/*
 * Fills a reward popup with an objective's name and its PlayBucks amount, then plays the popup's
 * opening animation through an Animator trigger.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayBucksObjectiveCompletionUIController : MonoBehaviour
{
    [SerializeField] private Text entryBoxNameText;
    [SerializeField] private Text playBucksAmountText;
    [SerializeField] private Text playBucksExpandableBluePillText;
    [SerializeField] private Animator animator;
    public void SetUpUI(string objectiveName, int playBucksAmount)
    {

        Debug.Log("PLAYBUCKSAMOUNT: " + playBucksAmount);
        this.entryBoxNameText.text = objectiveName;
        // String concatenation turns an amount of 5 into "+5" in both amount labels.
        this.playBucksAmountText.text = "+" + playBucksAmount;
        this.playBucksExpandableBluePillText.text = "+" + playBucksAmount;
        // OpenPopUp fires this same trigger without changing the texts.
        animator.SetTrigger("isOpening");
    }
    public void OpenPopUp()
    {
        animator.SetTrigger("isOpening");
    }
}
