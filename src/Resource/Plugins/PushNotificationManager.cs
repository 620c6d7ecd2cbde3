using System;
using UnityEngine;

namespace Resource.Plugins
{
    /// <summary>
    /// Registers the device for push notifications through Pushwoosh and asks the player first with
    /// the sign-up prompt from Resources.
    /// </summary>
    public class PushNotificationManager : Singleton<PushNotificationManager>
    {
        #region Fields

        [SerializeField]
        private string registrationPromptPath = "UI/PushNotificationPrompt";

        private bool initialized;
        private PushNotificationPrompt registrationPrompt;

        /// <summary>
        /// Raised with Accepted once registered, Declined when the player refused, and None when
        /// registration failed or the prompt could not be shown.
        /// </summary>
        public event Action<RegistrationStatus> OnRegistrationComplete;

        #endregion

        #region Public Functions

        /// <summary>
        /// Listens to Pushwoosh's registration answers; runs once.
        /// </summary>
        public override void Initialize()
        {
            if (initialized)
            {
                return;
            }

            initialized = true;
            Pushwoosh.Instance.OnRegisteredForPushNotifications += OnRegistered;
            Pushwoosh.Instance.OnFailedToRegisteredForPushNotifications += OnRegistrationFailed;
        }

        public void Register()
        {
            Initialize();
            Pushwoosh.Instance.RegisterForPushNotifications();
        }

        /// <summary>
        /// Opens the sign-up prompt; accepting registers, declining completes with Declined.
        /// </summary>
        public void OpenRegistrationUI()
        {
            if (registrationPrompt == null)
            {
                PushNotificationPrompt prefab = Resources.Load<PushNotificationPrompt>(registrationPromptPath);
                if (prefab == null)
                {
                    Debug.LogWarning("[PushNotificationManager] No registration prompt at " + registrationPromptPath);
                    Complete(RegistrationStatus.None);
                    return;
                }

                registrationPrompt = Instantiate<PushNotificationPrompt>(prefab);
                registrationPrompt.Initialize();
                registrationPrompt.OnSubmitted += OnPromptSubmitted;
            }

            registrationPrompt.Open(false);
        }

        #endregion

        #region Private Functions

        private void OnPromptSubmitted(bool aAccepted)
        {
            registrationPrompt.Close(false);

            if (aAccepted)
            {
                Register();
            }
            else
            {
                Complete(RegistrationStatus.Declined);
            }
        }

        private void OnRegistered(string aToken)
        {
            Debug.Log("[PushNotificationManager] Registered for push notifications.");
            Complete(RegistrationStatus.Accepted);
        }

        private void OnRegistrationFailed(string aError)
        {
            Debug.LogWarning("[PushNotificationManager] Registration failed: " + aError);
            Complete(RegistrationStatus.None);
        }

        private void Complete(RegistrationStatus aStatus)
        {
            if (OnRegistrationComplete != null)
            {
                OnRegistrationComplete(aStatus);
            }
        }

        #endregion
    }
}
