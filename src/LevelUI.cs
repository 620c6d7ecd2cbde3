/*
 * Holds the level's HUD widgets, which are assigned in the inspector, and creates the level's
 * pop-up screens from Resources paths on first access, caching each one. Most screen getters
 * parent the new instance under this object, move it to the last sibling slot and call Initialize
 * once. PauseUI first reuses any instance already in the scene. The rewards screen is created only
 * through OpenRewardsUI, so its getter stays null until that call. OnReset shows the HUD again and
 * resets each widget.
 */
using UnityEngine;
using UnityEngine.UI;
using Resource;
using Resource.Properties;
using Resource.Rewards;
using Resource.UI;

/// <summary> Interface for the level. </summary>
public class LevelUI : MonoBehaviour
{
    [SerializeField] private ScoreUI scoreUI;
    [SerializeField] private StaminaUI staminaUI;
    [SerializeField] private StaminaUI bossStaminaUI;
    [SerializeField] private AbilityUI abilityUI;
    [SerializeField] private AbilityUI secondAbilityUI;

    [SerializeField] private FadeElement fadeElement;
    [SerializeField] private ShakeUI shakeUI;

    /// <summary>
    /// Each path is passed to Resources.Load when the matching screen is first needed, so a path
    /// that names no loadable prefab only fails at that moment.
    /// </summary>
    [Header("Asset Paths")]
    [SerializeField, AssetPath(AssetType.Resource, SystemType.GameObject)] private string rewardsUIPath;
    [SerializeField, AssetPath(AssetType.Resource, SystemType.GameObject)] private string completedUIPath;
    [SerializeField, AssetPath(AssetType.Resource, SystemType.GameObject)] private string failureUIPath;
    [SerializeField, AssetPath(AssetType.Resource, SystemType.GameObject)] private string countdownUIPath;
    [SerializeField, AssetPath(AssetType.Resource, SystemType.GameObject)] private string pauseUIPath;
    [SerializeField, AssetPath(AssetType.Resource, SystemType.GameObject)] private string memeGeneratorUIPath;
    [SerializeField, AssetPath(AssetType.Resource, SystemType.GameObject)] private string shareCompleteUIPath;
    [Header("Containers")]
    [SerializeField] private GameObject hud;

    /// <summary>
    /// These stay null until their getter first runs. Unity's == null is also true for a destroyed
    /// object, so a screen that was destroyed is rebuilt on the next access.
    /// </summary>
    private PauseUI pauseUI;
    private FailureUI failureUI;
    private RewardsUI rewardsUI;
    private CountdownUI countdownUI;
    private CompletedUI completedUI;
    private MemeGeneratorUI memeGeneratorUI;
    private ShareCompleteUI shareCompleteUI;

    public ScoreUI ScoreUI { get { return scoreUI; } }
    public StaminaUI StaminaUI { get { return staminaUI; } }
    public StaminaUI BossStaminaUI { get { return bossStaminaUI; } }
    public AbilityUI AbilityUI { get { return abilityUI; } }
    public AbilityUI SecondAbilityUI { get { return secondAbilityUI; } }
    
    public CompletedUI CompletedUI
    {
        get
        {
            if (completedUI == null)
            {
                // Passing false for worldPositionStays keeps the prefab's own local layout under
                // this transform.
                completedUI = Instantiate(Resources.Load<CompletedUI>(completedUIPath), transform, false);
                // The last sibling draws above the earlier siblings in UI, so the screen sits over
                // the HUD.
                completedUI.transform.SetAsLastSibling();
                completedUI.Initialize();
            }
            return completedUI;
        }
    }

    public MemeGeneratorUI MemeGeneratorUI
    {
        get
        {
            if (memeGeneratorUI == null)
            {
                // The login-finish callback on the manager singleton is cleared before this screen
                // is built. This only happens on the first access.
                Singleton<FacebookManager>.Instance.OnLoginFinish = null;
                memeGeneratorUI = Instantiate(Resources.Load<MemeGeneratorUI>(memeGeneratorUIPath), transform, false);
                memeGeneratorUI.transform.SetAsLastSibling();
                memeGeneratorUI.Initialize();
            }
            return memeGeneratorUI;
        }
    }

    public ShareCompleteUI ShareCompleteUI
    {
        get
        {
            if (shareCompleteUI == null)
            {
                // No parent is passed here, so this screen is created at the scene root, and
                // SetAsLastSibling orders it among the root objects.
                shareCompleteUI = Instantiate(Resources.Load<ShareCompleteUI>(shareCompleteUIPath));
                shareCompleteUI.transform.SetAsLastSibling();
                shareCompleteUI.Initialize();
            }
            return shareCompleteUI;
        }
    }
    
    /// <summary>
    /// Despite the property's name, this returns the failure screen built from failureUIPath.
    /// </summary>
    public FailureUI ReviveUI
    {
        get
        {
            if (failureUI == null)
            {
                failureUI = Instantiate(Resources.Load<FailureUI>(failureUIPath), transform, false);
                failureUI.transform.SetAsLastSibling();
                failureUI.Initialize();
            }
            return failureUI;
        }
    }
    
    public FadeElement FadeElement { get { return fadeElement; } }
    public CountdownUI CountdownUI
    {
        get
        {
            if (countdownUI == null)
            {
                countdownUI = Instantiate(Resources.Load<CountdownUI>(countdownUIPath), transform, false);
                countdownUI.transform.SetAsLastSibling();
                countdownUI.Initialize();
            }
            return countdownUI;
        }
    }

    public ShakeUI ShakeUI { get { return shakeUI; } }
    
    public GameObject HUD { get { return hud; } }
    
    public PauseUI PauseUI
    {
        get
        {
            if (pauseUI == null)
            {
                // An instance already in the scene is reused as it is. Initialize is called only
                // on an instance created here.
                pauseUI = FindObjectOfType<PauseUI>();
                if (pauseUI == null)
                {
                    pauseUI = Instantiate(Resources.Load<PauseUI>(pauseUIPath));
                    pauseUI.Initialize();
                }
            }
            return pauseUI;
        }
    }

    /// <summary> Gets the <see cref="RewardsUI"/>, if it has been opened. </summary>
    public RewardsUI RewardsUI
    {
        get
        {
            // This is null until OpenRewardsUI has run once.
            return rewardsUI;
        }
    }

    /// <summary> Instantiate the <see cref="RewardsUI"/> if needed and open it. </summary>
    /// <param name="aOnCloseAction"> Behaviour to persist to the button after setting off <see cref="RewardsUI.CloseButton"/>. </param>
    public void OpenRewardsUI(UnityEngine.Events.UnityAction aOnCloseAction)
    {
        if (rewardsUI == null)
        {
            // The rewards screen gets no parent and no Initialize call here, unlike the other
            // screens.
            rewardsUI = Instantiate(Resources.Load<RewardsUI>(rewardsUIPath));
        }
        // The close action of an earlier open is removed, so only this call's action fires.
        rewardsUI.CloseButton.onClick.RemoveAllListeners();
        rewardsUI.CloseButton.onClick.AddListener(aOnCloseAction);
        rewardsUI.Active = true;
    }
    
    /// <summary> Reset the state of every object to their original state. </summary>
    public void OnReset()
    {
        // The HUD is re-activated before the widgets reset, in case earlier code hid it.
        if (!hud.activeSelf)
        {
            hud.SetActive(true);
        }

        shakeUI.OnReset();
        staminaUI.OnReset();
        bossStaminaUI.OnReset();
        abilityUI.OnReset();
        secondAbilityUI.OnReset();
        scoreUI.OnReset();
    }
}
