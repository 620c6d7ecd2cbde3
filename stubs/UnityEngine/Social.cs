// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Google Play sign-in): a local user signs in unless the device is offline or Device.SocialSignInFails.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static partial class Social
	{
		private static LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		internal static void ResetState() { user = new LocalUser(); }

		private sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public bool underage { get { return false; } }
			public string userName { get { return authenticated ? "Player" : ""; } }
			public string id { get { return authenticated ? "local-" + SystemInfo.deviceUniqueIdentifier.Substring(0, 8) : "0"; } }
			public bool isFriend { get { return false; } }
			public UserState state { get { return authenticated ? UserState.Online : UserState.Offline; } }

			public void Authenticate(Action<bool> aCallback)
			{
				Authenticate((success, error) => aCallback?.Invoke(success));
			}

			public void Authenticate(Action<bool, string> aCallback)
			{
				authenticated = !Device.Offline && !Device.SocialSignInFails;
				Engine.WriteLog("Social: sign-in " + (authenticated ? "succeeded" : "failed"));
				aCallback?.Invoke(authenticated, authenticated ? null : "Authentication failed");
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }

	public partial interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
	}

	public partial interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> aCallback);
		void Authenticate(Action<bool, string> aCallback);
		bool authenticated { get; }
		bool underage { get; }
	}
}
