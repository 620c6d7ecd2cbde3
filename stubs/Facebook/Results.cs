// Stands in for the Facebook SDK for Unity's access token and result types (Facebook.Unity).
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    /// <summary>
    /// In this stub a token holds only the user ID and permissions. The SDK's token also has the
    /// token string and expiry times.
    /// </summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        internal AccessToken(string aUserId, IEnumerable<string> aPermissions)
        {
            UserId = aUserId;
            Permissions = aPermissions.ToList();
        }

        public string UserId { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }

        public override string ToString()
        {
            return "{UserId: " + UserId + ", Permissions: [" + string.Join(", ", Permissions) + "]}";
        }
    }

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }

        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    internal class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }

        public bool Cancelled { get; set; }

        public string RawResult { get; set; }

        public IDictionary<string, object> ResultDictionary { get; set; }

        public AccessToken AccessToken { get; set; }

        public string PostId { get; set; }
    }
}
