using System;
using UnityEngine;

namespace Resource.Plugins
{
    /// <summary>
    /// Signs the player in to the platform's social service (Google Play on Android).
    /// </summary>
    public class SocialManager : Singleton<SocialManager>
    {
        public event Action<bool> OnAuthenticated;

        public void Authenticate()
        {
            Social.localUser.Authenticate(ProcessAuthentication);
        }

        private void ProcessAuthentication(bool aSuccess)
        {
            if (OnAuthenticated != null)
            {
                OnAuthenticated(aSuccess);
            }
        }
    }
}
