/*
 * Runs one play session of the level chosen in GameManager. Initialize loads modules, spawns or
 * reuses the player, and sets up the camera, water and UI, then waits for the loading screen or a
 * fade before InitializeVisually starts the countdown; when the countdown completes, the player
 * and level manager are activated. The level manager's pattern-complete event either brings in the
 * boss once or completes the level, and completion and failure both end in DisplayEndOfLevel,
 * which records score, rank and unlocks and saves user data. Restart fades in, resets state and
 * calls Initialize again with restarting set, which skips camera and water setup. Leaving goes
 * through NavigateToLevelSelect, which may play a video ad first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using Analytics;
using Resource;
using Resource.Cameras;
using Resource.Properties;
using Resource.Rewards;

using RavingBots.Water2D;

using DalreLia.Runner;

public class PlayManager : FiniteSingleton<PlayManager>
{
    [Header("Delays")]

    [SerializeField]
    private float bossAppearanceDelay = 1.0f;
    [SerializeField]
    private float levelCompletionDelay = 1.0f;

    [SerializeField]
    private MovingLevelManager levelManager;
    [SerializeField]
    private Camera2D camera2D;
    [SerializeField]
    private Transform bossSpawnTransform;

    [SerializeField]
    private Collider2D levelBounds;

    [Header("UI")]

    [SerializeField]
    private LevelUI levelUI;

    [Header("Water")]

    [SerializeField]
    private Water2DMaterialScaler water;
    [SerializeField]
    private MeshRenderer waterRenderer;
    [SerializeField]
    private Material[] waterMaterials;

    [Header("Testing")]

    [SerializeField]
    private bool test;
    [SerializeField]
    [Visibility("test", true)]
    private bool usePattern;
    [SerializeField]
    [Visibility("test", true)]
    private bool repeatPattern;

    [SerializeField]
    [Visibility("test", true)]
    private Shark sharkType;
    [SerializeField]
    [Visibility("test", true)]
    [Range(0, 5)]
    private int sharkLevel;

    [SerializeField]
    [Visibility("test", true)]
    private LevelEnvironment environment;
    [SerializeField]
    [Range(1, 10)]
    [Visibility("test", true)]
    private int levelIndex;

    /// <summary>
    /// Instantiated from the current shark's prefab only while null, so the same player object is
    /// reused across restarts.
    /// </summary>
    private SharkController player;
    /// <summary>
    /// Set only by ActivateBoss, and destroyed by ProcessRetart when bossActivated is set.
    /// </summary>
    private Boss boss;

    /// <summary>
    /// Starts as Failure and is overwritten by DisplayEndOfLevel; read through CompletionResult.
    /// </summary>
    private LevelResult completionResult = LevelResult.Failure;
    private PauseUI pauseUI;

    /// <summary>
    /// Cached by the first Initialize so restarts reuse the same modules instead of loading them
    /// again.
    /// </summary>
    private Module[] loadedModules;

    /// <summary>
    /// Makes OnPatternComplete start the boss sequence only once; after it is set, a pattern
    /// completion completes the level instead.
    /// </summary>
    private bool bossActivated = false;
    private bool bossDefeated = false;
    /// <summary>
    /// True only between ProcessRetart and the end of the next Initialize; it makes Initialize keep
    /// the player's x, skip camera and water setup, and use the level fade instead of the loading
    /// screen.
    /// </summary>
    private bool restarting = false;
    /// <summary>
    /// When true, NavigateToLevelSelect does not count this run toward the ad threshold.
    /// </summary>
    private bool adViewed = false;
    /// <summary>
    /// True while a run is in progress; CompleteLevel and FailLevel clear it, and Update only
    /// toggles the pause UI while it is set.
    /// </summary>
    private bool active = false;

    /// <summary>
    /// Incremented by each Revive and reset to 0 on restart.
    /// </summary>
    private int playAttempts = 0;
    /// <summary>
    /// Reset to 0 on restart; otherwise changed only through MaxConsumables.
    /// </summary>
    private int maxConsumables = 0;

    /// <summary>
    /// Computed from the player's rank score by DisplayEndOfLevel on success and again by
    /// CheckEndRewards.
    /// </summary>
    private int rank = 0;

    /// <summary>
    /// When true, returning from the background does not open the pause UI, and Escape forces it
    /// closed instead of toggling it.
    /// </summary>
    [HideInInspector]
    public bool ignorePauseScreen = false;

    public SharkController PlayerController
    {
        get
        {
            return player;
        }
    }

    public LevelManager LevelManager
    {
        get
        {
            return levelManager;
        }
    }

    public Camera2D Camera2D
    {
        get
        {
            return camera2D;
        }
    }

    public LevelUI LevelUI
    {
        get
        {
            return levelUI;
        }
    }

    public LevelResult CompletionResult
    {
        get
        {
            return completionResult;
        }
    }

    public int PlayAttempts
    {
        get
        {
            return playAttempts;
        }
    }

    public int MaxConsumables
    {
        get
        {
            return maxConsumables;
        }
        set
        {
            maxConsumables = value;
        }
    }

    public Transform BossSpawnTransform
    {
        get
        {
            return bossSpawnTransform;
        }
    }

    public Boss Boss
    {
        get
        {
            return boss;
        }
    }

    public int Rank
    {
        get
        {
            return rank;
        }
    }

    public bool Test

    {
        get
        {
            return test;
        }
    }

    public bool AdViewed
    {
        get
        {
            return adViewed;
        }
        set
        {
            adViewed = value;
        }
    }

    /// <summary>
    /// Overrides Awake without calling the base so GameManager is initialized before Start reads
    /// its current environment, level and shark.
    /// </summary>
    protected override void Awake()
    {
        Singleton<GameManager>.Instance.Initialize();
    }

    void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        base.Initialize();

        active = true;

        EnvironmentData environment = Singleton<GameManager>.Instance.CurrentEnvironment;
        LevelData level = Singleton<GameManager>.Instance.CurrentLevel;

        // Modules load only on the first call; restarts keep the cached array.
        if (loadedModules == null)
        {
            loadedModules = Resources.LoadAll<Module>(environment.ModulesDirectory);
        }

        levelManager.Setup(loadedModules, null, level.Pattern, false, level.EntranceModuleID);

        // ProcessRetart removes this handler before calling Initialize again, so it is subscribed
        // once per run.
        LevelManager.OnPatternComplete += OnPatternComplete;

        // StartingLane is 1-based: a StartingLane of 2 picks Lanes[1] of the first spawned module.
        Lane spawnLane = levelManager.SpawnedModules[0].Lanes[level.StartingLane - 1];

        if (player == null)
        {
            player = Instantiate<SharkController>(Resources.Load<SharkController>(Singleton<GameManager>.Instance.CurrentShark.PrefabFilePath));
        }

        player.Initialize(Singleton<GameManager>.Instance.CurrentShark, levelManager.SpawnedModules[0], spawnLane);
        // On restart only y is moved to the lane, keeping the player's current x and z; on first
        // load the player is placed at the lane's x and y with z = -5.
        if (restarting)
        {
            player.transform.position = new Vector3(player.transform.position.x, spawnLane.transform.position.y, player.transform.position.z);
        }
        else
        {
            player.transform.position = new Vector3(spawnLane.transform.position.x, spawnLane.transform.position.y, -5.0f);
        }

        camera2D.SetAnchor(player.gameObject, true);
        camera2D.SetBounds(levelBounds.bounds);

        if (!restarting)
        {
            camera2D.ResetPosition(true);

            // The offset is scaled by the player's viewport x times the aspect ratio, measured
            // after the first reset and applied by the second; for example, viewport x 0.25 on a
            // 16:9 screen multiplies it by about 0.44.
            camera2D.Offset *= camera2D.Camera.WorldToViewportPoint(player.transform.position).x * ((float)Screen.width / (float)Screen.height);

            camera2D.ResetPosition(false);

            // Tropics, Arctic and SunkenCity use material entries 0, 1 and 2; any other
            // environment keeps the renderer's current material.
            switch (environment.Environment)
            {
                case LevelEnvironment.Tropics:
                    waterRenderer.sharedMaterial = waterMaterials[0];
                    break;
                case LevelEnvironment.Arctic:
                    waterRenderer.sharedMaterial = waterMaterials[1];
                    break;
                case LevelEnvironment.SunkenCity:
                    waterRenderer.sharedMaterial = waterMaterials[2];
                    break;
            }

            water.Initialize();
        }

        // A restart is already faded in, so the UI is reset at once and the fade-out then runs
        // InitializeVisually; on first load both callbacks go to the loading manager.
        if (restarting)
        {
            InitializeUI();
            levelUI.FadeElement.FadeOut(-1f, InitializeVisually);
        }
        else
        {
            Singleton<LoadingManager>.Instance.TriggerCompleteEvent(InitializeUI, InitializeVisually);
        }

        Singleton<AudioManager>.Instance.PlayMusic(Singleton<GameManager>.Instance.CurrentEnvironment.BackgroundMusic, "BackgroundMusic");
        // Cleared last so that every restart-dependent branch above sees it.
        restarting = false;
    }

    private void InitializeUI()
    {
        SharkData currentShark = Singleton<GameManager>.Instance.CurrentShark;

        if (currentShark.IsAbilityUnlocked)
        {
            levelUI.AbilityUI.Initialize(currentShark.LevelData.AbilityCooldown, currentShark.AbilityIcon);
            levelUI.AbilityUI.ClearCooldown();
        }
        else
        {
            levelUI.AbilityUI.Active = false;
        }

        // The second power uses a fixed cooldown of 10 with the matching icon held by GameManager.
        if (Singleton<GameManager>.Instance.sPower != SecondPower.None)
        {
            switch (Singleton<GameManager>.Instance.sPower)
            {
                case SecondPower.Invincibility:
                    levelUI.SecondAbilityUI.Initialize(10, Singleton<GameManager>.Instance.invIcon);
                    break;
                case SecondPower.Freeze:
                    levelUI.SecondAbilityUI.Initialize(10, Singleton<GameManager>.Instance.freIcon);
                    break;
                case SecondPower.Magnet:
                    levelUI.SecondAbilityUI.Initialize(10, Singleton<GameManager>.Instance.magIcon);
                    break;
            }
            levelUI.SecondAbilityUI.ClearCooldown();
        }
        else
        {
            levelUI.SecondAbilityUI.Active = false;
        }
        
        // The stamina bar starts empty here and is filled in InitializeVisually once the loading
        // screen or fade has finished.
        levelUI.StaminaUI.Initialize(currentShark.Stamina, currentShark.Stamina);
        levelUI.StaminaUI.Bar.Empty();

        levelUI.BossStaminaUI.Active = false;
    }

    private void InitializeVisually()
    {
        levelUI.StaminaUI.Bar.Fill();
        levelUI.CountdownUI.Active = true;

        player.AnimateStartup();

        StartCoroutine(WaitForInitializationCompletion());
    }

    /// <summary>
    /// Polls once per frame until the countdown reports completion, then activates the runner.
    /// </summary>
    private IEnumerator WaitForInitializationCompletion()
    {
        while (IsVisuallyInitializing())
        {
            yield return null;
        }

        FinishInitialization();
    }

    private void FinishInitialization()
    {
        ActivateRunner();
    }

    private bool IsVisuallyInitializing()
    {
        if (levelUI.CountdownUI.Completed == false)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The player starts strafing while the level manager moves forward using the player's Forward
    /// movement type.
    /// </summary>
    private void ActivateRunner()
    {
        player.Activate("Strafe");
        levelManager.Activate(player.GetMovementType("Forward"));
    }

    /// <summary>
    /// Escape first closes an open options screen. Otherwise, during an active run, it opens the
    /// pause UI when the game is not paused and closes it when it is, or just closes it while
    /// ignorePauseScreen is set.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OptionsUI optionsUI = FindObjectOfType<OptionsUI>();

            if (optionsUI != null)
            {
                optionsUI.Active = false;
            }
            else
            {
                if (active)
                {
                    if (!ignorePauseScreen)
                    {
                        levelUI.PauseUI.Active = !Singleton<GameManager>.Instance.Paused;
                    }
                    else
                    {
                        levelUI.PauseUI.Active = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Raised by the level manager when its pattern ends: in a boss level whose boss has not yet
    /// appeared it starts the boss sequence; otherwise the level is completed.
    /// </summary>
    public void OnPatternComplete()
    {
        if (Singleton<GameManager>.Instance.CurrentLevel.HasBoss && !bossActivated)
        {
            StartCoroutine(ActivateBoss());
        }
        else
        {
            CompleteLevel();
        }
    }

    /// <summary>
    /// Switches to the boss pattern, waits until the active module has been exited and the
    /// appearance delay has passed, then spawns the boss at the spawn point, switches music and
    /// camera, and shows its health bar.
    /// </summary>
    private IEnumerator ActivateBoss()
    {
        levelManager.SetPattern(Singleton<GameManager>.Instance.CurrentLevel.BossPattern, true);

        while (!levelManager.ActiveModule.WasExited)
        {
            yield return null;
        }

        yield return new WaitForSeconds(bossAppearanceDelay);

        boss = Instantiate<Boss>(Resources.Load<Boss>(Singleton<GameManager>.Instance.CurrentLevel.BossFilePath));
        boss.transform.position = bossSpawnTransform.position;

        Singleton<AudioManager>.Instance.PlayMusic(Singleton<GameManager>.Instance.CurrentEnvironment.BossMusic, "BackgroundMusic");
        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_boss_appear_sfx", 1.0f);

        // The Arctic Orca boss uses its own camera follow type, and every other boss shares the
        // Boss type.
        if (boss.ID == "Arctic Orca")
        {
            camera2D.SetFollowType("ArcticOrca", false);
        }
        else
        {
            camera2D.SetFollowType("Boss", false);
        }

        camera2D.SetBounds(levelBounds.bounds);

        levelUI.BossStaminaUI.Active = true;
        levelUI.BossStaminaUI.Initialize(boss.Health, boss.Health);
        // Emptied before being filled, the same way the player's stamina bar is emptied in
        // InitializeUI and filled in InitializeVisually.
        levelUI.BossStaminaUI.Bar.Empty();
        levelUI.BossStaminaUI.Bar.Fill();

        boss.Activate();
        // From here on, a pattern completion completes the level instead of starting the boss
        // again.
        bossActivated = true;

        player.BossActivated();
    }

    /// <summary>
    /// Each revive counts as another play attempt; Restart resets the count.
    /// </summary>
    public void Revive()
    {
        player.Revive();
        playAttempts++;
    }

    public void Resume()
    {
        player.ChangeState(State.Active);
        levelManager.ChangeState(State.Active);
    }

    /// <summary>
    /// Ends the run and records aBossDefeated for DisplayEndOfLevel's rank update. Boss analytics
    /// and the one-time clear popup fire only when a boss exists and was defeated.
    /// </summary>
    public void CompleteLevel(bool aBossDefeated = false)
    {
        bossDefeated = aBossDefeated;
        active = false;

        if (bossDefeated && boss != null)
        {
            Analytics.MonoSingleton<Flurry>.Instance.LogEvent("Defeated " + boss.ID);

            Singleton<AnalyticsManager>.Instance.LogEvent("Defeated Boss", "Orca", boss.ID);

            if (Singleton<GameManager>.Instance.showClearPopup)
            {
                Singleton<GameManager>.Instance.showClearPopup = false;
                Instantiate(Resources.Load<BossDefeatedMessageUI>("UI/BossDefeatedMessageUI"), levelUI.transform, false).Activate(Singleton<GameManager>.Instance.CurrentLevel.ID);
            }
        }

        // Underscores in the level ID become spaces, so an ID such as a_b is logged as a b.
        Singleton<AnalyticsManager>.Instance.LogEvent("Completed Level", "Level", Singleton<GameManager>.Instance.CurrentLevel.ID.Replace('_', ' '));

        StartCoroutine(ProcessLevelCompletion());
    }

    /// <summary>
    /// Runs the exit pattern with the player invulnerable. Once the active module is exited, it
    /// hides the HUD, frees the player and waits levelCompletionDelay before showing the success
    /// screen.
    /// </summary>
    private IEnumerator ProcessLevelCompletion()
    {
        levelManager.SetPattern(Singleton<GameManager>.Instance.CurrentEnvironment.ExitPattern, true);

        player.Invulnerable = true;

        while (!levelManager.ActiveModule.WasExited)
        {
            yield return null;
        }

        SetupCompletionScreen();
        player.ChangeState(State.Free);

        yield return new WaitForSeconds(levelCompletionDelay);

        DisplayEndOfLevel(LevelResult.Success);
    }

    /// <summary>
    /// With aDisplayFailureUI, the revive screen is shown and the run can continue after a revive;
    /// without it, the HUD is hidden and the failure screen is shown directly.
    /// </summary>
    public void FailLevel(bool aDisplayFailureUI = true)
    {
        // If the player has selected a new level, don't
        // fail the currently active level.

        if (!Singleton<LoadingManager>.Instance.IsLoading)
        {
            active = false;

            if (!aDisplayFailureUI)
            {
                SetupCompletionScreen();
            }

            if (aDisplayFailureUI)
            {
                DisplayRevive();
            }
            else
            {
                DisplayEndOfLevel(LevelResult.Failure);
            }
        }
    }

    private void DisplayRevive()
    {
        levelUI.ShakeUI.OnReset();
        levelUI.ReviveUI.Active = true;
    }

    /// <summary>
    /// The score is added to shark points for both outcomes. Only a success sets the highscore,
    /// stores the rank and passes locked connected levels to UpdateLevelRank.
    /// </summary>
    private void DisplayEndOfLevel(LevelResult aCompletionResult)
    {
        levelUI.ShakeUI.OnReset();
        completionResult = aCompletionResult;

        LevelData levelData = Singleton<GameManager>.Instance.CurrentLevel;

        UserData userData = Singleton<GameManager>.Instance.UserData;
        userData.SharkPoints += player.Score;

        if (completionResult == LevelResult.Success)
        {
            userData.GetLevelData(levelData.ID).SetHighscore(player.Score);

            rank = levelData.DetermineRank(player.RankScore);

            // The rank is stored only when it is not lower than the saved one; for example, rank 2
            // over a stored 3 is discarded.
            if (rank >= userData.GetLevelData(levelData.ID).Rank)
            {
                userData.UpdateLevelRank(levelData, rank, bossDefeated);
            }

            // Each connected level that is not yet unlocked is passed to UpdateLevelRank with rank
            // 0.
            foreach (string nextLevelID in levelData.ConnectedLevelIDs)
            {
                if (!userData.GetLevelData(nextLevelID).Unlocked)
                {
                    userData.UpdateLevelRank(Singleton<GameManager>.Instance.GetLevel(nextLevelID), 0);
                }
            }
        }

        Singleton<GameManager>.Instance.SaveUserData();

        levelUI.CompletedUI.Active = true;

        levelUI.MemeGeneratorUI.gameObject.SetActive(false);
        levelUI.ShareCompleteUI.gameObject.SetActive(false);

        // Wires the share and meme generator screens into the completion screen after both are
        // hidden.
        levelUI.MemeGeneratorUI.shareCompleteUI = levelUI.ShareCompleteUI;
        levelUI.CompletedUI.memeGenerator = levelUI.MemeGeneratorUI;
    }

    private void SetupCompletionScreen()
    {
        levelUI.HUD.SetActive(false);
        camera2D.SetFollowType("Completion", false);
    }

    public void Restart()
    {
        StartCoroutine(ProcessRetart());
    }

    /// <summary>
    /// Fades in first so the reset happens behind the fade; Initialize fades back out because
    /// restarting is set.
    /// </summary>
    private IEnumerator ProcessRetart()
    {
        yield return LevelUI.FadeElement.FadeInAsync();

        restarting = true;
        maxConsumables = 0;

        // Pending rewards from the abandoned run are discarded.
        Singleton<GameManager>.Instance.UserData.ClearPendingRewards();
        // Removed here because Initialize subscribes it again.
        LevelManager.OnPatternComplete -= OnPatternComplete;

        levelManager.SetPattern(Singleton<GameManager>.Instance.CurrentLevel.Pattern, false, true);
        levelManager.ChangeState(State.Paused);

        // The boss is reset and destroyed only if it was spawned, and the flag is cleared so the
        // next run can spawn it again.
        if (bossActivated)
        {
            boss.BossReset();
            Destroy(boss.gameObject);
            bossActivated = false;
        }

        playAttempts = 0;
        player.Animator.SetTrigger("Restart");

        levelUI.OnReset();
        camera2D.SetFollowType("Default", true);

        // Unity applies Destroy before the frame is rendered, so the boss object is gone by the
        // time Initialize runs.
        yield return new WaitForEndOfFrame();
        Initialize();
    }

    /// <summary>
    /// When test is set, finds the chosen environment and passes its modules and the pattern of the
    /// 1-based levelIndex to the level manager; for example, levelIndex 3 reads Levels[2].
    /// </summary>
    public void PopulateTestLevel()
    {
        if (test)
        {
            EnvironmentData environmentData = Array.Find<EnvironmentData>(Singleton<GameManager>.EditorInstance.Environments, e => e.Environment == environment);

            if ((levelIndex - 1) < environmentData.Levels.Length)
            {
                levelManager.PopulateTestPattern(Resources.LoadAll<Module>(environmentData.ModulesDirectory), environmentData.Levels[levelIndex - 1].Pattern);
            }
            else
            {
                Debug.LogWarning("Level index in environment out of array bounds");
            }
        }
    }

    /// <summary>
    /// Does nothing while a scene is loading or an ad is playing. With ads enabled, a run without a
    /// viewed ad increments the counter; once GameManager reports the threshold reached, the
    /// counter resets, audio is muted and a video plays, and FinishAd loads the scene when the
    /// video ends.
    /// </summary>
    public void NavigateToLevelSelect()
    {
        if (Singleton<LoadingManager>.Instance.IsLoading || Singleton<AdManager>.Instance.IsAdPlaying)
        {
            return;
        }

        if (Singleton<GameManager>.Instance.UserData.AdStatus != AdStatus.Disabled)
        {
            if (!adViewed)
            {
                Singleton<GameManager>.Instance.PlayAttemptsWithoutAd++;
            }

            if (Singleton<GameManager>.Instance.PlayAttemptsWithoutAdReached)
            {
                Singleton<GameManager>.Instance.PlayAttemptsWithoutAd = 0;

                Singleton<AudioManager>.Instance.Mute(true);

                Singleton<AdManager>.Instance.OnVideoAdEnded += FinishAd;
                Singleton<AdManager>.Instance.PlayVideo(false);

                Singleton<AnalyticsManager>.Instance.LogEvent("Watched Ad");
            }
            else
            {
                LoadSelectionScene();
            }
        }
        else
        {
            LoadSelectionScene();
        }
    }

    /// <summary>
    /// Unsubscribes itself so a later ad does not load the scene again, then unmutes audio. The
    /// scene loads whether or not the ad was fully watched.
    /// </summary>
    private void FinishAd(bool aIsCompletedView)
    {
        Singleton<AdManager>.Instance.OnVideoAdEnded -= FinishAd;

        Singleton<AudioManager>.Instance.Mute(false);

        LoadSelectionScene();
    }

    /// <summary>
    /// Level select is always queued. An unviewed outro cinematic is added, followed by this
    /// level's entry, when the level has no boss or its boss has been beaten.
    /// </summary>
    private void LoadSelectionScene()
    {
        List<LoadingData> loadingData = new List<LoadingData>();
        loadingData.Add(new LoadingData(LoadingDataType.Menu, "Level Select"));

        LevelData levelData = Singleton<GameManager>.Instance.CurrentLevel;

        if (!Singleton<GameManager>.Instance.UserData.WasCinematicViewed(levelData.OutroCinematicID))
        {
            UserLevelData userLevelData = Singleton<GameManager>.Instance.UserData.GetLevelData(levelData.ID);
            if (!String.IsNullOrEmpty(levelData.OutroCinematicID))
            {
                if (!levelData.HasBoss || userLevelData.BossDefeated)
                {
                    loadingData.Add(new LoadingData(LoadingDataType.Cinematic, levelData.OutroCinematicID));
                    loadingData.Add(new LoadingData(LoadingDataType.Level, levelData.ID));
                }
            }
        }

        Singleton<LoadingManager>.Instance.LoadScene("Selection", loadingData.ToArray());
    }

    /// <summary>
    /// Only resumes, where aPause is false, reach the check; going into the background does nothing
    /// here.
    /// </summary>
    void OnApplicationPause(bool aPause)
    {
        if (!aPause && !ignorePauseScreen)
        {
            // Triggers check to only show pause UI when
            // app is in the foreground. This occurs when
            // the user is taking a Share Sweep picture.

            if (!levelUI.PauseUI.Active)
            {
                levelUI.PauseUI.Active = true;
            }
        }
    }

    /// <summary>
    /// Queues pending rewards for the finished run: a first-clear reward, a daily reward if none
    /// was completed today, and a rank reward. Only the first-clear reward is added with true.
    /// </summary>
    public void CheckEndRewards()
    {
        LevelData levelData = Singleton<GameManager>.Instance.CurrentLevel;
        UserData userData = Singleton<GameManager>.Instance.UserData;

        // First-clear rewards are queued only when DisplayEndOfLevel saved this run's rank over a
        // stored rank of 0 or lower. Paths use a 1-based level number.
        if (userData.GetLevelData(levelData.ID).PreviousRank <= 0 && userData.GetLevelData(levelData.ID).Rank == rank)
        {
            // With CurrentLevelIndex 0 and environment ID E, the paths are Level_1, Level_1_First
            // and Level_1_E_First.
            string anyPath = string.Format("Level_{0}", Singleton<GameManager>.Instance.CurrentLevelIndex + 1);
            string firstPath = string.Format("Level_{0}_First", Singleton<GameManager>.Instance.CurrentLevelIndex + 1);
            string firstEnvironmentPath = string.Format("Level_{0}_{1}_First", Singleton<GameManager>.Instance.CurrentLevelIndex + 1, Singleton<GameManager>.Instance.CurrentEnvironment.ID);

            userData.AddPendingReward(new RewardInfo(anyPath, firstPath, firstEnvironmentPath), true);
        }

        if (!userData.DailyCompletedToday)
        {
            userData.AddPendingReward(new RewardInfo("Daily", "Daily"), false);
        }

        // The rank is recomputed from the player's current rank score; with CurrentLevelIndex 2
        // and rank 3, the reward is built from Level_3 and 3.
        rank = levelData.DetermineRank(player.RankScore);
        userData.AddPendingReward(new RewardInfo(string.Format("Level_{0}", Singleton<GameManager>.Instance.CurrentLevelIndex + 1), rank.ToString()), false);
    }

    /// <summary>
    /// Removing a handler that is not subscribed has no effect in C#, so calling this after
    /// ProcessRetart's removal changes nothing.
    /// </summary>
    public void ClearDelegates()
    {
        LevelManager.OnPatternComplete -= OnPatternComplete;
    }

    /// <summary>
    /// Detaches from the level manager so it no longer calls into this destroyed object.
    /// </summary>
    void OnDestroy()
    {
        ClearDelegates();
    }
}
