// Stand-in for UnityEngine.Transform and RectTransform: hierarchy; world position = parent's + local; rotation and scale stored.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum Space { World, Self }

	public partial class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionValue;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;

		internal void CopyFrom(Transform aOther)
		{
			localPositionValue = aOther.localPositionValue;
			localRotationValue = aOther.localRotationValue;
			localScaleValue = aOther.localScaleValue;
			parentTransform = aOther.parentTransform;
			if (parentTransform != null)
			{
				parentTransform.children[parentTransform.children.IndexOf(aOther)] = this;
			}
			children.AddRange(aOther.children);
			foreach (Transform child in children)
			{
				child.parentTransform = this;
			}
			aOther.children.Clear();
			aOther.parentTransform = null;
			aOther.destroyed = true;
		}

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		/// <summary>
		/// World position here is the parent's position plus the local position, ignoring the
		/// parent's rotation and scale, in both the getter and the setter, unlike Unity, which
		/// applies the parent's full transform.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPositionValue : parentTransform.position + localPositionValue; }
			set { localPositionValue = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
			set { localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotationValue = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform aParent) { SetParent(aParent, true); }

		public void SetParent(Transform aParent, bool aWorldPositionStays)
		{
			if (aParent == parentTransform)
			{
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = owner.activeInHierarchy;
			bool wasAsset = owner.IsAsset;
			parentTransform?.children.Remove(this);
			parentTransform = aParent;
			aParent?.children.Add(this);
			if (aWorldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = aParent == null ? Vector3.one : aParent.lossyScale;
				localScaleValue = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
			}
			if (aParent == null)
			{
				owner.sceneHandle = Engine.ActiveSceneHandle;
			}
			bool nowActive = owner.activeInHierarchy;
			if (!wasAsset && !owner.IsAsset && wasActive != nowActive)
			{
				Engine.ActivationChanged(owner, nowActive);
			}
		}

		private static float Div(float aValue, float aBy) { return aBy == 0f ? aValue : aValue / aBy; }

		public void Translate(Vector3 aTranslation) { Translate(aTranslation, Space.Self); }

		public void Translate(Vector3 aTranslation, Space aRelativeTo)
		{
			position += aRelativeTo == Space.Self ? rotation * aTranslation : aTranslation;
		}

		public void Translate(float aX, float aY, float aZ) { Translate(new Vector3(aX, aY, aZ)); }

		public void Rotate(Vector3 aEulers) { Rotate(aEulers, Space.Self); }

		public void Rotate(Vector3 aEulers, Space aRelativeTo)
		{
			Quaternion delta = Quaternion.Euler(aEulers);
			if (aRelativeTo == Space.Self)
			{
				localRotationValue = localRotationValue * delta;
			}
			else
			{
				rotation = delta * rotation;
			}
		}

		public void Rotate(float aX, float aY, float aZ) { Rotate(new Vector3(aX, aY, aZ)); }

		public Vector3 TransformPoint(Vector3 aPoint) { return position + rotation * Vector3.Scale(lossyScale, aPoint); }
		public Vector3 TransformDirection(Vector3 aDirection) { return rotation * aDirection; }

		public Transform Find(string aPath)
		{
			Transform current = this;
			foreach (string part in aPath.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part && !child.destroyed)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException, unlike Unity, which
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int aIndex) { return children[aIndex]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
		/// <summary>
		/// A root object always reports 0, unlike Unity, which gives its position among the scene's
		/// root objects.
		/// </summary>
		public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public void SetSiblingIndex(int aIndex)
		{
			// Root objects are never reordered, unlike Unity, where this moves a root object
			// within its scene's root list.
			if (parentTransform == null)
			{
				return;
			}
			List<Transform> siblings = parentTransform.children;
			siblings.Remove(this);
			siblings.Insert(Math.Max(0, Math.Min(aIndex, siblings.Count)), this);
		}

		public bool IsChildOf(Transform aParent)
		{
			for (Transform t = this; t != null; t = t.parentTransform)
			{
				if (t == aParent)
				{
					return true;
				}
			}
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
			{
				child.SetParent(null, true);
			}
		}

		// Components of this object and (aDeep) its descendants, depth first as Unity orders them.
		internal T[] Collect<T>(bool aDeep, bool aIncludeInactive, Type aType = null)
		{
			List<T> found = new List<T>();
			Collect(found, aDeep, aIncludeInactive, aType ?? typeof(T));
			return found.ToArray();
		}

		private void Collect<T>(List<T> aFound, bool aDeep, bool aIncludeInactive, Type aType)
		{
			if (aDeep && !aIncludeInactive && !owner.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in owner.components)
			{
				if (aType.IsInstanceOfType(c) && !c.destroyed)
				{
					aFound.Add((T)(object)c);
				}
			}
			if (aDeep)
			{
				foreach (Transform child in children)
				{
					child.Collect(aFound, true, aIncludeInactive, aType);
				}
			}
		}

		internal T ChildComponent<T>(bool aIncludeInactive)
		{
			T[] all = Collect<T>(true, aIncludeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		internal Component ChildComponent(Type aType)
		{
			Component[] all = Collect<Component>(true, false, aType);
			return all.Length > 0 ? all[0] : null;
		}

		internal T ParentComponent<T>()
		{
			for (Transform t = this; t != null; t = t.parentTransform)
			{
				if (t.owner.activeInHierarchy)
				{
					object found = t.owner.GetComponent(typeof(T));
					if (found != null)
					{
						return (T)found;
					}
				}
			}
			return default(T);
		}
	}

	public partial class RectTransform : Transform
	{
		/// <summary>
		/// The anchored position is the local position itself, ignoring anchors and pivot, unlike
		/// Unity, which measures it from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The size is sizeDelta alone, unlike Unity, which adds the anchors' share of the parent
		/// rectangle's size.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

		// Bottom left, top left, top right, bottom right, in world space.
		public void GetWorldCorners(Vector3[] aCorners)
		{
			// Corners are offset from the position by scale only and ignore rotation, unlike
			// Unity, which applies the full local-to-world transform.
			Rect r = rect;
			Vector3 scale = lossyScale;
			Vector3 p = position;
			aCorners[0] = p + new Vector3(r.xMin * scale.x, r.yMin * scale.y, 0f);
			aCorners[1] = p + new Vector3(r.xMin * scale.x, r.yMax * scale.y, 0f);
			aCorners[2] = p + new Vector3(r.xMax * scale.x, r.yMax * scale.y, 0f);
			aCorners[3] = p + new Vector3(r.xMax * scale.x, r.yMin * scale.y, 0f);
		}
	}
}
