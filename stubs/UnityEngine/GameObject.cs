// Stand-in for UnityEngine.GameObject: components, active state with OnEnable/OnDisable down the hierarchy, tags, Find.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool assetRoot;
		internal bool dontDestroyOnLoad;
		internal int sceneHandle;
		private Transform transformComponent;

		public GameObject() : this("New Game Object") { }

		public GameObject(string aName) : this(aName, Type.EmptyTypes) { }

		public GameObject(string aName, params Type[] aComponents)
		{
			base.SetName(aName);
			bool rect = Array.IndexOf(aComponents, typeof(RectTransform)) >= 0;
			Attach(rect ? new RectTransform() : new Transform());
			sceneHandle = Engine.ActiveSceneHandle;
			Engine.Register(this);
			foreach (Type type in aComponents)
			{
				if (type != typeof(RectTransform) && type != typeof(Transform))
				{
					AddComponent(type);
				}
			}
		}

		// A GameObject made by the engine (assets, clones): no messages, no scene registration yet.
		internal GameObject(string aName, bool aRect, bool aInternal)
		{
			base.SetName(aName);
			Attach(aRect ? new RectTransform() : new Transform());
			sceneHandle = Engine.ActiveSceneHandle;
			Engine.Register(this);
		}

		internal void Attach(Component aComponent)
		{
			aComponent.owner = this;
			if (aComponent is Transform t)
			{
				if (transformComponent != null)
				{
					t.CopyFrom(transformComponent);
					components[0] = t;
				}
				else
				{
					components.Insert(0, t);
				}
				transformComponent = t;
			}
			else
			{
				components.Add(aComponent);
			}
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return transformComponent; } }
		/// <summary>
		/// Any int is kept in this stub, while Unity only accepts layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted in this stub, while Unity rejects a tag that is not defined in
		/// its tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				return activeSelfFlag && (transformComponent.parentTransform == null || transformComponent.parentTransform.gameObject.activeInHierarchy);
			}
		}
		public bool isStatic { get; set; }
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(IsAsset ? 0 : transform.root.gameObject.sceneHandle); } }

		internal bool IsAsset { get { return transform.root.gameObject.assetRoot; } }

		public bool CompareTag(string aTag) { return tag == aTag; }

		public void SetActive(bool aValue)
		{
			if (activeSelfFlag == aValue)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			activeSelfFlag = aValue;
			bool nowActive = activeInHierarchy;
			if (wasActive != nowActive && !IsAsset)
			{
				Engine.ActivationChanged(this, nowActive);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type aType)
		{
			if (aType == typeof(RectTransform))
			{
				RectTransform rect = transformComponent as RectTransform;
				if (rect == null)
				{
					rect = new RectTransform();
					Attach(rect);
				}
				return rect;
			}
			foreach (RequireComponent require in aType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (needed != null && GetComponent(needed) == null)
					{
						AddComponent(needed);
					}
				}
			}
			// A second component of a type marked DisallowMultipleComponent is still added in this
			// stub, whereas Unity refuses it.
			Component component = (Component)Activator.CreateInstance(aType, true);
			Attach(component);
			if (!IsAsset && activeInHierarchy)
			{
				Engine.Awaken(component);
			}
			return component;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type aType)
		{
			foreach (Component c in components)
			{
				if (aType.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string aType)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == aType && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() { return transform.Collect<T>(false, true); }
		public Component[] GetComponents(Type aType) { return transform.Collect<Component>(false, true, aType); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool aIncludeInactive) { return transform.ChildComponent<T>(aIncludeInactive); }
		public Component GetComponentInChildren(Type aType) { return transform.ChildComponent(aType); }
		public T[] GetComponentsInChildren<T>() { return transform.Collect<T>(true, false); }
		public T[] GetComponentsInChildren<T>(bool aIncludeInactive) { return transform.Collect<T>(true, aIncludeInactive); }
		public T GetComponentInParent<T>() { return transform.ParentComponent<T>(); }

		public void SendMessage(string aMethodName) { SendMessage(aMethodName, null); }

		public void SendMessage(string aMethodName, object aValue)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					Messages.Send(c, aMethodName, aValue);
				}
			}
		}

		public static GameObject Find(string aName)
		{
			if (aName.Contains("/"))
			{
				string[] parts = aName.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (go.name == parts[0] && go.transform.parent == null && go.activeInHierarchy)
					{
						Transform found = go.transform.Find(parts[1]);
						if (found != null && found.gameObject.activeInHierarchy)
						{
							return found.gameObject;
						}
					}
				}
				return null;
			}
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name == aName && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string aTag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.tag == aTag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string aTag) { return FindWithTag(aTag); }

		public static GameObject[] FindGameObjectsWithTag(string aTag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.tag == aTag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
