/*
 * Runs the player's shark in a lane-based runner. Initialize wires the ability buttons, the
 * lane-switch handler and the coin pool on the first call only, and resets score, deductions,
 * consumed count and health on every call. Each frame, Update reads touch or accelerometer input
 * for the current state, lets a swipe made during a lane switch reverse or extend it, drains
 * health over time, and then empties the input queue. The collision handlers turn obstacles into
 * damage, slowdown and score deductions, and turn collectibles into score, coins and health.
 * ChangeState applies its effects at the end of the frame through a coroutine, and death, revive
 * and boss chomps run as coroutines that wait on animator and UI state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DalreLia.Runner;
using Resource;
using Resource.Properties;
using Resource.Pooling;
using Resource.Utils;
using UnityEngine;
using UnityEngine.Events;
using Action = DalreLia.Runner.Action;
using SpaceType = Resource.SpaceType;

public class SharkController : StationaryPlayerController
{
	#region Singleton Members
	
	public int Score { set { score = value; } get { return score; } }

	/// <summary>
	/// Score minus accumulated deductions; for example a score of 50 with 12 deducted gives 38.
	/// </summary>
	public int RankScore { get { return score - deductions; } }

	public Lane CurrentLane
	{
		get
		{
			// During a switch the lane comes from laneSwitchData.LaneIndex used as one-based, so
			// LaneIndex 2 reads Lanes[1].
			if (isSwitchingLanes)
			{
				return currentModule.Lanes[laneSwitchData.LaneIndex - 1];
			}
			
			return currentLane;
		}
	}

	public int Consumed { get { return consumed; } }

	#endregion


	#region Members
	
	[Header("Shark Details")]
	[SerializeField]
	[Tooltip("Delay before health begins draining again after gaining health")]
	private float drainDelay = 0.1f;
	
	[SerializeField]
	[Tooltip("Whether or not chomping requires precision")]
	private bool precisionTapping;
	
	[SerializeField]
	[Tooltip("Deduction in score upon death")]
	private int deathDeduction;

	
	[Header("Effects")]
	[SerializeField]
	[Tooltip("Amount of time to let the death animation to play before failing the level")]
	private float deathDelay = 1.0f;
	
	[SerializeField]
	private ParticleSystem damageParticleSystem;
	
	[SerializeField]
	private int particleEmissionCount = 7;

	[SerializeField]
	private Transform coinSpawnPoint;
	
	[AssetPath(AssetType.Resource, SystemType.GameObject)]
	[SerializeField]
	private string coinPath;
	
	
	[Header("Audio")]
	[SerializeField]
	private AudioClipExtended chompAudio;
	
	
	
	private bool drainHealth = true;
	/// <summary>
	/// Latch that keeps the low-health sound from repeating: it is cleared when health falls below
	/// a third of max and set again once health rises above a third.
	/// </summary>
	private bool doPlayDeductionSFX = true;
	
	/// <summary>
	/// Subtracted in RankScore; AddDeduction skips additions while invulnerable or health-locked
	/// unless told to bypass.
	/// </summary>
	private int deductions;
	
	/// <summary>
	/// Counts every collectible touched, whatever its type.
	/// </summary>
	private int consumed;
	private int score;
	
	private float currentDrainTime;
	
	private SharkData data;
	
	/// <summary>
	/// Holds the one pending state change; a newer ChangeState stops it, so the older change's
	/// effects never run.
	/// </summary>
	private Coroutine changeStateCoroutine;
	
	//Used for preventing the stacking of deduction SFX on wall collision
	private List<Obstacle> groundCollisions;
	
	
	private ObjectPool<Floater> coinsPool;
	
	/// <summary>
	/// Set by BecomeImmobilized and released by BreakImmobilization; WaitForDeathCompletion checks
	/// it so a net is let go before the level fails.
	/// </summary>
	private IImmobilizer activeImmobilizer;

	#endregion


	#region Engine Methods

	public void Initialize(SharkData aSharkData, Module aStartingModule, Lane aStartingLane)
	{
		// Everything in this block runs on the first call only, so repeated Initialize calls
		// neither add duplicate button actions nor rebuild the pool, and data keeps the first
		// call's value.
		if (!initialized)
		{
			FiniteSingleton<PlayManager>.Instance.LevelUI.AbilityUI.AddButtonAction(() =>
			{
				ActivateAbility();
			});
			
			FiniteSingleton<PlayManager>.Instance.LevelUI.SecondAbilityUI.AddButtonAction(() =>
			{
				ActivateSecondAbility();
			});
			
			// The handler is added only while the event has no subscribers, which keeps repeated
			// calls from stacking it; OnDestroy removes it.
			if (OnLaneSwitchEnd == null)
			{
				OnLaneSwitchEnd += OnLaneSwitchEnded;
			}
			
			groundCollisions = new List<Obstacle>();
	
			data = aSharkData;
			
			Floater coinReference = Resources.Load<Floater>(coinPath);
			// The pool is pre-filled with the number of coins that the prefab's InitialPoolSize
			// gives.
			coinsPool = new ObjectPool<Floater>(coinReference, coinReference.InitialPoolSize);
		}
		
		base.Initialize(aStartingModule, aStartingLane, aSharkData.MovementTypes);
		
		// Cleared on every reset so walls left over from a previous run do not suppress wall
		// damage.
		groundCollisions.Clear();
		
		// Cancels a deferred change such as Dead or Immobilized so it cannot land after the reset.
		if (changeStateCoroutine != null)
		{
			StopCoroutine(changeStateCoroutine);
			changeStateCoroutine = null;
		}
		
		drainHealth = true;

		healthLocked = false;
		invulnerable = false;
		
		score = 0;
		deductions = 0;
		consumed = 0;
		
		
		// maxHealth is the starting stamina, and every later clamp and the one-third low-health
		// threshold use it.
		health = aSharkData.Stamina;
		maxHealth = health;
	}

	public void BossActivated()
	{
		// Stops the timed drain in both Active and Immobilized; only Initialize turns it back on.
		drainHealth = false;
	}

	protected override void Update()
	{
		// Only Active, Immobilized and Free act here, and for any other state the queue is still
		// cleared below.
		switch (state)
		{
			case State.Active:
			{
				RegisterTouchInputs();
				
				if (!isSwitchingLanes)
				{
					ProcessInputs();
				}
				else if (inputQueue.Count > 0)
				{
					// Only the first queued input is examined during a switch, and the rest are
					// dropped by the clear at the end of Update.
					InputAction input = inputQueue.Peek();
					
					if (input.Action == Action.Swipe)
					{
						int nextLaneIndex = 0;
						
						// A swipe against the current switch picks the first lane, scanning from
						// the start of Lanes when going up or from the end when going down, whose
						// y lies at or below (or at or above) the shark's y. If no lane matches,
						// the target stays 0.
						if (input.Direction != laneSwitchData.Direction)
						{
							if (laneSwitchData.Direction == Direction.Up)
							{
								for (int i = 0; i < currentModule.Lanes.Length; i++)
								{
									if (currentModule.Lanes[i].transform.position.y <= transform.position.y)
									{
										nextLaneIndex = currentModule.Lanes[i].Index;
										break;
									}
								}
							}
							else
							{
								for (int i = currentModule.Lanes.Length - 1; i >= 0; i--)
								{
									if (currentModule.Lanes[i].transform.position.y >= transform.position.y)
									{
										nextLaneIndex = currentModule.Lanes[i].Index;
										break;
									}
								}
							}
						}
						else
						{
							// A swipe in the same direction pushes one lane further, so going up
							// from LaneIndex 2 targets 1 and going down targets 3.
							int increment = laneSwitchData.Direction == Direction.Up ? -1  : 1;
							
							nextLaneIndex = laneSwitchData.LaneIndex + increment;
						}
						
						// The animation plays only when ExtendLaneSwitch accepts the new target.
						if (ExtendLaneSwitch(nextLaneIndex, input.Direction))
						{
							TriggerLaneSwitchAnimation(input.Direction);
						}
					}
					else
					{
						// In Active, non-swipe inputs are still processed mid-switch; the Free
						// branch below has no such path.
						ProcessInputs();
					}
				}
	
				// Waits out drainDelay, then drains StaminaLossRate per second while bypassing the
				// shield; at a rate of 2 over 0.5 s that takes 1 health.
				if (drainHealth)
				{
					if (currentDrainTime > drainDelay)
					{
						DecreaseHealth(data.StaminaLossRate * Time.deltaTime, false, true);
					}
					else
					{
						currentDrainTime += Time.deltaTime;
					}
				}
				
				break;
			}
			case State.Immobilized:
			{
				// While netted, only accelerometer input is read, and its shake reaches OnShake.
				RegisterAccelerometerInputs();
				ProcessInputs();
				
				if (drainHealth)
				{
					if (currentDrainTime > drainDelay)
					{
						DecreaseHealth(data.StaminaLossRate * Time.deltaTime, false, true);
					}
					else
					{
						currentDrainTime += Time.deltaTime;
					}
				}
	
				break;
			}
			// Free takes input like Active but never drains health.
			case State.Free:
			{
				RegisterTouchInputs();

				if (!isSwitchingLanes)
				{
					ProcessInputs();
				}
				else if (inputQueue.Count > 0)
				{
					InputAction input = inputQueue.Peek();
					
					if (input.Action == Action.Swipe)
					{
						int nextLaneIndex = 0;
						
						if (input.Direction != laneSwitchData.Direction)
						{
							if (laneSwitchData.Direction == Direction.Up)
							{
								for (int i = 0; i < currentModule.Lanes.Length; i++)
								{
									if (currentModule.Lanes[i].transform.position.y <= transform.position.y)
									{
										nextLaneIndex = currentModule.Lanes[i].Index;
										break;
									}
								}
							}
							else
							{
								for (int i = currentModule.Lanes.Length - 1; i >= 0; i--)
								{
									if (currentModule.Lanes[i].transform.position.y >= transform.position.y)
									{
										nextLaneIndex = currentModule.Lanes[i].Index;
										break;
									}
								}
							}
						}
						else
						{
							int increment = laneSwitchData.Direction == Direction.Up ? -1  : 1;
							
							nextLaneIndex = laneSwitchData.LaneIndex + increment;
						}
						
						if (ExtendLaneSwitch(nextLaneIndex, input.Direction))
						{
							TriggerLaneSwitchAnimation(input.Direction);
						}
					}
				}
				
				break;
			}
		}
		
		// Emptied every frame so that unhandled inputs never carry into the next one.
		if (inputQueue.Count > 0)
		{
			inputQueue.Clear();
		}
	}
	
	
	protected override void OnShake()
	{
		if (state == State.Immobilized)
		{
			BreakImmobilization();
		}
	}
	
	protected override void OnSwipe(Direction aDirection)
	{
		base.OnSwipe(aDirection);

		// isSwitchingLanes being true after the base call means the swipe started a switch, so the
		// animation and sound play only then.
		if (isSwitchingLanes)
		{
			TriggerLaneSwitchAnimation(aDirection);

			AudioManager.Instance.PlaySoundEffectOneShot("swsd_swoosh_sfx");
		}
	}
	
	protected override void OnTap(Vector3 aPosition)
	{
		base.OnTap(aPosition);

		Boss activeBoss = FiniteSingleton<PlayManager>.Instance.Boss;
		
		if (activeBoss == null)
		{
			return;
		}

		// Taps matter only while a boss is present and stunned.
		if (activeBoss.IsStunned)
		{
			if (precisionTapping)
			{
				// A zero-length raycast at the tap's world point hits only when the tap lands
				// inside a collider on the Weakpoint layer.
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(aPosition), Vector2.zero, 0, 1 << LayerMask.NameToLayer("Weakpoint"));

				if (hit.collider != null)
				{
					BossWeakpoint weakpoint = hit.collider.GetComponent<BossWeakpoint>();
					
					if (weakpoint != null)
					{
						StartCoroutine(ProcessBossAttack(weakpoint));
					}
				}
			}
			else if (!isSwitchingLanes && currentLane.Index == activeBoss.CurrentLane.Index)
			{
				activeBoss.Damage(data.Chomp);
				
				if (!MecanimUtils.Restart(animator, "Chomp", 2))
				{
					animator.SetTrigger("Chomp");
				}
			}
		}
	}

	protected override void HandleObstacleCollisionEnter(Obstacle aObstacle)
	{
		aObstacle.HandleCollision(this);
		
		// Each flag set on the obstacle is handled separately, so one obstacle can both damage and
		// deduct.
		foreach (ObstacleType type in Resource.Utils.EnumUtils.GetIndividualFlags<ObstacleType>(aObstacle.Type))
		{
			switch (type)
			{
				case ObstacleType.Hazard:
					DecreaseHealth(aObstacle.Damage, true);
					
					// Hazards disappear after hitting, except immobilizers and obstacles with the
					// ID "ice_wall".
					if (!(aObstacle is IImmobilizer) && aObstacle.ID != "ice_wall")
					{
						aObstacle.gameObject.SetActive(false);
					}
					
					break;
				case ObstacleType.Ground:
					if (!invulnerable)
					{
						// Only the first overlapping ground obstacle deals damage and applies the
						// slowdown; later ones are just recorded, so touching several walls at
						// once costs one hit.
						if (groundCollisions.Count == 0)
						{
							DecreaseHealth(aObstacle.Damage, true);
							
							MovementData sharkMovement = GetMovementType("Slowed");
							
							freezeScript.OnSlowed();
							
							AudioManager.Instance.PlaySoundEffectOneShot("swsd_wall_sfx");
							
							movingLevelManager.SetMovementType(sharkMovement);
							SetMovementType(sharkMovement);
						}
						
						// Obstacles met while invulnerable are never recorded, so their exit
						// cannot end a slowdown.
						groundCollisions.Add(aObstacle);
					}
					
					break;
				case ObstacleType.Deduction:
					AddDeduction(aObstacle.Deduction);
					break;
				case ObstacleType.None:
					Debug.LogWarning("Obstacle has type of [None]", aObstacle.gameObject);
					break;
			}
		}
	}
	
	protected override void HandleCollectibleCollisionEnter(Collectible aCollectible)
	{
		aCollectible.HandleCollision(this);
		// Counted before the type check, so a collectible whose type is None still counts.
		consumed++;
		
		foreach (CollectibleType type in Resource.Utils.EnumUtils.GetIndividualFlags<CollectibleType>(aCollectible.Type))
		{
			switch (type)
			{
				case CollectibleType.Point:
					// The score is added before the UI is told, so UpdateScore shows the new
					// total.
					AddScore(aCollectible.Score);
					FiniteSingleton<PlayManager>.Instance.LevelUI.ScoreUI.UpdateScore(score);
					break;
				case CollectibleType.Health:
					IncreaseHealth(aCollectible.Health, true);
					break;
				case CollectibleType.None:
					Debug.LogWarning("Collectible has type of [None]", aCollectible.gameObject);
					break;
			}
		}
		
		if (!MecanimUtils.Restart(animator, "Chomp", 0))
		{
			animator.SetTrigger("Chomp");			
		}

		AudioManager.Instance.PlaySoundEffectOneShot(chompAudio.Clip, chompAudio.Volume);

		aCollectible.gameObject.SetActive(false);
	}
	
	protected override void OnCollisionExit2D(Collision2D aCollision)
	{
		// Base exit handling is skipped entirely while no ground collision is recorded.
		if(groundCollisions.Count > 0)
		{
			base.OnCollisionExit2D(aCollision);
		}
	}
	
	protected override void HandleObstacleCollisionExit(Obstacle aObstacle)
	{
		foreach (ObstacleType type in Resource.Utils.EnumUtils.GetIndividualFlags<ObstacleType>(aObstacle.Type))
		{
			switch (type)
			{
				case ObstacleType.Ground:
					groundCollisions.Remove(aObstacle);
					
					// The slowdown ends only when the last recorded ground obstacle leaves: the
					// level goes back to Forward and the shark to Strafe.
					if(groundCollisions.Count == 0)
					{
						movingLevelManager.SetMovementType(GetMovementType("Forward"));
						freezeScript.OnSlowedExit();
						SetMovementType("Strafe");
					}
					
					break;
				case ObstacleType.None:
					Debug.LogWarning("Obstacle has type of [None]", aObstacle.gameObject);
					break;
			}
		}
	}

	public override void BecomeImmobilized(IImmobilizer aImmobolizer)
	{
		AnalyticsManager.Instance.LogEvent("In Net");
		
		activeImmobilizer = aImmobolizer;
		
		// The visible effects of the net apply at the end of the frame in ProcessChangingState.
		ChangeState(State.Immobilized);
	}
	
	/// <summary>
	/// Passing false leaves the state alone, which the death path uses so the shark stays Dead.
	/// </summary>
	private void BreakImmobilization(bool aChangeState = true)
	{
		FiniteSingleton<PlayManager>.Instance.LevelUI.ShakeUI.Active = false;
		animator.SetBool("Immobilized", false);
		
		activeImmobilizer.BreakImmobilization();
		activeImmobilizer = null;
		
		AudioManager.Instance.Stop("NetSource");
		AudioManager.Instance.PlaySoundEffectOneShot("swsd_swoosh_sfx");
		
		if (aChangeState)
		{
			// The level resumes before the shark is queued back to Active.
			levelManager.ChangeState(State.Active);
			ChangeState(State.Active);
		}
	}

	public override void ChangeState(State aState)
	{
		// Compared with the applied state, not with a change still pending.
		if (state == aState)
		{
			Debug.LogWarning("[SharkController] Changing to the same state: " + aState);
			
			return;
		}
		
		if (changeStateCoroutine != null)
		{
			StopCoroutine(changeStateCoroutine);
		}
		
		changeStateCoroutine = StartCoroutine(ProcessChangingState(aState));
	}

	private IEnumerator ProcessChangingState(State aState)
	{
		// The switch runs at the end of the frame, and state is assigned only afterward, so until
		// then the old state still governs Update.
		yield return new WaitForEndOfFrame();
		
		switch (aState)
		{
			case State.Paused:
				break;
			case State.Active:
				if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
				{
					animator.SetTrigger("Idle");
				}

				if (laneSwitchPaused)
				{
					PauseSwitchingLanes(false);
				}

				break;
			case State.Dead:
				animator.SetTrigger("Dead");
				
				AnalyticsManager.Instance.LogEvent("Shark Dead");
				
				AudioManager.Instance.PlaySoundEffectOneShot("swsd_death_sfx");
				
				inputQueue.Clear();
				
				StopSwitchingLanes();

				if (FiniteSingleton<PlayManager>.Instance.LevelUI.ShakeUI.Active)
				{
					FiniteSingleton<PlayManager>.Instance.LevelUI.ShakeUI.Active = false;
				}
				
				for (int i = 0; i < abilities.Length; i++)
				{
					abilities[i].Deactivate();
				}
				
				freezeScript.OnDead();
				
				// Bypasses the skip because DecreaseHealth has already set invulnerable and
				// healthLocked by the time death is applied.
				AddDeduction(deathDeduction, true);
				
				StartCoroutine(WaitForDeathCompletion());
				
				break;
			case State.Immobilized:
				animator.SetTrigger("Immobilized");

				// The level pauses while netted, and the looping "NetSource" sound keeps playing
				// until BreakImmobilization stops it.
				FiniteSingleton<PlayManager>.Instance.LevelManager.ChangeState(State.Paused);
				FiniteSingleton<PlayManager>.Instance.LevelUI.ShakeUI.Active = true;
				
				AudioManager.Instance.PlaySoundEffect("NetSource", "swsd_net_sfx", 1, true, true);
				
				inputQueue.Clear();
				
				PauseSwitchingLanes(true);
				
				break;
		}
		
		state = aState;
		
		changeStateCoroutine = null;
	}
	
	private void OnLaneSwitchEnded()
	{
	}
	
	public override void ActivateAbility()
	{
		// Ignored when there are no abilities, when the shark is dead, or while the button is on
		// cooldown.
		if (abilities == null || health <= 0 || FiniteSingleton<PlayManager>.Instance.LevelUI.AbilityUI.IsOnCooldown)
		{
			return;
		}
		
		animator.SetTrigger("Ability Activated");
		
		for (int i = 0; i < abilities.Length; i++)
		{
			abilities[i].Activate(false);
		}

		FiniteSingleton<PlayManager>.Instance.LevelUI.AbilityUI.StartCooldown();
	}

	public void ActivateSecondAbility()
	{
		if (health <= 0 || FiniteSingleton<PlayManager>.Instance.LevelUI.SecondAbilityUI.IsOnCooldown)
		{
			return;
		}

		animator.SetTrigger("Ability Activated");
		
		global::Analytics.MonoSingleton<global::Analytics.Flurry>.Instance.LogEvent("Used a Purchased Ability");
		
		// The purchased power is used once: sPower returns to None, and if it is already None
		// nothing activates but the cooldown still starts.
		switch(GameManager.Instance.sPower)
		{
				case SecondPower.Invincibility:
					invincibility.Activate(false);
					break;
				case SecondPower.Freeze:
					freeze.Activate(false);
					break;
				case SecondPower.Magnet:
					magnet.Activate(false);
					break;
		}	
		
		GameManager.Instance.sPower = SecondPower.None;
		
		FiniteSingleton<PlayManager>.Instance.LevelUI.SecondAbilityUI.StartCooldown();
	}
	
	/// <summary>
	/// Takes control of both boss and shark, makes the shark invulnerable, moves it into the boss's
	/// lane, waits for the chomp animation, and only then damages the weakpoint and hands control
	/// back.
	/// </summary>
	private IEnumerator ProcessBossAttack(BossWeakpoint aWeakpoint)
	{
		Boss boss = FiniteSingleton<PlayManager>.Instance.Boss;
		
		boss.EnableChompIndicator(false);
		
		boss.ChangeState(State.Controlled);
		ChangeState(State.Controlled);

		invulnerable = true;

		// One frame passes before the lane checks below.
		yield return null;
		
		if (currentLane.Index != boss.CurrentLane.Index)
		{
			// A higher boss lane index means moving Down; from lane 1 toward boss lane 3 the shark
			// goes Down.
			Direction direction = boss.CurrentLane.Index > currentLane.Index ? Direction.Down : Direction.Up;
			
			TriggerLaneSwitchAnimation(direction);

			yield return StartCoroutine(ProcessSwitchingLanes(boss.CurrentLane, direction));
			
			AudioManager.Instance.PlaySoundEffectOneShot("swsd_swoosh_sfx");
		}
		else if (isSwitchingLanes)
		{
			Direction direction = boss.CurrentLane.Index > laneSwitchData.LaneIndex ? Direction.Down : Direction.Up;
			
			if (ExtendLaneSwitch(boss.CurrentLane.Index, direction))
			{
				TriggerLaneSwitchAnimation(direction);
			}

			AudioManager.Instance.PlaySoundEffectOneShot("swsd_swoosh_sfx");

			while (isSwitchingLanes)
			{
				yield return null;
			}
		}
		
		animator.SetTrigger("Boss Chomp");
		// Waits one frame so the animator can enter the chomp state before its tag on layer 2 is
		// polled.
		yield return null;

		while (animator.GetCurrentAnimatorStateInfo(2).IsTag("Chomp"))
		{
			yield return null;
		}
		
		// Invulnerability ends before the weakpoint takes damage.
		invulnerable = false;

		aWeakpoint.OnCollision(data.Chomp);

		AudioManager.Instance.PlaySoundEffectOneShot("swsd_chomp_boss_sfx");

		ChangeState(State.Active);
		boss.ChangeState(State.None);
		
		if (boss.Flash != null)
		{
			boss.Flash.PlayFlash();
		}
	}
	
	public override void IncreaseHealth(float aAmount, bool aAnimateGain = false)
	{
		// Does nothing at full health or while health is locked; for example, with max 100, health
		// 90 and +25, health clamps to 100.
		if (health < maxHealth && !healthLocked)
		{
			currentDrainTime = 0;

			health = Mathf.Clamp(health + aAmount, 0, maxHealth);

			// Rises above a third of max arm the low-health sound again.
			if (!doPlayDeductionSFX && health > maxHealth / 3f)
			{
				doPlayDeductionSFX = true;
			}

			if (aAnimateGain && !MecanimUtils.Restart(FiniteSingleton<PlayManager>.Instance.LevelUI.StaminaUI.Animator, "Gain", 0))
			{
				FiniteSingleton<PlayManager>.Instance.LevelUI.StaminaUI.TriggerGain();
			}
			
			FiniteSingleton<PlayManager>.Instance.LevelUI.StaminaUI.UpdateStamina(health);
		}
	}
	
	public override void DecreaseHealth(float aAmount, bool aAnimateDamage = false, bool aBypassShield = false)
	{
		// Invulnerability and the lock block all damage, including drain.
		if (invulnerable || healthLocked)
		{
			return;
		}
		
		// Unless bypassed, each shield point absorbs one whole hit whatever its size; with a
		// shield strength of 2, two hits are absorbed and the second deactivates the ability with
		// ID "shield".
		if (!aBypassShield && shieldStrength > 0)
		{
			shieldStrength--;
			
			if (shieldStrength == 0)
			{
				Array.Find(abilities, (a) => a.ID == "shield").Deactivate();
			}
			
			return;
		}
		
		if (health > 0)
		{
			// An amount of zero or less changes nothing but still reaches the death check below.
			if (aAmount > 0)
			{
				health = Mathf.Clamp(health - aAmount, 0, maxHealth);
			
				FiniteSingleton<PlayManager>.Instance.LevelUI.StaminaUI.UpdateStamina(health);
				
				if (doPlayDeductionSFX && health < maxHealth / 3f)
				{
					AudioManager.Instance.PlaySoundEffectOneShot("swsd_low_hp_sfx");
					
					doPlayDeductionSFX = false;
				}
				
				if (aAnimateDamage)
				{
					if (!MecanimUtils.Restart(animator, "Damaged", 0))
					{
						animator.SetTrigger("Damaged");
					}
					
					if (damageParticleSystem != null)
					{
						damageParticleSystem.Emit(particleEmissionCount);
					}
					
					if (!MecanimUtils.Restart(FiniteSingleton<PlayManager>.Instance.LevelUI.StaminaUI.Animator, "Lost", 0))
					{
						FiniteSingleton<PlayManager>.Instance.LevelUI.StaminaUI.TriggerLost();
					}
					
					FiniteSingleton<PlayManager>.Instance.Camera2D.Shake(0.05f, 0.05f);
				}
			}
			
			// On reaching zero, health and invulnerability lock so that further hits and
			// unbypassed deductions are ignored, then the level pauses and the Dead change is
			// queued.
			if (health <= 0)
			{
				invulnerable = true;
				healthLocked = true;
				
				levelManager.ChangeState(State.Paused);
				
				ChangeState(State.Dead);
			}
		}
	}
	
	private IEnumerator WaitForDeathCompletion()
	{
		// Waits the death delay and then for the stamina bar to report empty before failing the
		// level.
		yield return new WaitForSeconds(deathDelay);
		
		while(!FiniteSingleton<PlayManager>.Instance.LevelUI.StaminaUI.IsStaminaDepleted)
		{	
			yield return null;
		}
		
		if (activeImmobilizer != null)
		{
			BreakImmobilization(false);
		}
		
		FiniteSingleton<PlayManager>.Instance.FailLevel(true);
	}

	/// <summary>
	/// Refills health and snaps the shark to the lane vertically nearest to it. Invulnerability and
	/// the health lock stay on until WaitForReviveCompletion sees the countdown finish.
	/// </summary>
	public override void Revive()
	{
		health = maxHealth;

		FiniteSingleton<PlayManager>.Instance.LevelUI.StaminaUI.Bar.Fill(true, 0);

		AnimateStartup();
		
		Lane closestLane = null;
		float distance = float.MaxValue;

		for (int i = 0; i < currentModule.Lanes.Length; i++)
		{
			float temp = Mathf.Abs(currentModule.Lanes[i].transform.position.y - transform.position.y);
			
			if (temp < distance)
			{
				distance = temp;
				closestLane = currentModule.Lanes[i];
			}
		}
		
		transform.position = new Vector3(transform.position.x, closestLane.transform.position.y, transform.position.z);
		
		currentLane = closestLane;

		movingLevelManager.SetMovementType("Forward");
		
		StartCoroutine(WaitForReviveCompletion());
	}
	
	private IEnumerator WaitForReviveCompletion()
	{
		// Waits for the bar refill, then runs the countdown, and only after both ends the lock and
		// resumes play.
		while(!FiniteSingleton<PlayManager>.Instance.LevelUI.StaminaUI.Bar.IsFilled)
		{
			yield return null;
		}
		
		FiniteSingleton<PlayManager>.Instance.LevelUI.CountdownUI.Active = true;
		
		while (!FiniteSingleton<PlayManager>.Instance.LevelUI.CountdownUI.Completed)
		{
			yield return null;
		}
		
		invulnerable = false;
		healthLocked = false;
		
		FiniteSingleton<PlayManager>.Instance.Resume();
	}

	public void AnimateStartup()
	{
		animator.SetTrigger("Startup");
	}

	private void TriggerLaneSwitchAnimation(Direction aDirection)
	{
		// Up maps to 1 and every other direction to -1.
		if (aDirection == Direction.Up)
		{
			animator.SetInteger("Lane Direction", 1);
		}
		else
		{
			animator.SetInteger("Lane Direction", -1);
		}
		
		animator.SetTrigger("Switching Lanes");
		
		AudioManager.Instance.PlaySoundEffectOneShot("swsd_swoosh_low_sfx");
	}

	private void AddScore(int aValue)
	{
		// One coin flies per two points, by integer division, so 5 points launch 2 coins and 1
		// point launches none.
		for (int i = 0; i < aValue / 2; i++)
		{
			Floater coin = coinsPool.GetObject();
			
			coin.Spawn(new Vector3(coinSpawnPoint.position.x, coinSpawnPoint.position.y, 0));
			
			coin.Launch(FiniteSingleton<PlayManager>.Instance.LevelUI.ScoreUI.Icon.gameObject, false, Resource.SpaceType.World, CoinReachedDestination);
		}
		
		// The score rises at once and does not wait for the coins to arrive.
		score += aValue;
	}
	
	private void CoinReachedDestination(Floater aCoin)
	{
		FiniteSingleton<PlayManager>.Instance.LevelUI.ScoreUI.TriggerUpdatedAnimation();
		
		// Each coin returns to the pool after its flight.
		aCoin.Repool();
	}
		
	
	private void AddDeduction(int aDeduction, bool aBypass = false)
	{
		// Only the death path passes a bypass.
		if (!aBypass)
		{
			if(invulnerable || healthLocked)
			{ 
				return;
			}
		}
		
		deductions += aDeduction;
	}
	
	
	private void OnDestroy()
	{
		// Pairs with the subscription made in Initialize.
		OnLaneSwitchEnd -= OnLaneSwitchEnded;
	}

	#endregion
}
