using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// A named speed, e.g. "Forward" for the level scroll or "Strafe" for switching lanes. The
	/// shark's level adds SpeedModifier on top of the base speed.
	/// </summary>
	[System.Serializable]
	public class MovementData
	{
		[SerializeField]
		private string id;

		/// <summary>
		/// Base speed in units per second.
		/// </summary>

		[SerializeField]
		private float speed;

		/// <summary>
		/// How fast the speed is reached, in units per second per second.
		/// </summary>

		[SerializeField]
		private float acceleration;

		[SerializeField]
		private bool increasesSpeedByLevel;

		private float speedModifier;

		public MovementData(string aID, float aSpeed, float aAcceleration)
		{
			id = aID;
			speed = aSpeed;
			acceleration = aAcceleration;
		}

		public string ID
		{
			get { return id; }
		}

		/// <summary>
		/// Base speed plus the level modifier, e.g. 5 with a modifier of 1.5 gives 6.5.
		/// </summary>

		public float Speed
		{
			get { return speed + speedModifier; }
		}

		public float Acceleration
		{
			get { return acceleration; }
		}

		public bool IncreasesSpeedByLevel
		{
			get { return increasesSpeedByLevel; }
		}

		public float SpeedModifier
		{
			get { return speedModifier; }
			set { speedModifier = value; }
		}
	}
}
