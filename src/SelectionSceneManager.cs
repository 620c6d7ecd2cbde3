/*
 * Drives the selection scene from the loading data that the previous scene queued under Selection.
 * A cinematic entry plays that cinematic, a Menu entry opens character or level select, and
 * missing data falls back to character select. Opening level select may first show a
 * push-notification registration popup, and the level UI waits until it closes. Cinematics end
 * through CloseCinematic, which opens level select, or LoadPlayScene, which loads Play; each
 * handler removes itself from OnFinish. Escape backs out of nested menus one layer at a time
 * before returning to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Resource;
using Resource.Plugins;

public class SelectionSceneManager : FiniteSingleton<SelectionSceneManager>
{
    [SerializeField]
    private SelectionSceneUI sceneUI;

    [Header("Audio")]

    [SerializeField]
    private string backgroundMusic;

    /// <summary>
    /// True while push registration is open; ProcessDisplayLevelMenu waits on it before showing
    /// level select.
    /// </summary>
    private bool popupActive;

    public SelectionSceneUI SceneUI
    {
        get
        {
            return sceneUI;
        }
    }

    /// <summary>
    /// GameManager is initialized here so Start can read user data and the current level.
    /// </summary>
    protected override void Awake()
    {
        Singleton<GameManager>.Instance.Initialize();
    }

    /// <summary>
    /// The scene UI is initialized first because the callbacks set up by Initialize display its
    /// menus.
    /// </summary>
    void Start()
    {
        sceneUI.Initialize();
        Initialize();
    }

    public override void Initialize()
    {
        base.Initialize();

        FiniteSingleton<CurrencyUI>.Instance.SharkPoints.UpdateAmount(Singleton<GameManager>.Instance.UserData.SharkPoints, false);
        FiniteSingleton<CurrencyUI>.Instance.Clams.UpdateAmount(Singleton<GameManager>.Instance.UserData.Clams, false);

        string cinematicData = Singleton<LoadingManager>.Instance.GetLoadingData<string>("Selection", LoadingDataType.Cinematic);

        // A queued cinematic takes priority over any menu entry, and in that case the scene music
        // is started later by CloseCinematic.
        if (!string.IsNullOrEmpty(cinematicData))
        {
            Singleton<LoadingManager>.Instance.TriggerCompleteEvent(DisplayCinematic, FiniteSingleton<CinematicManager>.Instance.Play);
        }
        else
        {
            string menuData = Singleton<LoadingManager>.Instance.GetLoadingData<string>("Selection", LoadingDataType.Menu);

            if (!string.IsNullOrEmpty(menuData))
            {
                switch(menuData)
                {
                    case "Character Select":
                        Singleton<LoadingManager>.Instance.TriggerCompleteEvent(DisplayCharacterMenu);
                        break;
                    // Character select is passed as the first callback and level select as the
                    // second; an unknown menu name displays nothing.
                    case "Level Select":
                        Singleton<LoadingManager>.Instance.TriggerCompleteEvent(null, DisplayLevelMenu);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                Debug.LogWarning("[LevelSelectManager] Loading data is null. Continuing with Character Select");

                Singleton<LoadingManager>.Instance.TriggerCompleteEvent(DisplayCharacterMenu);
            }

            Singleton<AudioManager>.Instance.PlayMusic(backgroundMusic, "BackgroundMusic");
        }
    }

    /// <summary>
    /// Escape closes options first. Otherwise, if character select is open over level select or a
    /// confirmation, it closes character select; else it closes an open confirmation; otherwise it
    /// loads the main menu unless a load or an ad is in progress.
    /// </summary>
    void Update()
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
                if (sceneUI.CharacterSelectUI != null && sceneUI.CharacterSelectUI.Active && ((sceneUI.LevelSelectUI != null && sceneUI.LevelSelectUI.Active) || (sceneUI.ConfirmationUI != null && sceneUI.ConfirmationUI.Active)))
                {
                    sceneUI.CharacterSelectUI.Active = false;
                }
                else
                {
                    if (sceneUI.ConfirmationUI != null && sceneUI.ConfirmationUI.Active)
                    {
                        sceneUI.ConfirmationUI.Active = false;
                    }
                    else
                    {
                        if (!Singleton<LoadingManager>.Instance.IsLoading && !Singleton<AdManager>.Instance.IsAdPlaying)
                        {
                            Singleton<LoadingManager>.Instance.LoadScene("Main Menu");
                        }
                    }
                }
            }
        }
    }

    private void DisplayCharacterMenu()
    {
        sceneUI.DisplayCharacterUIInstantly(true);
    }

    private void DisplayLevelMenu()
    {
        StartCoroutine(ProcessDisplayLevelMenu());
    }

    /// <summary>
    /// Only of-age users with a current level whose notification status is still None get the
    /// prompt, and the level UI then waits until the registration callback clears popupActive.
    /// </summary>
    private IEnumerator ProcessDisplayLevelMenu()
    {
        if (Singleton<GameManager>.Instance.UserData.IsOfAge && Singleton<GameManager>.Instance.CurrentLevel != null)
        {
            RegistrationStatus status = Singleton<GameManager>.Instance.UserData.NotificationsStatus;
            if (status == RegistrationStatus.None)
            {
                OpenPushRegistration();
            }
        }

        while (popupActive)
        {
            yield return null;
        }

        sceneUI.DisplayLevelUI(true);
    }

    /// <summary>
    /// Records the cinematic through UpdateCinematic and saves user data right away, then closes
    /// through CloseCinematic when playback finishes.
    /// </summary>
    private void DisplayCinematic()
    {
        string cinematicId = Singleton<LoadingManager>.Instance.GetLoadingData<string>("Selection", LoadingDataType.Cinematic);

        FiniteSingleton<CinematicManager>.Instance.Load(cinematicId);
        FiniteSingleton<CinematicManager>.Instance.DisplayOverlay(true);

        FiniteSingleton<CinematicManager>.Instance.OnFinish += CloseCinematic;

        Singleton<GameManager>.Instance.UserData.UpdateCinematic(cinematicId);
        Singleton<GameManager>.Instance.SaveUserData();
    }

    /// <summary>
    /// Does nothing if the cinematic fails to load. Otherwise aLoadOnComplete chooses whether
    /// finishing loads Play or returns to level select, and the overlay fades in before playback
    /// starts.
    /// </summary>
    public void PlayCinematic(string aCinematicID, bool aLoadOnComplete)
    {
        bool cinematicExists = FiniteSingleton<CinematicManager>.Instance.Load(aCinematicID);

        if (cinematicExists)
        {
            if (aLoadOnComplete)
            {
                FiniteSingleton<CinematicManager>.Instance.OnFinish += LoadPlayScene;
            }
            else
            {
                FiniteSingleton<CinematicManager>.Instance.OnFinish += CloseCinematic;
            }

            FiniteSingleton<CinematicManager>.Instance.FadeOverlay(true, 1f, FiniteSingleton<CinematicManager>.Instance.Play);
        }
    }

    public void SkipCinematic()
    {
        FiniteSingleton<CinematicManager>.Instance.Skip();
    }

    /// <summary>
    /// Opens level select only if it has not been opened yet, then fades the overlay out and
    /// restarts the scene music.
    /// </summary>
    private void CloseCinematic()
    {
        FiniteSingleton<CinematicManager>.Instance.OnFinish -= CloseCinematic;

        if (!sceneUI.LevelSelectUI.Opened)
        {
            sceneUI.DisplayLevelUI(true);
        }

        FiniteSingleton<CinematicManager>.Instance.FadeOverlay(false);

        Singleton<AudioManager>.Instance.PlayMusic(backgroundMusic, "BackgroundMusic");
    }

    /// <summary>
    /// With aPreviouslyRegistered it registers directly without UI; the default opens the
    /// registration UI. In both cases the completion callback is subscribed after the manager is
    /// initialized.
    /// </summary>
    private void OpenPushRegistration(bool aPreviouslyRegistered = false)
    {
        popupActive = true;

        Singleton<PushNotificationManager>.Instance.Initialize();
        Singleton<PushNotificationManager>.Instance.OnRegistrationComplete += OnPushRegistrationComplete;

        if (aPreviouslyRegistered)
        {
            Singleton<PushNotificationManager>.Instance.Register();
        }
        else
        {
            Singleton<PushNotificationManager>.Instance.OpenRegistrationUI();
        }
    }

    /// <summary>
    /// Unsubscribes itself, releases the level-menu wait and saves the returned status, which
    /// ProcessDisplayLevelMenu compares with None the next time level select opens.
    /// </summary>
    private void OnPushRegistrationComplete(RegistrationStatus aStatus)
    {
        Singleton<PushNotificationManager>.Instance.OnRegistrationComplete -= OnPushRegistrationComplete;
        popupActive = false;

        Singleton<GameManager>.Instance.UserData.NotificationsStatus = aStatus;
        Singleton<GameManager>.Instance.SaveUserData();
    }

    /// <summary>
    /// Unsubscribes itself before loading Play, as CloseCinematic does for its own handler.
    /// </summary>
    private void LoadPlayScene()
    {
        FiniteSingleton<CinematicManager>.Instance.OnFinish -= LoadPlayScene;

        Singleton<LoadingManager>.Instance.LoadScene("Play");
    }

    /// <summary>
    /// Swiches to the scene specified by sceneName.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void SwitchScene(string sceneName)
    {
        Singleton<LoadingManager>.Instance.LoadScene(sceneName);
    }
}
