/*
 * Runs the shared entry panel that opens when a profile box is pressed. It shows the box title,
 * takes typed text or a gender choice, and on confirm acts according to EntryType. Email goes to
 * PlayFabUpdateEmail. Gender and age go to a cloud script call and set isEnteringInformation,
 * which blocks further submissions until OnProfileDataUpate fires. The handler then refreshes the
 * box that opened the panel, re-requests user title data and clears the flag. Referral mode turns
 * the button into a share action, and contact mode defers to the contact panel.
 */
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileEntryPanelUIController : MonoBehaviour
{
    public static ProfileEntryPanelUIController instance;

    [Header("UI References")]
    [SerializeField] private Text entryNameText;
    [SerializeField] private Text userEntryText;
    [SerializeField] private InfoEntryType entryType;
    [SerializeField] private Color entryTextDefaultColor;
    [SerializeField] private ProfileEntryBoxUIController profileEntryBoxUIController;

    [SerializeField] private GameObject openKeyboardButton;

    [SerializeField] private Button orangeButton;
    [SerializeField] private Text orangeButtonText;

    [SerializeField] private GameObject referralInfoButton;

    /// <summary>
    /// Set when a gender or age update is sent; cleared only in OnProfileDataUpdateEventHandler.
    /// </summary>
    private bool isEnteringInformation = false;

    public void OnEnable()
    {
        // Added once however often the panel opens. The handler removes itself after its first call,
        // and OnDestroy removes it from a panel that is gone.
        PlayfabApiCalls.OnProfileDataUpate -= OnProfileDataUpdateEventHandler;
        PlayfabApiCalls.OnProfileDataUpate += OnProfileDataUpdateEventHandler;
    }

    public void OnDestroy()
    {
        PlayfabApiCalls.OnProfileDataUpate -= OnProfileDataUpdateEventHandler;
    }

    // Use this for initialization
    public void Start()
    {
        // The first panel to start becomes the shared instance.
        if (instance == null)
            instance = this;
    }

    public void Update()
    {
        // Escape, which Unity also reports for the Android back button, closes the panel through
        // UIController.
        if (Input.GetKeyDown(KeyCode.Escape))
            UIController.instance.ToggleInfoEntryPanel(false);
    }

    public InfoEntryType EntryType
    {
        get { return entryType; }
        set 
        { 
            entryType = value;
            // Gender is picked from buttons, so the keyboard button is hidden for it.
            openKeyboardButton.SetActive(entryType != InfoEntryType.Gender);
        }
    }

    public ProfileEntryBoxUIController ProfileEntryBoxUIController
    {
        get { return profileEntryBoxUIController; }
        set { profileEntryBoxUIController = value; }
    }

    public void SetUpUI(string name)
    {
        // Hidden by default so that non-referral modes never show it from an earlier referral
        // visit.
        referralInfoButton.SetActive(false);

        if(EntryType == InfoEntryType.Refer)
        {
            referralInfoButton.SetActive(true);

            openKeyboardButton.SetActive(false);

            orangeButton.interactable = true;

            entryNameText.text = "YOUR REFERRAL CODE";
            orangeButtonText.text = "SHARE CODE";

            // Each index counts the dashes already inserted, giving four-character groups:
            // "ABCD1234EFGH5678" becomes "ABCD-1234-EFGH-5678". An ID shorter than 12 characters
            // makes Insert throw. The result is kept in PlayfabDataStore for the share message.
            PlayfabDataStore.referralCode = PlayfabDataStore.playFabID.Insert(4, "-").Insert(9, "-").Insert(14, "-");

            userEntryText.color = entryTextDefaultColor;
            userEntryText.text = PlayfabDataStore.referralCode;
        }
        else if(EntryType == InfoEntryType.Contact)
        {
            // Contact mode leaves the title text as it was and starts with the send button
            // disabled.
            orangeButton.interactable = false;
            orangeButtonText.text = "SEND";
        }
        else
        {
            orangeButton.interactable = false;

            entryNameText.text = name;
            openKeyboardButton.SetActive(EntryType != InfoEntryType.Gender);
        }
    }

    public void EnterText(string text)
    {
        userEntryText.color = entryTextDefaultColor;
        userEntryText.text = text;

        orangeButton.interactable = true;
    }

    public void EnterGender(string genderString)
    {
        // Gender text is stored but made invisible; ResetEntryTextColor keeps it that way.
        userEntryText.color = Color.clear;
        userEntryText.text = genderString;
        orangeButton.interactable = true;
    }

    public void ResetEntryTextColor()
    {
        if (EntryType != InfoEntryType.Gender)
            userEntryText.color = entryTextDefaultColor;
    }

    public void ClearText()
    {
        userEntryText.text = "";
    }

    public void ResetOrangeButtonText()
    {
        // The 0.15 s wait runs as a coroutine on this object, so deactivating the panel first
        // stops it and the text is not reset.
        StartCoroutine(DelayedResetOrangeButtonTextCoroutine());
    }

    IEnumerator DelayedResetOrangeButtonTextCoroutine()
    {
        yield return new WaitForSeconds(0.15f);

        orangeButtonText.text = "CONFIRM";
    }

    public void ConfirmButtonPress()
    {
        switch (EntryType)
        {
            case InfoEntryType.Email:

                // Email is sent without the isEnteringInformation guard or an empty-text check.
                AdjustMMP.instance.TrackEmailEntered();

                PlayfabApiCalls.instance.PlayFabUpdateEmail(userEntryText.text);
                break;

            case InfoEntryType.Gender:
                if(userEntryText.text == null || userEntryText.text == "")
                {
                    MessageManager.instance.ShowMessage("INVALID CHOICE", "Please select a gender");
                    return;
                }

                AdjustMMP.instance.TrackGenderEntered();

                // If the update event never fires, the flag stays set and every later gender or
                // age confirm shows the wait message.
                if (!isEnteringInformation)
                {
                    isEnteringInformation = true;

                    PlayfabApiCalls.instance.PlayFabUpdateProfileDataCloudScript(EntryType, userEntryText.text, PlayfabDataStore.profileJsonUserTitleData);
                }
                else
                    MessageManager.instance.ShowMessage("PLEASE WAIT", "Another process is running");

                // The gender buttons close even when the submission was blocked.
                UIController.instance.ToggleGenderButtonsPanel(false);
                break;

            case InfoEntryType.Age:
                if (userEntryText.text == null || userEntryText.text == "")
                {
                    MessageManager.instance.ShowMessage("INVALID CHOICE", "Please enter an age");
                    return;
                }

                AdjustMMP.instance.TrackAgeEntered();

                if (!isEnteringInformation)
                {
                    isEnteringInformation = true;

                    PlayfabApiCalls.instance.PlayFabUpdateProfileDataCloudScript(EntryType, userEntryText.text, PlayfabDataStore.profileJsonUserTitleData);
                }
                else
                    MessageManager.instance.ShowMessage("PLEASE WAIT", "Another process is running");

                break;

            case InfoEntryType.Refer:
                // The first share press only shows the referral info box and records that in
                // PlayerPrefs; later presses share the code and close the panel.
                if (PlayerPrefs.GetInt("FirstTimeReferralInfoShown", 0) == 0)
                {
                    PlayerPrefs.SetInt("FirstTimeReferralInfoShown", 1);

                    InfoBoxUIController.instance.OpenMessage("referral");
                }

                else
                {
                    SocialShareManager.instance.ShareMessage("Get rewarded for gaming with PlayBucks!\n\nGet 2,500 PlayBucks after installing with my code.\n\nCode:\n" + PlayfabDataStore.referralCode + "\n\nhttp://bit.ly/playbucks");

                    UIController.instance.ToggleInfoEntryPanel(false);
                }
                
                break;

            case InfoEntryType.Contact:
                ContactUsPanelUIController.instance.ConfirmButtonPress();

                break;
        }
    }

    void OnProfileDataUpdateEventHandler()
    {
        // Relies on BoxButtonPress having set ProfileEntryBoxUIController. The box parses
        // profileJsonUserTitleData before the title-data request below is made.
        ProfileEntryBoxUIController.DataChangedUpdateUI(userEntryText);

        // Removes itself so one update is handled per subscription; OnEnable adds the handler
        // again.
        PlayfabApiCalls.OnProfileDataUpate -= OnProfileDataUpdateEventHandler;

        List<string> dataList = new List<string>();

        Debug.Log("OnProfileDataUpdateEventHandler");
        PlayfabApiCalls.instance.PlayFabGetUserTitleData(dataList);

        isEnteringInformation = false;
    }
}
