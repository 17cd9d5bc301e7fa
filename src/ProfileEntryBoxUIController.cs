/*
 * Drives one row of the profile screen. The row shows either the value the user has stored or the
 * PlayBucks reward for filling it in. SetUpUI parses the profile title data JSON, using the
 * lowercase box name as the key. It then switches on the exact uppercase BoxName to set EntryType
 * and handle the email, Google Play link, referral and contact rows. Pressing the box hands the
 * box and its data to UIController, which opens the shared entry panel. That panel calls
 * DataChangedUpdateUI back when profile data changes. ProfileEntryObject must be assigned before
 * SetUpUI or BoxButtonPress runs.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class ProfileEntryBoxUIController : BaseBoxUIController
{
    [SerializeField] private Text entryBoxNameText;
    [SerializeField] private Text filledEntryBoxNameText;

    [SerializeField] private Text playBucksAmountText;
    [SerializeField] private Text playBucksExpandableBluePillText;

    [SerializeField] private GameObject GameHubLinkContainer;
    [SerializeField] private Text LinkStatusText;

    /// <summary>
    /// Serialized default, overwritten by SetUpUI for the box names its switch knows.
    /// </summary>
    [SerializeField] private InfoEntryType entryType;

    private ProfileEntryObject profileEntryObject;

    private ProfileEntryPanelUIController entryUIController;

    public ProfileEntryObject ProfileEntryObject
    {
        get { return profileEntryObject; }
        set { profileEntryObject = value; }
    }

    public InfoEntryType EntryType
    {
        get { return entryType; }
        set { entryType = value; }
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, so a box that is disabled when linking finishes misses
        // the event.
        PlayfabApiCalls.OnGameHubLinked += OnGameHubLinkedEventHandler;
    }

    private void OnDisable()
    {
        PlayfabApiCalls.OnGameHubLinked -= OnGameHubLinkedEventHandler;
    }

    private void OnGameHubLinkedEventHandler()
    {
        LinkStatusText.text = "LINKED";
    }

    public override void BoxButtonPress()
    {
        UIController.instance.SetInfoEntryFlag(true);
        // The panel is told which box opened it before the entry variables are set, so the
        // profile-update handler knows which row to refresh.
        UIController.instance.ProfileEntryPanelUIController.ProfileEntryBoxUIController = this;

        UIController.instance.SetProfileInfoEntryVariables(ProfileEntryObject, EntryType);

        UIController.instance.StartKeyboardInput();
    }

    public void BackButtonPress()
    {
    }

    /// <summary>
    /// Shows the entered text in uppercase. The reward labels are hidden when the box's lowercase
    /// key is absent from the parsed profile data; otherwise they are refilled with the reward
    /// amount.
    /// </summary>
    public void DataChangedUpdateUI(Text userEntryText)
    {
        JSONNode parseUserdata = JSON.Parse(PlayfabDataStore.profileJsonUserTitleData);

        // SimpleJSON returns a placeholder node for a missing key, and that node compares equal to
        // null; for example, "AGE" is looked up as "age".
        if (parseUserdata[ProfileEntryObject.BoxName.ToLower()] == null)
        {
            entryBoxNameText.text = ProfileEntryObject.BoxName;
            filledEntryBoxNameText.text = userEntryText.text.ToUpper();

            playBucksAmountText.gameObject.SetActive(false);
            playBucksExpandableBluePillText.gameObject.SetActive(false);
        }
        else
        {
            entryBoxNameText.text = ProfileEntryObject.BoxName;
            filledEntryBoxNameText.text = userEntryText.text.ToUpper();
            // "n0" adds group separators and drops decimals, so 2500 becomes "+2,500" (separator
            // depends on culture).
            playBucksAmountText.text = "+" + ProfileEntryObject.PlayBucksAmount.ToString("n0");
            playBucksExpandableBluePillText.text = "+" + ProfileEntryObject.PlayBucksAmount.ToString("n0");
        }
    }

    public override void SetUpUI()
    {
        JSONNode parseUserdata = JSON.Parse(PlayfabDataStore.profileJsonUserTitleData);

        string storedValue;
        

        // A stored value means the box is filled, so it is shown in uppercase and the reward
        // labels are hidden.
        if (parseUserdata[ProfileEntryObject.BoxName.ToLower()] != null)
        {
            entryBoxNameText.text = ProfileEntryObject.BoxName;

            // The JSONNode converts implicitly to its string value.
            storedValue = parseUserdata[ProfileEntryObject.BoxName.ToLower()];

            filledEntryBoxNameText.text = storedValue.ToUpper();

            playBucksAmountText.gameObject.SetActive(false);
            playBucksExpandableBluePillText.gameObject.SetActive(false);
        }
        else
        {
            entryBoxNameText.text = ProfileEntryObject.BoxName;

            filledEntryBoxNameText.text = "";
            playBucksAmountText.text = "+" + ProfileEntryObject.PlayBucksAmount.ToString("n0");
            playBucksExpandableBluePillText.text = "+" + ProfileEntryObject.PlayBucksAmount.ToString("n0");
        }

        // Labels must match BoxName exactly, case included; other names keep the serialized
        // EntryType.
        switch (ProfileEntryObject.BoxName)
        {
            case "EMAIL":
                EntryType = InfoEntryType.Email;

                // The email row reads PlayfabDataStore.userEmail rather than title data, and
                // overrides whatever the first branch displayed.
                if(PlayfabDataStore.userEmail != null && PlayfabDataStore.userEmail != "")
                {
                    entryBoxNameText.text = ProfileEntryObject.BoxName;
                    filledEntryBoxNameText.text = PlayfabDataStore.userEmail.ToUpper();

                    playBucksAmountText.gameObject.SetActive(false);
                    playBucksExpandableBluePillText.gameObject.SetActive(false);
                }
                
                break;

            case "GENDER":
                EntryType = InfoEntryType.Gender;
                break;

            case "AGE":
                EntryType = InfoEntryType.Age;
                break;

            case "LINK":
                EntryType = InfoEntryType.LinkGameHub;

                // The label becomes, for example, "LINK GOOGLE PLAY".
                entryBoxNameText.text += " GOOGLE PLAY";

                // Any non-null link info counts as linked; no field is inspected.
                if (PlayfabDataStore.googlePlayLinkInfo != null)
                    LinkStatusText.text = "LINKED";
                else
                    LinkStatusText.text = "UNLINKED";

                GameHubLinkContainer.SetActive(true);
                playBucksAmountText.gameObject.SetActive(false);
                playBucksExpandableBluePillText.gameObject.SetActive(false);
                break;

            case "REFER A FRIEND":
                EntryType = InfoEntryType.Refer;

                var referralJson = SimpleJSON.JSON.Parse(PlayfabDataStore.referralJson);

                // The whole box is shown or hidden by the "activeandroid" flag in the referral
                // JSON.
                gameObject.SetActive(referralJson["activeandroid"].AsBool);
                break;

            case "CONTACT US":
                EntryType = InfoEntryType.Contact;

                playBucksAmountText.gameObject.SetActive(false);
                playBucksExpandableBluePillText.gameObject.SetActive(false);
                break;
        }
    }
}
