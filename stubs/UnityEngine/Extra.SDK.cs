// Stands in for the native side of the outside SDKs (Facebook, PlayFab, billing, ads, Pushwoosh):
// their answers reach the game on a later frame of the engine's loop, as the plugins' callbacks do.
// Also SystemInfo.deviceUniqueIdentifier, which the game server login sends.
using System;
using System.Collections;

namespace UnityEngine
{
    public static partial class SystemInfo
    {
        /// <summary>
        /// A fixed identifier of this machine (Unity: unique per device).
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Runs an SDK's answer on a later frame, on a hidden object that outlives scene loads.
    /// </summary>
    internal static class Later
    {
        private sealed class Runner : MonoBehaviour
        {
        }

        private static Runner runner;

        private static Runner Host
        {
            get
            {
                if (runner == null)
                {
                    GameObject gameObject = new GameObject("SDK Callbacks");
                    Object.DontDestroyOnLoad(gameObject);
                    runner = gameObject.AddComponent<Runner>();
                }
                return runner;
            }
        }

        /// <summary>
        /// Calls aAction after aSeconds of unscaled game time, and never before the next frame.
        /// </summary>
        public static void Call(Action aAction, float aSeconds = 0f)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(aSeconds * Engine.FramesPerSecond));
            Host.StartCoroutine(Wait(aAction, frames));
        }

        /// <summary>
        /// Calls aAction on the first later frame on which aCondition holds.
        /// </summary>
        public static void When(Func<bool> aCondition, Action aAction)
        {
            Host.StartCoroutine(WaitFor(aCondition, aAction));
        }

        /// <summary>
        /// True when the device has no network (Application.internetReachability).
        /// </summary>
        public static bool Offline
        {
            get { return Application.internetReachability == NetworkReachability.NotReachable; }
        }

        private static IEnumerator Wait(Action aAction, int aFrames)
        {
            for (int i = 0; i < aFrames; i++)
            {
                yield return null;
            }
            aAction();
        }

        private static IEnumerator WaitFor(Func<bool> aCondition, Action aAction)
        {
            do
            {
                yield return null;
            }
            while (!aCondition());
            aAction();
        }
    }
}
