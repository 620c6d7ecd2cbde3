// The device handle (stands in for the phone): keys, touches, acceleration, focus/pause, network, screen, sign-in failures.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	public static partial class Device
	{
		// Input events for the coming frames: index 0 is applied at the start of the next frame.
		private static readonly List<List<Action>> frames = new List<List<Action>>();
		private static int shakeFrames;

		public static Vector3 Acceleration { get; set; } = new Vector3(0f, 0f, -1f);
		public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool SocialSignInFails { get; set; }
		// While the application is paused no game frame runs.
		public static bool Paused { get; private set; }
		public static int ScreenWidth { get; set; } = 1920;
		public static int ScreenHeight { get; set; } = 1080;

		public static bool Offline
		{
			get { return Reachability == NetworkReachability.NotReachable; }
			set { Reachability = value ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		private static void At(int aFrame, Action aAction)
		{
			while (frames.Count <= aFrame)
			{
				frames.Add(new List<Action>());
			}
			frames[aFrame].Add(aAction);
		}

		// Down (and held) on the next frame, up on the one after.
		public static void PressKey(KeyCode aKey)
		{
			At(0, () => { Input.down.Add(aKey); Input.held.Add(aKey); });
			At(1, () => { Input.up.Add(aKey); Input.held.Remove(aKey); });
		}

		// A touch that begins on the next frame and ends on the one after (mouse button 0 too).
		public static void Tap(Vector2 aScreenPosition)
		{
			Touches(new[] { aScreenPosition, aScreenPosition });
		}

		// A one-finger swipe from the screen's centre, a quarter of the screen's height long, over four frames.
		public static void Swipe(Vector2 aDirection)
		{
			Vector2 start = new Vector2(ScreenWidth / 2f, ScreenHeight / 2f);
			Vector2 move = aDirection.normalized * (ScreenHeight / 4f);
			Touches(new[] { start, start + move * (1f / 3f), start + move * (2f / 3f), start + move });
		}

		private static void Touches(Vector2[] aPath)
		{
			for (int i = 0; i < aPath.Length; i++)
			{
				Vector2 position = aPath[i];
				Vector2 delta = i == 0 ? Vector2.zero : aPath[i] - aPath[i - 1];
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == aPath.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved;
				At(i, () =>
				{
					Input.frameTouches.Add(new Touch { fingerId = 0, position = position, rawPosition = position, deltaPosition = delta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase });
					Input.mousePosition = position;
					if (phase == TouchPhase.Began)
					{
						Input.down.Add(KeyCode.Mouse0);
						Input.held.Add(KeyCode.Mouse0);
					}
					else if (phase == TouchPhase.Ended)
					{
						Input.up.Add(KeyCode.Mouse0);
						Input.held.Remove(KeyCode.Mouse0);
					}
				});
			}
		}

		// A few frames of strong, alternating acceleration.
		public static void Shake()
		{
			shakeFrames = 6;
		}

		public static void SetFocus(bool aFocus)
		{
			Application.isFocused = aFocus;
			Engine.Broadcast("OnApplicationFocus", aFocus);
		}

		public static void SetPause(bool aPause)
		{
			Paused = aPause;
			Engine.Broadcast("OnApplicationPause", aPause);
		}

		internal static void ApplyFrame()
		{
			if (frames.Count > 0)
			{
				List<Action> now = frames[0];
				frames.RemoveAt(0);
				foreach (Action a in now)
				{
					a();
				}
			}
			if (shakeFrames > 0)
			{
				float side = shakeFrames % 2 == 0 ? 3f : -3f;
				Input.acceleration = Acceleration + new Vector3(side, side * 0.5f, 0f);
				shakeFrames--;
			}
			else
			{
				Input.acceleration = Acceleration;
			}
		}

		internal static void ResetState()
		{
			frames.Clear();
			shakeFrames = 0;
			Acceleration = new Vector3(0f, 0f, -1f);
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			SocialSignInFails = false;
			Paused = false;
			ScreenWidth = 1920;
			ScreenHeight = 1080;
		}
	}
}
