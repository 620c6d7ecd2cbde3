/*
 * Shows one shark stat as a sprite chosen by its value, together with an upgrade icon, upgrade
 * particles and a description popup that closes by itself after a set lifetime.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectStatUI : BaseUI
{
    #region Member Variables
    [SerializeField]
    private Text title = null;
    [SerializeField]
    private Image value = null;
    [SerializeField]
    private Image upgradeIcon = null;
    [SerializeField]
    private ParticleSystem upgradeParticles = null;
    [SerializeField]
    private Sprite[] sprites = null;

    [Header("Description Popup")]
    [SerializeField]
    private BasePopupUI descriptionPopup = null;
    [SerializeField]
    private float descriptionPopupLifetime = 2.0f;
    #endregion

    #region Properties
    public Text Title
    {
        get { return title; }
    }

    public Image UpgradeIcon
    {
        get { return upgradeIcon; }
    }

    public Sprite[] Sprites
    {
        get { return sprites; }
    }

    /// <summary>
    /// CharacterSelectUI reads this to close any other open stat popup before it opens a new one.
    /// </summary>
    public bool IsPopupActive
    {
        get { return descriptionPopup.Active; }
    }
    #endregion

    #region Unity Callbacks
    #endregion

    #region My Methods

    public void OpenDescriptionPopup()
    {
        // The popup closes after descriptionPopupLifetime seconds unless CloseDescriptionPopup
        // ends it sooner.
        descriptionPopup.Activate(descriptionPopupLifetime);
    }

    public void CloseDescriptionPopup()
    {
        descriptionPopup.EndLifetime();
    }

    public void SetStatValue(int aValue)
    {
        // The value indexes the sprite array directly, so a value of 2 shows sprites[2], and every
        // value passed in must lie within the array.
        value.sprite = sprites[aValue];
    }

    public void PlayUpgradeParticles()
    {
        upgradeParticles.Play();
    }
    #endregion

    #region Helper Methods
    #endregion
}
