/*
 * Drives a Facebook login screen: Login subscribes VerifyLogin to the singleton FacebookManager's
 * OnLoginFinish, then requests the publish-only or the read permission list depending on the
 * toggle. When a token arrives, VerifyLogin shows the granted permissions and queries "/me".
 * APICallback then sets a welcome title from the returned name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Resource;
using Facebook.Unity;

public class Test : MonoBehaviour
{
    public Toggle PublishingPermissions;

    public Text title;

    public Text permissions;

    private const string USER_DETAILS = "/me";

    private string fbName;

    List<string> readPerms = new List<string>() { "public_profile", "email", "user_friends", "publish_actions" };

    List<string> publishPerms = new List<string>() { "publish_actions" };

    public void Login()
    {
        // Removing before adding keeps repeated Login calls from subscribing VerifyLogin twice.
        Singleton<FacebookManager>.Instance.OnLoginFinish -= VerifyLogin;
        Singleton<FacebookManager>.Instance.OnLoginFinish += VerifyLogin;

        if (PublishingPermissions.isOn)
        {
            Singleton<FacebookManager>.Instance.Login(false, publishPerms.ToArray());
        }

        else
        {
            Singleton<FacebookManager>.Instance.Login(true, readPerms.ToArray());
        }
    }

    private void VerifyLogin(ILoginResult result)
    {
        // A result without an access token leaves the title and permissions text unchanged.
        if (result.AccessToken == null)
        {
            return;
        }

        FB.API(USER_DETAILS, HttpMethod.GET, APICallback, (IDictionary<string, string>)null);

        permissions.text = string.Empty;
        foreach (var item in result.AccessToken.Permissions)
        {
            permissions.text += item + " ";
        }
    }

    public void Logout()
    {
        FB.LogOut();

        var token = AccessToken.CurrentAccessToken;
        // The texts reset only when no current token remains after LogOut; otherwise the token is
        // just logged.
        if (token == null)
        {
            title.text = "Facebook Login!";
            permissions.text = string.Empty;
        }

        else
        {
            Debug.Log(token);
        }
    }

	private void APICallback(IGraphResult result)
	{
        // A null ResultDictionary becomes an empty one, so the loop runs zero times.
        foreach (var item in result.ResultDictionary ?? new Dictionary<string, object>())
		{
            Debug.Log(item.Key + " : " + item.Value);

            if(item.Key == "name")
            {
                fbName = (string)item.Value;
                title.text = "Welcome, " + fbName + "!";
            }

		}
    }
}
