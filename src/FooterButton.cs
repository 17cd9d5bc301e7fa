/*
 * Highlights the pressed footer button: each button listens for UIController's footer event and
 * takes the pressed colour when its index matches, or white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FooterButton : MonoBehaviour
{
    [SerializeField] private int buttonIndex;
    [SerializeField] private Image buttonImage;
    [SerializeField] private Color buttonPressedColor;

    private void OnEnable()
    {
        // Removing the handler in OnDisable keeps hidden buttons off the static event.
        UIController.OnFooterButtonPressEvent += OnFooterButtonPressEventHandler;
    }

    private void OnDisable()
    {
        UIController.OnFooterButtonPressEvent -= OnFooterButtonPressEventHandler;
    }

    public void OnFooterButtonPressEventHandler(int index)
    {
        buttonImage.color = (index == buttonIndex) ? buttonPressedColor : Color.white;
    }
}
