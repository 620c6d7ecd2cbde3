// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase: state set each frame from StandIn.Device.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static partial class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		internal static readonly List<Touch> frameTouches = new List<Touch>();

		public static bool GetKey(KeyCode aKey) { return held.Contains(aKey); }
		public static bool GetKeyDown(KeyCode aKey) { return down.Contains(aKey); }
		public static bool GetKeyUp(KeyCode aKey) { return up.Contains(aKey); }
		public static bool GetMouseButton(int aButton) { return GetKey(KeyCode.Mouse0 + aButton); }
		public static bool GetMouseButtonDown(int aButton) { return GetKeyDown(KeyCode.Mouse0 + aButton); }
		public static bool GetMouseButtonUp(int aButton) { return GetKeyUp(KeyCode.Mouse0 + aButton); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static int touchCount { get { return frameTouches.Count; } }
		public static Touch[] touches { get { return frameTouches.ToArray(); } }
		/// <summary>
		/// This stub always returns true, whereas Unity reports whether the device actually
		/// supports touch.
		/// </summary>
		public static bool touchSupported { get { return true; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static Touch GetTouch(int aIndex) { return frameTouches[aIndex]; }

		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			frameTouches.Clear();
			StandIn.Device.ApplyFrame();
		}

		internal static void ResetState()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			frameTouches.Clear();
			mousePosition = Vector3.zero;
			acceleration = new Vector3(0f, 0f, -1f);
		}
	}
}
