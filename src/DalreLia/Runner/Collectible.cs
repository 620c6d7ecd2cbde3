using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// A collidable the player eats for points, health or both, as its Type flags say.
	/// </summary>
	public class Collectible : CollidableObject
	{
		[SerializeField]
		private CollectibleType type = CollectibleType.Point;

		[SerializeField]
		private int score;

		[SerializeField]
		private float health;

		public CollectibleType Type
		{
			get { return type; }
		}

		public int Score
		{
			get { return score; }
		}

		public float Health
		{
			get { return health; }
		}
	}
}
