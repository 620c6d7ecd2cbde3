/*
 * Binds one leaderboard row. It finds four child objects by name for the position number, name,
 * profile picture and score, then fills them from a PositionData entry. On a challenge it finds
 * this row's entry and the signed-in Facebook user in the leaderboard manager's list and passes
 * both to the challenge UI. Initialize must run before AssignEntry, which writes to the fields
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class LeaderboardPosition : MonoBehaviour
{
	#region Constants
	const string POSITION_NUMBER_STRING = "Position Number";
	const string POSITION_NAME_STRING = "Position Name";
	const string POSITION_PROFILE_PIC_STRING = "Position Profile Pic";
	const string POSITION_SCORE_STRING = "Position Score";
    #endregion
	#region Fields
	Text positionNumberText;
	Text positionNameText;
	Image positionProfilePic;
	Text positionScoreText;

	string id;
	#endregion
	#region Properties
	public Text PositionNumberText
	{
		get
		{
			// Found on first use; the child name must match the constant, since a missing child
			// leaves Find with null and GetComponent then throws.
			if(positionNumberText == null)
				positionNumberText = gameObject.transform.Find(POSITION_NUMBER_STRING).GetComponent<Text>();
			return positionNumberText;
		}
	}
	public Text PositionNameText
	{
		get
		{
			if(positionNameText == null)
				positionNameText = gameObject.transform.Find(POSITION_NAME_STRING).GetComponent<Text>();
			return positionNameText;
		}
	}
	public Image PositionProfilePic
	{
		get
		{
			if(positionProfilePic == null)
				positionProfilePic = gameObject.transform.Find(POSITION_PROFILE_PIC_STRING).GetComponent<Image>();
			return positionProfilePic;
		}
	}
	public Text PositionScoreText
	{
		get
		{
			if(positionScoreText == null)
				positionScoreText = gameObject.transform.Find(POSITION_SCORE_STRING).GetComponent<Text>();
			return positionScoreText;
		}
	}
	public string ID
	{
		get
		{
			return id;
		}
	}
	#endregion
	public void Initialize()
	{
		positionNumberText = gameObject.transform.Find(POSITION_NUMBER_STRING).GetComponent<Text>();
		positionNameText = gameObject.transform.Find(POSITION_NAME_STRING).GetComponent<Text>();
		positionProfilePic = gameObject.transform.Find(POSITION_PROFILE_PIC_STRING).GetComponent<Image>();
		positionScoreText = gameObject.transform.Find(POSITION_SCORE_STRING).GetComponent<Text>();

		// Reads back through the properties and logs an error when any component is absent.
		CheckInitialization(this);
	}
	public void AssignEntry(PositionData aData, int aPositionNumber)
	{
		// The profile picture is not set here; only the text fields and the ID change.
		positionNameText.text = aData.Name;
		positionScoreText.text = aData.Score.ToString();

		// Position 3 is shown as "3.".
		positionNumberText.text = aPositionNumber.ToString() + ".";

		id = aData.Id;
	}
	public void ChallengeFriend()
	{
		PositionData currentPlayer = null;
		PositionData friend = null;
		// A current Facebook access token is needed, because its user ID identifies the player.
		AccessToken fbToken = AccessToken.CurrentAccessToken;
		
		// Both checks run for every entry, so on the player's own row, friend and player are the
		// same entry.
		foreach (PositionData item in FacebookLeaderboardManager.instance.PlayerList)
		{
			if(item.Id == this.ID)
				friend = item;
			if(item.Id == fbToken.UserId)
				currentPlayer = item;
		}

		// Nothing is sent unless both the friend and the player appear in the list.
		if(currentPlayer != null && friend != null)
		{
			ChallengeFriendUI.instance.SetData(currentPlayer, friend, false);
		}
		else
		{
			Debug.Log("Leaderboard Position - Cannot pass data.");
		}
	}
	public static void CheckInitialization(LeaderboardPosition aPosition)
	{
		if(aPosition.PositionNumberText == null || 
			aPosition.PositionNameText == null || 
			aPosition.PositionProfilePic == null || 
			aPosition.PositionScoreText == null)
		{
			Debug.LogError("Leaderboard Position Error - Position '" + aPosition + "' could not be initialized. Make sure the components are named properly.");
		}
	}
}
