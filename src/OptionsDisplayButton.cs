using UnityEngine;
using UnityEngine.UI;
using Resource;
using Resource.Properties;

/// <summary> Class that handles the displaying of the options menu. </summary>
[RequireComponent(typeof(Button))]
public class OptionsDisplayButton : MonoBehaviour 
{
    [SerializeField, AssetPath(AssetType.Resource, SystemType.GameObject)] private string optionsUIPath;
    [SerializeField] private AudioClipExtended openSFX;
    [SerializeField] private AudioClipExtended closeSFX;

    private OptionsUI optionsUI;
    
    /// <summary> Initialize and open the options menu. </summary>
    public void OpenMenu()
    {
        // Looks for an existing options menu in the scene before loading one, so repeated opens
        // never make duplicates.
        if (optionsUI == null)
        {
            optionsUI = FindObjectOfType<OptionsUI>();
            if (optionsUI == null)
            {
                // Initialized only when loaded here; a menu found in the scene is used as it is.
                optionsUI = Instantiate(Resources.Load<OptionsUI>(optionsUIPath));
                optionsUI.Initialize();
            }
        }

        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(openSFX.Clip, openSFX.Volume);

        optionsUI.Active = true;
    }

    /// <summary> Close the options menu. </summary>
    public void CloseMenu()
    {
        // Closing before any open skips the menu but still plays the close sound.
        if (optionsUI != null)
        {
            optionsUI.Active = false;
        }

        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(closeSFX.Clip, closeSFX.Volume);
    }
}
