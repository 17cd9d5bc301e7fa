using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared message box. This component sits on an object that stays active; it shows and hides
/// messagePanel.
/// </summary>
public class MessageManager : MonoBehaviour
{
    public static MessageManager instance;

    [SerializeField] private GameObject messagePanel;
    [SerializeField] private Text titleText;
    [SerializeField] private Text bodyText;
    [SerializeField] private GameObject okButton;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void ShowMessage(string title, string body, bool hideButtons = false)
    {
        titleText.text = title;
        bodyText.text = body;
        okButton.SetActive(!hideButtons);
        messagePanel.SetActive(true);
    }

    // For waits: the box stays until the code that opened it calls CloseMessage.
    public void ShowMessageNoButtons(string title, string body)
    {
        ShowMessage(title, body, true);
    }

    // Also the OK button's press.
    public void CloseMessage()
    {
        messagePanel.SetActive(false);
    }
}
