// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (messages, coroutines).
using System;
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool started;
		internal bool enableSent;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner?.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		internal override string GetName() { return owner != null ? owner.name : base.GetName(); }
		internal override void SetName(string aName) { if (owner != null) { owner.name = aName; } else { base.SetName(aName); } }

		public bool CompareTag(string aTag) { return owner.tag == aTag; }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type aType) { return owner.GetComponent(aType); }
		public Component GetComponent(string aType) { return owner.GetComponent(aType); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public Component[] GetComponents(Type aType) { return owner.GetComponents(aType); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool aIncludeInactive) { return owner.GetComponentInChildren<T>(aIncludeInactive); }
		public Component GetComponentInChildren(Type aType) { return owner.GetComponentInChildren(aType); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool aIncludeInactive) { return owner.GetComponentsInChildren<T>(aIncludeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public void SendMessage(string aMethodName) { owner.SendMessage(aMethodName, null); }
		public void SendMessage(string aMethodName, object aValue) { owner.SendMessage(aMethodName, aValue); }
	}

	public partial class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
				{
					return;
				}
				enabledFlag = value;
				if (owner != null && awoken && !destroyed && owner.activeInHierarchy && !owner.IsAsset)
				{
					if (value)
					{
						Engine.SendEnable(this);
					}
					else
					{
						Engine.SendDisable(this);
					}
				}
			}
		}

		public bool isActiveAndEnabled { get { return enabledFlag && owner != null && owner.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator aRoutine)
		{
			// A null routine gives null in this stub, whereas Unity throws a
			// NullReferenceException.
			if (aRoutine == null)
			{
				return null;
			}
			if (destroyed || owner == null || !owner.activeInHierarchy)
			{
				// Written as a plain log line in this stub, while Unity reports this message as an
				// error.
				Engine.WriteLog("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartRoutine(this, aRoutine);
		}

		public Coroutine StartCoroutine(string aMethodName)
		{
			return StartCoroutine((IEnumerator)Messages.Send(this, aMethodName, null));
		}

		public void StopCoroutine(Coroutine aRoutine)
		{
			if (aRoutine != null)
			{
				aRoutine.Stop();
			}
		}

		public void StopCoroutine(IEnumerator aRoutine)
		{
			Engine.StopRoutines(this, aRoutine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopRoutines(this, null);
		}

		public static void print(object aMessage) { Debug.Log(aMessage); }
	}
}
