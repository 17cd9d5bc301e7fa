/*
 * Fills a row's text fields from a GameObjective and resets the currency icon tint to white.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameObjectiveUIController : MonoBehaviour
{
    [SerializeField] private Text objectiveDescriptionText;
    [SerializeField] private Text objectiveRewardText;
    [SerializeField] private Image playBucksImage;

    public void SetUpUI(GameObjective objective)
    {
        objectiveDescriptionText.text = objective.Description;
        // The n0 format adds group separators and no decimals, so 1500 shows as "+1,500" under
        // comma-grouping cultures.
        objectiveRewardText.text = "+" + objective.Reward.ToString("n0");
        playBucksImage.color = Color.white;
    }
}
