using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// One horizontal lane of a module; the player and bosses move to its height.
	/// </summary>
	public class Lane : MonoBehaviour
	{
		/// <summary>
		/// One-based position in the module's lanes, counted from the top: Index 1 is Lanes[0].
		/// </summary>

		[SerializeField]
		private int index;

		public int Index
		{
			get { return index; }
		}
	}
}
