// Stands in for the Facebook SDK for Unity (Facebook.Unity.FB): initialization, sign-in with
// permissions, Graph API calls and the feed share dialog, answered by the local stand-in Graph.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Facebook.Unity.StandIn;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void InitDelegate();

    public enum HttpMethod
    {
        GET,
        POST
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null)
        {
            Later.Call(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        /// <summary>
        /// Logs the app activation event.
        /// </summary>
        public static void ActivateApp()
        {
            // Only a line is written to the log in this stub, whereas the SDK sends an app
            // activation event to Facebook.
            Engine.WriteLog("[Facebook] App activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Graph.LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Graph.LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Graph.Call(query, method, formData, null, callback);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            Graph.Call(query, method, null, formData, callback);
        }

        /// <summary>
        /// The feed dialog: the post goes to the signed-in user's feed (Graph.Posts).
        /// </summary>
        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            // No dialog appears in this stub, so the user can neither edit nor cancel the post,
            // which is stored on a later frame; the SDK shows the feed dialog first.
            Graph.Share(new Graph.Post(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource), callback);
        }
    }
}
