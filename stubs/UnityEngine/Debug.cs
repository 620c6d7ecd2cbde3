// Stand-in for UnityEngine.Debug: each call writes one line to Engine.Log (and standard output when Engine.EchoLog).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static partial class Debug
	{
		public static void Log(object aMessage) { Engine.WriteLog(Text(aMessage)); }
		/// <summary>
		/// The context object is dropped in this stub, while Unity uses it to link the log entry to
		/// that object.
		/// </summary>
		public static void Log(object aMessage, Object aContext) { Engine.WriteLog(Text(aMessage)); }
		public static void LogWarning(object aMessage) { Engine.WriteLog("Warning: " + Text(aMessage)); }
		public static void LogWarning(object aMessage, Object aContext) { Engine.WriteLog("Warning: " + Text(aMessage)); }
		public static void LogError(object aMessage) { Engine.WriteLog("Error: " + Text(aMessage)); }
		public static void LogError(object aMessage, Object aContext) { Engine.WriteLog("Error: " + Text(aMessage)); }
		public static void LogFormat(string aFormat, params object[] aArgs) { Engine.WriteLog(string.Format(aFormat, aArgs)); }
		public static void LogWarningFormat(string aFormat, params object[] aArgs) { LogWarning(string.Format(aFormat, aArgs)); }
		public static void LogErrorFormat(string aFormat, params object[] aArgs) { LogError(string.Format(aFormat, aArgs)); }
		public static void LogException(Exception aException) { Engine.LogException(aException); }
		public static void Assert(bool aCondition) { if (!aCondition) { LogError("Assertion failed"); } }
		public static void Assert(bool aCondition, object aMessage) { if (!aCondition) { LogError(aMessage); } }
		/// <summary>
		/// The DrawLine and DrawRay overloads draw nothing in this stub, unlike Unity, which shows
		/// the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 aStart, Vector3 aEnd) { }
		public static void DrawLine(Vector3 aStart, Vector3 aEnd, Color aColor) { }
		public static void DrawRay(Vector3 aStart, Vector3 aDirection) { }
		public static void DrawRay(Vector3 aStart, Vector3 aDirection, Color aColor) { }
		public static bool isDebugBuild { get { return true; } }

		private static string Text(object aMessage) { return aMessage == null ? "Null" : aMessage.ToString(); }
	}
}
