/*
 * Drives a lane-based boss through a timed loop. While Active, Update counts down to an attack,
 * and ChangeState(Attacking) starts the "Attack" action, which turns on debris spawning after the
 * action's delay. DebrisSpawnListener returns the boss to Active once spawning stops. A frontal
 * hit by an ice_wall obstacle turns off the boss's colliders and triggers the Lunge animation.
 * Changing to Immobilized stops the stalk strike and runs ProcessImmobilization, which stuns the
 * boss in a lane near the middle until timeToRecover passes or a hit ends it. The flags
 * toggleProcess, ignoreCollision and ignoreStateChange are shared between ChangeState, Update,
 * OnCollisionEnter2D and EndStun, and reaching zero health switches to Dead.
 */
using System.Collections;
using UnityEngine;
using Resource.Properties;
using DalreLia.Runner;

public class ArcticOrca : Boss
{
    [Header("Action Data")]
    [SerializeField][LimitedRange(0, 100)][Tooltip("Action rate starts at max gets reduced over time to its minimum value. Rate is time in seconds so as it goes down it gets faster.")]
    private LimitedRange actionRateRange = null;
    [SerializeField][Tooltip("The rate at which the action rate will decay to its minimum amount (minimum action rate means faster)")]
    private float actionRateDecay = 0.1f;

    [Header("Orca Data")]
    [SerializeField] bool isFinalForm = false;
    [SerializeField][Tooltip("After lunging and spawning debris this is the time it takes for the orca to reappear in a stunned state")]
    private float reappearanceDelay = 0.0f;
    [SerializeField][Tooltip("After reappearing in a stunned state how long until the orca fully recovers")]
    private float timeToRecover = 3f;
    [SerializeField][Tooltip("The rate of movement from lane to lane when stunned")]
    private float stunnedMovementRate = 1f;
    [SerializeField] private ParticleSystem damageParticles;
    [SerializeField] private Resource.ObjectShakeData debrisShake = null;
    [SerializeField] private float damageToPlayer = 0;
    [SerializeField] private Collider2D levelBounds;
    /// <summary>
    /// lungeCol and atkCol are turned off by a frontal ice wall hit and back on when an attack
    /// starts; frontCol is turned back on only in EndStun.
    /// </summary>
    [SerializeField] private Collider2D lungeCol;
    [SerializeField] private Collider2D atkCol;
    [SerializeField] private Collider2D frontCol;

    /// <summary>
    /// Seconds left before the next attack while Active.
    /// </summary>
    private float currentTime = 0.0f;
    /// <summary>
    /// Set when going from Immobilized to Active, or on a change to None; the next Active Update
    /// clears it and requeues stalk movement toward the player's lane.
    /// </summary>
    private bool toggleProcess = false;
    private bool ignoreCollision = false;
    private bool ignoreStateChange = false;

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Activate()
    {
        // Starts the first countdown at the current Max.
        currentTime = actionRateRange.Max;
    }

    public override void Update()
    {
        switch (state)
        {
            case State.Active:
                currentTime -= Time.deltaTime;
                // Max is lowered by actionRateDecay per second, so later countdowns are shorter:
                // with Max 5 and decay 0.1, ten seconds of Active time leave Max at 4.
                actionRateRange.Max -= Time.deltaTime * actionRateDecay;

                // The timer restarts even when ChangeState refuses the change because
                // ignoreStateChange is set, in which case the boss stays Active for another full
                // round.
                if(currentTime <= 0.0f)
                {
                    
                    ChangeState(State.Attacking);
                    currentTime = actionRateRange.Max;
                }

                // Runs in Update after ChangeState has finished, so state already reads Active
                // when the movement queue is processed.
                if(toggleProcess)
                {
                    toggleProcess = false;
                    StalkMovementManager.instance.ProcessMovementQueue(PlayManager.Instance.PlayerController.CurrentLane);
                }

                break;
            case State.Attacking:
                break;
        }
    }

    /// <summary>
    /// Runs the action as a coroutine so its delay does not block the caller.
    /// </summary>
    public void StartAction(Resource.ActionEvent aAction)
    {
        StartCoroutine(ProcessAction(aAction));
    }

    private IEnumerator ProcessAction(Resource.ActionEvent aAction)
    {
        // This pass runs before the delay: "Strike" only fires the attack animation, while
        // "Attack" does nothing until the wait ends.
        switch (aAction.ID)
        {
            case "Attack":
                break;
            case "Strike":
                Debug.Log("STRIKE!");
                animator.SetTrigger("Attack");
                break;
        }

        yield return new WaitForSeconds(aAction.Delay);

        // After Delay seconds an "Attack" turns on debris spawning; the boss leaves Attacking only
        // when DebrisSpawnListener later reports that spawning has stopped.
        switch (aAction.ID)
        {
            case "Attack":
                SpawnDebris();
                break;
        }
    }

    /// <summary>
    /// A hit that leaves health above zero also calls EndStun, so damage taken during a stun ends
    /// it early; EndStun does nothing outside a Stunned-tagged animator state.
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
    /// The switch reads the state being left, because state is only overwritten at the end; that is
    /// why checks such as state == State.Immobilized refer to the previous state.
    /// </summary>
    public override void ChangeState(State aState)
    {
        Debug.Log("Changing state to: " + aState);

        // Same-state requests are refused before ignoreStateChange is checked, and neither refusal
        // changes any flag.
        if (state == aState)
        {
            Debug.LogWarning("[Boss] Changing to the same state : " + aState);
            return;
        }

        if(ignoreStateChange)
        {
            Debug.Log("state change ignored.");
            return;
        }

        switch (aState)
        {
            case State.Active:
                // Skips the cry and the Idle trigger when the animator is already in an
                // Idle-tagged state or when the boss is coming out of Controlled.
                if(!animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle") && state != State.Controlled)
                {
			        Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffectOneShot("swsd_orca_cry_sfx", 1.0f);
                    animator.SetTrigger("Idle");
                }

                if(state == State.Immobilized)
                {
                    toggleProcess = true;
                }

                break;
            case State.Immobilized:
                StalkMovementManager.instance.StopStrike();
                StartCoroutine(ProcessImmobilization());
                break;
            case State.Attacking:
                
                StartAction(GetAction("Attack"));

                // Entering an attack also clears what a stun or lunge left behind: the dizzy loop,
                // the chomp indicator, both ignore flags, and the lunge and attack colliders.
                Resource.Singleton<Resource.AudioManager>.Instance.Stop("DizzySource");
                EnableChompIndicator(false);

                ignoreCollision = false;
                ignoreStateChange = false;
               
                lungeCol.enabled = true;
                atkCol.enabled = true;
                break;
            case State.Dead:
                // Halts pending actions, stun sequences and lane moves so none of them trigger
                // animations after death.
                StopAllCoroutines();

    	        Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffectOneShot("swsd_orca_cry_02_sfx", 1.0f);
                Resource.Singleton<GameManager>.Instance.showClearPopup = true;

                // The save is written only the first time this boss is beaten.
                if (!Resource.Singleton<GameManager>.Instance.UserData.HasBeatenArctic)
                {
                    Resource.Singleton<GameManager>.Instance.UserData.HasBeatenArctic = true;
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
            case State.None:
                // Requests movement processing for the next time the boss is Active.
                toggleProcess = true;
                break;
        }

        state = aState;
    }

    /// <summary>
    /// Waits reappearanceDelay, reappears stunned in a lane near the middle, waits timeToRecover,
    /// then waits out any Controlled state before ending the stun.
    /// </summary>
    private IEnumerator ProcessImmobilization()
    {
        Debug.Log("A");
        yield return new WaitForSeconds(reappearanceDelay);

        Module module = PlayManager.Instance.LevelManager.ActiveModule;
        // Seeds currentLane with array slot 2 so PickNearbyLane chooses around it rather than
        // around wherever the boss was.
        currentLane = module.Lanes[2];
        currentLane = PickNearbyLane(true);
        // A positive stunnedMovementRate makes the boss glide; zero or less snaps it into the
        // lane.
        MoveToLane(currentLane, stunnedMovementRate);
        animator.SetTrigger("Stun");
        Debug.Log("B");

        EnableChompIndicator(true);
        Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffect("DizzySource", "swsd_boss_dizzy_sfx", 1.0f, true, true);

        yield return new WaitForSeconds(timeToRecover);
        Debug.Log("C");

        // The stun cannot end while the boss is Controlled; the loop checks this once per frame.
        while(state == State.Controlled)
        {
            yield return null;
        }

        EndStun();
    }

    /// <summary>
    /// Compares Index - 1 with the zero-based random slot, so Index is treated as one-based; with
    /// no current lane, any slot is accepted.
    /// </summary>
    private Lane PickLane()
    {
        int randomLane;
        int lanesLength = PlayManager.Instance.LevelManager.ActiveModule.Lanes.Length;

        // Avoid grabbing the same lane as we're already on
        do
        {
            randomLane = Random.Range(0, lanesLength);
        }
        while (currentLane != null && (currentLane.Index - 1) == randomLane);

        return PlayManager.Instance.LevelManager.ActiveModule.Lanes[randomLane];
    }

    /// <summary>
    /// Returns null when the boss has no current lane; with aIncludeCurrentLane false, it redraws
    /// until the index differs from the current one.
    /// </summary>
    private Lane PickNearbyLane(bool aIncludeCurrentLane = true)
    {
        if (currentLane != null)
        {
            Module module = PlayManager.Instance.LevelManager.ActiveModule;

            int index = 0;
            do
            {
                // Random.Range on ints excludes the upper bound, so this picks Index-1, Index or
                // Index+1, kept within the module's lanes. With Index 3 the array slot is 1, 2 or 3.
                index = Mathf.Clamp(Random.Range(currentLane.Index - 1, currentLane.Index + 2), 1, module.Lanes.Length);
            }
            while (!aIncludeCurrentLane && (currentLane.Index == index));

            return module.Lanes[index - 1];
        }

        return null;
    }

    /// <summary>
    /// A rate of zero or less, including the default -1, sets the boss's y to the lane at once; x
    /// and z are always kept.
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
    /// Advances progress by aMovementRate per second and lerps y from the starting height, so a
    /// rate of 2 reaches the lane after about 0.5 seconds. Lerp clamps at 1 and the lane's y is
    /// reread each frame, so the last step lands on it.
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

    /// <summary>
    /// Nothing happens while ignoreCollision is set. Every obstacle hit is passed to the obstacle,
    /// but only an ice_wall meeting a contact collider named DebrisColliderFront outside
    /// Immobilized and Controlled starts the lunge.
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D aCollision)
    {
        Obstacle obstacle = aCollision.gameObject.GetComponent<Obstacle>();

        if (obstacle != null && !ignoreCollision)
        {
            obstacle.HandleCollision(this);

            var contactPoint = aCollision.contacts[0];

            if(obstacle.ID == "ice_wall" && state != State.Immobilized && state != State.Controlled && contactPoint.otherCollider.gameObject.name == "DebrisColliderFront")
            {
                Debug.Log("we collide.");
                // These colliders stay off until the Attacking change turns on the lunge and
                // attack colliders and EndStun turns on the attack and front colliders.
                lungeCol.enabled = false;
                atkCol.enabled = false;
                frontCol.enabled = false;
                animator.SetTrigger("Lunge");
            }
        }
    }

    /// <summary>
    /// Starts stalk movement toward the player's current lane.
    /// </summary>
    public void BeginAi()
    {
        StalkMovementManager.instance.ProcessMovementQueue(PlayManager.Instance.PlayerController.CurrentLane);
    }

    private void SpawnDebris()
    {
        // Only turns spawning on; DebrisSpawnListener(false) is what later returns the boss to
        // Active.
        DebrisSpawnManager.instance.EnableSpawning = true;
    }

    private void EndStun()
    {
        // Does nothing unless the animator's current layer-0 state is tagged Stunned, so calling
        // it outside a stun changes nothing.
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Stunned"))
        {
            animator.SetTrigger("Stun Finish");

            Resource.Singleton<Resource.AudioManager>.Instance.Stop("DizzySource");
            EnableChompIndicator(false);

            ignoreCollision = false;
            ignoreStateChange = false;

            atkCol.enabled = true;
            frontCol.enabled = true;
        }
    }

    /// <summary>
    /// A report that spawning stopped sends the boss back to Active; a report that it started is
    /// ignored.
    /// </summary>
    public override void DebrisSpawnListener(bool aSpawning)
    {
        if(!aSpawning)
        {
            ChangeState(State.Active);
        }
    }

    public override void BossDefeated()
    {
        // Fades the music over one second, stops the dizzy loop in case the boss died while
        // stunned, and completes the level.
        Resource.Singleton<Resource.AudioManager>.Instance.FadeOut("BackgroundMusic", 1.0f);
        Resource.Singleton<Resource.AudioManager>.Instance.Stop("DizzySource");
        PlayManager.Instance.CompleteLevel(true);
    }

    public override void BossReset()
    {
        // FindObjectsOfType returns only active LaneDebris, and each of them is returned to its
        // pool.
        LaneDebris[] debrises = FindObjectsOfType<LaneDebris>();

        foreach (LaneDebris debris in debrises)
        {
            debris.Repool();
        }
    }
}
