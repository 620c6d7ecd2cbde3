// Stand-in for UnityEngine.Physics2D and its data (LayerMask, RaycastHit2D, Collision2D, ContactPoint2D):
// axis-aligned boxes. Each frame (Step, from the engine's frame loop) overlapping pairs of live colliders get
// OnCollisionEnter2D once and OnCollisionExit2D when they part (OnTrigger*2D when either is a trigger), on both
// sides; a collider disabled, deactivated or destroyed while touching gets its exit. Queries hit triggers too.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public partial struct LayerMask
	{
		// Unity's built-in layers plus the project's own (free numbers from 8).
		private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Weakpoint" };

		[SerializeField] private int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask aMask) { return aMask.m_Mask; }
		public static implicit operator LayerMask(int aMask) { return new LayerMask { m_Mask = aMask }; }

		/// <summary> The layer's number, or -1 when no layer has that name. </summary>
		public static int NameToLayer(string aLayerName)
		{
			return string.IsNullOrEmpty(aLayerName) ? -1 : Array.IndexOf(names, aLayerName);
		}

		public static string LayerToName(int aLayer)
		{
			return aLayer >= 0 && aLayer < names.Length ? names[aLayer] : "";
		}

		public static int GetMask(params string[] aLayerNames)
		{
			int mask = 0;
			foreach (string name in aLayerNames)
			{
				int layer = NameToLayer(name);
				if (layer >= 0)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}

	public partial struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D aHit) { return aHit.collider != null; }
	}

	public partial struct ContactPoint2D
	{
		/// <summary> The incoming collider (the other side's). </summary>
		public Collider2D collider { get; internal set; }
		/// <summary> The receiving side's own collider. </summary>
		public Collider2D otherCollider { get; internal set; }
		public Vector2 point { get; internal set; }
	}

	public partial class Collision2D
	{
		/// <summary> The incoming collider (the other side's). </summary>
		public Collider2D collider { get; internal set; }
		/// <summary> The receiving side's own collider. </summary>
		public Collider2D otherCollider { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
		/// <summary> The incoming body's object: its Rigidbody2D's, else the incoming collider's. </summary>
		public GameObject gameObject { get; internal set; }
	}

	public static partial class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		private sealed class Contact
		{
			public Collider2D a;
			public Collider2D b;
			public bool trigger;
			public Vector2 point;
			public bool seen;
		}

		// Touching pairs, keyed by the instance ids of the two colliders (lower first).
		private static readonly Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();

		internal static void ResetState()
		{
			contacts.Clear();
		}

		internal static void Step()
		{
			List<Collider2D> live = Live(~0);
			List<Contact> entered = new List<Contact>();
			foreach (Contact c in contacts.Values)
			{
				c.seen = false;
			}
			for (int i = 0; i < live.Count; i++)
			{
				Bounds first = live[i].bounds;
				GameObject firstBody = live[i].Body;
				for (int j = i + 1; j < live.Count; j++)
				{
					Bounds second = live[j].bounds;
					if (!Overlap(first, second) || live[j].Body == firstBody)
					{
						continue;
					}
					Collider2D a = live[i];
					Collider2D b = live[j];
					(int, int) key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
					if (contacts.TryGetValue(key, out Contact known))
					{
						known.seen = true;
						continue;
					}
					Vector2 point = new Vector2(
						(Mathf.Max(first.min.x, second.min.x) + Mathf.Min(first.max.x, second.max.x)) / 2f,
						(Mathf.Max(first.min.y, second.min.y) + Mathf.Min(first.max.y, second.max.y)) / 2f);
					Contact contact = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger, point = point, seen = true };
					contacts[key] = contact;
					entered.Add(contact);
				}
			}
			List<Contact> exited = new List<Contact>();
			foreach (KeyValuePair<(int, int), Contact> pair in new List<KeyValuePair<(int, int), Contact>>(contacts))
			{
				if (!pair.Value.seen)
				{
					contacts.Remove(pair.Key);
					exited.Add(pair.Value);
				}
			}
			foreach (Contact c in exited)
			{
				Notify(c, c.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
			}
			foreach (Contact c in entered)
			{
				Notify(c, c.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
			}
		}

		/// <summary> Sends the message to both sides: each collider's object and its body's object. </summary>
		private static void Notify(Contact aContact, string aMessage)
		{
			Deliver(aContact.a, aContact.b, aContact, aMessage);
			Deliver(aContact.b, aContact.a, aContact, aMessage);
		}

		private static void Deliver(Collider2D aOwn, Collider2D aIncoming, Contact aContact, string aMessage)
		{
			if (aOwn == null || !aOwn.gameObject.activeInHierarchy)
			{
				return;
			}
			object value = aIncoming;
			if (!aContact.trigger)
			{
				ContactPoint2D point = new ContactPoint2D { collider = aIncoming, otherCollider = aOwn, point = aContact.point };
				value = new Collision2D
				{
					collider = aIncoming,
					otherCollider = aOwn,
					contacts = new[] { point },
					gameObject = aIncoming.Body
				};
			}
			GameObject own = aOwn.gameObject;
			GameObject body = aOwn.Body;
			own.SendMessage(aMessage, value);
			if (body != own && body != null && body.activeInHierarchy)
			{
				body.SendMessage(aMessage, value);
			}
		}

		public static Collider2D[] OverlapBoxAll(Vector2 aPoint, Vector2 aSize, float aAngle, int aLayerMask = DefaultRaycastLayers)
		{
			Bounds box = new Bounds(new Vector3(aPoint.x, aPoint.y, 0f), new Vector3(Mathf.Abs(aSize.x), Mathf.Abs(aSize.y), 0f));
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in Live(aLayerMask))
			{
				if (Overlap(box, c.bounds))
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		/// <summary> The box swept from origin along direction for distance: every collider it meets, nearest first. </summary>
		public static RaycastHit2D[] BoxCastAll(Vector2 aOrigin, Vector2 aSize, float aAngle, Vector2 aDirection, float aDistance = float.PositiveInfinity, int aLayerMask = DefaultRaycastLayers)
		{
			List<RaycastHit2D> hits = Cast(aOrigin, new Vector2(Mathf.Abs(aSize.x) / 2f, Mathf.Abs(aSize.y) / 2f), aDirection, aDistance, aLayerMask);
			return hits.ToArray();
		}

		/// <summary> The first collider on the segment from origin along direction (a point test for a zero direction or distance). </summary>
		public static RaycastHit2D Raycast(Vector2 aOrigin, Vector2 aDirection, float aDistance = float.PositiveInfinity, int aLayerMask = DefaultRaycastLayers)
		{
			List<RaycastHit2D> hits = Cast(aOrigin, Vector2.zero, aDirection, aDistance, aLayerMask);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}

		private static List<RaycastHit2D> Cast(Vector2 aOrigin, Vector2 aHalfSize, Vector2 aDirection, float aDistance, int aLayerMask)
		{
			float length = Mathf.Sqrt(aDirection.x * aDirection.x + aDirection.y * aDirection.y);
			float[] origin = { aOrigin.x, aOrigin.y };
			float[] direction = { length > 0f ? aDirection.x / length : 0f, length > 0f ? aDirection.y / length : 0f };
			float[] half = { aHalfSize.x, aHalfSize.y };
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Live(aLayerMask))
			{
				Bounds b = c.bounds;
				float[] min = { b.min.x - half[0], b.min.y - half[1] };
				float[] max = { b.max.x + half[0], b.max.y + half[1] };
				// Slab test of the centre's path against the collider grown by the box's half size.
				float enter = 0f;
				float exit = Math.Max(aDistance, 0f);
				bool hit = true;
				for (int axis = 0; axis < 2 && hit; axis++)
				{
					if (direction[axis] == 0f)
					{
						hit = origin[axis] >= min[axis] && origin[axis] <= max[axis];
						continue;
					}
					float t1 = (min[axis] - origin[axis]) / direction[axis];
					float t2 = (max[axis] - origin[axis]) / direction[axis];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
					hit = enter <= exit;
				}
				if (!hit)
				{
					continue;
				}
				Vector2 centre = new Vector2(origin[0] + direction[0] * enter, origin[1] + direction[1] * enter);
				Vector2 point = new Vector2(Mathf.Clamp(centre.x, b.min.x, b.max.x), Mathf.Clamp(centre.y, b.min.y, b.max.y));
				hits.Add(new RaycastHit2D { collider = c, point = point, distance = enter });
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		private static List<Collider2D> Live(int aLayerMask)
		{
			List<Collider2D> live = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (c.Live && (aLayerMask & (1 << c.gameObject.layer)) != 0)
				{
					live.Add(c);
				}
			}
			return live;
		}

		private static bool Overlap(Bounds aFirst, Bounds aSecond)
		{
			return aFirst.min.x <= aSecond.max.x && aSecond.min.x <= aFirst.max.x
				&& aFirst.min.y <= aSecond.max.y && aSecond.min.y <= aFirst.max.y;
		}
	}
}
