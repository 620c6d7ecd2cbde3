using UnityEngine;
using UnityEngine.UI;
using Resource.UI;

using Resource;
using DalreLia.Runner;

/// <summary>
/// Use this class to contain UI within the character select screen
/// </summary>
public class CharacterSelectUI : BasePopupUI
{
    #region Member Variables
    [SerializeField, Tooltip("All backgrounds that will be randomly selected")]
    private GameObject[] backgrounds = null;
    /// <summary>
    /// Static, so it survives reopening and scene reloads; -1 means no background chosen yet, so
    /// any index is accepted on the first open.
    /// </summary>
    private static int backgroundIndex = -1;

    [SerializeField]
    private Character[] characters = null;
    [SerializeField]
    private ScrollSnapRect characterCarousel = null;
    [SerializeField]
    private Text characterName = null;

    [SerializeField]
    private InformationPopup detailsPopup = null;

    [SerializeField]
    private RectTransform rankContainer = null;
    [SerializeField]
    private GameObject rankIconPrefab = null;

    [Header("Buttons")]
    [SerializeField]
    private PurchaseButton[] buttons = null;

    [Header("Store")]
    [SerializeField]
    private StoreUI storeMenuPrefab = null;
    private StoreUI storeUI = null;// instance of store ui when opened or found

    [Header("Stats")]
    [SerializeField]
    private SelectStatUI[] stats = null;

    [Header("Ability")]
    [SerializeField]
    private Button abilityButton = null;
    [SerializeField]
    private TextElement abilityTitle = null;
    [SerializeField]
    private Image abilityUpgradeIcon = null;
    [SerializeField]
    private ParticleSystem abilityUpgradeParticles = null;
    [SerializeField]
    private BasePopupUI abilityDescriptionPopup = null;
    [SerializeField]
    private float abilityDescriptionPopupLifespan = 0.0f;
    [SerializeField]
    private Text abilityDescriptionTextField = null;
    [SerializeField]
    private TextElement cooldownText = null;

    [Header("Sound")]
    [SerializeField]
    private AudioClipExtended popupSFX = null;
    [SerializeField]
    private AudioClipExtended upgradeSFX = null;
    [SerializeField]
    private AudioClipExtended unlockSFX = null;

    [SerializeField, HideInInspector]
    private SharkDetailsData[] facts = null;

    private int characterIndex = 0;
    #endregion

    #region Unity Callbacks
    #endregion

    #region Overridden Methods
    public override void Initialize()
    {
        if (!initialized)
        {
            cooldownText.Initialize();
            
            abilityTitle.Initialize();

            detailsPopup.Initialize();
        }
        characterCarousel.Initialize();
        base.Initialize();
    }
    #endregion

    #region My Methods
    public void Select()
    {
        SharkData shark = GameManager.Instance.Sharks[characterIndex];

        if (shark.Unlocked)
        {
            GameManager.Instance.CurrentShark = shark;
            GameManager.Instance.UserData.UpdateSharkData(GameManager.Instance.CurrentShark);

            // When the confirmation screen is already open the character screen just closes back
            // to it, which then shows the chosen shark; otherwise the level screen is shown.
            if (FiniteSingleton<SelectionSceneManager>.Instance.SceneUI.ConfirmationUI != null && FiniteSingleton<SelectionSceneManager>.Instance.SceneUI.ConfirmationUI.Active)
            {
                FiniteSingleton<SelectionSceneManager>.Instance.SceneUI.ConfirmationUI.CharacterName.UpdateText(GameManager.Instance.CurrentShark.ID);
                FiniteSingleton<SelectionSceneManager>.Instance.SceneUI.ConfirmationUI.CharacterIcon.sprite = GameManager.Instance.CurrentShark.Icon;
                FiniteSingleton<SelectionSceneManager>.Instance.SceneUI.DisplayCharacterUI(false);
            }
            else
            {
                FiniteSingleton<SelectionSceneManager>.Instance.SceneUI.DisplayLevelUI(true);
            }
            Singleton<AnalyticsManager>.Instance.LogEvent("Shark Selected", "Shark", shark.ID);
        }
    }

    public void ReturnToLevelUI()
    {
        FiniteSingleton<SelectionSceneManager>.Instance.SceneUI.DisplayLevelUI(true);
    }

    // Called from character select ui buttons
    public void Purchase()
    {
        SharkData shark = GameManager.Instance.Sharks[characterIndex];
        // UpgradeCost is the clam price to unlock when the shark is locked, and the shark point
        // price to upgrade when it is unlocked.
        int upgradeCost = shark.UpgradeCost;

        // if unlocked then it will be upgraded
        if (shark.Unlocked)
        {
            // if the cost is less than or equal then we can buy the upgrade
            if (shark.IsAtMaxLevel == false && upgradeCost <= GameManager.Instance.UserData.SharkPoints)
            {
                // Take off cost
                GameManager.Instance.UserData.SharkPoints -= upgradeCost;
                FiniteSingleton<CurrencyUI>.Instance.SharkPoints.UpdateAmount(GameManager.Instance.UserData.SharkPoints, true);
                Singleton<AnalyticsManager>.Instance.LogEvent("Shark Upgraded", "Shark", shark.ID);

                // Do upgrade
                shark.Upgrade();
                // Runs after shark.Upgrade() but before DisplayCharacter, so the upgrade icons
                // still show the pre-upgrade comparison and mark which stats just rose.
                foreach (var item in stats)
                {
                    if (item.UpgradeIcon.enabled)
                    {
                        item.PlayUpgradeParticles();
                    }
                }
                if (abilityUpgradeIcon.enabled)
                {
                    abilityUpgradeParticles.Play();
                }

                // Rebuilds the screen after the upgrade; this resets every upgrade icon against
                // the new level's next upgrade.
                DisplayCharacter(characterIndex);
                GameManager.Instance.UserData.HasUpgraded = true;
                GameManager.Instance.UserData.UpdateSharkData(shark);
                GameManager.Instance.SaveUserData();
                Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(upgradeSFX.Clip, upgradeSFX.Volume);
            }
            else
            {
                // Open purchase dialog
                // Passes point shop
                OpenShop(StoreFrontType.SharkPoints);
            }
        }
        else // otherwise it will be unlocked
        {
            // if the cost is less than or equal then we can buy
            if (upgradeCost <= GameManager.Instance.UserData.Clams)
            {
                // take off cost
                GameManager.Instance.UserData.Clams -= upgradeCost;
                FiniteSingleton<CurrencyUI>.Instance.Clams.UpdateAmount(GameManager.Instance.UserData.Clams, true);
                Singleton<AnalyticsManager>.Instance.LogEvent("Shark Unlocked", "Shark", shark.ID);

                // do upgrade
                shark.Upgrade();

                // update userdata
                DisplayCharacter(characterIndex);
                GameManager.Instance.UserData.UpdateSharkData(shark);
                GameManager.Instance.SaveUserData();
                Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(unlockSFX.Clip, unlockSFX.Volume);
            }
            else
            {
                // Open purchase dialog
                // Passes coin shop
                OpenShop(StoreFrontType.Clams);
            }
        }
    }

    public void OpenShop(StoreFrontType aStoreFront)
    {
        // The store is looked up once and cached; one already in the scene is reused before a new
        // one is spawned from the prefab.
        if (storeUI == null)
        {
            storeUI = FindObjectOfType<StoreUI>();
            if (storeUI == null)// if we couldn't find an instance
            {
                storeUI = Instantiate(storeMenuPrefab);
                storeUI.Initialize();   // initialize so that back buttons will work
            }
        }
        storeUI.OpenStoreFront(aStoreFront);
    }

    public void OpenStatPopup(SelectStatUI aStatToOpen)
    {
        // close all others
        for (int i = 0; i < stats.Length; ++i)
        {
            // Only one stat description popup stays open at a time; the requested one is left
            // alone, so reopening it just restarts its lifetime.
            if (stats[i].IsPopupActive && stats[i] != aStatToOpen)
            {
                stats[i].CloseDescriptionPopup();
            }
        }

        // open the description popup
        aStatToOpen.OpenDescriptionPopup();
    }

    public void OpenAbilityPopup()
    {
        // grab current shark
        SharkData shark = GameManager.Instance.Sharks[characterIndex];

        // set popup text
        abilityDescriptionTextField.text = shark.AbilityDescription;

        abilityDescriptionPopup.Activate(abilityDescriptionPopupLifespan);
    }

    public void DisplayCharacter(int aCharacterIndex)
    {
        characterIndex = aCharacterIndex;

        // if it isn't showing yet
        if (characterCarousel.CurrentIndex != aCharacterIndex)
        {
            // show it
            characterCarousel.GotoPage(aCharacterIndex);
        }

        SharkData shark = GameManager.Instance.Sharks[characterIndex];
        SharkLevelData currData = shark.LevelData;

        // setup icons
        characters[characterIndex].LockIcon.SetActive(!shark.Unlocked);
        characterName.text = shark.ID;

        // destroy any old icons
        if (rankContainer.childCount > 0)
        {
            // Walks children backwards because DestroyImmediate removes each child at once and
            // would shift later indices if walking forwards.
            for (int i = rankContainer.childCount - 1; i >= 0; i--)
            {
                // DestroyImmediate rather than Destroy so childCount is already zero before the
                // new rank icons are added in this same call.
                DestroyImmediate(rankContainer.GetChild(i).gameObject);
            }
        }

        // spawn the rank icons
        for (int i = 0; i < shark.Level; i++)
        {
            GameObject icon = Instantiate(rankIconPrefab);
            icon.transform.SetParent(rankContainer, false);
        }

        // close the ability description popup if its open
        if (abilityDescriptionPopup.Active)
        {
            abilityDescriptionPopup.EndLifetime();
        }
        // turn all buttons off
        for (int i = 0; i < buttons.Length; ++i)
        {
            buttons[i].Root.SetActive(false);
        }
        // turn all upgrade icons off
        abilityUpgradeIcon.enabled = false;
        for (int i = 0; i < stats.Length; ++i)
        {
            stats[i].UpgradeIcon.enabled = false;
        }

        // check to see what we should display (gray check)
        if (shark.IsAtMaxLevel)
        {
            // show max button
            buttons[2].Root.SetActive(true);
        }
        else
        {
            // the unlocked character case
            if (shark.Unlocked)
            {
                // show upgrade button
                buttons[1].Root.SetActive(true);
                // Turns out formatting is annoying, so we have to do this
                buttons[1].Cost.text = shark.UpgradeCost.ToString();
            }
            else // otherwise its a locked character
            {
                // show unlock button
                buttons[0].Root.SetActive(true);
                buttons[0].Cost.text = shark.UpgradeCost.ToString();
            }

            // in both cases
            SharkLevelData upgradeData = shark.UpgradeData;

            // setup all the backing data for upgrades
            if (upgradeData.Chomp > currData.Chomp)
            {
                stats[0].UpgradeIcon.enabled = true;
            }
            if (upgradeData.Speed > currData.Speed)
            {
                stats[1].UpgradeIcon.enabled = true;
            }
            if (upgradeData.Stamina > currData.Stamina)
            {
                stats[2].UpgradeIcon.enabled = true;
            }
            // A shorter cooldown counts as an upgrade, so this compares with less-than, unlike the
            // other stats.
            if (upgradeData.AbilityUnlocked != currData.AbilityUnlocked ||
                upgradeData.AbilityCooldown < currData.AbilityCooldown)
            {
                abilityUpgradeIcon.enabled = true;
            }
        }
        // update special fields
        abilityButton.image.sprite = shark.IsAbilityUnlocked ? shark.AbilityIcon.Normal : shark.AbilityIcon.Disabled;
        cooldownText.UpdateText(currData.AbilityCooldown);
        abilityTitle.UpdateText(shark.AbilityTitle);
        // update stat values
        stats[0].SetStatValue(currData.Chomp);
        stats[1].SetStatValue(currData.Speed);
        stats[2].SetStatValue(currData.Stamina);
    }

    public void OpenDetails(string aID)
    {
        // play sound
        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(popupSFX.Clip, popupSFX.Volume);

        SharkData shark = GameManager.Instance.Sharks[characterIndex];
        Singleton<AnalyticsManager>.Instance.LogEvent("Sharkopedia Opened", "Shark", shark.ID);
        // set the text
        detailsPopup.Body.text = shark.Details.GetSharkFact(aID);

        // open the popup
        detailsPopup.Active = true;
    }
    #endregion

    #region Helper Methods
    protected override void Open(bool aInstantly = false)
    {
        // Falls back to the first shark so CurrentSharkIndex and the confirmation screen always
        // have a shark.
        if (GameManager.Instance.CurrentShark == null)
        {
            GameManager.Instance.CurrentShark = GameManager.Instance.Sharks[0];
        }

        characterIndex = GameManager.Instance.CurrentSharkIndex;

        // update characters
        DisplayCharacter(characterIndex);

        // Randomize the background selected out of the array
        if (backgrounds != null && backgrounds.Length > 0)
        {
            // turn all backgrounds off
            for (int i = 0; i < backgrounds.Length; i++)
            {
                backgrounds[i].SetActive(false);
            }
            // repeat until a different index is selected every time (if possible)
            int temp = 0;
            // Rerolls while the pick equals the last one, so the background changes on every open;
            // with a single background the loop runs once and reuses index 0.
            do
            {
                // we are using unity random to keep the randomizer different between launches
                temp = UnityEngine.Random.Range(0, backgrounds.Length);
            } while (backgroundIndex == temp && backgrounds.Length > 1);

            // grab new index
            backgroundIndex = temp;

            // turn it on
            backgrounds[backgroundIndex].SetActive(true);
        }

        base.Open(aInstantly);
    }
    protected override void Close(bool aInstantly = false)
    {
        // trigger the transition off
        for (int i = 0; i < characters.Length; ++i)
        {
            // it will turn off the active state by itself
            characters[i].Animator.SetTrigger("Fade Out");
        }
        base.Close(aInstantly);
    }

    /// <summary>
    /// Example: aStat 1500, trimming on, index 1: "1500" becomes "15", then "1.5". The decimal is
    /// only added when the string is longer than the index.
    /// </summary>
    private string FormatStat(int aStat, bool aRemoveTrailingZeroes, int aIndexToAddDecimal = -1)
    {
        // create a leading decimal value
        string temp = (aRemoveTrailingZeroes ? aStat.ToString().TrimEnd('0') : aStat.ToString());
        if (aIndexToAddDecimal != -1 && temp.Length > aIndexToAddDecimal)
        {
            temp = temp.Insert(aIndexToAddDecimal, ".");
        }

        return temp;
    }
    #endregion

    #region Helper Classes
    [System.Serializable]
    public class Character
    {
        #region Member Variables
        [SerializeField]
        private Animator animator = null;
        [SerializeField]
        private GameObject lockIcon = null;

        #endregion

        #region Properties
        public Animator Animator
        {
            get { return animator; }
        }

        public GameObject LockIcon
        {
            get { return lockIcon; }
        }
        #endregion
    }

    [System.Serializable]
    public class PurchaseButton
    {
        #region Member Variables
        [SerializeField]
        private GameObject root = null;
        [SerializeField]
        private Text cost = null;
        #endregion

        #region Properties
        public GameObject Root
        {
            get { return root; }
        }

        public Text Cost
        {
            get { return cost; }
        }
        #endregion
    }
    #endregion
}
