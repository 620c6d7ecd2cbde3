/*
 * Pause popup that sets GameManager's paused flag as it opens and clears it as it closes, and
 * shows the current shark's icon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Resource;
using Resource.UI;

public class PauseUI : BasePopupUI
{
    #region Serialized Variables

    [SerializeField] private Image characterIcon;

    #endregion // Serialized Variables

    #region Public Functions

    /// <summary>
    /// Stops the two named audio sources and clears the pause before loading the Selection scene.
    /// The LoadingData names the panel to show there: Character Select when aStartAtCharacterPanel
    /// is true, otherwise Level Select.
    /// </summary>
    public void NavigateToLevelSelect(bool aStartAtCharacterPanel)
    {
		Singleton<AudioManager>.Instance.Stop("NetSource");
		Singleton<AudioManager>.Instance.Stop("DizzySource");
		Singleton<GameManager>.Instance.Paused = false;

        if(aStartAtCharacterPanel)
        {
			Singleton<LoadingManager>.Instance.LoadScene("Selection", new LoadingData(LoadingDataType.Menu, "Character Select"));
        }
        else
        {
			Singleton<LoadingManager>.Instance.LoadScene("Selection", new LoadingData(LoadingDataType.Menu, "Level Select"));
        }
    }

	/// <summary>
	/// Does nothing while a scene is loading, so neither the paused flag nor the icon nor the popup
	/// changes mid-load.
	/// </summary>
	protected override void Open(bool aInstantly)
	{
		if(!Singleton<LoadingManager>.Instance.IsLoading)
		{
	        Singleton<GameManager>.Instance.Paused = true;
	        this.characterIcon.sprite = Singleton<GameManager>.Instance.CurrentShark.Icon;
	        base.Open(aInstantly);
		}
	}

	/// <summary>
	/// Also does nothing during loading: the popup stays up and the paused flag keeps its current
	/// value.
	/// </summary>
	protected override void Close(bool aInstantly)
	{
		if(!Singleton<LoadingManager>.Instance.IsLoading)
		{
	        Singleton<GameManager>.Instance.Paused = false;
	        base.Close(aInstantly);
		}
	}

    #endregion // Public Functions
}
