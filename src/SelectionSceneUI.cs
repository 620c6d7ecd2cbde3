using UnityEngine;

/// <summary>
/// The three screens of the selection scene: the level select map, the character select popup
/// that opens over it, and the level confirmation popup.
/// </summary>
public class SelectionSceneUI : MonoBehaviour
{
	[SerializeField]
	private CharacterSelectUI characterSelectUI;

	[SerializeField]
	private LevelSelectUI levelSelectUI;

	[SerializeField]
	private ConfirmationUI confirmationUI;

	public CharacterSelectUI CharacterSelectUI
	{
		get { return characterSelectUI; }
	}

	public LevelSelectUI LevelSelectUI
	{
		get { return levelSelectUI; }
	}

	public ConfirmationUI ConfirmationUI
	{
		get { return confirmationUI; }
	}

	public void Initialize()
	{
		characterSelectUI.Initialize();
		confirmationUI.Initialize();
	}

	/// <summary>
	/// Opens or closes the character select popup with its animation.
	/// </summary>
	public void DisplayCharacterUI(bool aDisplay)
	{
		characterSelectUI.Active = aDisplay;
	}

	/// <summary>
	/// Opens the character select popup without its animation, or closes it.
	/// </summary>
	public void DisplayCharacterUIInstantly(bool aDisplay)
	{
		if (aDisplay)
		{
			characterSelectUI.Activate(true);
		}
		else
		{
			characterSelectUI.Active = false;
		}
	}

	/// <summary>
	/// Shows the level select map, closing the character select popup over it, or hides it.
	/// </summary>
	public void DisplayLevelUI(bool aDisplay)
	{
		levelSelectUI.Active = aDisplay;

		if (aDisplay)
		{
			characterSelectUI.Active = false;
		}
	}
}
