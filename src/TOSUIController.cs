using UnityEngine;
using UnityEngine.UI;

public class TOSUIController : MonoBehaviour
{

    [SerializeField]
    private Toggle toggleButton;

    [SerializeField]
    private Button yesButton;

    [SerializeField]
    private Scrollbar TOSScrollBar;

    private bool tappedToggleOn;

    void OnEnable()
    {

        // Each time the panel opens, the box is unticked and the accept button is locked again
        // until the box is ticked.
        toggleButton.isOn = false;
        tappedToggleOn = false;
        yesButton.interactable = false;
    }

    public void ToggleButtonPress()
    {

        // Flips per call rather than reading the toggle, so every tap must reach here once.
        tappedToggleOn = !tappedToggleOn;
        yesButton.interactable = tappedToggleOn;
    }
}
