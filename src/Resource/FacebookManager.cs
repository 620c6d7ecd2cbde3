using System;
using UnityEngine;
using Facebook.Unity;

namespace Resource
{
    /// <summary>
    /// Starts the Facebook SDK, signs the player in with the permissions a feature needs and shares
    /// to the feed. Every login result is raised through OnLoginFinish.
    /// </summary>
    public class FacebookManager : Singleton<FacebookManager>
    {
        #region Fields

        /// <summary>
        /// Raised with each login result, granted, cancelled or failed.
        /// </summary>
        public Action<ILoginResult> OnLoginFinish;

        private bool initializing;
        private Action onInitialized;

        #endregion

        #region Public Functions

        /// <summary>
        /// Starts the SDK once and reports the app activation.
        /// </summary>
        public override void Initialize()
        {
            Initialize(null);
        }

        /// <summary>
        /// Logs in asking for read permissions, or with false for publish permissions; the SDK is
        /// started first when needed.
        /// </summary>
        public void Login(bool aReadPermissions, string[] aPermissions)
        {
            Initialize(() =>
            {
                if (aReadPermissions)
                {
                    FB.LogInWithReadPermissions(aPermissions, OnLoginResult);
                }
                else
                {
                    FB.LogInWithPublishPermissions(aPermissions, OnLoginResult);
                }
            });
        }

        /// <summary>
        /// Posts a link to the player's feed through the share dialog.
        /// </summary>
        public void ShareFeed(string aToId, Uri aLink, string aLinkName, string aLinkCaption, string aLinkDescription, string aMediaSource, Uri aPicture)
        {
            Initialize(() =>
            {
                FB.FeedShare(aToId, aLink, aLinkName, aLinkCaption, aLinkDescription, aPicture, aMediaSource, OnShareResult);
            });
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Calls aOnReady once the SDK is started (at once when it already is).
        /// </summary>
        private void Initialize(Action aOnReady)
        {
            if (FB.IsInitialized)
            {
                if (aOnReady != null)
                {
                    aOnReady();
                }
                return;
            }

            onInitialized += aOnReady;
            if (!initializing)
            {
                initializing = true;
                FB.Init(OnInitComplete);
            }
        }

        private void OnInitComplete()
        {
            initializing = false;
            FB.ActivateApp();

            Action ready = onInitialized;
            onInitialized = null;
            if (ready != null)
            {
                ready();
            }
        }

        private void OnLoginResult(ILoginResult aResult)
        {
            if (OnLoginFinish != null)
            {
                OnLoginFinish(aResult);
            }
        }

        private void OnShareResult(IShareResult aResult)
        {
            if (!string.IsNullOrEmpty(aResult.Error))
            {
                Debug.LogWarning("[FacebookManager] Share failed: " + aResult.Error);
            }
            else if (aResult.Cancelled)
            {
                Debug.Log("[FacebookManager] Share cancelled.");
            }
            else
            {
                Debug.Log("[FacebookManager] Shared post " + aResult.PostId);
            }
        }

        #endregion
    }
}
