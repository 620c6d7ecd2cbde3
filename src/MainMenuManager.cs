/*
 * Runs the main-menu startup sequence, then handles menu buttons and the Escape key. Startup waits
 * for a pending "Main Menu" loading operation if there is one. It then runs a coroutine through
 * the age gate, an internet check and social and PlayFab login, and after that the daily login
 * reward. Each step's starter method sets awaitingConnection, and its callback clears it. The
 * coroutine polls that flag every frame before moving on. Input stays blocked through the whole
 * sequence.
 */
using Resource;
using Resource.Data;
using Resource.Plugins;
using Resource.Properties;
using Resource.Rewards;
using Resource.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    [SerializeField]
    GameObject moreAppsContainer;

    [SerializeField]
    string musicId;

    [SerializeField]
    AudioClipExtended pressStartSFX;

    [Header("Asset Paths")]
    [SerializeField]
    [AssetPath(AssetType.Resource, SystemType.GameObject)]
    string rewardsUIPath;

    [SerializeField]
    [AssetPath(AssetType.Resource, SystemType.GameObject)]
    string ageGatePath;

    [SerializeField]
    [AssetPath(AssetType.Resource, SystemType.GameObject)]
    string quitUIPath;
    /// <summary>
    /// Created from Resources on first use and then reused.
    /// </summary>
    AgeGatePicker ageGatePicker;

    LoginRewardsUI rewardsUI;
    QuitUI quitUI;
    /// <summary>
    /// Shared by each startup step. The steps run strictly one after another, so at most one step
    /// owns this flag at a time.
    /// </summary>
    bool awaitingConnection;

    void Awake()
    {
        // The game manager is set up in Awake so its user data is ready before Start begins the
        // startup sequence.
        Singleton<GameManager>.Instance.Initialize();
    }

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        Singleton<GameManager>.Instance.CanInput = false;

        // If the scene was reached through a named loading operation, the sequence starts only
        // from that operation's complete event. Otherwise it starts right away.
        if (Singleton<LoadingManager>.Instance.LoadingOperationExists("Main Menu"))
        {
            Singleton<LoadingManager>.Instance.TriggerCompleteEvent(null, ContinueInitialization);
        }
        else
        {
            StartCoroutine(ProcessInitialization());
        }
    }

    void ContinueInitialization()
    {
        StartCoroutine(ProcessInitialization());
    }

    IEnumerator ProcessInitialization()
    {
        Singleton<AudioManager>.Instance.PlayMusic(musicId, "BackgroundMusic");

        // The age gate comes before any network step, so the connectivity and login steps only run
        // after it has been answered.
        if (!Singleton<GameManager>.Instance.UserData.HasSeenAgeGate)
        {
            OpenAgeGate();

            while (awaitingConnection)
            {
                yield return null;
            }
        }

        if (!Singleton<InternetConnectivityManager>.Instance.IsConnected)
        {
            ValidateInternetConnection();

            while (awaitingConnection)
            {
                yield return null;
            }
        }

        // Login is skipped when already logged in or when the account is linked to Device. PlayFab
        // login is tried only if the social login left the local user authenticated.
        if (!Singleton<PlayFabManager>.Instance.IsLoggedIn && Singleton<GameManager>.Instance.UserData.LinkedService != Service.Device)
        {
            LoginToSocial();

            while (awaitingConnection)
            {
                yield return null;
            }

            if (Social.localUser.authenticated)
            {
                LoginToPlayFab();

                while (awaitingConnection)
                {
                    yield return null;
                }
            }
        }

        // Closed here, after every wait has ended, which also covers the error dialog that
        // Connected may have opened.
        Singleton<InternetConnectivityManager>.Instance.Dialog.Close(false);

        if (!Singleton<GameManager>.Instance.UserData.LoggedInToday)
        {
            Singleton<GameManager>.Instance.UserData.TrackLogin();
            Singleton<GameManager>.Instance.SaveUserData();

            // A rewards UI already in the scene is reused. Initialize is called only on one newly
            // loaded from Resources.
            if (rewardsUI == null)
            {
                rewardsUI = FindObjectOfType<LoginRewardsUI>();

                if (rewardsUI == null)
                {
                    rewardsUI = Instantiate(Resources.Load<LoginRewardsUI>(rewardsUIPath));
                    rewardsUI.Initialize();
                }
            }

            rewardsUI.Open();
        }

        Singleton<GameManager>.Instance.CanInput = true;
        Singleton<GameManager>.Instance.CurrentEnvironment = null;
        Singleton<GameManager>.Instance.CurrentLevel = null;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.PageUp))
        {
            SceneManager.LoadScene("TestLeaderboards");
        }

        // Escape closes the options screen when one exists. Otherwise the first press loads and
        // opens the quit UI, and because that instance is kept, later presses call Close on it.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OptionsUI options = FindObjectOfType<OptionsUI>();

            if (options != null)
            {
                options.Active = false;
            }
            else
            {
                if (quitUI == null)
                {
                    quitUI = Instantiate(Resources.Load<QuitUI>(quitUIPath));
                    quitUI.Initialize();
                    quitUI.Open(false);
                }
                else
                {
                    quitUI.Close(false);
                }
            }
        }
    }

    /// <summary>
    /// Ignored while CanInput is false, so these buttons do nothing during the startup sequence.
    /// </summary>
    public void OpenMoreApps()
    {
        if (Singleton<GameManager>.Instance.CanInput)
        {
            moreAppsContainer.SetActive(true);
        }
    }

    public void CloseMoreApps()
    {
        if (Singleton<GameManager>.Instance.CanInput)
        {
            moreAppsContainer.SetActive(false);
        }
    }

    public void LoadSelectionScene()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(pressStartSFX.Clip, pressStartSFX.Volume);
        Singleton<LoadingManager>.Instance.LoadScene("Selection", new LoadingData[] { new LoadingData(LoadingDataType.Menu, "Character Select") });
    }

    public void ValidateInternetConnection()
    {
        awaitingConnection = true;
        Singleton<GameManager>.Instance.OnConnectionTestCompleted += Connected;
        Singleton<GameManager>.Instance.ValidateInternetConnection(false);
    }

    /// <summary>
    /// On an error the flag stays set, so the coroutine keeps waiting at the connectivity step
    /// while the error dialog is up. The handler is removed either way, so a later result reaches
    /// this method only after ValidateInternetConnection subscribes again.
    /// </summary>
    void Connected(IConnectivityResult aResult)
    {
        if (aResult.Error)
        {
            Singleton<InternetConnectivityManager>.Instance.OpenErrorDialog(false);
        }
        else
        {
            awaitingConnection = false;
        }

        Singleton<GameManager>.Instance.OnConnectionTestCompleted -= Connected;
    }

    void LoginToSocial()
    {
        awaitingConnection = true;
        Singleton<GameManager>.Instance.OnLoginCompleted += LoginToSocialComplete;
        Singleton<GameManager>.Instance.LoginToSocial();
    }

    /// <summary>
    /// The success value is not used here. The coroutine checks Social.localUser.authenticated
    /// afterwards instead. Both login callbacks share OnLoginCompleted, and each removes itself
    /// before the next one subscribes.
    /// </summary>
    void LoginToSocialComplete(bool aSuccess)
    {
        Singleton<GameManager>.Instance.OnLoginCompleted -= LoginToSocialComplete;
        awaitingConnection = false;
    }

    void LoginToPlayFab()
    {
        awaitingConnection = true;
        Singleton<GameManager>.Instance.OnLoginCompleted += LoginToPlayFabComplete;
        Singleton<GameManager>.Instance.LoginToPlayFab();
    }

    void LoginToPlayFabComplete(bool aSuccess)
    {
        Singleton<GameManager>.Instance.OnLoginCompleted -= LoginToPlayFabComplete;
        awaitingConnection = false;
    }

    void OpenAgeGate()
    {
        awaitingConnection = true;

        if (ageGatePicker == null)
        {
            ageGatePicker = Instantiate(Resources.Load<AgeGatePicker>(ageGatePath));
            ageGatePicker.Initialize();
            ageGatePicker.OnSubmitted += AgeGateComplete;
        }

        ageGatePicker.Open(true);
    }

    /// <summary>
    /// The answer and the seen flag are saved before the flag is cleared, so the coroutine resumes
    /// with the age-gate result already stored.
    /// </summary>
    void AgeGateComplete(bool aPassed)
    {
        Singleton<GameManager>.Instance.UserData.HasSeenAgeGate = true;
        Singleton<GameManager>.Instance.UserData.IsOfAge = aPassed;
        Singleton<GameManager>.Instance.SaveUserData();

        ageGatePicker.OnSubmitted -= AgeGateComplete;
        ageGatePicker.Close(false);
        awaitingConnection = false;
    }
}
