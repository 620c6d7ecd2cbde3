// Stand-in for UnityEngine.SceneManagement: scenes are builders registered with Engine.RegisterScene.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public partial struct Scene : IEquatable<Scene>
	{
		private readonly int id;

		internal Scene(int aHandle) { id = aHandle; }

		public string name { get { return Engine.sceneNames.TryGetValue(handle, out string n) ? n : null; } }
		public bool isLoaded { get { return IsValid() && handle == Engine.ActiveSceneHandle; } }
		/// <summary>
		/// Unity gives the scene's index in the build settings, but this stub always returns -1.
		/// </summary>
		public int buildIndex { get { return -1; } }
		public int handle { get { return id; } }
		public bool IsValid() { return handle != 0 && Engine.sceneNames.ContainsKey(handle); }

		public static bool operator ==(Scene aLeft, Scene aRight) { return aLeft.id == aRight.id; }
		public static bool operator !=(Scene aLeft, Scene aRight) { return aLeft.id != aRight.id; }
		public bool Equals(Scene aOther) { return id == aOther.id; }
		public override bool Equals(object aOther) { return aOther is Scene s && Equals(s); }
		public override int GetHashCode() { return id; }
	}

	public static partial class SceneManager
	{
		private static string pending;
		private static readonly List<(string, AsyncOperation)> pendingAsync = new List<(string, AsyncOperation)>();

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		/// <summary>
		/// Unity counts every loaded scene, but this stub reports at most one because only the
		/// active scene exists.
		/// </summary>
		public static int sceneCount { get { return Engine.ActiveSceneHandle == 0 ? 0 : 1; } }

		public static Scene GetActiveScene() { return new Scene(Engine.ActiveSceneHandle); }

		public static Scene GetSceneByName(string aName)
		{
			return Engine.sceneNames.TryGetValue(Engine.ActiveSceneHandle, out string n) && n == aName ? new Scene(Engine.ActiveSceneHandle) : default(Scene);
		}

		// Called during a frame, the load happens when that frame ends (Unity loads on the next frame); otherwise at once.
		public static void LoadScene(string aName)
		{
			if (!Engine.sceneBuilders.ContainsKey(aName))
			{
				Debug.LogError("Scene '" + aName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			if (Engine.InFrame || Engine.Suspended)
			{
				pending = aName;
			}
			else
			{
				Load(aName);
			}
		}

		/// <summary>
		/// The mode is ignored, so an Additive load also destroys the current scene objects, as a
		/// Single load does; Unity would keep them.
		/// </summary>
		public static void LoadScene(string aName, LoadSceneMode aMode) { LoadScene(aName); }

		// Done at the end of the next frame (while allowSceneActivation is false it waits at progress 0.9).
		public static AsyncOperation LoadSceneAsync(string aName)
		{
			AsyncOperation operation = new AsyncOperation();
			if (!Engine.sceneBuilders.ContainsKey(aName))
			{
				Debug.LogError("Scene '" + aName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			operation.progressValue = 0.9f;
			pendingAsync.Add((aName, operation));
			return operation;
		}

		public static AsyncOperation LoadSceneAsync(string aName, LoadSceneMode aMode) { return LoadSceneAsync(aName); }

		internal static void LoadPending()
		{
			string name = pending;
			pending = null;
			if (name != null)
			{
				Load(name);
			}
			foreach ((string, AsyncOperation) entry in pendingAsync.ToArray())
			{
				if (entry.Item2.allowSceneActivation)
				{
					pendingAsync.Remove(entry);
					Load(entry.Item1);
					entry.Item2.Complete();
				}
			}
		}

		// Destroys every scene object not kept by DontDestroyOnLoad, then builds the scene; Awake/OnEnable run after the builder.
		private static void Load(string aName)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.destroyed)
				{
					Engine.DestroyNow(go);
				}
			}
			int handle = Engine.NewSceneHandle(aName);
			Engine.ActiveSceneHandle = handle;
			Time.LevelLoaded();
			Engine.Suspend();
			try
			{
				Engine.sceneBuilders[aName]();
			}
			finally
			{
				Engine.Resume();
			}
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.transform.parent == null)
				{
					Engine.SendEnableTree(go);
				}
			}
			sceneLoaded?.Invoke(new Scene(handle), LoadSceneMode.Single);
		}

		internal static void ResetState()
		{
			pending = null;
			pendingAsync.Clear();
			sceneLoaded = null;
		}
	}
}
