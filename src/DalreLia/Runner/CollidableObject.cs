using UnityEngine;

using Resource.Pooling;

namespace DalreLia.Runner
{
	/// <summary>
	/// Anything in a module the player can run into. Awake initializes it and records its local
	/// position as its origin.
	/// </summary>
	public class CollidableObject : PoolableObject
	{
		/// <summary>
		/// Seconds the object lives once activated; 0 or less lives as long as its module.
		/// </summary>

		[SerializeField]
		protected float lifespan;

		protected bool active;

		protected Vector3 origin;

		/// <summary>
		/// Whether the object is live and moving.
		/// </summary>

		public virtual bool Active
		{
			get { return active; }
			set { active = value; }
		}

		/// <summary>
		/// The local position the object had when it was made.
		/// </summary>

		public Vector3 Origin
		{
			get { return origin; }
		}

		protected virtual void Awake()
		{
			origin = transform.localPosition;

			Initialize();
		}

		/// <summary>
		/// One-time setup of the object's own references.
		/// </summary>

		public virtual void Initialize()
		{
		}

		public virtual void Activate()
		{
			active = true;
		}

		/// <summary>
		/// Called when the player runs into this object.
		/// </summary>

		public virtual void HandleCollision(PlayerController aPlayerController)
		{
		}

		/// <summary>
		/// Puts the object back at a local position.
		/// </summary>

		public virtual void Reposition(Vector3 aPosition)
		{
			transform.localPosition = aPosition;
		}
	}
}
