// Stands in for the PlayFab Unity SDK's client API and PlayFab's game server: accounts per device
// with their user data, kept in memory and in PlayFab/server.json under Application.persistentDataPath
// so they outlive a run. Answers come on a later frame; calls fail while the device is offline.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.StandIn;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        /// <summary>
        /// Device ID -> PlayFab ID, and PlayFab ID -> user data.
        /// </summary>
        private class Server
        {
            public Dictionary<string, string> Devices = new Dictionary<string, string>();
            public Dictionary<string, Dictionary<string, string>> UserData = new Dictionary<string, Dictionary<string, string>>();
        }

        private static Server server;
        private static string serverPath;
        private static string playFabId;

        private static string ServerPath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayFab", "server.json"); }
        }

        /// <summary>
        /// The server's data, read again when the persistent data folder changes.
        /// </summary>
        private static Server Data
        {
            get
            {
                if (server == null || serverPath != ServerPath)
                {
                    serverPath = ServerPath;
                    // In this stub accounts live in a JSON file on the device rather than on
                    // PlayFab's servers, and a missing file starts with no accounts.
                    server = File.Exists(serverPath) ? JsonConvert.DeserializeObject<Server>(File.ReadAllText(serverPath)) : new Server();
                }
                return server;
            }
        }

        public static bool IsClientLoggedIn()
        {
            return playFabId != null;
        }

        /// <summary>
        /// Signs out of the session (the stored accounts stay).
        /// </summary>
        public static void ForgetAllCredentials()
        {
            playFabId = null;
        }

        /// <summary>
        /// This stub needs no title ID and takes no customData or extra headers, whereas the SDK
        /// refuses a login when no title ID is set.
        /// </summary>
        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Later.Call(() =>
            {
                if (Later.Offline)
                {
                    Fail(errorCallback, PlayFabErrorCode.ConnectionError, "Cannot resolve destination host");
                    return;
                }
                string id;
                bool created = false;
                if (!Data.Devices.TryGetValue(request.AndroidDeviceId, out id))
                {
                    if (request.CreateAccount != true)
                    {
                        Fail(errorCallback, PlayFabErrorCode.AccountNotFound, "User not found");
                        return;
                    }
                    id = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
                    Data.Devices[request.AndroidDeviceId] = id;
                    Data.UserData[id] = new Dictionary<string, string>();
                    Save();
                    created = true;
                }
                playFabId = id;
                LoginResult result = new LoginResult { PlayFabId = id, NewlyCreated = created };
                // Only user data is filled in by this stub; the SDK's combined info payload can
                // carry other requested parts as well.
                if (request.InfoRequestParameters != null && request.InfoRequestParameters.GetUserData)
                {
                    result.InfoResultPayload = new GetPlayerCombinedInfoResultPayload { UserData = new Dictionary<string, UserDataRecord>() };
                    foreach (KeyValuePair<string, string> pair in Data.UserData[id])
                    {
                        result.InfoResultPayload.UserData[pair.Key] = new UserDataRecord { Value = pair.Value };
                    }
                }
                Engine.WriteLog("[PlayFab] Logged in as " + id + (created ? " (new account)" : string.Empty));
                resultCallback(result);
            });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            string id = playFabId;
            Later.Call(() =>
            {
                Dictionary<string, string> data;
                if (id == null || !Data.UserData.TryGetValue(id, out data))
                {
                    Fail(errorCallback, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                    return;
                }
                if (Later.Offline)
                {
                    Fail(errorCallback, PlayFabErrorCode.ConnectionError, "Cannot resolve destination host");
                    return;
                }
                foreach (KeyValuePair<string, string> pair in request.Data)
                {
                    data[pair.Key] = pair.Value;
                }
                Save();
                Engine.WriteLog("[PlayFab] Updated user data of " + id + ": " + string.Join(", ", request.Data.Keys));
                resultCallback(new UpdateUserDataResult());
            });
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(serverPath));
            File.WriteAllText(serverPath, JsonConvert.SerializeObject(server));
        }

        private static void Fail(Action<PlayFabError> aCallback, PlayFabErrorCode aCode, string aMessage)
        {
            Engine.WriteLog("[PlayFab] " + aCode + ": " + aMessage);
            aCallback(new PlayFabError { Error = aCode, ErrorMessage = aMessage });
        }
    }
}
