using System;

using UnityEngine;

using Resource;

namespace DalreLia.Runner
{
	/// <summary>
	/// Base of the bosses that end an environment. The boss initializes itself on Awake with full
	/// health and in the Active state; subclasses run their attacks from Update and ChangeState.
	/// </summary>
	public class Boss : MonoBehaviour
	{
		#region Members

		[SerializeField]
		private string id;

		[SerializeField]
		private float maxHealth = 100f;

		/// <summary>
		/// The boss's actions by ID (e.g. "Attack", "Lunge") with the warning delay before each.
		/// </summary>

		[SerializeField]
		private ActionEvent[] actions;

		/// <summary>
		/// Shown while the boss can be chomped.
		/// </summary>

		[SerializeField]
		private GameObject chompIndicator;

		[SerializeField]
		private LerpFlash flash;

		protected Animator animator;

		protected Lane currentLane;

		protected float health;

		protected bool initialized;

		protected State state;

		#endregion

		#region Properties

		public string ID
		{
			get { return id; }
		}

		public float Health
		{
			get { return health; }
		}

		public Lane CurrentLane
		{
			get { return currentLane; }
		}

		public State CurrentState
		{
			get { return state; }
		}

		public LerpFlash Flash
		{
			get { return flash; }
		}

		/// <summary>
		/// True while the animator plays a state tagged "Stunned", when the player may chomp.
		/// </summary>

		public bool IsStunned
		{
			get { return animator != null && animator.GetCurrentAnimatorStateInfo(0).IsTag("Stunned"); }
		}

		#endregion

		#region Engine Methods

		protected virtual void Awake()
		{
			animator = GetComponentInChildren<Animator>();

			Initialize();
		}

		public virtual void Update()
		{
		}

		/// <summary>
		/// Bosses that react to obstacles override this.
		/// </summary>

		protected virtual void OnCollisionEnter2D(Collision2D aCollision)
		{
		}

		#endregion

		#region Boss Methods

		/// <summary>
		/// Restores full health and makes the boss Active.
		/// </summary>

		public virtual void Initialize()
		{
			health = maxHealth;
			state = State.Active;

			EnableChompIndicator(false);

			initialized = true;
		}

		/// <summary>
		/// Called once the boss has appeared in the level.
		/// </summary>

		public virtual void Activate()
		{
		}

		public virtual void ChangeState(State aState)
		{
			state = aState;
		}

		public virtual void Damage(float aAmount)
		{
			health -= aAmount;

			if (health <= 0)
			{
				ChangeState(State.Dead);
			}
		}

		/// <summary>
		/// Called when the defeat animation ends: the level is completed with the boss defeated.
		/// </summary>

		public virtual void BossDefeated()
		{
			FiniteSingleton<PlayManager>.Instance.CompleteLevel(true);
		}

		/// <summary>
		/// Called on a restart before the boss is destroyed.
		/// </summary>

		public virtual void BossReset()
		{
			StopAllCoroutines();
		}

		public void EnableChompIndicator(bool aEnable)
		{
			if (chompIndicator != null)
			{
				chompIndicator.SetActive(aEnable);
			}
		}

		public ActionEvent GetAction(string aID)
		{
			return Array.Find(actions, (a) => a.ID == aID);
		}

		#endregion

		#region Debris

		/// <summary>
		/// Listens to the debris spawner turning on (true) and off (false).
		/// </summary>

		public virtual void DebrisSpawnListener(bool aSpawning)
		{
		}

		/// <summary>
		/// Places a spawned piece of debris at the spawner's x in its lane and lets it fall.
		/// </summary>

		public virtual void DebrisBehaviour(LaneDebris aDebris, Lane aLane, DebrisSpawn aSpawn)
		{
			Vector3 spawnPosition = DebrisSpawnManager.instance.debrisSpawnTransform.position;

			aDebris.transform.position = new Vector3(spawnPosition.x, aLane.transform.position.y, spawnPosition.z);
			aDebris.Dislodge();
		}

		#endregion
	}
}
