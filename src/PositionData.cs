/*
 * Holds one leaderboard entry's ID, display name, optional profile picture and score, all readable
 * and writable through properties. The three-argument constructor leaves the picture null, for
 * entries whose picture is not loaded.
 */
using UnityEngine;

public class PositionData 
{
	string id;
	string name;
	Texture2D profilePic;
	int score;

	//Constructor
	public PositionData(string aId, string aName, Texture2D aProfilePic, int aScore)
	{
		id = aId;
		name = aName;
		profilePic = aProfilePic;
		score = aScore;
	}
	public PositionData(string aId, string aName, int aScore)
	{
		id = aId;
		name = aName;
		profilePic = null;
		score = aScore;
	}


	#region Properties
	public string Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public Texture2D ProfilePic
	{
		get
		{
			return profilePic;
		}
		set
		{
			profilePic = value;
		}
	}

	public int Score
	{
		get
		{
			return score;
		}
		set
		{
			score = value;
		}
	}
	#endregion
}
