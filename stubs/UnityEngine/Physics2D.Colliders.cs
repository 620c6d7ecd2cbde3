// Stand-in for UnityEngine.Collider2D, BoxCollider2D and Rigidbody2D: axis-aligned boxes (rotation is ignored).
// A Rigidbody2D makes the colliders on its object and its children one body: they never touch each other,
// and their contact messages also go to the body's object, as in Unity.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public partial class Collider2D : Behaviour
	{
		[SerializeField] private bool m_IsTrigger;
		[SerializeField] private Vector2 m_Offset;

		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		/// <summary> The world box: transform position plus offset, both scaled by lossyScale. </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector2 size = LocalSize;
				Vector3 position = transform.position;
				Vector3 center = new Vector3(position.x + m_Offset.x * scale.x, position.y + m_Offset.y * scale.y, position.z);
				return new Bounds(center, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f));
			}
		}

		/// <summary> Size of the box in local units. </summary>
		internal virtual Vector2 LocalSize { get { return Vector2.zero; } }

		/// <summary> Enabled, on an active scene object, not destroyed. </summary>
		internal bool Live { get { return !destroyed && isActiveAndEnabled && !gameObject.IsAsset; } }

		/// <summary> The object that stands for this collider's body: its Rigidbody2D's, else its own. </summary>
		internal GameObject Body
		{
			get
			{
				Rigidbody2D body = attachedRigidbody;
				return body != null ? body.gameObject : gameObject;
			}
		}
	}

	public partial class BoxCollider2D : Collider2D
	{
		[SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);

		public Vector2 size { get { return m_Size; } set { m_Size = value; } }

		internal override Vector2 LocalSize { get { return m_Size; } }
	}

	public sealed partial class Rigidbody2D : Component
	{
	}
}
