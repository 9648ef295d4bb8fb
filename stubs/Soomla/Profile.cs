// Stand-in for Soomla Profile (Soomla.Profile), written from the game's calls. A sign-in service:
// Login signs in a local user and reports it; a story update is noticed and reported as finished.
using System;
using UnityEngine;

namespace Soomla.Profile
{
    public enum Provider { FACEBOOK }

    public enum SocialActionType { UPDATE_STORY }

    public class UserProfile { }

    public static class ProfileEvents
    {
        public static Action<UserProfile, string> OnLoginFinished = delegate { };
        public static Action<Provider, SocialActionType, string> OnSocialActionFinished = delegate { };
    }

    public static class SoomlaProfile
    {
        private static bool loggedIn;

        public static void Initialize() { }

        public static bool IsLoggedIn(Provider provider) { return loggedIn; }

        public static void Login(Provider provider, string payload = "", Reward reward = null)
        {
            loggedIn = true;
            Engine.Notice("logged in to " + provider);
            ProfileEvents.OnLoginFinished(new UserProfile(), payload);
        }

        public static void UpdateStory(Provider provider, string message, string name, string caption, string description,
            string link, string pictureUrl, string payload = "", Reward reward = null)
        {
            Engine.Notice("story posted to " + provider + ": " + link);
            ProfileEvents.OnSocialActionFinished(provider, SocialActionType.UPDATE_STORY, payload);
        }
    }
}
