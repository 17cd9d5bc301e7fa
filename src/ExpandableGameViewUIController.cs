using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The expanded view of a game box. The back button starts the close animation, whose end
/// (ExpandableGameViewAnimationLinker) calls ShrinkGameViewPanel.
/// </summary>
public class ExpandableGameViewUIController : MonoBehaviour
{
    [SerializeField] private GameObject gameViewPanel;
    [SerializeField] private Animator animator;
    [SerializeField] private Image bannerImage;
    [SerializeField] private Text gameTitleText;
    [SerializeField] private Text playBucksAmountText;
    [SerializeField] private Text descriptionText;
    [SerializeField] private GameObject objectivePrefab;
    [SerializeField] private GameObject objectiveContentContainer;

    private List<GameObject> objectiveObjects = new List<GameObject>();

    /// <summary>
    /// The box passed in must carry a GameBoxUIController; the panel is filled from it before it
    /// turns on.
    /// </summary>
    public void ExpandGameViewPanel(GameObject gameBox)
    {
        GameBoxUIController gameBoxController = gameBox.GetComponent<GameBoxUIController>();
        GameBoxObject gameBoxObject = gameBoxController.GameBoxScript;

        bannerImage.sprite = gameBoxController.GameBannerSprite;
        gameTitleText.text = gameBoxObject.GameTitle.ToUpper();
        playBucksAmountText.text = gameBoxObject.PlayBucksAmount;
        descriptionText.text = gameBoxObject.Description;

        // Objectives of the box shown before are destroyed first, so reopening the panel never
        // stacks two boxes' lists.
        foreach (GameObject obj in objectiveObjects)
        {
            Destroy(obj);
        }
        objectiveObjects.Clear();

        foreach (GameObjective objective in gameBoxObject.Objectives)
        {
            GameObject objectiveObject = Instantiate(objectivePrefab, objectiveContentContainer.transform);
            objectiveObject.GetComponent<GameObjectiveUIController>().SetUpUI(objective);
            objectiveObjects.Add(objectiveObject);
        }

        gameViewPanel.SetActive(true);
    }

    public void BackButtonPress()
    {
        // The panel stays on until the close animation ends and calls ShrinkGameViewPanel.
        animator.SetTrigger("Close");
    }

    public void ShrinkGameViewPanel()
    {
        gameViewPanel.SetActive(false);
        // Closing the panel also turns the overlay canvas back on.
        UIController.instance.ToggleOverlayCanvas(true);
    }
}
