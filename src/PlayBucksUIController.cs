using UnityEngine;

/// <summary>
/// Shows the pop-up for a PlayBucks objective completed in a game.
/// </summary>
public class PlayBucksUIController : MonoBehaviour
{
    public static PlayBucksUIController instance;

    [SerializeField] private PlayBucksObjectiveCompletionUIController objectiveCompletionUIController;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void ToggleObjectiveComplete(string objectiveName, int playBucksAmount)
    {
        objectiveCompletionUIController.gameObject.SetActive(true);
        objectiveCompletionUIController.SetUpUI(objectiveName, playBucksAmount);
    }
}
