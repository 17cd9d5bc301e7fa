// Stands in for Google Play Games sign-in (GooglePlayGames, UnityEngine.Social): signs in the local user named by HUB_GOOGLE_USER.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Debug.Log("Google Play Games: activated");
            return Instance;
        }

        // The PlayFab stand-in accepts exactly this form; null until the user is signed in.
        public string GetServerAuthCode()
        {
            return Social.localUser.authenticated ? "local-auth:" + Social.localUser.userName : null;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
    }

    internal class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get; private set; } = "";

        // Signs in the user named by HUB_GOOGLE_USER and answers on a later frame.
        public void Authenticate(Action<bool> callback)
        {
            string name = Environment.GetEnvironmentVariable("HUB_GOOGLE_USER");
            EngineHost.Later(() =>
            {
                userName = string.IsNullOrEmpty(name) ? "Local Player" : name;
                authenticated = true;
                Debug.Log("Google Play Games: signed in as " + userName);
                callback(true);
            });
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();
    }
}
