/*
 * Opens and closes the pause popup from a button, and plays the pause sound every time the popup
 * is opened. It uses an existing PauseUI found in the scene, or loads one from Resources the first
 * time it is needed.
 */
using UnityEngine;
using UnityEngine.UI;
using Resource;
using Resource.Properties;

[RequireComponent(typeof(Button))]
public class PauseDisplayButton : MonoBehaviour
{
    #region Serialized Variables

    [SerializeField, AssetPath(AssetType.Resource, SystemType.GameObject)]
    private string pauseUIPath;
    [SerializeField] private AudioClipExtended pauseSFX;

    #endregion // Serialized Variables

    #region Private Variables

    private PauseUI pauseUI;

    #endregion // Private Variables

    #region Public Functions

    /// <summary>
    /// Lookup order: the cached reference, then any PauseUI already in the scene, then a new
    /// instance from pauseUIPath. Only a newly instantiated popup gets Initialize.
    /// </summary>
    public void OpenMenu()
    {
        if(this.pauseUI == null)
        {
            this.pauseUI = GameObject.FindObjectOfType<PauseUI>();

            if(this.pauseUI == null)
            {
				this.pauseUI = GameObject.Instantiate(Resources.Load<PauseUI>(this.pauseUIPath));
                this.pauseUI.Initialize();
            }
        }

        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(pauseSFX.Clip, pauseSFX.Volume);
        this.pauseUI.Active = true;
    }

    /// <summary>
    /// Does nothing when no popup has been found or created yet.
    /// </summary>
    public void CloseMenu()
    {
        if(this.pauseUI != null)
        {
            this.pauseUI.Active = false;
        }
    }

    #endregion // Public Functions
}
