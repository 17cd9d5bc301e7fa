/************************************************
 *             PollfishController
 * 
 * Handles our Pollfish
 * 
 * More information: https://www.pollfish.com/download/integration-unity/#step-3
 * 
 * 
 *
 ***********************************************/

using System.Collections.Generic;
using UnityEngine;

public class PollfishController : MonoBehaviour
{
    public static PollfishController instance;

    private const string androidAPIKey = "YOUR_ANDROID_POLLFISH_API_KEY";
    private const string iosAPIKey = "YOUR_IOS_POLLFISH_API_KEY";

    [SerializeField] bool offerwallMode = false;
    [SerializeField] int indicatorPadding = 0;
    [SerializeField] bool releaseMode = false;

    [SerializeField] bool rewardMode = false;
    [SerializeField] Dictionary<string, string> userAttributes = null;

    bool surveyCompleted = false;

    void Start()
    {
        // The first instance to start becomes instance and later ones leave it unchanged; it is
        // null until Start has run.
        if (instance == null)
        {
            instance = this;
        }   
    }

    void Update()
    {
        /* Make sure Pollfish is notified when the Android back button or the iOS home button is pressed */
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pollfish.ShouldQuit();
        }
    }

    /// <summary>
    /// Nothing in this class sets this flag; it only holds what other code writes.
    /// </summary>
    public bool SurveyCompleted
    {
        get
        {
            return surveyCompleted;
        }

        set
        {
            surveyCompleted = value;
        }
    }

    /// <summary>
    /// Reads PlayfabDataStore.playFabID at call time and passes it to RequestUUID, so call this
    /// only once that ID is set. The parameters come from the inspector fields as they are at that
    /// moment.
    /// </summary>
    public void InitializePollfish()
    {
        Debug.Log("POLLFISH INITIALIZE");

        /* Create PollfishParams instance */
        Pollfish.PollfishParams pollfishParams = new Pollfish.PollfishParams();

        /* Survey mode customization */
        pollfishParams.OfferwallMode(offerwallMode);

        /* Customize indicator container padding */
        pollfishParams.IndicatorPadding(indicatorPadding);

        /* Release mode, default value is false */
        pollfishParams.ReleaseMode(releaseMode);

        /* Rewards customization, default value is false */
        pollfishParams.RewardMode(rewardMode);

        /* Indicator position customization */
        pollfishParams.IndicatorPosition(Pollfish.PollfishPosition.TOP_LEFT); // TOP_LEFT = 0

        /* PlayFab ID Setup */
        pollfishParams.RequestUUID(PlayfabDataStore.playFabID);

        /* Initialize Pollfish SDK with Android Key */
        Pollfish.PollfishInitFunction(androidAPIKey, pollfishParams);
    }

    public void ShowPollfish()
    {
        Pollfish.ShowPollfish();
    }

    public void HidePollfish()
    {
        Pollfish.HidePollfish();
    }
}
