using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.SharedModels;

namespace Resource.Plugins
{
    /// <summary>
    /// Signs this device in to PlayFab, fetching the player's stored user data, and uploads user
    /// data entries.
    /// </summary>
    public class PlayFabManager : Singleton<PlayFabManager>
    {
        #region Fields

        /// <summary>
        /// Raised with the LoginResult (user data included), or with a result in error when the
        /// login failed.
        /// </summary>
        public event Action<PlayFabResultCommon> OnLoginComplete;

        #endregion

        #region Properties

        public bool IsLoggedIn
        {
            get { return PlayFabClientAPI.IsClientLoggedIn(); }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Logs in with this device's ID; aCreateAccount makes an account when the device has none.
        /// </summary>
        public void Login(bool aCreateAccount)
        {
            LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest
            {
                AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
                CreateAccount = aCreateAccount,
                InfoRequestParameters = new GetPlayerCombinedInfoRequestParams { GetUserData = true }
            };
            PlayFabClientAPI.LoginWithAndroidDeviceID(request, RaiseLoginComplete, OnLoginError);
        }

        /// <summary>
        /// Stores aValue under aKey in the player's user data.
        /// </summary>
        public void Upload(string aKey, string aValue)
        {
            UpdateUserDataRequest request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string> { { aKey, aValue } }
            };
            PlayFabClientAPI.UpdateUserData(request, OnUploadSuccess, OnUploadError);
        }

        #endregion

        #region Private Functions

        private void OnLoginError(PlayFabError aError)
        {
            Debug.LogWarning("[PlayFabManager] Login failed: " + aError.GenerateErrorReport());
            RaiseLoginComplete(new LoginResult { InError = true });
        }

        private void RaiseLoginComplete(PlayFabResultCommon aResult)
        {
            if (OnLoginComplete != null)
            {
                OnLoginComplete(aResult);
            }
        }

        private void OnUploadSuccess(UpdateUserDataResult aResult)
        {
            Debug.Log("[PlayFabManager] User data uploaded.");
        }

        private void OnUploadError(PlayFabError aError)
        {
            Debug.LogWarning("[PlayFabManager] Upload failed: " + aError.GenerateErrorReport());
        }

        #endregion
    }
}
