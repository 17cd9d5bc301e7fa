/*
 * Collects a contact request from the player and submits it as a form response through
 * GoogleFormSubmittalController. The player types text through the shared KeyboardInputController
 * and picks a request type from a toggle group. ConfirmButtonPress checks both, builds one
 * GoogleFormEntry per form field and sends them with a callback that closes the panel and reports
 * success. OnDisable puts the panel back to its starting state each time it is hidden.
 * GoogleFormEntry pairs a value with the code of the form field it fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContactUsPanelUIController : MonoBehaviour
{
    public static ContactUsPanelUIController instance;

    [SerializeField] private Text contactUsEntryText;

    [SerializeField] private Button keyboardEntryButton;
    [SerializeField] private Button editButton;
    [SerializeField] private Button confirmButton;

    [SerializeField] private ToggleGroup toggleGroup;

    /// <summary>
    /// Each code names the matching form question; it is set in the inspector and paired with a
    /// value in ConfirmButtonPress.
    /// </summary>
    [SerializeField] private string playfabIDEntryGoogleFormCode;
    [SerializeField] private string contactTypeEntryGoogleFormCode;
    [SerializeField] private string contactDetailsEntryGoogleFormCode;
    [SerializeField] private string emailEntryGoogleFormCode;

    private Coroutine keyboardInputCoroutine;

    private Toggle activeToggle;

    const string googleFormURL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";

    void Start()
    {
        // Only the first instance to start is stored; later ones leave the static reference alone.
        if(instance == null)
        {
            instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnDisable()
    {
        Debug.Log("ContactUsPanelUIController ONDISABLE");
        contactUsEntryText.text = "Enter details here";
        editButton.gameObject.SetActive(false);
        keyboardEntryButton.gameObject.SetActive(true);

        activeToggle = null;

        // ActiveToggles yields only the toggles that are on, so turning each off clears the choice
        // for the next opening.
        foreach (Toggle toggle in toggleGroup.ActiveToggles())
        {
            Debug.Log(toggle.name);
            toggle.isOn = false;
        }
    }

    public void StartKeyboardInput(bool keepInputedText)
    {
        keyboardEntryButton.gameObject.SetActive(false);
        // The callback runs when keyboard entry ends; only then is confirming enabled and the edit
        // button shown.
        KeyboardInputController.instance.StartKeyboardInputWithCallback(contactUsEntryText, keepInputedText, (int callBack) =>
        {
            Debug.Log("CALLBACK");
            confirmButton.interactable = true;

            editButton.gameObject.SetActive(true);
        });
    }

    public void ConfirmButtonPress()
    {
        if(contactUsEntryText.text == null || contactUsEntryText.text == "" || contactUsEntryText.text.Equals(string.Empty))
        {
            MessageManager.instance.ShowMessage("DETAILS NEEDED", "Please enter details for the submission", false);
            return;
        }

        activeToggle = null;

        // If several toggles are on, the last one enumerated wins.
        foreach (Toggle toggle in toggleGroup.ActiveToggles())
        {
            activeToggle = toggle;
        }

        if(activeToggle == null)
        {
            MessageManager.instance.ShowMessage("INVALID REQUEST TYPE", "Please select a type of request", false);
            return;
        }

        string toggleString = null;

        Debug.Log(activeToggle.name);

        // The label comes from a substring of the toggle's object name; a name with none of the
        // three words leaves toggleString null, and that null is sent as the type value.
        if(activeToggle.name.Contains("Bug"))
        {
            toggleString = "Bug Report";
        }
        else if(activeToggle.name.Contains("Feedback"))
        {
            toggleString = "Feedback";
        }
        else if(activeToggle.name.Contains("Account"))
        {
            toggleString = "Account Issue";
        }

        // An account issue is refused when no email is stored; other types go ahead without an
        // email entry.
        if(toggleString == "Account Issue" && PlayfabDataStore.userEmail == null)
        {
            MessageManager.instance.ShowMessage("EMAIL REQUIRED", "To submit an account issue please enter an email in the profile page", false);
            return;
        }

        GoogleFormEntry playfabEntry = new GoogleFormEntry(PlayfabDataStore.playFabID, playfabIDEntryGoogleFormCode);
        GoogleFormEntry toggleEntry = new GoogleFormEntry(toggleString, contactTypeEntryGoogleFormCode);
        GoogleFormEntry contactDetailsEntry = new GoogleFormEntry(contactUsEntryText.text, contactDetailsEntryGoogleFormCode);

        // Stays null when no email is stored, so SendContactSubmittal receives null for that
        // field.
        GoogleFormEntry emailEntry = null;

        if(PlayfabDataStore.userEmail != null)
        {
            emailEntry = new GoogleFormEntry(PlayfabDataStore.userEmail, emailEntryGoogleFormCode);
        }

        MessageManager.instance.ShowMessageNoButtons("PLEASE WAIT", "We are sending your contact form");

        GoogleFormSubmittalController.instance.SendContactSubmittal(googleFormURL, playfabEntry, toggleEntry, contactDetailsEntry, emailEntry, (int callBack) =>
        {
            MessageManager.instance.CloseMessage();

            UIController.instance.ToggleInfoEntryPanel(false);

            MessageManager.instance.ShowMessage("CONTACT FORM SENT", "Thank you for your submission", false);
        });
    }
}

[System.Serializable]
public class GoogleFormEntry
{
    private string entryText;
    private string entryCode;

    public GoogleFormEntry(string text, string code)
    {
        EntryText = text;
        EntryCode = code;
    }

    public string EntryText { get => entryText; set => entryText = value; }
    public string EntryCode { get => entryCode; set => entryCode = value; }
}
