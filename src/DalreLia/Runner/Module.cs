using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// A stretch of level with its lanes, obstacles and collectibles; the level manager lines
	/// modules up one after another as the pattern names them and activates each one it spawns.
	/// </summary>
	public class Module : MonoBehaviour
	{
		/// <summary>
		/// ID that level patterns use to name this module.
		/// </summary>

		[SerializeField]
		private string id;

		/// <summary>
		/// Width of the module in world units; the next module starts this far to the right.
		/// </summary>

		[SerializeField]
		private float length;

		/// <summary>
		/// Lanes ordered from the top lane down.
		/// </summary>

		[SerializeField]
		private Lane[] lanes;

		private bool wasExited;

		/// <summary>
		/// The module's own collidables; ones inside another collidable are started by it.
		/// </summary>

		private CollidableObject[] collidables;

		public string ID
		{
			get { return id; }
		}

		public float Length
		{
			get { return length; }
		}

		public Lane[] Lanes
		{
			get { return lanes; }
		}

		/// <summary>
		/// Whether the player has left this module behind.
		/// </summary>

		public bool WasExited
		{
			get { return wasExited; }
			set { wasExited = value; }
		}

		private void Awake()
		{
			collidables = System.Array.FindAll(GetComponentsInChildren<CollidableObject>(true), c => c.transform.parent.GetComponentInParent<CollidableObject>() == null);
		}

		/// <summary>
		/// Starts the module as new: every collidable back where the prefab placed it, shown and
		/// activated, so a recycled module plays again.
		/// </summary>
		public void Activate()
		{
			wasExited = false;

			foreach (CollidableObject collidable in collidables)
			{
				collidable.gameObject.SetActive(true);
				collidable.Reposition(collidable.Origin);
				collidable.Activate();
			}
		}
	}
}
