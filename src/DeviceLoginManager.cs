using GooglePlayGames;
using UnityEngine;

/// <summary>
/// The device side of the login: device and advertising ids, and the Google Play sign-in whose user
/// name and server auth code the PlayFab login uses.
/// </summary>
public class DeviceLoginManager : MonoBehaviour
{
    public static DeviceLoginManager instance;

    // Set by UIController and PlayfabApiCalls around keyboard entry and objective pop-ups.
    public bool attemptedGameHubLogIn;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void LogIn()
    {
        PlayfabDataStore.deviceID = SystemInfo.deviceUniqueIdentifier;

        Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string error) =>
        {
            PlayfabDataStore.advertisingID = advertisingId;
        });

        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                PlayfabDataStore.socialUserName = Social.localUser.userName;
                PlayfabDataStore.playStoreServerAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode();
            }
            else
            {
                Debug.Log("GOOGLE PLAY SIGN IN FAILED");
            }
        });
    }
}
