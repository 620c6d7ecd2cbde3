using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// A collidable that hurts, slows or costs points, as its Type flags say. OnCollision fires
	/// whenever the player or a boss runs into it.
	/// </summary>
	public class Obstacle : CollidableObject
	{
		[SerializeField]
		private string id;

		[SerializeField]
		private ObstacleType type = ObstacleType.Hazard;

		/// <summary>
		/// Health taken from the player by a Hazard or Ground hit.
		/// </summary>

		[SerializeField]
		private float damage;

		/// <summary>
		/// Points deducted by a Deduction hit.
		/// </summary>

		[SerializeField]
		private int deduction;

		public event System.Action OnCollision;

		public string ID
		{
			get { return id; }
		}

		public ObstacleType Type
		{
			get { return type; }
		}

		public float Damage
		{
			get { return damage; }
		}

		public int Deduction
		{
			get { return deduction; }
		}

		public override void HandleCollision(PlayerController aPlayerController)
		{
			base.HandleCollision(aPlayerController);

			RaiseCollision();
		}

		/// <summary>
		/// Called when a boss runs into this obstacle.
		/// </summary>

		public virtual void HandleCollision(Boss aBoss)
		{
			RaiseCollision();
		}

		private void RaiseCollision()
		{
			if (OnCollision != null)
			{
				OnCollision();
			}
		}
	}
}
