// Stands in for Facebook's servers behind the Facebook SDK for Unity: the sign-in dialog and a small
// in-memory Graph API (users, friends, app scores, photo uploads, feed posts). The host or a test
// sets its data; answers come on a later frame, and fail while the device is offline.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Facebook.MiniJSON;

namespace Facebook.Unity.StandIn
{
    public static class Graph
    {
        public class Photo
        {
            public string UserId;
            public byte[] Data;
        }

        public class Post
        {
            public Post(string aToId, Uri aLink, string aName, string aCaption, string aDescription, Uri aPicture, string aMediaSource)
            {
                ToId = aToId;
                Link = aLink;
                Name = aName;
                Caption = aCaption;
                Description = aDescription;
                Picture = aPicture;
                MediaSource = aMediaSource;
            }

            public string UserId;
            public string ToId;
            public Uri Link;
            public string Name;
            public string Caption;
            public string Description;
            public Uri Picture;
            public string MediaSource;
        }

        private static readonly Dictionary<string, string> users = new Dictionary<string, string>();
        private static readonly Dictionary<string, HashSet<string>> friends = new Dictionary<string, HashSet<string>>();
        private static int nextId = 1000;

        /// <summary>
        /// The user that signs in on this device; made with the name "Player" if not added.
        /// </summary>
        public static string LocalUserId = "100000000000001";

        /// <summary>
        /// The sign-in dialog is cancelled by the user.
        /// </summary>
        public static bool LoginCancels;

        /// <summary>
        /// The sign-in dialog reports an error.
        /// </summary>
        public static bool LoginFails;

        /// <summary>
        /// This app's score per user ID.
        /// </summary>
        public static readonly Dictionary<string, int> Scores = new Dictionary<string, int>();

        public static readonly List<Photo> Photos = new List<Photo>();

        public static readonly List<Post> Posts = new List<Post>();

        public static void AddUser(string aId, string aName)
        {
            users[aId] = aName;
        }

        /// <summary>
        /// Makes two users friends of each other.
        /// </summary>
        public static void AddFriend(string aId, string aFriendId)
        {
            FriendsOf(aId).Add(aFriendId);
            FriendsOf(aFriendId).Add(aId);
        }

        public static void SetScore(string aId, int aScore)
        {
            Scores[aId] = aScore;
        }

        /// <summary>
        /// Forgets every user, friend, score, upload and post, the flags and the signed-in token.
        /// </summary>
        public static void Reset()
        {
            users.Clear();
            friends.Clear();
            Scores.Clear();
            Photos.Clear();
            Posts.Clear();
            LocalUserId = "100000000000001";
            LoginCancels = false;
            LoginFails = false;
            AccessToken.CurrentAccessToken = null;
        }

        private static HashSet<string> FriendsOf(string aId)
        {
            HashSet<string> set;
            if (!friends.TryGetValue(aId, out set))
            {
                set = new HashSet<string>();
                friends[aId] = set;
            }
            return set;
        }

        /// <summary>
        /// Signs the local user in; permissions add to those already granted to the same user.
        /// </summary>
        internal static void LogIn(IEnumerable<string> aPermissions, FacebookDelegate<ILoginResult> aCallback)
        {
            List<string> requested = aPermissions == null ? new List<string>() : aPermissions.ToList();
            // No sign-in dialog is shown in this stub: on a later frame the outcome follows
            // LoginCancels, then LoginFails or Later.Offline, and otherwise succeeds. With the
            // SDK, the user makes that choice in Facebook's dialog.
            Later.Call(() =>
            {
                Result result;
                if (LoginCancels)
                {
                    result = Answer(new Dictionary<string, object> { { "cancelled", true } });
                    result.Cancelled = true;
                }
                else if (LoginFails || Later.Offline)
                {
                    result = Failure(Later.Offline ? "Network unavailable" : "Login failed");
                }
                else
                {
                    if (!users.ContainsKey(LocalUserId))
                    {
                        AddUser(LocalUserId, "Player");
                    }
                    AccessToken current = AccessToken.CurrentAccessToken;
                    IEnumerable<string> granted = current != null && current.UserId == LocalUserId ? current.Permissions.Union(requested) : requested.Distinct();
                    AccessToken token = new AccessToken(LocalUserId, granted);
                    AccessToken.CurrentAccessToken = token;
                    result = Answer(new Dictionary<string, object> { { "user_id", token.UserId }, { "granted_permissions", token.Permissions.Cast<object>().ToList() } });
                    result.AccessToken = token;
                }
                Engine.WriteLog("[Facebook] Login " + (result.Error ?? (result.Cancelled ? "cancelled" : "as " + LocalUserId)));
                if (aCallback != null)
                {
                    aCallback(result);
                }
            });
        }

        internal static void Call(string aQuery, HttpMethod aMethod, IDictionary<string, string> aForm, WWWForm aUpload, FacebookDelegate<IGraphResult> aCallback)
        {
            Later.Call(() =>
            {
                Result result = Request(aQuery, aMethod, aForm, aUpload);
                Engine.WriteLog("[Facebook] " + aMethod + " " + aQuery + ": " + result.RawResult);
                if (aCallback != null)
                {
                    aCallback(result);
                }
            });
        }

        internal static void Share(Post aPost, FacebookDelegate<IShareResult> aCallback)
        {
            Later.Call(() =>
            {
                Result result;
                if (Later.Offline || AccessToken.CurrentAccessToken == null)
                {
                    result = Failure(Later.Offline ? "Network unavailable" : "No user is signed in");
                }
                else
                {
                    aPost.UserId = AccessToken.CurrentAccessToken.UserId;
                    Posts.Add(aPost);
                    string postId = aPost.UserId + "_" + (nextId++);
                    result = Answer(new Dictionary<string, object> { { "post_id", postId } });
                    result.PostId = postId;
                }
                Engine.WriteLog("[Facebook] Feed share: " + result.RawResult);
                if (aCallback != null)
                {
                    aCallback(result);
                }
            });
        }

        private static Result Request(string aQuery, HttpMethod aMethod, IDictionary<string, string> aForm, WWWForm aUpload)
        {
            if (Later.Offline)
            {
                return Failure("Network unavailable");
            }
            AccessToken token = AccessToken.CurrentAccessToken;
            if (token == null)
            {
                return Failure("An active access token must be used to query information about the current user.");
            }

            // In this stub everything after '?' is dropped, so fields= and other parameters have
            // no effect and a user GET returns only id and name. The Graph API honours those
            // parameters.
            string[] path = aQuery.Split('?')[0].Trim('/').Split('/');
            string id = path[0] == "me" ? token.UserId : path[0];
            string edge = path.Length > 1 ? path[1] : string.Empty;
            if (!users.ContainsKey(id))
            {
                return Failure("Unsupported " + aMethod + " request. Object with ID '" + id + "' does not exist");
            }

            if (aMethod == HttpMethod.GET && edge == string.Empty)
            {
                return Answer(User(id));
            }
            if (aMethod == HttpMethod.GET && edge == "friends")
            {
                if (!token.Permissions.Contains("user_friends"))
                {
                    return Failure("(#200) Requires extended permission: user_friends");
                }
                // This stub lists every stored friend of the user. The Graph API lists only
                // friends who also use the app.
                return Answer(Data(FriendsOf(id).Where(users.ContainsKey).Select(User)));
            }
            if (aMethod == HttpMethod.GET && (edge == "scores" || edge == "score"))
            {
                List<object> scores = new List<object>();
                if (Scores.ContainsKey(id))
                {
                    scores.Add(new Dictionary<string, object> { { "score", (long)Scores[id] }, { "user", User(id) } });
                }
                return Answer(Data(scores));
            }
            if (aMethod == HttpMethod.GET && edge == "picture")
            {
                // This stub answers only is_silhouette as true, with no url, width or height, so
                // there is no image to load. The Graph API's picture answer carries the image URL.
                return Answer(new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "is_silhouette", true } } } });
            }
            if (aMethod == HttpMethod.POST && (edge == "scores" || edge == "photos"))
            {
                if (!token.Permissions.Contains("publish_actions"))
                {
                    return Failure("(#200) Requires extended permission: publish_actions");
                }
                if (id != token.UserId)
                {
                    return Failure("(#200) Only the signed-in user can publish for itself");
                }
                if (edge == "scores")
                {
                    int score;
                    if (aForm == null || !aForm.ContainsKey("score") || !int.TryParse(aForm["score"], out score))
                    {
                        return Failure("(#100) The parameter score is required");
                    }
                    Scores[id] = score;
                    return Answer(new Dictionary<string, object> { { "success", true } });
                }
                Photo photo = Upload(aUpload);
                if (photo == null)
                {
                    return Failure("(#324) Requires upload file");
                }
                photo.UserId = id;
                Photos.Add(photo);
                string photoId = (nextId++).ToString();
                return Answer(new Dictionary<string, object> { { "id", photoId }, { "post_id", id + "_" + photoId } });
            }
            return Failure("Unknown path components: /" + string.Join("/", path.Skip(1)));
        }

        /// <summary>
        /// The file of a multipart upload (its first part).
        /// </summary>
        private static Photo Upload(WWWForm aForm)
        {
            byte[] data = aForm == null ? null : aForm.Fields.Values.FirstOrDefault();
            return data == null ? null : new Photo { Data = data };
        }

        private static Dictionary<string, object> User(string aId)
        {
            return new Dictionary<string, object> { { "id", aId }, { "name", users[aId] } };
        }

        private static Dictionary<string, object> Data(IEnumerable<object> aItems)
        {
            return new Dictionary<string, object> { { "data", aItems.ToList() } };
        }

        private static Result Answer(Dictionary<string, object> aResult)
        {
            return new Result { RawResult = Json.Serialize(aResult), ResultDictionary = aResult };
        }

        private static Result Failure(string aMessage)
        {
            // In this stub every failure has the type OAuthException and no error code. Graph API
            // errors also carry a numeric code and a type that matches the kind of error.
            Dictionary<string, object> error = new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", aMessage }, { "type", "OAuthException" } } } };
            return new Result { Error = aMessage, RawResult = Json.Serialize(error) };
        }
    }
}
