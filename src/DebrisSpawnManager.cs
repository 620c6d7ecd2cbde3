/*
 * Spawns debris from object pools in timed, staged sequences. Awake builds one pool per prefab
 * across three arrays, fixes each entry's lane and hooks any Boss in the scene to both events.
 * Setting EnableSpawning to true starts the current stage through SetSpawnStatus. Each piece is
 * handed with its lane to SpawnAction subscribers, which do the placing. When a stage ends,
 * spawning switches itself off, and the next stage waits for the next true.
 */
using UnityEngine;
using System.Collections;
using DalreLia.Runner;
using Resource.Pooling;
using Resource;
using Resource.Properties;

[System.Serializable]
public class DebrisSpawn
{
    //name of this spawn
    public string spawnName;
    //where this spawn will...spawn
    public SpawnLane spawnLane;
    //type of debris
    public SpawnType spawnType;
    //how many objects to spawn
    public int debrisSpawnAmount;
    //time before next spawn
    public float timeTillNextSpawn;

    private int laneIndex;
    public int LaneIndex { get { return laneIndex; } }

    public void Initialize()
    {
        GetLaneIndex();
    }

    /// <summary>
    /// Runs once, from Initialize, so a random entry keeps the lane it drew for the whole run
    /// rather than drawing again on each spawn.
    /// </summary>
    void GetLaneIndex()
    {
        switch(spawnLane)
        {
            case SpawnLane.lane0:
                laneIndex = 0;
                break;
            case SpawnLane.lane1:
                laneIndex = 1;
                break;
            case SpawnLane.lane2:
                laneIndex = 2;
                break;
            case SpawnLane.lane3:
                laneIndex = 3;
                break;
            case SpawnLane.lane4:
                laneIndex = 4;
                break;
            case SpawnLane.random:
                // The integer overload of Random.Range excludes its upper bound, so this yields
                // one of lanes 0 to 4.
                laneIndex = Random.Range(0, 5);
                break;
        }
    }
}

public class DebrisSpawnManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several managers exist, the last one to wake is the one kept here.
    /// </summary>
    public static DebrisSpawnManager instance;

    public Transform debrisSpawnTransform;
    public LaneDebris[] debrisPrefabs;
    public LaneDebris[] stalagPrefabs;
    public LaneDebris[] stalagOtherPrefabs;

    public Vector3 beginningSpawnPos;

    public bool randomizeStages;

    public DebrisSpawnStage[] spawningStages;

    [SerializeField]
    [LimitedRange(0.0f, 0.8f)]
    public LimitedRange delayBeforeMoving;

    private int currentStage;
    private int currentSpawn;
    private int spawnsThisStage;

    private Boss currentBoss;

    private float time;

    private bool enableSpawning;
    /// <summary>
    /// Only an actual change raises OnSpawningChange, so setting true while already true does not
    /// restart a stage.
    /// </summary>
    public bool EnableSpawning
    {
        get
        {
            return enableSpawning;
        }
        set
        {
            if(enableSpawning != value)
            {
                enableSpawning = value;

                if(OnSpawningChange != null)
                {
                    OnSpawningChange(enableSpawning);
                }
            }
        }
    }

    public event OnSpawningBoolChangeDelegate OnSpawningChange;
    public delegate void OnSpawningBoolChangeDelegate(bool newVal);

    public event SpawnActionDelegate SpawnAction;
    public delegate void SpawnActionDelegate(LaneDebris iDebris, Lane iLane, DebrisSpawn iSpawn);

    void Awake()
    {
        instance = this;

        foreach(DebrisSpawnStage stage in spawningStages)
        {
            stage.Initialize();
        }

        // Delegates run in the order they were added, so SetSpawnStatus starts or stops the
        // coroutines before the boss listener hears the change.
        OnSpawningChange += SetSpawnStatus;

        currentBoss = FindObjectOfType(typeof(Boss)) as Boss;

        if(currentBoss != null)
        {
            OnSpawningChange += currentBoss.DebrisSpawnListener;
            SpawnAction += currentBoss.DebrisBehaviour;
        }

        // Shuffling happens once, before any stage starts, so the shuffled order holds for the
        // whole session.
        if (randomizeStages) ShuffleStages();

        debrisPools = new ObjectPool<LaneDebris>[debrisPrefabs.Length];

        for (int i = 0; i < debrisPrefabs.Length; i++)
        {
            debrisPools[i] = new ObjectPool<LaneDebris>(debrisPrefabs[i]);
        }

        stalagPools = new ObjectPool<LaneDebris>[stalagPrefabs.Length];

        for (int i = 0; i < stalagPrefabs.Length; i++)
        {
            stalagPools[i] = new ObjectPool<LaneDebris>(stalagPrefabs[i]);
        }

        stalagOtherPools = new ObjectPool<LaneDebris>[stalagOtherPrefabs.Length];

        for (int i = 0; i < stalagOtherPrefabs.Length; i++)
        {
            stalagOtherPools[i] = new ObjectPool<LaneDebris>(stalagOtherPrefabs[i]);
        }
    }

    /// <summary>
    /// The stage needs at least one entry, because entry 0 is read immediately.
    /// </summary>
    void BeginSpawnStage(int stage)
    {
        currentStage = stage;
        currentSpawn = 0;
        spawnsThisStage = spawningStages[currentStage].spawnsThisStage.Length;

        StartCoroutine(SpawnDebris(spawningStages[currentStage].spawnsThisStage[currentSpawn]));
    }

    ObjectPool<LaneDebris>[] debrisPools;
    ObjectPool<LaneDebris>[] stalagPools;
    ObjectPool<LaneDebris>[] stalagOtherPools;

    /// <summary>
    /// Spawns all pieces of one entry at once, waits, then chains the next entry as a new
    /// coroutine. After the last entry of a stage, it moves to the next stage, wrapping to 0, and
    /// switches spawning off until something turns it on again. Switching it off stops the chain.
    /// </summary>
    IEnumerator SpawnDebris(DebrisSpawn spawn)
    {
        //amount of debris to spawn at once
        int debrisToSpawn = spawn.debrisSpawnAmount;
        int debrisSpawned = 0;

        while (debrisSpawned < debrisToSpawn)
        {
            LaneDebris debris = null;

            // The type chooses the pool array, and a random pool within it supplies the piece; any
            // unlisted type falls back to the rock pools.
            switch(spawn.spawnType)
            {
                case SpawnType.rock:
                    debris = debrisPools[Random.Range(0, debrisPools.Length)].GetObject();
                    break;
                case SpawnType.stalag:
                    debris = stalagPools[Random.Range(0, stalagPools.Length)].GetObject();
                    break;
                case SpawnType.stalagother:
                    debris = stalagOtherPools[Random.Range(0, stalagOtherPools.Length)].GetObject();
                    break;
                default:
                    debris = debrisPools[Random.Range(0, debrisPools.Length)].GetObject();
                    break;
            }

            // The lane is looked up in whichever level module is active at the moment each piece
            // spawns.
            Lane lane = FiniteSingleton<PlayManager>.Instance.LevelManager.ActiveModule.Lanes[spawn.LaneIndex];

            // This method never moves the piece itself; without a subscriber, pieces are taken
            // from the pool and left where they are.
            if (SpawnAction != null) SpawnAction(debris, lane, spawn);

            debrisSpawned++;
        }

        yield return new WaitForSeconds(spawn.timeTillNextSpawn);

        currentSpawn++;
        // Example: a stage with 3 entries runs entries 0, 1 and 2; after the wait for entry 2,
        // currentSpawn is 3, so the stage index advances, wrapping to 0 past the last stage.
        if(currentSpawn >= spawnsThisStage)
        {
            currentStage++;
            if (currentStage >= spawningStages.Length)
            {
                currentStage = 0;
            }
            EnableSpawning = false;
        }
        else
        {
            StartCoroutine(SpawnDebris(spawningStages[currentStage].spawnsThisStage[currentSpawn]));
        }
    }

    /// <summary>
    /// True restarts the stored stage from its first entry; false stops every coroutine on this
    /// component, which ends the running chain.
    /// </summary>
    void SetSpawnStatus(bool val)
    {
        if(val)
        {
            BeginSpawnStage(currentStage);
        }
        else
        {
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Walks down from the last index and swaps each slot with a random earlier slot; the integer
    /// Random.Range excludes i, so the swap partner is always a different slot.
    /// </summary>
    void ShuffleStages()
    {
        Debug.Log("Shuffling stages!");
        for(int i = spawningStages.Length - 1; i > 0; i--)
        {
            int n = Random.Range(0, i);
            DebrisSpawnStage temp = spawningStages[i];
            spawningStages[i] = spawningStages[n];
            spawningStages[n] = temp;
        }
    }
}
