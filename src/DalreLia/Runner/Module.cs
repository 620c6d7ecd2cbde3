using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// A stretch of level with its lanes, obstacles and collectibles; the level manager lines
	/// modules up one after another as the pattern names them.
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
	}
}
