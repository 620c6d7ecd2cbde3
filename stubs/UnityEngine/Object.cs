// Stand-in for UnityEngine.Object: identity, destroyed == null, Destroy (end of frame), Find, Instantiate.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public partial class Object
	{
		private static int nextId;
		private int instanceId;
		private string objectName = "";
		internal bool destroyed;

		public Object()
		{
			Identify();
		}

		internal void Identify()
		{
			instanceId = ++nextId;
			destroyed = false;
			Engine.Track(this);
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string aName) { objectName = aName; }

		public int GetInstanceID() { return instanceId; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object aOther) { return aOther is Object o ? this == o : aOther == null && destroyed; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal bool Alive { get { return !destroyed; } }

		public static bool operator ==(Object aLeft, Object aRight)
		{
			bool leftNull = aLeft is null || aLeft.destroyed;
			bool rightNull = aRight is null || aRight.destroyed;
			if (leftNull || rightNull)
			{
				return leftNull && rightNull;
			}
			return ReferenceEquals(aLeft, aRight);
		}

		public static bool operator !=(Object aLeft, Object aRight) { return !(aLeft == aRight); }

		public static implicit operator bool(Object aObject) { return !(aObject is null) && !aObject.destroyed; }

		// Destroy takes effect at the end of the frame (the delayed form after that many seconds of game time).
		public static void Destroy(Object aObject) { Destroy(aObject, 0f); }

		public static void Destroy(Object aObject, float aDelay)
		{
			if (aObject is null || aObject.destroyed)
			{
				return;
			}
			Engine.ScheduleDestroy(aObject, aDelay);
		}

		public static void DestroyImmediate(Object aObject)
		{
			if (!(aObject is null) && !aObject.destroyed)
			{
				Engine.DestroyNow(aObject);
			}
		}

		public static void DontDestroyOnLoad(Object aTarget)
		{
			GameObject go = aTarget as GameObject ?? (aTarget as Component)?.gameObject;
			if (go != null)
			{
				// This stub marks the root of any object it is given. Unity only honours root
				// GameObjects, or components on them, and warns and does nothing for a child.
				go.transform.root.gameObject.dontDestroyOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type aType)
		{
			foreach (Object o in Engine.FindSceneObjects(aType))
			{
				return o;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in Engine.FindSceneObjects(typeof(T)))
			{
				found.Add((T)o);
			}
			return found.ToArray();
		}

		public static Object[] FindObjectsOfType(Type aType)
		{
			return new List<Object>(Engine.FindSceneObjects(aType)).ToArray();
		}

		public static T Instantiate<T>(T aOriginal) where T : Object
		{
			return (T)Cloner.Clone(aOriginal, null, false, null, null);
		}

		public static T Instantiate<T>(T aOriginal, Transform aParent) where T : Object
		{
			return (T)Cloner.Clone(aOriginal, aParent, false, null, null);
		}

		public static T Instantiate<T>(T aOriginal, Transform aParent, bool aWorldPositionStays) where T : Object
		{
			return (T)Cloner.Clone(aOriginal, aParent, aWorldPositionStays, null, null);
		}

		public static T Instantiate<T>(T aOriginal, Vector3 aPosition, Quaternion aRotation) where T : Object
		{
			return (T)Cloner.Clone(aOriginal, null, true, aPosition, aRotation);
		}

		public static T Instantiate<T>(T aOriginal, Vector3 aPosition, Quaternion aRotation, Transform aParent) where T : Object
		{
			return (T)Cloner.Clone(aOriginal, aParent, true, aPosition, aRotation);
		}

		public static Object Instantiate(Object aOriginal)
		{
			return Cloner.Clone(aOriginal, null, false, null, null);
		}

		public static Object Instantiate(Object aOriginal, Transform aParent, bool aWorldPositionStays)
		{
			return Cloner.Clone(aOriginal, aParent, aWorldPositionStays, null, null);
		}

		public static Object Instantiate(Object aOriginal, Vector3 aPosition, Quaternion aRotation)
		{
			return Cloner.Clone(aOriginal, null, true, aPosition, aRotation);
		}
	}
}
