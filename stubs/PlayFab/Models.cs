// Stands in for the PlayFab Unity SDK's model types (PlayFab, PlayFab.SharedModels,
// PlayFab.ClientModels) that the game's PlayFab login and user data upload use.
using System.Collections.Generic;

namespace PlayFab.SharedModels
{
    public class PlayFabResultCommon
    {
        /// <summary>
        /// True for a result that stands for a failed call.
        /// </summary>
        public bool InError { get; set; }
    }
}

namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        ConnectionError,
        AccountNotFound,
        NotAuthenticated
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return Error + ": " + ErrorMessage;
        }
    }
}

namespace PlayFab.ClientModels
{
    using PlayFab.SharedModels;

    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetUserData;
    }

    public class LoginWithAndroidDeviceIDRequest
    {
        public string AndroidDeviceId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public Dictionary<string, UserDataRecord> UserData;
    }

    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId;
        public bool NewlyCreated;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult : PlayFabResultCommon
    {
    }
}
