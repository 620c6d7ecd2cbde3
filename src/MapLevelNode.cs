using UnityEngine;

using Resource;

/// <summary>
/// A level's node on the level select map: it shows the level's stars or its lock, and opens the
/// confirmation screen for an unlocked level.
/// </summary>
public class MapLevelNode : MonoBehaviour
{
	/// <summary>
	/// ID of the level this node opens.
	/// </summary>

	[SerializeField]
	private string id;

	[SerializeField]
	private LevelEnvironment environment;

	[SerializeField]
	private GameObject lockIcon;

	/// <summary>
	/// One per rank the level can earn; the first Rank of them show.
	/// </summary>

	[SerializeField]
	private GameObject[] stars;

	public string ID
	{
		get { return id; }
	}

	/// <summary>
	/// The player's data of this level; a level unlocked by default starts unlocked.
	/// </summary>

	private UserLevelData LevelData
	{
		get { return GameManager.Instance.UserData.GetLevelData(GameManager.Instance.GetLevel(id)); }
	}

	/// <summary>
	/// Shows the earned stars, or the lock while the level is locked.
	/// </summary>
	public void Display()
	{
		UserLevelData levelData = LevelData;

		lockIcon.SetActive(!levelData.Unlocked);

		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(levelData.Rank > i);
		}
	}

	/// <summary>
	/// Makes this level the current one and opens the confirmation screen; a locked level does
	/// nothing.
	/// </summary>
	public void Select()
	{
		if (LevelData.Unlocked)
		{
			GameManager.Instance.SetLevel(id, environment);

			ConfirmationUI confirmationUI = FiniteSingleton<SelectionSceneManager>.Instance.SceneUI.ConfirmationUI;
			confirmationUI.LevelNode = this;
			confirmationUI.DisplayHighscore(this);
			confirmationUI.Active = true;
		}
	}
}
