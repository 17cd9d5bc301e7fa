using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An info box whose text comes from the Info title data (PlayfabDataStore.infoJson), one text per key.
/// </summary>
public class InfoBoxUIController : MonoBehaviour
{
    public static InfoBoxUIController instance;

    [SerializeField] private GameObject infoBoxPanel;
    [SerializeField] private Text infoText;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void OpenMessage(string key)
    {
        infoText.text = JSON.Parse(PlayfabDataStore.infoJson)[key].Value;
        infoBoxPanel.SetActive(true);
    }

    // The box's OK button.
    public void CloseMessage()
    {
        infoBoxPanel.SetActive(false);
    }
}
