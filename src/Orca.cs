/*
 * Drives a lane-based boss that alternates aimed attacks with a lunge. While Active, Update counts
 * down and switches to Attacking, which runs "Attack" on the player's lane until
 * actionsBeforeLunge attacks have been made, then runs "Lunge" across the middle lanes. Each
 * action first marks its lanes with pooled indicators for the action's delay, then snaps the boss
 * to the lane and fires the matching animation and sound. Changing to Immobilized shakes the
 * camera, drops pooled debris into the player's lane, and leaves the boss stunned in a nearby lane
 * until timeToRecover passes or a hit ends it. The pools are built in Initialize and are needed by
 * every action and debris drop.
 */
using System.Collections;
using UnityEngine;
using Resource.Properties;
using DalreLia.Runner;
using Resource.Pooling;

public class Orca : Boss
{
    [Header("Action Data")]
    [SerializeField][LimitedRange(0, 100)][Tooltip("Action rate starts at max gets reduced over time to its minimum value. Rate is time in seconds so as it goes down it gets faster.")]
    private LimitedRange actionRateRange = null;
    [SerializeField][Tooltip("The rate at which the action rate will decay to its minimum amount (minimum action rate means faster)")]
    private float actionRateDecay = 0.1f;
    /// <summary>
    /// Number of Attack actions made before an Attacking change becomes a Lunge; with 3 the pattern
    /// is Attack, Attack, Attack, Lunge.
    /// </summary>
    [SerializeField] private int actionsBeforeLunge = 3;
    

    [Header("Orca Data")]
    [SerializeField] bool isFinalForm = false;
    [SerializeField][Tooltip("After lunging and spawning debris this is the time it takes for the orca to reappear in a stunned state")]
    private float reappearanceDelay = 0.0f;
    [SerializeField][Tooltip("After reappearing in a stunned state how long until the orca fully recovers")]
    private float timeToRecover = 3f;
    [SerializeField][Tooltip("The rate of movement from lane to lane when stunned")]
    private float stunnedMovementRate = 1f;

    [Header("Object Data")]
    [SerializeField] private Transform entity = null;
    [SerializeField] private LaneIndicator indicatorPrefab = null;
    [SerializeField] private Transform debrisSpawnTransform = null;
    [SerializeField] private ParticleSystem damageParticles;
    /// <summary>
    /// Initialize builds one pool per prefab, and each debris piece is taken from a randomly chosen
    /// pool.
    /// </summary>
    [SerializeField] private LaneDebris[] debrisPrefabs = null;
	/// <summary>
	/// Seconds waited after each debris piece, drawn anew every time.
	/// </summary>
	[SerializeField][LimitedRange(0, 100)] private LimitedRange debrisSpawnDelay = null;
	/// <summary>
	/// Range for how many pieces one immobilization drops, turned into an int by RandomToInt.
	/// </summary>
	[SerializeField][LimitedRange(0, 100)] private LimitedRange debrisAmount = null;
    [SerializeField] private Resource.ObjectShakeData debrisShake = null;

    [Header("Sounds")]
    [SerializeField] private Resource.AudioClipExtended crashSFX = null;

    private float currentTime = 0.0f;
    /// <summary>
    /// Attacks made since the last lunge; reset by Activate and by each lunge.
    /// </summary>
    private int actionsCount = 0;
    private ObjectPool<LaneDebris>[] debrisPools = null;
    private ObjectPool<LaneIndicator> indicatorPool = null;

    public override void Initialize()
    {
        // The pools are only built when initialized is false, so repeat calls keep the existing
        // pools.
        if (!initialized)
        {
            indicatorPool = new ObjectPool<LaneIndicator>(indicatorPrefab);

            debrisPools = new ObjectPool<LaneDebris>[debrisPrefabs.Length];
            for(int i = 0; i < debrisPrefabs.Length; i++)
            {
                debrisPools[i] = new ObjectPool<LaneDebris>(debrisPrefabs[i]);
            }
        }

        // make sure to call base.Initialize() to do all the state & health initialization
        base.Initialize();
    }

    public override void Activate()
    {
        // Restarts the attack pattern and starts the first countdown from the current Max.
        actionsCount = 0;
        currentTime = actionRateRange.Max;
    }

    public override void Update()
    {
        switch(state)
        {
            case State.Active:
                currentTime -= Time.deltaTime;
                // Max shrinks by actionRateDecay each second, so the gap between attacks gets
                // smaller: with decay 0.1 and Max 4, twenty seconds of Active time leave Max at 2.
                actionRateRange.Max -= Time.deltaTime * actionRateDecay;

                // Leaving Active pauses the countdown; it continues from the reset value when the
                // boss is Active again.
                if(currentTime <= 0.0f)
                {
                    ChangeState(State.Attacking);
                    currentTime = actionRateRange.Max;
                }
                break;
            case State.Attacking:
                break;
        }
    }

    private void StartAction(Resource.ActionEvent aAction)
    {
        StartCoroutine(ProcessAction(aAction));
    }

    private IEnumerator ProcessAction(Resource.ActionEvent aAction)
    {
        // Both actions fire the same Start Action trigger before the lane warning.
        animator.SetTrigger("Start Action");

        switch (aAction.ID)
        {
            case "Attack":
                // Locks the target to the player's lane at the moment of the warning; after the
                // delay the boss moves there even if the player has left it.
                currentLane = PickLane();
                HighlightLane(currentLane, aAction.Delay);

                Debug.Log(aAction.ID + " " + aAction + " " + aAction.Delay);

                break;
            case "Lunge":
                Module module = PlayManager.Instance.LevelManager.ActiveModule;
                // Warns on array slots 1 to 3 and centres the boss on slot 2; the three calls also
                // play the indicator sound three times in the same frame.
                HighlightLane(module.Lanes[1], aAction.Delay);
                HighlightLane(module.Lanes[2], aAction.Delay);
                HighlightLane(module.Lanes[3], aAction.Delay);
                currentLane = module.Lanes[2];
                break;
        }

        yield return new WaitForSeconds(aAction.Delay);

        // Called without a rate, so the boss snaps to the chosen lane instead of gliding.
        MoveToLane(currentLane);

        switch (aAction.ID)
        {
            case "Attack":
                animator.SetTrigger("Attack");

		        Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffectOneShot("swsd_boss_lunge_sfx", 1.0f);
                break;
            case "Lunge":
                animator.SetTrigger("Lunge");

                Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffectOneShot("swsd_boss_lunge_sfx", 1.0f);
                break;
        }
    }

    /// <summary>
    /// A hit that leaves health above zero also ends a stun through EndStun, which does nothing
    /// outside a Stunned-tagged animator state.
    /// </summary>
    public override void Damage(float aAmount)
    {
        health -= aAmount;
        damageParticles.Play();

        PlayManager.Instance.LevelUI.BossStaminaUI.UpdateStamina(health);

        if (health <= 0)
        {
	        Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffectOneShot("swsd_boss_flip_sfx", 1.0f);
            ChangeState(State.Dead);
        }
        else
        {
            EndStun();
        }
    }

    /// <summary>
    /// The switch reads the state being left, since state is only replaced at the end; a request
    /// for the current state is refused with no side effects.
    /// </summary>
    public override void ChangeState(State aState)
    {
        if (state == aState)
        {
            Debug.LogWarning("[Boss] Changing to the same state: " + aState);
            return;
        }

        switch (aState)
        {
            case State.Active:

                if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle") && state != State.Controlled)
                {
		            Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffectOneShot("swsd_orca_cry_sfx", 1.0f);
                    animator.SetTrigger("Idle");
                }

                break;
            case State.Immobilized:
                StartCoroutine(ProcessImmobilization());
                break;
            case State.Attacking:

                // Reaching the count resets it and lunges; otherwise the attack is counted first.
                // With actionsBeforeLunge at 0, every attack is a lunge.
                if (actionsCount >= actionsBeforeLunge)
                {
                    actionsCount = 0;
                    StartAction(GetAction("Lunge"));
                }
                else
                {
                    actionsCount++;
                    StartAction(GetAction("Attack"));
                }

                break;
            case State.Dead:
                // Stops pending actions, debris drops and stun sequences so none of them act after
                // death.
                StopAllCoroutines();

		        Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffectOneShot("swsd_orca_cry_02_sfx", 1.0f);
                Resource.Singleton<GameManager>.Instance.showClearPopup = true;

                // The win is saved only the first time this boss is beaten.
                if(!Resource.Singleton<GameManager>.Instance.UserData.HasBeatenTropics)
                {
                    Resource.Singleton<GameManager>.Instance.UserData.HasBeatenTropics = true;
                    Resource.Singleton<GameManager>.Instance.SaveUserData();
                }



                if (isFinalForm)
                {
                    animator.SetTrigger("Dead");
                }
                else
                {
                    animator.SetTrigger("Flee");
                }
                break;
        }

        state = aState;
    }

    /// <summary>
    /// Waits for the whole debris drop, including the delay after the last piece, before
    /// reappearanceDelay starts; the stun then lasts timeToRecover plus any time spent Controlled.
    /// </summary>
    private IEnumerator ProcessImmobilization()
	{
        PlayManager.Instance.Camera2D.Shake(debrisShake.Magnitude, debrisShake.Duration);
        yield return StartCoroutine(SpawnDebris());

        yield return new WaitForSeconds(reappearanceDelay);

        // Chooses among the current lane and its neighbours, so the boss reappears close to its
        // current lane.
        currentLane = PickNearbyLane(true);
        MoveToLane(currentLane, stunnedMovementRate);

        animator.SetTrigger("Stun");

        EnableChompIndicator(true);
        Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffect("DizzySource", "swsd_boss_dizzy_sfx", 1.0f, true, true);

        yield return new WaitForSeconds(timeToRecover);

        while (state == State.Controlled)
        {
            yield return null;
        }

        EndStun();
    }

    /// <summary>
    /// Every target, for attacks and for debris, is the player's lane at the moment of the call.
    /// </summary>
    private Lane PickLane()
    {
        return PlayManager.Instance.PlayerController.CurrentLane;
    }

    private Lane PickNearbyLane(bool aIncludeCurrentLane = true)
    {
        if (currentLane != null)
        {
            int index = 0;
            do
            {
                index = Mathf.Clamp(Random.Range(currentLane.Index - 1, currentLane.Index + 2), 1, PlayManager.Instance.LevelManager.ActiveModule.Lanes.Length);
            }
            while (!aIncludeCurrentLane && (currentLane.Index == index));

            // Same sampling as ArcticOrca: one of Index-1, Index or Index+1 within the module's
            // lanes, converted to a 0-based slot.
            return PlayManager.Instance.LevelManager.ActiveModule.Lanes[index - 1];
        }

        return null;
    }

    /// <summary>
    /// Places a pooled indicator at the boss spawn's x and z on the lane's height and passes
    /// aIndicateTime to StartTimedRepool, so the warning lasts as long as the action's delay.
    /// </summary>
    private void HighlightLane(Lane aLane, float aIndicateTime)
	{
        PlayManager playManager = PlayManager.Instance;
        LaneIndicator indicator = indicatorPool.GetObject();
        indicator.transform.position = new Vector3(playManager.BossSpawnTransform.position.x, aLane.transform.position.y, playManager.BossSpawnTransform.position.z);

        Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffectOneShot("swsd_boss_indicator_3x_sfx", 1.0f);

        indicator.StartTimedRepool(aIndicateTime);
	}

	/// <summary>
	/// A rate of zero or less, which includes the default, moves y to the lane at once; a positive
	/// rate starts a glide that advances by that rate each second.
	/// </summary>
	public void MoveToLane(Lane aLane, float aMovementRate = -1)
    {
        if (aMovementRate > 0.0f)
        {
            StartCoroutine(ProcessMovingToLane(aLane, aMovementRate));
        }
        else
        {
            transform.position = new Vector3(transform.position.x, aLane.transform.position.y, transform.position.z);
        }
    }

    /// <summary>
    /// The glide's progress is rate times elapsed seconds, so at rate 1 it reaches the lane after
    /// about one second. Lerp clamps progress at 1, and the lane's y is reread every frame.
    /// </summary>
    IEnumerator ProcessMovingToLane(Lane aLane, float aMovementRate)
    {
        var yStartingPosition = transform.position.y;
        var time = 0.0f;

        do
        {
            time += aMovementRate * Time.deltaTime;
            transform.position = new Vector3(transform.position.x, Mathf.Lerp(yStartingPosition, aLane.transform.position.y, time), transform.position.z);
            yield return null;
        }
        while (time < 1.0f);
    }

    private IEnumerator SpawnDebris()
    {
        // If the drawn amount is zero or less, no debris falls, but the crash sound still plays.
        var debrisToSpawn = debrisAmount.RandomToInt();
        var debrisSpawned = 0;
        
        if (crashSFX != null)
        {
            Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffectOneShot(crashSFX.Clip, crashSFX.Volume);
        }

        // Drop some debris onto the field
        while (debrisSpawned < debrisToSpawn)
        {
            // Each piece uses a random prefab's pool and the player's lane at that moment, so a
            // moving player is followed piece by piece; z keeps the debris's own value.
            var debris = debrisPools[Random.Range(0, debrisPools.Length)].GetObject();
            var lane = PickLane();
            debris.transform.position = new Vector3(debrisSpawnTransform.position.x, lane.transform.position.y, debris.transform.position.z);
            debris.Dislodge();
            debrisSpawned++;

            // The wait follows every piece, the last one included.
            yield return new WaitForSeconds(debrisSpawnDelay.Random());
        }
    }

    private void EndStun()
    {
        // Ends the stun only when the animator is in a Stunned-tagged state.
        if(animator.GetCurrentAnimatorStateInfo(0).IsTag("Stunned"))
        {
            animator.SetTrigger("Stun Finish");

            Resource.Singleton<Resource.AudioManager>.Instance.Stop("DizzySource");
            EnableChompIndicator(false);
        }
    }

    

    /// <summary>
    /// Fades the music over one second, stops any dizzy loop left from a stun, and completes the
    /// level.
    /// </summary>
    public override void BossDefeated()
    {
        Resource.Singleton<Resource.AudioManager>.Instance.FadeOut("BackgroundMusic", 1.0f);
        Resource.Singleton<Resource.AudioManager>.Instance.Stop("DizzySource");
        PlayManager.Instance.CompleteLevel(true);
    }

    public override void BossReset()
    {
        // FindObjectsOfType finds only active LaneDebris, and each one is returned to its pool.
        LaneDebris[] debrises = FindObjectsOfType<LaneDebris>();

        foreach (LaneDebris debris in debrises)
        {
            debris.Repool();
        }
    }
}
