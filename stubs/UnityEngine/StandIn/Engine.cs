// The engine handle (stands in for Unity's player loop): frames, reset, Resources and scene registration, the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.StandIn
{
	public static partial class Engine
	{
		/// <summary>
		/// Each frame advances time by exactly one thirtieth of a second, unlike Unity, whose frame
		/// time is measured and varies from frame to frame.
		/// </summary>
		public const int FramesPerSecond = 30;

		private static readonly HashSet<Object> live = new HashSet<Object>(ReferenceEqualityComparer.Instance);
		private static readonly List<GameObject> gameObjects = new List<GameObject>();
		private static readonly List<Coroutine> routines = new List<Coroutine>();
		private static readonly List<Object> pendingDestroy = new List<Object>();
		private static readonly List<(Object, double)> delayedDestroy = new List<(Object, double)>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
		private static int suspended;
		private static bool inFrame;
		private static int nextSceneHandle = 1;
		private static string persistentDataPath;

		public static readonly List<string> Log = new List<string>();
		public static bool EchoLog { get; set; }
		public static bool QuitRequested { get; internal set; }

		internal static int ActiveSceneHandle { get; set; }
		internal static bool Suspended { get { return suspended > 0; } }
		internal static bool InFrame { get { return inFrame; } }

		public static string PersistentDataPath
		{
			get
			{
				if (persistentDataPath == null)
				{
					// The default folder sits under the user's home directory, unlike Unity, which
					// picks a platform-specific folder for the application.
					persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".standin", "persistent");
				}
				Directory.CreateDirectory(persistentDataPath);
				return persistentDataPath;
			}
			set { persistentDataPath = value; }
		}

		public static void WriteLog(string aLine)
		{
			Log.Add(aLine);
			if (EchoLog)
			{
				Console.WriteLine(aLine);
			}
		}

		internal static void LogException(Exception aException)
		{
			WriteLog(aException.GetType().FullName + ": " + aException.Message + "\n" + aException.StackTrace);
		}

		public static GameObject CreatePrefab(string aName)
		{
			GameObject prefab = new GameObject(aName, false, true);
			prefab.assetRoot = true;
			return prefab;
		}

		public static void RegisterAsset(string aPath, Object aAsset)
		{
			if (aAsset is GameObject go)
			{
				go.transform.root.gameObject.assetRoot = true;
			}
			assets[Resources.Normalize(aPath)] = aAsset;
		}

		public static void RegisterScene(string aName, Action aBuilder)
		{
			sceneBuilders[aName] = aBuilder;
		}

		public static void Reset()
		{
			foreach (Object o in live)
			{
				o.destroyed = true;
			}
			live.Clear();
			gameObjects.Clear();
			routines.Clear();
			pendingDestroy.Clear();
			delayedDestroy.Clear();
			assets.Clear();
			sceneBuilders.Clear();
			sceneNames.Clear();
			SceneManagement.SceneManager.ResetState();
			suspended = 0;
			inFrame = false;
			ActiveSceneHandle = 0;
			QuitRequested = false;
			Log.Clear();
			Time.ResetState();
			Input.ResetState();
			Device.ResetState();
			Random.InitState(Environment.TickCount);
			Application.ResetState();
			PlayerPrefs.ResetState();
			Social.ResetState();
			Physics2D.ResetState();
			Animator.ResetState();
		}

		public static void Run(float aSeconds)
		{
			int frames = (int)Math.Round(aSeconds * FramesPerSecond);
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			if (Device.Paused)
			{
				return;
			}
			inFrame = true;
			try
			{
				Time.Advance(1f / FramesPerSecond);
				Input.BeginFrame();
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
					{
						mb.started = true;
						Messages.Send(mb, "Start", null);
					}
				}
				// No FixedUpdate message is sent and physics steps once per frame, unlike Unity,
				// which runs FixedUpdate and the physics step at fixedDeltaTime intervals.
				CallAll("Update");
				StepRoutines(false);
				CallAll("LateUpdate");
				Physics2D.Step();
				Animator.StepAll(Time.deltaTime);
				foreach (Camera camera in FindSceneObjects(typeof(Camera)))
				{
					if (camera.isActiveAndEnabled)
					{
						foreach (Component c in camera.gameObject.components.ToArray())
						{
							if (c is MonoBehaviour && c.Alive)
							{
								Messages.Send(c, "OnPostRender", null);
							}
						}
					}
				}
				StepRoutines(true);
				EndOfFrame();
			}
			finally
			{
				inFrame = false;
			}
			SceneManagement.SceneManager.LoadPending();
		}

		private static void CallAll(string aMessage)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
				{
					Messages.Send(mb, aMessage, null);
				}
			}
		}

		// The MonoBehaviours of active scene objects, as a snapshot.
		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.destroyed && go.activeInHierarchy && !go.IsAsset)
				{
					foreach (Component c in go.components)
					{
						if (c is MonoBehaviour mb && !c.destroyed)
						{
							list.Add(mb);
						}
					}
				}
			}
			return list;
		}

		private static void EndOfFrame()
		{
			for (int i = delayedDestroy.Count - 1; i >= 0; i--)
			{
				if (delayedDestroy[i].Item2 <= Time.timeAsDouble + 1e-4)
				{
					pendingDestroy.Add(delayedDestroy[i].Item1);
					delayedDestroy.RemoveAt(i);
				}
			}
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch)
				{
					DestroyNow(o);
				}
			}
			gameObjects.RemoveAll(go => go.destroyed);
			routines.RemoveAll(r => r.done);
		}

		#region Objects

		internal static void Track(Object aObject)
		{
			live.Add(aObject);
		}

		internal static void Register(GameObject aGameObject)
		{
			gameObjects.Add(aGameObject);
		}

		// Active objects of the scenes (never assets) with a component or object of the type.
		internal static IEnumerable<Object> FindSceneObjects(Type aType)
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy || go.IsAsset)
				{
					continue;
				}
				if (aType.IsInstanceOfType(go))
				{
					yield return go;
				}
				foreach (Component c in go.components.ToArray())
				{
					if (aType.IsInstanceOfType(c) && !c.destroyed)
					{
						yield return c;
					}
				}
			}
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.destroyed && !go.IsAsset)
				{
					yield return go;
				}
			}
		}

		internal static void ScheduleDestroy(Object aObject, float aDelay)
		{
			if (aDelay > 0f)
			{
				delayedDestroy.Add((aObject, Time.timeAsDouble + aDelay));
			}
			else if (!pendingDestroy.Contains(aObject))
			{
				pendingDestroy.Add(aObject);
			}
		}

		internal static void DestroyNow(Object aObject)
		{
			if (aObject.destroyed)
			{
				return;
			}
			if (aObject is GameObject go)
			{
				bool messages = !go.IsAsset && go.activeInHierarchy;
				if (messages)
				{
					SendDisableTree(go);
				}
				go.transform.parentTransform?.children.Remove(go.transform);
				go.transform.parentTransform = null;
				DestroyTree(go, !go.IsAsset);
			}
			else if (aObject is Transform)
			{
				WriteLog("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (aObject is Component c)
			{
				if (c is Behaviour b && b.enableSent)
				{
					SendDisable(b);
				}
				StopOwned(c);
				if (c.awoken)
				{
					Messages.Send(c, "OnDestroy", null);
				}
				c.destroyed = true;
				c.owner?.components.Remove(c);
				live.Remove(c);
			}
			else
			{
				aObject.destroyed = true;
				live.Remove(aObject);
			}
		}

		private static void DestroyTree(GameObject aGameObject, bool aMessages)
		{
			foreach (Component c in aGameObject.components.ToArray())
			{
				StopOwned(c);
				if (aMessages && c.awoken && !c.destroyed)
				{
					Messages.Send(c, "OnDestroy", null);
				}
				c.destroyed = true;
				live.Remove(c);
			}
			aGameObject.destroyed = true;
			live.Remove(aGameObject);
			foreach (Transform child in aGameObject.transform.children.ToArray())
			{
				DestroyTree(child.gameObject, aMessages);
			}
		}

		#endregion

		#region Messages

		internal static int NewSceneHandle(string aName)
		{
			int handle = nextSceneHandle++;
			sceneNames[handle] = aName;
			return handle;
		}

		internal static void Suspend() { suspended++; }
		internal static void Resume() { suspended--; }

		internal static void Awaken(Component aComponent)
		{
			if (Suspended)
			{
				return;
			}
			if (!aComponent.awoken)
			{
				aComponent.awoken = true;
				Messages.Send(aComponent, "Awake", null);
			}
			if (aComponent is Behaviour b && b.enabledFlag && !b.enableSent && !b.destroyed && b.owner.activeInHierarchy)
			{
				SendEnable(b);
			}
		}

		internal static void SendEnable(Behaviour aBehaviour)
		{
			aBehaviour.enableSent = true;
			Messages.Send(aBehaviour, "OnEnable", null);
		}

		internal static void SendDisable(Behaviour aBehaviour)
		{
			aBehaviour.enableSent = false;
			Messages.Send(aBehaviour, "OnDisable", null);
		}

		// Awake/OnEnable or OnDisable down the hierarchy whose activeInHierarchy changed.
		internal static void ActivationChanged(GameObject aGameObject, bool aActive)
		{
			if (Suspended)
			{
				return;
			}
			if (aActive)
			{
				SendEnableTree(aGameObject);
			}
			else
			{
				SendDisableTree(aGameObject);
			}
		}

		internal static void SendEnableTree(GameObject aGameObject)
		{
			if (aGameObject.destroyed || !aGameObject.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in aGameObject.components.ToArray())
			{
				if (!c.destroyed && aGameObject.activeInHierarchy)
				{
					Awaken(c);
				}
			}
			foreach (Transform child in aGameObject.transform.children.ToArray())
			{
				SendEnableTree(child.gameObject);
			}
		}

		private static void SendDisableTree(GameObject aGameObject)
		{
			foreach (Component c in aGameObject.components.ToArray())
			{
				if (c is Behaviour b && b.enableSent && !b.destroyed)
				{
					SendDisable(b);
				}
				StopOwned(c);
			}
			foreach (Transform child in aGameObject.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					SendDisableTree(child.gameObject);
				}
			}
		}

		// Sends a message to every MonoBehaviour of the active scene objects (OnApplicationPause, OnApplicationFocus).
		internal static void Broadcast(string aMessage, object aValue)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.destroyed && mb.isActiveAndEnabled)
				{
					Messages.Send(mb, aMessage, aValue);
				}
			}
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartRoutine(MonoBehaviour aOwner, IEnumerator aRoutine)
		{
			Coroutine routine = new Coroutine(aOwner, aRoutine);
			routines.Add(routine);
			Step(routine);
			return routine;
		}

		internal static void StopRoutines(MonoBehaviour aOwner, IEnumerator aRoutine)
		{
			foreach (Coroutine r in routines)
			{
				if (r.owner == aOwner && (aRoutine == null || r.First == aRoutine))
				{
					r.done = true;
				}
			}
		}

		private static void StopOwned(Component aComponent)
		{
			if (aComponent is MonoBehaviour mb)
			{
				StopRoutines(mb, null);
			}
		}

		private static void StepRoutines(bool aEndOfFrame)
		{
			foreach (Coroutine r in routines.ToArray())
			{
				if (r.done)
				{
					continue;
				}
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
				{
					r.done = true;
					continue;
				}
				if (r.endOfFrame != aEndOfFrame || (!aEndOfFrame && r.stepFrame == Time.frameCount) || !r.Ready())
				{
					continue;
				}
				Step(r);
			}
		}

		private static void Step(Coroutine aRoutine)
		{
			aRoutine.ClearWait();
			aRoutine.stepFrame = Time.frameCount;
			while (!aRoutine.done)
			{
				IEnumerator top = aRoutine.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					aRoutine.done = true;
					return;
				}
				if (aRoutine.done)
				{
					return;
				}
				if (!more)
				{
					aRoutine.stack.Pop();
					if (aRoutine.stack.Count == 0)
					{
						aRoutine.done = true;
						ResumeWaiting(aRoutine);
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					aRoutine.stack.Push(nested);
					continue;
				}
				if (current is Coroutine other && other.done)
				{
					continue;
				}
				aRoutine.Wait(current);
				return;
			}
		}

		// Coroutines that yielded the finished one go on at once, as in Unity.
		private static void ResumeWaiting(Coroutine aFinished)
		{
			foreach (Coroutine r in routines.ToArray())
			{
				if (!r.done && r.WaitsFor(aFinished) && !r.owner.destroyed && r.owner.gameObject.activeInHierarchy)
				{
					Step(r);
				}
			}
		}

		#endregion
	}
}
