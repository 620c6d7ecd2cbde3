using System.Collections;

using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// A power on the player's object. Subclasses extend Activate and Deactivate and run their
	/// effect in ProcessAbility, which they start themselves.
	/// </summary>
	public class Ability : MonoBehaviour
	{
		[SerializeField]
		private string id;

		[SerializeField]
		protected ParticleSystem particleSystem;

		protected bool active;

		/// <summary>
		/// The player this ability belongs to: the controller on this object or a parent.
		/// </summary>

		protected PlayerController player;

		protected Coroutine processCoroutine;

		public string ID
		{
			get { return id; }
		}

		protected virtual void Awake()
		{
			player = GetComponentInParent<PlayerController>();
		}

		/// <summary>
		/// With aAnimate the player's "Ability Activated" animation is triggered.
		/// </summary>

		public virtual void Activate(bool aAnimate = false)
		{
			active = true;

			if (aAnimate && player != null)
			{
				Animator animator = player.GetComponentInChildren<Animator>();

				if (animator != null)
				{
					animator.SetTrigger("Ability Activated");
				}
			}
		}

		public virtual void Deactivate()
		{
			active = false;
		}

		/// <summary>
		/// The ability's effect over time; it has none by default.
		/// </summary>

		protected virtual IEnumerator ProcessAbility()
		{
			yield break;
		}
	}
}
