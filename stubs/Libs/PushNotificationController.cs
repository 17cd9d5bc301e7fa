// Stands in for the push notification registration service: the PlayFab login it is told of is printed.
using PlayFab.ClientModels;
using UnityEngine;

public class PushNotificationController
{
    private static PushNotificationController current;

    public static PushNotificationController instance
    {
        get
        {
            if (current == null)
            {
                current = new PushNotificationController();
            }
            return current;
        }
    }

    public void OnPfLogin(LoginResult result)
    {
        Debug.Log("Push notifications: registered for PlayFab player " + result.PlayFabId);
    }
}
