using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// Base of the player: health, shield and invulnerability, and the lane-switch event that
	/// bosses follow.
	/// </summary>
	public class PlayerController : MonoBehaviour
	{
		/// <summary>
		/// Raised with the target lane whenever a player starts (or redirects) a lane switch.
		/// </summary>

		public static event System.Action<Lane> OnLaneSwitchBegin;

		protected float health;

		protected float maxHealth;

		/// <summary>
		/// While set, health neither rises nor falls.
		/// </summary>

		protected bool healthLocked;

		protected bool invulnerable;

		/// <summary>
		/// Hits left on the shield.
		/// </summary>

		protected int shieldStrength;

		public bool Invulnerable
		{
			get { return invulnerable; }
			set { invulnerable = value; }
		}

		public int ShieldStrength
		{
			get { return shieldStrength; }
			set { shieldStrength = value; }
		}

		/// <summary>
		/// Adds health up to maxHealth, e.g. 90 of 100 plus 25 gives 100.
		/// </summary>

		public virtual void IncreaseHealth(float aAmount, bool aAnimateGain = false)
		{
			if (!healthLocked)
			{
				health = Mathf.Clamp(health + aAmount, 0, maxHealth);
			}
		}

		/// <summary>
		/// Holds the player until aImmobilizer is broken; players that can be held override this.
		/// </summary>

		public virtual void BecomeImmobilized(IImmobilizer aImmobilizer)
		{
		}

		protected static void RaiseLaneSwitchBegin(Lane aLane)
		{
			if (OnLaneSwitchBegin != null)
			{
				OnLaneSwitchBegin(aLane);
			}
		}
	}
}
