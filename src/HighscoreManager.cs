/*
 * Caches each level's highscore by level ID from the game manager's user data, for lookups and a
 * summed global score. Activate rebuilds the whole map and needs user data to exist; UpdateScore
 * activates the cache on first use. A static field holds the single surviving instance, and Awake
 * destroys any duplicate object.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighscoreManager : MonoBehaviour 
{
	public static HighscoreManager instance;

	Dictionary<string, int> highscoreDictionary = new Dictionary<string, int>();
	bool activated;

	#region Properties

	/// <summary>
	/// This property is not static, so it needs a reference to an instance; it creates a new object
	/// when the static field is empty.
	/// </summary>
	public HighscoreManager Instance
	{
		get
		{
			if(instance == null)
				instance = new GameObject("HighscoreManager").AddComponent<HighscoreManager>();
			return instance;
		}
	}

	public bool Activated
	{
		get
		{
			return activated;
		}
	}

	#endregion
	/// <summary>
	/// Only the first instance claims the static field; any later one destroys its game object.
	/// </summary>
	void Awake()
	{
		if(instance != this)
		{
			if(instance == null)
			{
				instance = this;
				DontDestroyOnLoad(this);
			}
			else
			{
				Destroy(gameObject);
			}
			DontDestroyOnLoad(this);
		}
	}
	/// <summary>
	/// Setup the highscore dictionary, mapped by level ID along with their highscores.
	/// </summary>
	public void Activate()
	{
		if(GameManager.Instance != null)
		{
			highscoreDictionary = new Dictionary<string, int>();
			foreach (UserLevelData levelData in GameManager.Instance.UserData.LevelData)
			{
				// The inner scan only logs a warning and rejects nothing.
				if(highscoreDictionary.Count > 0)
				{
					foreach (var item in highscoreDictionary)
					{
						if(item.Key == levelData.ID)
						{
							Debug.LogWarning("Highscore Manager - Detected dublicate data entry!");
						}
					}
				}
				// A repeated level ID overwrites the earlier entry after the warning above.
				highscoreDictionary[levelData.ID] = levelData.Highscore;
			}
			Debug.Log("Highscore Manager - Activation complete!");
			activated = true;

			DisplayDictionary(highscoreDictionary);
		}
		else
		{
			Debug.LogWarning("Highscore Manager - GameManager has not been activated yet. Not activating.");
		}
	}

	public void UpdateScore(UserLevelData aLevelData)
	{
		if(!activated)
		{
			Debug.Log("Highscore Manager - Manager hasn't been activated. Activating now.");
			Activate();
		}

		// The stored value is replaced outright, higher or not, so the caller decides what counts
		// as a highscore.
		highscoreDictionary[aLevelData.ID] = aLevelData.Highscore;
		Debug.Log("Highscore Manager - Updating highscore of " + aLevelData.ID + " to " + aLevelData.Highscore);
		DisplayDictionary(highscoreDictionary);
	}

	/// <summary>
	/// A linear scan that returns 0 for an unknown ID, the same as a level with a zero score.
	/// </summary>
	public int GrabScore(string aID)
	{
		foreach (var item in highscoreDictionary)
		{
			if(item.Key == aID)
				return item.Value;
		}
		Debug.Log("Highscore Manager - Could not grab score. No ID was found.");
		return 0;
	}

	/// <summary>
	/// Sums every cached score: levels at 120 and 80 give 200.
	/// </summary>
	public int GetGlobalScore()
	{
		int globalScore = 0;
		foreach (var item in highscoreDictionary)
		{
			globalScore += item.Value;
		}
		return globalScore;
	}

	/// <summary>
	/// A reset rebuilds the cache from the current user data and drops any scores sent to
	/// UpdateScore and not saved to it.
	/// </summary>
	public void ResetManager()
	{
		Activate();
	}

	void DisplayDictionary(Dictionary<string,int> aDictionary)
	{
		foreach (var item in aDictionary)
		{
			Debug.Log(item.Key + " - " + item.Value);
		}
	}

	/// <summary>
	/// Returns whether an instance of HighscoreManager has been set.
	/// </summary>
	public static bool IsInstanceSet()
	{
		if (instance != null)
		{
			return true;
		}
		Debug.Log("Highscore Manager - No instance has been set.");
		return false;
	}
}
