/*
 * Runs an orca boss as a small state machine. In the Active state a countdown, restarted from
 * actionRateRange.Max, triggers Attacking, and Max shrinks each frame so attacks come sooner. An
 * attack shakes the camera, waits the action's delay and turns on debris spawning. When the spawn
 * manager reports that spawning has stopped, the orca becomes Immobilized: it may spawn heals,
 * reappears stunned near the middle lanes, then recovers after a timer unless the player controls
 * it. Damage lowers health, updates the boss stamina UI and either ends the stun or moves to Dead,
 * which records progress.
 */
using System.Collections;

using UnityEngine;

using Resource;
using Resource.Pooling;
using Resource.Properties;

using DalreLia.Runner;

public class SunkenCityOrca : Boss
{
	#region Action Data

	[Header("Action Data")]

	[SerializeField]
	[LimitedRange(0f, 100f)]
	[Tooltip("Action rate starts at max gets reduced over time to its minimum value. Rate is time in seconds so as it goes down it gets faster.")]
	private LimitedRange actionRateRange;

	#endregion

	#region Orca Data

	[Header("Orca Data")]

	[SerializeField]
	private bool isFinalForm;

	[SerializeField]
	[Tooltip("After lunging and spawning debris this is the time it takes for the orca to reappear in a stunned state")]
	private float reappearanceDelay;

	/// <summary>
	/// Prefabs used to spawn in heals.
	/// </summary>

	[SerializeField]
	private LaneDebris[] healsPrefabs;

	/// <summary>
	/// The particles that should be played when the orca is damaged.
	/// </summary>

	[SerializeField]
	private ParticleSystem damageParticles;

	[SerializeField]
	[LimitedRange(0f, 100f)]
	private LimitedRange healsAmount;

	[SerializeField]
	[LimitedRange(0f, 100f)]
	private LimitedRange healsSpawnDelay;

	[SerializeField]
	private float healsSpawnPercent;

	[SerializeField]
	private ObjectShakeData debrisShake;

	/// <summary>
	/// Position where the heals should spawn.
	/// </summary>

	[SerializeField]
	private Transform healsSpawnTransform;

	[SerializeField]
	private ParticleSystem dirtParticles;

	private float currentTime;

	private ObjectPool<LaneDebris>[] healPools;

	[SerializeField]
	[Tooltip("The rate at which the action rate will decay to its minimum amount (minimum action rate means faster)")]
	private float actionRateDecay = 0.1f;

	[SerializeField]
	[Tooltip("After reappearing in a stunned state how long until the orca fully recovers")]
	private float timeToRecover = 3f;

	[SerializeField]
	[Tooltip("The rate of movement from lane to lane when stunned")]
	private float stunnedMovementRate = 1f;

	#endregion

	#region Boss Implementation

	/// <summary>
	/// Heal pools are built only while initialized is false, one pool per heals prefab at the same
	/// index, so SpawnHeals can pick a prefab by pool index. The dirt particles are stopped on
	/// every call.
	/// </summary>
	public override void Initialize()
	{
		if (!initialized)
		{
			healPools = new ObjectPool<LaneDebris>[healsPrefabs.Length];

			for (int i = 0; i < healsPrefabs.Length; i++)
			{
				healPools[i] = new ObjectPool<LaneDebris>(healsPrefabs[i], 0);
			}
		}

		dirtParticles.Stop();

		base.Initialize();
	}

	/// <summary>
	/// Restarts the countdown from the current Max, which may already have decayed in earlier
	/// Active time.
	/// </summary>
	public override void Activate()
	{
		currentTime = actionRateRange.Max;
	}

	public override void Update()
	{
		switch (state)
		{
			case State.Active:
				currentTime -= Time.deltaTime;

				// Max drops by actionRateDecay per second of Active time. For example, Max 8 with
				// decay 0.1 falls to 7 after ten seconds.
				actionRateRange.Max -= Time.deltaTime * actionRateDecay;

				if (currentTime <= 0f)
				{
					ChangeState(State.Attacking);

					// The next countdown starts from the reduced Max, so each attack cycle is no
					// longer than the one before.
					currentTime = actionRateRange.Max;
				}
				break;
		}
	}

	public override void Damage(float aAmount)
	{
		health -= aAmount;

		damageParticles.Play();

		FiniteSingleton<PlayManager>.Instance.LevelUI.BossStaminaUI.UpdateStamina(health);

		if (health <= 0f)
		{
			Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_boss_flip_sfx", 1f);

			ChangeState(State.Dead);
		}
		else
		{
			// Any hit that leaves health above zero ends the stun. EndStun does nothing unless the
			// animator is in a state tagged Stunned.
			EndStun();
		}
	}

	public override void ChangeState(State aState)
	{
		Debug.Log("Changing state to: " + aState);

		// A request for the current state returns before the switch, so it has no side effects and
		// leaves state unchanged.
		if (state == aState)
		{
			Debug.LogWarning("[Boss] Changing to the same state : " + aState);
			return;
		}

		switch (aState)
		{
			case State.Active:
				// state still holds the previous state here, so coming out of Controlled skips the
				// cry, the Idle trigger and the jump to the last lane.
				if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle") && state != State.Controlled)
				{
					Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_orca_cry_sfx", 1f);

					animator.SetTrigger("Idle");

					MoveToLastLane();
				}
				break;

			case State.Immobilized:
				StartCoroutine(ProcessImmobilization());
				break;

			case State.Attacking:
				StartAction(GetAction("Attack"));
				break;

			case State.Dead:
				// Stopping coroutines halts any pending attack or immobilization. The save runs
				// only the first time HasBeatenRuins turns true.
				StopAllCoroutines();

				Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_orca_cry_02_sfx", 1f);

				GameManager gameManager = Singleton<GameManager>.Instance;

				gameManager.showClearPopup = true;

				if (!gameManager.UserData.HasBeatenRuins)
				{
					gameManager.UserData.HasBeatenRuins = true;
					gameManager.SaveUserData();
				}

				animator.SetTrigger(isFinalForm ? "Dead" : "Flee");
				break;
		}

		// state is assigned after the switch, so each case above sees the state being left.
		state = aState;
	}

	public override void DebrisBehaviour(LaneDebris iDebris, Lane iLane, DebrisSpawn iSpawn)
	{
		DebrisSpawnManager spawnManager = DebrisSpawnManager.instance;

		float delay = spawnManager.delayBeforeMoving.Random();

		Vector3 spawnPosition = spawnManager.debrisSpawnTransform.position;

		iDebris.transform.position = new Vector3(spawnPosition.x, spawnPosition.y, spawnPosition.z);

		iDebris.EdgeForward(iSpawn);
		iDebris.MoveIntoPlace(iSpawn);

		// The piece waits out the delay on its own object, so a repool also cancels the wait.
		iDebris.StartCoroutine(DislodgeAfterDelay(iDebris, delay));
	}

	private IEnumerator DislodgeAfterDelay(LaneDebris aDebris, float aDelay)
	{
		yield return new WaitForSeconds(aDelay);

		aDebris.Dislodge();
	}

	public override void DebrisSpawnListener(bool aSpawning)
	{
		// A false value means spawning has ended, which is the signal to become immobilized.
		if (!aSpawning)
		{
			ChangeState(State.Immobilized);
		}
	}

	public override void BossDefeated()
	{
		Singleton<AudioManager>.Instance.FadeOut("BackgroundMusic", 1f);
		Singleton<AudioManager>.Instance.Stop("DizzySource");

		FiniteSingleton<PlayManager>.Instance.CompleteLevel(true);
	}

	public override void BossReset()
	{
		// Repools every LaneDebris in the scene, including heals taken from this boss's pools.
		foreach (LaneDebris debris in FindObjectsOfType<LaneDebris>())
		{
			debris.Repool();
		}
	}

	#endregion

	#region Actions

	private void StartAction(ActionEvent aAction)
	{
		StartCoroutine(ProcessAction(aAction));
	}

	private IEnumerator ProcessAction(ActionEvent aAction)
	{
		// An Attack shakes the camera at once and spawns debris only after the action's delay. Any
		// other ID only waits.
		switch (aAction.ID)
		{
			case "Attack":
				FiniteSingleton<PlayManager>.Instance.Camera2D.Shake(debrisShake.Magnitude, debrisShake.Duration);
				break;
		}

		yield return new WaitForSeconds(aAction.Delay);

		switch (aAction.ID)
		{
			case "Attack":
				SpawnDebris();
				break;
		}
	}

	private IEnumerator ProcessImmobilization()
	{
		dirtParticles.Stop();

		SpawnHeals();

		yield return new WaitForSeconds(reappearanceDelay);

		Module activeModule = FiniteSingleton<PlayManager>.Instance.LevelManager.ActiveModule;

		// Anchoring to the lane at array position 2 makes PickNearbyLane return that lane or one
		// of its direct neighbours.
		currentLane = activeModule.Lanes[2];
		currentLane = PickNearbyLane(true);

		MoveToLane(currentLane, stunnedMovementRate);

		animator.SetTrigger("Stun");

		EnableChompIndicator(true);

		Singleton<AudioManager>.Instance.PlaySoundEffect("DizzySource", "swsd_boss_dizzy_sfx", 1f, true, true);

		yield return new WaitForSeconds(timeToRecover);

		// Recovery waits until the boss leaves the Controlled state, however long that takes after
		// timeToRecover.
		while (state == State.Controlled)
		{
			yield return null;
		}

		EndStun();
	}

	private void EndStun()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Stunned"))
		{
			animator.SetTrigger("Stun Finish");

			Singleton<AudioManager>.Instance.Stop("DizzySource");

			EnableChompIndicator(false);
		}
	}

	#endregion

	#region Lanes

	private Lane PickLane()
	{
		Lane[] lanes = FiniteSingleton<PlayManager>.Instance.LevelManager.ActiveModule.Lanes;

		int laneIndex;

		do
		{
			laneIndex = Random.Range(0, lanes.Length);
		}
		while (currentLane != null && currentLane.Index - 1 == laneIndex);

		return lanes[laneIndex];
	}

	private Lane PickNearbyLane(bool aIncludeCurrentLane = true)
	{
		if (currentLane == null)
		{
			return null;
		}

		int laneNumber;

		do
		{
			// Random.Range with ints excludes the upper bound, so this returns Index-1, Index or
			// Index+1 (1-based), kept within the module's lanes.
			laneNumber = Mathf.Clamp(Random.Range(currentLane.Index - 1, currentLane.Index + 2), 1, FiniteSingleton<PlayManager>.Instance.LevelManager.ActiveModule.Lanes.Length);
		}
		while (!aIncludeCurrentLane && currentLane.Index == laneNumber);

		return FiniteSingleton<PlayManager>.Instance.LevelManager.ActiveModule.Lanes[laneNumber - 1];
	}

	public void MoveToLane(Lane aLane, float aMovementRate = -1f)
	{
		// A rate of zero or less, the default, snaps to the lane's height at once. A positive rate
		// moves there over several frames.
		if (aMovementRate > 0f)
		{
			StartCoroutine(ProcessMovingToLane(aLane, aMovementRate));
		}
		else
		{
			transform.position = new Vector3(transform.position.x, aLane.transform.position.y, transform.position.z);
		}
	}

	public void MoveToLastLane()
	{
		dirtParticles.Play();

		Lane[] lanes = FiniteSingleton<PlayManager>.Instance.LevelManager.ActiveModule.Lanes;

		MoveToLane(lanes[lanes.Length - 1], -1f);
	}

	private IEnumerator ProcessMovingToLane(Lane aLane, float aMovementRate)
	{
		float startingY = transform.position.y;

		float progress = 0f;

		// Progress grows by rate × deltaTime, so a rate of 1 takes about one second. Lerp clamps
		// progress above 1, so the last frame lands exactly on the lane's y. The start y is read
		// once, but the lane's y is read every frame.
		do
		{
			progress += aMovementRate * Time.deltaTime;

			transform.position = new Vector3(transform.position.x, Mathf.Lerp(startingY, aLane.transform.position.y, progress), transform.position.z);

			yield return null;
		}
		while (progress < 1f);
	}

	#endregion

	#region Spawning

	private void SpawnDebris()
	{
		DebrisSpawnManager.instance.EnableSpawning = true;
	}

	private void SpawnHeals()
	{
		// healsSpawnPercent is a chance from 0 to 1. For example, 0.3 spawns heals on about three
		// immobilizations in ten, and 1 or more spawns them every time.
		if (Random.value > healsSpawnPercent)
		{
			return;
		}

		Debug.Log("Going to spawn heals");

		int amount = healsAmount.RandomToInt();

		for (int i = 0; i < amount; i++)
		{
			LaneDebris heal = healPools[Random.Range(0, healPools.Length)].GetObject();

			Lane lane = PickLane();

			// Each heal uses a random pool and a lane other than the current one, takes its x from
			// healsSpawnTransform and keeps its own z.
			heal.transform.position = new Vector3(healsSpawnTransform.position.x, lane.transform.position.y, heal.transform.position.z);

			heal.Dislodge();
		}
	}

	#endregion
}
