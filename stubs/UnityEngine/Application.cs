// Stand-in for UnityEngine.Application, Screen, TouchScreenKeyboard and their enums (device values from StandIn.Device).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum SystemLanguage { English = 10, Unknown = 42 }

	public static partial class Application
	{
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return System.IO.Path.GetTempPath(); } }
		/// <summary>
		/// These are fixed values here, unlike Unity, which takes them from the build's player
		/// settings.
		/// </summary>
		public static string identifier { get { return "com.standin.game"; } }
		public static string productName { get { return "Game"; } }
		public static string companyName { get { return "StandIn"; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "2017.4.0f1"; } }
		/// <summary>
		/// This always reports Android and a mobile platform, whatever system actually runs the
		/// stub.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isFocused { get; internal set; } = true;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return Device.Reachability; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		// Writes the URL to the log; nothing is opened.
		public static void OpenURL(string aUrl) { Engine.WriteLog("OpenURL: " + aUrl); }

		public static void Quit() { Engine.QuitRequested = true; Engine.WriteLog("Application.Quit"); }

		internal static void ResetState()
		{
			backgroundLoadingPriority = ThreadPriority.BelowNormal;
			targetFrameRate = -1;
			isFocused = true;
		}
	}

	public static partial class Screen
	{
		public static int width { get { return Device.ScreenWidth; } }
		public static int height { get { return Device.ScreenHeight; } }
		/// <summary>
		/// This is a fixed density, whereas Unity reports the device's own value.
		/// </summary>
		public static float dpi { get { return 420f; } }
		public static int sleepTimeout { get; set; }
	}

	public static partial class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public partial class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
	}
}
