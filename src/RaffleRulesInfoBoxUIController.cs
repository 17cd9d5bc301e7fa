using UnityEngine;

/// <summary>
/// The free drawing's rules box; its text is part of the panel.
/// </summary>
public class RaffleRulesInfoBoxUIController : MonoBehaviour
{
    public static RaffleRulesInfoBoxUIController instance;

    [SerializeField] private GameObject raffleRulesPanel;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void OpenMessage()
    {
        raffleRulesPanel.SetActive(true);
    }

    // The box's OK button.
    public void CloseMessage()
    {
        raffleRulesPanel.SetActive(false);
    }
}
