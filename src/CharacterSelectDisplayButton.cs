/*
 * Opens and closes a character-select menu. It reuses the menu passed to Initialize, or else
 * creates one from the prefab the first time the menu is opened.
 */
using UnityEngine;
using UnityEngine.UI;
using Resource;
using Resource.Properties;

public class CharacterSelectDisplayButton : MonoBehaviour
{
    #region Serialized Variables

    [SerializeField] private CharacterSelectUI characterSlectMenuPrefab;

    #endregion // Serialized Variables

    #region Private Variables

    private CharacterSelectUI charactSelectUI;

    #endregion // Private Variables

    #region Public Functions

    public void Initialize(CharacterSelectUI aCharacterSelectUI)
    {
        this.charactSelectUI = aCharacterSelectUI;
    }

    /// <summary>
    /// The prefab is instantiated only while no menu is held, so repeated opens reuse one instance.
    /// Initialize is called only on a copy made here, never on one passed in.
    /// </summary>
    public void OpenMenu()
    {
        if(this.charactSelectUI == null)
        {
            this.charactSelectUI = GameObject.Instantiate(this.characterSlectMenuPrefab);
            this.charactSelectUI.Initialize();
        }

        this.charactSelectUI.Active = true;
    }

    /// <summary>
    /// Does nothing when no menu is held yet, so closing before opening has no effect.
    /// </summary>
    public void CloseMenu()
    {
        if(this.charactSelectUI != null)
        {
            this.charactSelectUI.Active = false;
        }
    }

    #endregion // Public Functions
}
