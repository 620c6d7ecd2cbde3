/*
 * Drives the level confirmation popup shown before a level starts: it displays the level, its
 * stars and the chosen shark, and routes the player into the level, an intro cinematic, the
 * power-up and net service popups or the clam store. A second power is picked in two steps through
 * GameManager: ContinueAfterPowerUp stores the choice in tempPower, and only once 8 clams are
 * charged is it moved into sPower and tempPower cleared. Play checks tempPower first, so a pending
 * pick is paid for before the level loads, and a failed payment opens the store instead of
 * starting.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Resource.UI;
using Analytics;

using Resource;
using DalreLia.Runner;

/// <summary>
/// Contain all the data on the UI derived from some map node
/// </summary>
public class ConfirmationUI : BasePopupUI
{
    #region Member Variables
    /// <summary>
    /// Header and detail are set from GameManager each time the popup opens; see Open.
    /// </summary>
    [SerializeField]
    private TextElement levelHeader = null;
    [SerializeField]
    private TextElement levelDetail = null;

    /// <summary>
    /// One element per possible star; Open lights the first Rank of them.
    /// </summary>
    [SerializeField]
    private ImageElement[] stars = null;

    [SerializeField]
    private Text levelHighscoreText = null;

    [SerializeField]
    private Button watchCinematicButton = null;

    /// <summary>
    /// Exposed through properties so CharacterSelectUI.Select can refresh the shark shown here
    /// while this popup is still active.
    /// </summary>
    [Header("Character Details")]
    [SerializeField]
    private Image characterIcon = null;
    [SerializeField]
    private TextElement characterName = null;

    [Header("Character Details")]
    [SerializeField]
    private AudioClipExtended playSFX = null;

    [SerializeField]
    private GameObject netServiceUI = null;
    [SerializeField]
    private GameObject powerupUI = null;

    [SerializeField]
    private StoreUI storeMenuPrefab = null;
    /// <summary>
    /// Cached by OpenShop so the scene is searched, or the prefab copied, only on first use.
    /// </summary>
    private StoreUI storeUI = null;// instance of store ui when opened or found

    [SerializeField]
    private AudioClipExtended upgradeSFX = null;
    [SerializeField]
    private Button backgroundButton = null;

    private MapLevelNode levelNode = null;
    #endregion

    #region Properties
    public Image CharacterIcon
    {
        get { return characterIcon; }
    }

    public TextElement CharacterName
    {
        get { return characterName; }
    }
    
    public MapLevelNode LevelNode
    {
        get { return levelNode; }

        set { levelNode = value; }
    }
    #endregion

    #region Unity Callbacks
    #endregion

    #region Overridden Methods
    public override void Initialize()
    {
        // The guard keeps the child elements from being initialized again on repeat calls, while
        // the base class still runs every time.
        if(!initialized)
        {
            levelHeader.Initialize();
            levelDetail.Initialize();
            characterName.Initialize();
            for(int i = 0; i < stars.Length; ++i)
            {
                stars[i].Initialize();
            }
        }
        base.Initialize();
    }
    #endregion

    #region My Methods

    // Gets the scores from the highscore manager and displays it
    public void DisplayHighscore(MapLevelNode aNode)
    {
        // A missing text reference only logs, so the popup still works without a highscore line.
        if(levelHighscoreText != null)
        {
            levelHighscoreText.text = "Highscore: " + HighscoreManager.instance.GrabScore(aNode.ID);
        }
        else
        {
            Debug.Log("Missing reference.");
        }
    }

    // Start the level
    public void Play()
    {
        //play sfx
        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(playSFX.Clip, playSFX.Volume);

        // Stays true when no power is pending; a pending power that can't be paid for sets it
        // false, and then the store is open and the level does not start.
        bool doProceed = true;
        if (GameManager.Instance.tempPower != SecondPower.None)
        {
            doProceed = HandlePurchasePowerUpOnly();
        }
        // continue on to the level
        if (doProceed)
        {
            LevelData level = GameManager.Instance.CurrentLevel;
            Singleton<AnalyticsManager>.Instance.LogEvent("Level Started", "Level", level.ID.Replace('_', ' '));
            // An empty cinematic id or one already viewed loads the Play scene directly; otherwise
            // the cinematic plays first with load-on-complete set.
            if (string.IsNullOrEmpty(level.IntroCinematicID) || GameManager.Instance.UserData.WasCinematicViewed(level.IntroCinematicID))// check for non existent cinematics and viewed cinematics
            {
                Singleton<LoadingManager>.Instance.LoadScene("Play");

            }
            else
            {
                WatchCinematic(true);

                // store that we watched the intro cinematic
                GameManager.Instance.UserData.UpdateCinematic(level.IntroCinematicID);
                GameManager.Instance.SaveUserData();
            }
        }
    }

    // Open net service ui
    public void DisplayNetServiceUI()
    {
        // Clearing both powers means a pick from an earlier visit never carries into this one.
        GameManager.Instance.sPower = SecondPower.None;
        GameManager.Instance.tempPower = SecondPower.None;
        if (powerupUI != null)
        {
            Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_pop_up_sfx", 1.0f);
            powerupUI.SetActive(true);
        }

    }

    public void ContinueAfterPowerUp(int aPurchaseID)
    {
        // The same 8-clam check and charge appear in HandlePurchasePowerUpOnly, so a change to the
        // price has to be made in both.
        if (GameManager.Instance.UserData.Clams >= 8)// upgrade cost 8 clams
        {
            // Ids 0 to 2 pick a power; 3 or any other id leaves tempPower as it already was.
            switch (aPurchaseID)
            {
                case 0:
                    GameManager.Instance.tempPower = SecondPower.Invincibility;
                    MonoSingleton<Flurry>.Instance.LogEvent("Purchased Invincibility");
                    break;
                case 1:
                    GameManager.Instance.tempPower = SecondPower.Freeze;
                    MonoSingleton<Flurry>.Instance.LogEvent("Purchased Freeze");
                    break;
                case 2:
                    GameManager.Instance.tempPower = SecondPower.Magnet;
                    MonoSingleton<Flurry>.Instance.LogEvent("Purchased Super Chomp");
                    break;
                case 3:
                    break;
            }

            // These six levels skip the net service popup: the charge happens here, tempPower is
            // moved into sPower and cleared, so the Play call below finds no pending power and
            // does not charge a second time.
            if (GameManager.Instance.CurrentLevel.ID == "Tropics_01" ||
                GameManager.Instance.CurrentLevel.ID == "Tropics_02" ||
                GameManager.Instance.CurrentLevel.ID == "Arctic_01" ||
                GameManager.Instance.CurrentLevel.ID == "Arctic_02" ||
                GameManager.Instance.CurrentLevel.ID == "Sunken_City_01" ||
                GameManager.Instance.CurrentLevel.ID == "Sunken_City_02")
            {
                Debug.Log("Ignoring Net Service");

                GameManager.Instance.UserData.Clams -= 8;
                FiniteSingleton<CurrencyUI>.Instance.Clams.UpdateAmount(GameManager.Instance.UserData.Clams, true);
                GameManager.Instance.sPower = GameManager.Instance.tempPower;
                GameManager.Instance.tempPower = SecondPower.None;
                GameManager.Instance.SaveUserData();
                Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(upgradeSFX.Clip, upgradeSFX.Volume);
                Play();
            }
            else
            {
                // No clams are taken on this path; tempPower stays set, so the next Play call
                // charges for it through HandlePurchasePowerUpOnly.
                OpenNetServiceUI();
            }
        }
        else
        {
            Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_pop_up_sfx", 1.0f);
            OpenShop(StoreFrontType.Clams);
        }
    }

    public void OpenShop(StoreFrontType aStoreFront)
    {
        if (storeUI == null)
        {
            // An existing StoreUI in the scene is reused before a new one is made from the prefab.
            storeUI = FindObjectOfType<StoreUI>();
            if (storeUI == null)// if we couldn't find an instance
            {
                storeUI = Instantiate(storeMenuPrefab);
                storeUI.Initialize();   // initialize so that back buttons will work
            }
        }
        storeUI.OpenStoreFront(aStoreFront);
    }

    /// <summary>
    /// Returns whether the level may start; on success clams are deducted and saved, and the
    /// pending power becomes the active one.
    /// </summary>
    public bool HandlePurchasePowerUpOnly()
    {
        if (GameManager.Instance.UserData.Clams >= 8)// upgrade cost 8 clams
        {
            GameManager.Instance.UserData.Clams -= 8;
            FiniteSingleton<CurrencyUI>.Instance.Clams.UpdateAmount(GameManager.Instance.UserData.Clams, true);
            GameManager.Instance.SaveUserData();
            GameManager.Instance.sPower = GameManager.Instance.tempPower;
            GameManager.Instance.tempPower = SecondPower.None;

            Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(upgradeSFX.Clip, upgradeSFX.Volume);
            return true;
        }
        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_pop_up_sfx", 1.0f);
        OpenShop(StoreFrontType.Clams);
        return false;
    }

    public void OpenNetServiceUI()
    {
        Debug.Log(GameManager.Instance.CurrentLevel.ID);
        // Same level list as in ContinueAfterPowerUp; for these, Play is called directly and the
        // net popup is never shown.
        if (GameManager.Instance.CurrentLevel.ID == "Tropics_01" ||
            GameManager.Instance.CurrentLevel.ID == "Tropics_02" ||
            GameManager.Instance.CurrentLevel.ID == "Arctic_01" ||
            GameManager.Instance.CurrentLevel.ID == "Arctic_02" ||
            GameManager.Instance.CurrentLevel.ID == "Sunken_City_01" ||
            GameManager.Instance.CurrentLevel.ID == "Sunken_City_02")
        {
            Debug.Log("Ignoring Net Service");
            Play();
        }
        else
        {
            powerupUI.GetComponent<Animator>().SetTrigger("Close");
            // Closing the power-up popup through its animator before showing the net popup keeps
            // the two from being on screen together.
            GameManager.Instance.doHideNets = false;
            
            //play sfx
            Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_pop_up_sfx", 1.0f);
            netServiceUI.SetActive(true);
        }
    }

    // Call cinematic
    public void WatchCinematic(bool aLoadOnComplete)
    {
        //play sfx
        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(playSFX.Clip, playSFX.Volume);

        LevelData level = GameManager.Instance.CurrentLevel;
        // A level without an intro cinematic plays its outro instead, so the watch button still
        // has something to show.
        if (!string.IsNullOrEmpty(level.IntroCinematicID))
        {
            FiniteSingleton<SelectionSceneManager>.Instance.PlayCinematic(level.IntroCinematicID, aLoadOnComplete);
        }
        else
        {
            FiniteSingleton<SelectionSceneManager>.Instance.PlayCinematic(level.OutroCinematicID, aLoadOnComplete);
        }
    }

    public void DisplayCharacterSelectUI()
    {
        FiniteSingleton<SelectionSceneManager>.Instance.SceneUI.DisplayCharacterUI(true);
    }
    #endregion

    #region Helper Methods
    protected override void Open(bool aInstantly)
    {
        GameManager gManager = GameManager.Instance;

        levelHeader.UpdateText(gManager.CurrentEnvironment.ID);
        // The index is zero-based while the display counts from one: index 0 shows 1.
        levelDetail.UpdateText(gManager.CurrentLevelIndex + 1);
        // display the number of stars the user has on it
        UserLevelData levelData = GameManager.Instance.UserData.GetLevelData(gManager.CurrentLevel);
        for (int i = 0; i < stars.Length; i++)
        {
            // With Rank 2 and three stars, stars 0 and 1 show Normal and star 2 shows Disabled.
            if (levelData.Rank > i)
            {
                stars[i].Display(ImageElement.TransitionState.Normal);
            }
            else
            {
                stars[i].Display(ImageElement.TransitionState.Disabled);
            }
        }

        // we only need to show the cinematic select if we have seen it before
        watchCinematicButton.gameObject.SetActive(gManager.UserData.WasCinematicViewed(gManager.CurrentLevel.IntroCinematicID) ||
            gManager.UserData.WasCinematicViewed(gManager.CurrentLevel.OutroCinematicID));

        // The shark is read from GameManager on every open, so a choice made in the character
        // screen shows here.
        characterName.UpdateText(gManager.CurrentShark.ID);
        characterIcon.sprite = gManager.CurrentShark.Icon;

        base.Open(aInstantly);
    }

    #endregion
}
