// Stands in for the Pollfish survey SDK: keeps and prints its state.
using UnityEngine;

public static class Pollfish
{
    public enum PollfishPosition
    {
        TOP_LEFT = 0
    }

    public class PollfishParams
    {
        public bool offerwallMode;
        public int indicatorPadding;
        public bool releaseMode;
        public bool rewardMode;
        public PollfishPosition indicatorPosition;
        public string requestUUID;

        public PollfishParams OfferwallMode(bool value) { offerwallMode = value; return this; }
        public PollfishParams IndicatorPadding(int value) { indicatorPadding = value; return this; }
        public PollfishParams ReleaseMode(bool value) { releaseMode = value; return this; }
        public PollfishParams RewardMode(bool value) { rewardMode = value; return this; }
        public PollfishParams IndicatorPosition(PollfishPosition value) { indicatorPosition = value; return this; }
        public PollfishParams RequestUUID(string value) { requestUUID = value; return this; }

        public override string ToString()
        {
            return "offerwall " + offerwallMode + ", padding " + indicatorPadding + ", release " + releaseMode
                + ", reward " + rewardMode + ", position " + indicatorPosition + ", uuid " + requestUUID;
        }
    }

    public static bool IsInitialized { get; private set; }
    public static PollfishParams Params { get; private set; }
    public static bool IsShown { get; private set; }

    public static void PollfishInitFunction(string apiKey, PollfishParams pollfishParams)
    {
        Params = pollfishParams;
        IsInitialized = true;
        Debug.Log("Pollfish: initialized with key " + apiKey + " (" + pollfishParams + ")");
    }

    // The survey panel opens only once the SDK is initialized.
    public static void ShowPollfish()
    {
        // The Pollfish SDK shows a panel only once a survey has been received, but here the panel
        // counts as shown whenever init has been called.
        IsShown = IsInitialized;
        Debug.Log(IsShown ? "Pollfish: survey panel shown" : "Pollfish: not initialized, nothing shown");
    }

    public static void HidePollfish()
    {
        IsShown = false;
        Debug.Log("Pollfish: survey panel hidden");
    }

    // The back key closes an open survey panel.
    public static void ShouldQuit()
    {
        Debug.Log("Pollfish: back key" + (IsShown ? ", survey panel closed" : ""));
        IsShown = false;
    }
}
