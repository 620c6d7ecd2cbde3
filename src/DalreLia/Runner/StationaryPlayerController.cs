using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// A player that keeps its x while the level scrolls past and moves only between the lanes of
	/// the current module. Touches and shakes are queued as InputActions each frame and handled by
	/// ProcessInputs: a swipe switches one lane up or down, a tap and a shake go to OnTap/OnShake.
	/// </summary>
	public class StationaryPlayerController : PlayerController
	{
		#region Members

		[Header("Abilities")]

		/// <summary>
		/// The shark's own abilities, fired together by ActivateAbility.
		/// </summary>

		[SerializeField]
		protected Ability[] abilities;

		/// <summary>
		/// The purchasable second powers.
		/// </summary>

		[SerializeField]
		protected Ability invincibility;

		[SerializeField]
		protected Ability freeze;

		[SerializeField]
		protected Ability magnet;

		[SerializeField]
		protected Freeze freezeScript;

		[Header("Input")]

		/// <summary>
		/// Vertical travel, as a share of the screen height, that makes a touch a swipe.
		/// </summary>

		[SerializeField]
		private float swipeThreshold = 0.05f;

		/// <summary>
		/// Acceleration magnitude, in g, that counts as a shake.
		/// </summary>

		[SerializeField]
		private float shakeThreshold = 2f;

		/// <summary>
		/// Called when a lane switch reaches its lane.
		/// </summary>

		public System.Action OnLaneSwitchEnd;

		protected Animator animator;

		protected Module currentModule;

		protected Lane currentLane;

		protected LevelManager levelManager;

		protected MovingLevelManager movingLevelManager;

		protected State state;

		protected bool initialized;

		protected Queue<InputAction> inputQueue;

		protected bool isSwitchingLanes;

		protected bool laneSwitchPaused;

		protected LaneSwitchData laneSwitchData;

		private Dictionary<string, MovementData> movementTypes = new Dictionary<string, MovementData>();

		private MovementData movementType;

		private Dictionary<int, Vector2> touchStarts = new Dictionary<int, Vector2>();

		private Coroutine laneSwitchCoroutine;

		#endregion

		#region Properties

		public Animator Animator
		{
			get { return animator; }
		}

		#endregion

		#region Engine Methods

		protected virtual void Awake()
		{
			animator = GetComponentInChildren<Animator>();
			inputQueue = new Queue<InputAction>();
		}

		protected virtual void Update()
		{
			switch (state)
			{
				case State.Active:
				case State.Free:
					RegisterTouchInputs();

					if (!isSwitchingLanes)
					{
						ProcessInputs();
					}

					break;
				case State.Immobilized:
					RegisterAccelerometerInputs();
					ProcessInputs();
					break;
			}

			inputQueue.Clear();
		}

		protected virtual void OnCollisionEnter2D(Collision2D aCollision)
		{
			if (!initialized)
			{
				return;
			}

			Obstacle obstacle = aCollision.gameObject.GetComponent<Obstacle>();

			if (obstacle != null)
			{
				HandleObstacleCollisionEnter(obstacle);

				return;
			}

			Collectible collectible = aCollision.gameObject.GetComponent<Collectible>();

			if (collectible != null)
			{
				HandleCollectibleCollisionEnter(collectible);
			}
		}

		protected virtual void OnCollisionExit2D(Collision2D aCollision)
		{
			if (!initialized)
			{
				return;
			}

			Obstacle obstacle = aCollision.gameObject.GetComponent<Obstacle>();

			if (obstacle != null)
			{
				HandleObstacleCollisionExit(obstacle);
			}
		}

		#endregion

		#region Setup

		/// <summary>
		/// Places the player in aLane of aModule with the given movement types, in the None state
		/// with no switch in flight and no input queued. Activate starts it.
		/// </summary>
		public void Initialize(Module aModule, Lane aLane, MovementData[] aMovementTypes)
		{
			if (!initialized)
			{
				levelManager = FindObjectOfType<LevelManager>();
				movingLevelManager = levelManager as MovingLevelManager;
			}

			currentModule = aModule;
			currentLane = aLane;

			movementTypes.Clear();

			if (aMovementTypes != null)
			{
				foreach (MovementData movementData in aMovementTypes)
				{
					movementTypes[movementData.ID] = movementData;
				}
			}

			StopSwitchingLanes();
			laneSwitchPaused = false;

			inputQueue.Clear();
			touchStarts.Clear();

			shieldStrength = 0;
			state = State.None;

			initialized = true;
		}

		/// <summary>
		/// Starts play, switching lanes at the named movement type's speed.
		/// </summary>
		public void Activate(string aMovementType)
		{
			SetMovementType(aMovementType);
			ChangeState(State.Active);
		}

		public virtual void ChangeState(State aState)
		{
			state = aState;
		}

		#endregion

		#region Movement Types

		/// <summary>
		/// The movement type with that ID, or null.
		/// </summary>
		public MovementData GetMovementType(string aID)
		{
			MovementData movementData;

			movementTypes.TryGetValue(aID, out movementData);

			return movementData;
		}

		/// <summary>
		/// Sets the movement type whose speed lane switches use.
		/// </summary>
		public void SetMovementType(MovementData aMovementData)
		{
			movementType = aMovementData;
		}

		public void SetMovementType(string aID)
		{
			SetMovementType(GetMovementType(aID));
		}

		#endregion

		#region Health and Abilities

		/// <summary>
		/// A shield charge absorbs a hit unless aBypassShield; at 0 health the player dies.
		/// </summary>
		public virtual void DecreaseHealth(float aAmount, bool aAnimateDamage = false, bool aBypassShield = false)
		{
			if (invulnerable || healthLocked)
			{
				return;
			}

			if (!aBypassShield && shieldStrength > 0)
			{
				shieldStrength--;

				return;
			}

			health = Mathf.Clamp(health - aAmount, 0, maxHealth);

			if (health <= 0 && state != State.Dead)
			{
				ChangeState(State.Dead);
			}
		}

		public virtual void Revive()
		{
			health = maxHealth;

			ChangeState(State.Active);
		}

		public virtual void ActivateAbility()
		{
			if (abilities == null)
			{
				return;
			}

			for (int i = 0; i < abilities.Length; i++)
			{
				abilities[i].Activate(true);
			}
		}

		#endregion

		#region Collisions

		protected virtual void HandleObstacleCollisionEnter(Obstacle aObstacle)
		{
			aObstacle.HandleCollision(this);
		}

		protected virtual void HandleObstacleCollisionExit(Obstacle aObstacle)
		{
		}

		protected virtual void HandleCollectibleCollisionEnter(Collectible aCollectible)
		{
			aCollectible.HandleCollision(this);
		}

		#endregion

		#region Input

		/// <summary>
		/// Queues this frame's swipes and taps. A touch becomes a swipe once it has travelled
		/// swipeThreshold of the screen height, mostly vertically; a touch that ends short of that
		/// is a tap at its end position.
		/// </summary>
		protected void RegisterTouchInputs()
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);

				switch (touch.phase)
				{
					case TouchPhase.Began:
						touchStarts[touch.fingerId] = touch.position;
						break;
					case TouchPhase.Moved:
					case TouchPhase.Stationary:
						if (touchStarts.ContainsKey(touch.fingerId) && RegisterSwipe(touchStarts[touch.fingerId], touch.position))
						{
							touchStarts.Remove(touch.fingerId);
						}

						break;
					case TouchPhase.Ended:
						if (touchStarts.ContainsKey(touch.fingerId))
						{
							if (!RegisterSwipe(touchStarts[touch.fingerId], touch.position))
							{
								inputQueue.Enqueue(new InputAction(Action.Tap, Direction.Up, touch.position));
							}

							touchStarts.Remove(touch.fingerId);
						}

						break;
					case TouchPhase.Canceled:
						touchStarts.Remove(touch.fingerId);
						break;
				}
			}
		}

		private bool RegisterSwipe(Vector2 aStart, Vector2 aEnd)
		{
			Vector2 delta = aEnd - aStart;

			if (Mathf.Abs(delta.y) < swipeThreshold * Screen.height || Mathf.Abs(delta.y) < Mathf.Abs(delta.x))
			{
				return false;
			}

			// Screen y grows upwards, so a positive delta is a swipe up.
			inputQueue.Enqueue(new InputAction(Action.Swipe, delta.y > 0 ? Direction.Up : Direction.Down));

			return true;
		}

		/// <summary>
		/// Queues a shake when the device's acceleration reaches shakeThreshold.
		/// </summary>
		protected void RegisterAccelerometerInputs()
		{
			if (Input.acceleration.sqrMagnitude >= shakeThreshold * shakeThreshold)
			{
				inputQueue.Enqueue(new InputAction(Action.Shake));
			}
		}

		/// <summary>
		/// Handles every queued input in order.
		/// </summary>
		protected void ProcessInputs()
		{
			while (inputQueue.Count > 0)
			{
				InputAction input = inputQueue.Dequeue();

				switch (input.Action)
				{
					case Action.Swipe:
						OnSwipe(input.Direction);
						break;
					case Action.Tap:
						OnTap(input.Position);
						break;
					case Action.Shake:
						OnShake();
						break;
				}
			}
		}

		/// <summary>
		/// Starts a switch to the next lane in aDirection, if there is one and no switch is in
		/// flight.
		/// </summary>
		protected virtual void OnSwipe(Direction aDirection)
		{
			if (isSwitchingLanes || laneSwitchPaused || currentLane == null)
			{
				return;
			}

			RefreshModule();

			int laneIndex = currentLane.Index + (aDirection == Direction.Up ? -1 : 1);

			if (laneIndex >= 1 && laneIndex <= currentModule.Lanes.Length)
			{
				laneSwitchCoroutine = StartCoroutine(ProcessSwitchingLanes(currentModule.Lanes[laneIndex - 1], aDirection));
			}
		}

		protected virtual void OnTap(Vector3 aPosition)
		{
		}

		protected virtual void OnShake()
		{
		}

		#endregion

		#region Lane Switching

		/// <summary>
		/// Moves the player to aLane's height at the movement type's speed. The target follows
		/// laneSwitchData, so ExtendLaneSwitch can redirect it while it runs; it holds still while
		/// paused.
		/// </summary>
		protected IEnumerator ProcessSwitchingLanes(Lane aLane, Direction aDirection)
		{
			isSwitchingLanes = true;
			laneSwitchData = new LaneSwitchData(aDirection, aLane.Index);

			RaiseLaneSwitchBegin(aLane);

			Lane target = aLane;

			while (true)
			{
				target = currentModule.Lanes[laneSwitchData.LaneIndex - 1];

				if (!laneSwitchPaused)
				{
					float targetY = target.transform.position.y;
					float step = movementType != null && movementType.Speed > 0 ? movementType.Speed * Time.deltaTime : float.MaxValue;

					transform.position = new Vector3(transform.position.x, Mathf.MoveTowards(transform.position.y, targetY, step), transform.position.z);

					if (Mathf.Approximately(transform.position.y, targetY))
					{
						break;
					}
				}

				yield return null;
			}

			currentLane = target;
			isSwitchingLanes = false;
			laneSwitchCoroutine = null;

			if (OnLaneSwitchEnd != null)
			{
				OnLaneSwitchEnd();
			}
		}

		/// <summary>
		/// Redirects the switch in flight to the lane with one-based index aLaneIndex. False when
		/// no switch is in flight, the lane does not exist or is already the target.
		/// </summary>
		protected bool ExtendLaneSwitch(int aLaneIndex, Direction aDirection)
		{
			if (!isSwitchingLanes || aLaneIndex < 1 || aLaneIndex > currentModule.Lanes.Length || aLaneIndex == laneSwitchData.LaneIndex)
			{
				return false;
			}

			laneSwitchData.LaneIndex = aLaneIndex;
			laneSwitchData.Direction = aDirection;

			RaiseLaneSwitchBegin(currentModule.Lanes[aLaneIndex - 1]);

			return true;
		}

		protected void PauseSwitchingLanes(bool aPause)
		{
			laneSwitchPaused = aPause;
		}

		/// <summary>
		/// Abandons the switch in flight where the player is.
		/// </summary>
		protected void StopSwitchingLanes()
		{
			if (laneSwitchCoroutine != null)
			{
				StopCoroutine(laneSwitchCoroutine);
				laneSwitchCoroutine = null;
			}

			isSwitchingLanes = false;
		}

		/// <summary>
		/// Follows the level manager to the module the player is in now.
		/// </summary>
		private void RefreshModule()
		{
			if (levelManager != null && levelManager.ActiveModule != null)
			{
				currentModule = levelManager.ActiveModule;
			}
		}

		#endregion
	}
}
