using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using System.Collections.Generic;
using Resource;

/// <summary>
/// Persists across scenes and chains the login, score submission, friend lookup and per-friend
/// score requests that feed the leaderboard.
/// </summary>
public class FacebookLeaderboardManager : MonoBehaviour {

	/// <summary>
	/// This is the facebook manager. It manages data recieved from facebook including player scores 
	/// and player scores from their friends. It also manages initiating the leader board.
	 /// </summary>

	public static FacebookLeaderboardManager instance;
	private FacebookLeaderboard leaderboard;
	private int facebookScore;
	private bool grabProfilePicture;
	private int callbackCounter;

	List<string> readPerms = new List<string>{"public_profile", "email", "user_friends"};
	List<string> writePerms = new List<string>{"publish_actions"};
	List<string> friendsList = new List<string>();
	List<PositionData> playerList = new List<PositionData>();
	Dictionary<string, string> recievedScore = new Dictionary<string, string>();

	public FacebookLeaderboard Leaderboard{
		get{return leaderboard;}
		set{leaderboard = value;}
	}

	public List<PositionData> PlayerList{
		get{return playerList;}
	}

	public void Awake(){
		// Keeps one instance; a later duplicate is destroyed so the static reference stays on the
		// first.
		if(instance != this){
			if(instance == null){
				instance = this;
				DontDestroyOnLoad(this);
			}else{
				Destroy(gameObject);
			}
			DontDestroyOnLoad(this);
		}
	}

	public void Activate(){
	//Initial method call to grab data from facebook.
		if(VerifyPermissions()){
			// Makes sure a HighscoreManager exists before reading the global score, creating one
			// when it is absent.
			if(HighscoreManager.IsInstanceSet()){
			//If the HighScoreManager is active, set the status bar to loading.
				leaderboard.SwitchCanvas (leaderboard.loadingCanvas);
			}else{
				GameObject gO = new GameObject();
				gO.gameObject.name = "Highscore Manager";
				HighscoreManager HSM = gO.AddComponent(typeof(HighscoreManager)) as HighscoreManager;
				Instantiate(gO);

				if(!HighscoreManager.IsInstanceSet()){
					Debug.LogError("Facebook Leaderboard Manager - Could not find or instantiate Highscore Manager");
					return;
				}else{
					HSM.Activate();
				}
				
			}
		}else{
			Debug.Log("Facebook Leaderboard Manager - Could not activate leaderboard");
			return;
		}	
		// Reached only when permissions checked out and a HighscoreManager exists.
		GetFacebookScore();
	}

	

	public void GetFacebookScore(){
	//Calls facebook for this user's high score.
		
		string query = "/" + GetUserID() + "/scores";

		Debug.Log ("Facebook Leaderboard Manager - Grabbing current highscore.");

		// Cleared on every fetch so results from an earlier request don't carry over.
		recievedScore = new Dictionary<string, string>();
		FB.API(query, HttpMethod.GET, GetFacebookScoreCallback);
	}

	void GetFacebookScoreCallback(IGraphResult result)
	{
	//Callback for getting player's highscore.

		Debug.Log ("Facebook Score Callback - Score result recieved!");

		// A failed request has no result dictionary; it goes on like a reply with no score.
		foreach (KeyValuePair<string, object> pair in result.ResultDictionary ?? new Dictionary<string, object>())
		{
            // A top-level value that is not a list (such as paging) is skipped.
            var scoreList = pair.Value as List<object>;
            if(scoreList != null)
            {
				foreach(object scoreData in scoreList)
                {
                    var facebookScoreData = (Dictionary<string, object>)scoreData;
                    if(facebookScoreData != null)
                    {
						foreach (var scoreDetail in facebookScoreData)
                        {
                            if(scoreDetail.Key == "score")
                            {	
								int oldFBScore = int.Parse(scoreDetail.Value.ToString());
								// Only the first score found is used; the method returns right
								// after.
								SetHighscoreOnFacebook(oldFBScore, HighscoreManager.instance.GetGlobalScore());
								return;
                            }
                        }
                    }                 
                }
			}
        }

	Debug.Log ("Get Facebook Score - Failed to find score. If this was your first GET call, then there would be nothing to return.");
	Debug.Log ("Moving onto post score.");
	// With no stored score, 0 is used as the old value, so any positive global score gets posted.
	SetHighscoreOnFacebook(0, HighscoreManager.instance.GetGlobalScore());

	}

	public void GetFacebookFriends(){
	//Calls facebook for all of this user's friend's names associated with this app . 
	// These values are stored in the recieved health dictionary. 
		friendsList = new List<string> {GetUserID()}; //Adds this user to the friend's list.

		string query = "/" + GetUserID() + "/friends";

		FB.API (query, HttpMethod.GET, GetFacebookFriendsCallback);
	}

	void GetFacebookFriendsCallback(IGraphResult result)
	{
	//Callback method for retrieving player's friends.
		
		Debug.Log ("Facebook Friends Callback - Friends result recieved!");

		if(result.ResultDictionary != null){
			foreach (KeyValuePair<string, object> pair in result.ResultDictionary)
			{

				if(pair.Value != null){
					var customValue = pair.Value as List<object>;
					if(customValue != null){
		
						foreach(object data in customValue)
						{
							var xResult = (Dictionary<string, object>)data;
							if(xResult != null){
						
								foreach (var innerValue in xResult)
								{
									if(innerValue.Key == "id")
									{
										friendsList.Add((string)innerValue.Value);
										Debug.Log("Facebook Friends Callback - User ID: " + innerValue.Value + " has been added to the friends list.");
									}
								}
							}
						}
					}
				}
			}
			Debug.Log ("Facebook Friends Callback - Callback complete! Callback returned " + friendsList.Count + " users (this includes yourself).");
		}else{
			leaderboard.SwitchCanvas (leaderboard.errorCanvas);
			Debug.Log("Facebook Friends Callback - Result returned empty!");
			return;
		}	

		GenerateLeaderboard();
	}

	/// <summary>
	/// Posts only when newScore is strictly greater; equal scores are not resent.
	/// </summary>
	void SetHighscoreOnFacebook(int oldScore, int newScore){
	//Checks to see if the current score is higher then what users name is, 
	//if it is, it submits the score to facebook.

		string query = GetUserID() + "/scores";

		if (newScore > oldScore){
			Debug.Log("Facebook Leaderboard Manager - Updating facebook highscore from " + oldScore + " to " + newScore);
			Dictionary<string, string> scoreSubmitData = new Dictionary<string, string>() { { "score", newScore.ToString() } };
			FB.API (query, HttpMethod.POST, SetFacebookScoreCallback, scoreSubmitData);
		}else{
			Debug.Log("FaceBook Leaderboard Manager - Score " + newScore + " is not greater than the previous score of " + oldScore);
		}

		//Only calls get friends if called from the button press.
		if(leaderboard != null){
			GetFacebookFriends ();
		}
		
	}

	void SetFacebookScoreCallback(IGraphResult result)
	{
	//Callback if score when successfully updated on faceook.
		Debug.Log (result.RawResult);
	}

	private void GenerateLeaderboard(){
	//Creates a composite data structure of the user scores associated with their name.
		playerList = new List<PositionData>();
		// Counts finished per-friend replies; the board is built once this equals
		// friendsList.Count.
		callbackCounter = 0;

		//Only grabs the score and user id data from facebook.

		if(friendsList.Count != 0){
			foreach(string friendID in friendsList){
				// One request per ID, user included; replies can come back in any order.
				string query = "/" + friendID + "/score";

				Debug.Log("Facebook Leaderboard Generation - Grabbing user: " + friendID + "'s game data.");
				FB.API (query, HttpMethod.GET, GenerateLeaderboardCallback);
			}
		}else{
			Debug.LogError("Facebook Leaderboard Callback - Friends list returned null.");
		}
	}

	void GenerateLeaderboardCallback(IGraphResult result){
	//Takes the recieved data from the foreach call, trims it into the relevant variables
	//and sends that data out to be added to the leaderboard.
		string friendId = null;
		string friendName = null;
		int friendScore = 0;

		
		if(result.ResultDictionary != null){
			foreach (KeyValuePair<string, object> pair in result.ResultDictionary)
			{
				if(pair.Value != null){
					var customValue = pair.Value as List<object>;

					// A value that is not a list (such as paging or an error) is skipped.
					if(customValue != null && customValue.Count != 0)
						{
						foreach(object data in customValue){
							var xResult = data as Dictionary<string, object>;

							if(xResult.Count != 0){
								foreach(KeyValuePair<string, object> kvp in xResult){
									if(kvp.Key == "score"){
										friendScore = int.Parse(kvp.Value.ToString());
										Debug.Log("Facebook Leaderboard Callback - Found a score of " + friendScore + ".");
									}

									if(kvp.Key == "user" && kvp.Value != null){
										var userData = kvp.Value as Dictionary<string, object>;
										foreach(KeyValuePair<string, object> userDetail in userData){
											if(userDetail.Key == "name"){
												friendName = (string)userDetail.Value;
												Debug.Log("Facebook Leaderboard Callback - Found a name of " + friendName + ".");
											}

											if(userDetail.Key == "id"){
												friendId = (string)userDetail.Value;
												Debug.Log("Facebook Leaderboard Callback - Found an ID of " + friendId + ".");
											}
										}
									}
								}
							}
						}
					}
				}
			}

			if(friendId !=null && friendName != null){
				bool playerFoundInList = false;
				// Guards against the same ID being added twice, since the user can also come back
				// in the friend list.
				foreach(PositionData playerInList in playerList){
					if(playerInList.Id == friendId){
						Debug.Log("Facebook Leaderboard Callback - Found identical ID. Skipping duplicate.");
						playerFoundInList = true;
					}
				}

				if(!playerFoundInList){
					PositionData posData = new PositionData (friendId, friendName, friendScore);
					Debug.Log("Facebook Leaderboard Callback - Created new position data (" + friendId + "," + friendName + "," + friendScore + ").");
					playerList.Add(posData);
					// Every handled reply, kept, duplicate or incomplete, bumps the counter so the
					// total can still be reached.
					callbackCounter += 1;
					if(grabProfilePicture){
					//Grabs the profile picture from the user, currently not used.
						string picQuery = "/" + friendId + "/picture";
						FB.API(picQuery, HttpMethod.GET, ProfilePicCallBack);
					}

				}else{
					callbackCounter += 1;
				}
				
			}else{
				Debug.Log("Facebook Leaderboard Callback - Unable to collect all necessary data for a leaderboard submition.");
				callbackCounter += 1;
			}
		}else{
			// A failed request has no result dictionary; it is counted as well.
			callbackCounter += 1;
		}
		if(CallbackCounter()){
			leaderboard.AssembleLeaderboard(playerList);
		}
	}

	bool CallbackCounter(){
		if(callbackCounter == friendsList.Count){
			return true;
		}
			return false;
	}


	private void ProfilePicCallBack(IGraphResult result)
	{
	//This is the callback method for the profile pictures.
	}

	/// <summary>
	/// Repeats until read permissions, then publish_actions, are granted; each login result calls
	/// back into VerifyLogin, which calls this again.
	/// </summary>
	public void Login(){
	//Logs the player into facebook with the selected permissions and
	//then calls activate.

		//Calls the facebook manager to login with the following inputs:
		Singleton<FacebookManager>.Instance.OnLoginFinish += VerifyLogin;

		if(!FB.IsLoggedIn){
		//If no one is logged in, initiate a login request.

			Debug.Log("Facebook Leaderboard Login - No login info found. Logging in.");
			Singleton<FacebookManager>.Instance.Login(true, readPerms.ToArray());
		}else{
		//If someone is logged in, verify that they have permissions.
			var token = AccessToken.CurrentAccessToken;
			Debug.Log ("Facebook Leaderboard Login - Logged in. Checking permissions.");

			//Yuck code below, but the connection between async and the foreach statement below
			//was messing up the area where it is looped through.
			bool validReadPerms = false;
			bool validPublicProfile = false;

			foreach(string perm in token.Permissions){
				if (perm == "user_friends"){
					validReadPerms = true;
				}
				if (perm == "public_profile"){
					validPublicProfile = true;
				}
			}
			if(validReadPerms && validPublicProfile){
				Debug.Log("Facebook Leaderboard Login - We have read permissions. Checking write permissions.");
				//Checks write permissions if read is successful.

				bool validWritePerms = false;

				foreach(string perm in token.Permissions){
					if (perm == "publish_actions"){
						validWritePerms = true;
					}
				}
					if (validWritePerms){
						Debug.Log ("Facebook Leaderboard Login - All permissions found. Activating.");
						Singleton<FacebookManager>.Instance.OnLoginFinish -= VerifyLogin;
						Activate();
					}else{
						Debug.Log ("Facebook Leaderboard Login - Missing write permissions. Logging in perms.");
						Singleton<FacebookManager>.Instance.Login(false, writePerms.ToArray());
					}
			}else{
				Debug.Log("Facebook Leaderboard Login - Missing read permissions. Logging in perms.");
				Singleton<FacebookManager>.Instance.Login(true, readPerms.ToArray());
			}
		}
	}

	public void VerifyLogin(ILoginResult result){
	//Callback fro the login request that makes sure the player is logged into facebook. 
		Singleton<FacebookManager>.Instance.OnLoginFinish -= VerifyLogin;

		if (result.AccessToken == null || result.Cancelled)
        {
            Debug.Log("Facebook Leaderboard Manager - No access token obtained");
            return;
        }

		Login();
	}

	/// <summary>
	/// True only when the token holds publish_actions, public_profile and user_friends together.
	/// </summary>
	public bool VerifyPermissions(){

		// converting list to list<string>
		var token = AccessToken.CurrentAccessToken;
		List<string> tokenPermissions = new List<string>();

		if(token.Permissions != null){
			foreach (string perm in token.Permissions){
				tokenPermissions.Add(perm);
			}
				if(tokenPermissions.Contains("publish_actions") &&
				tokenPermissions.Contains("public_profile")&&
				tokenPermissions.Contains("user_friends")){
					return true;
				}else{
					Debug.Log ("Facebook Leaderboard Manager - Failed to get permissions from facebook!");
					return false;
				}
		}else{
			Debug.LogError("Facebook Leaderboard Manager - No permissions were listed in token!");
			return false;
		}
	}

	public string GetUserID(){
		var token = AccessToken.CurrentAccessToken;
		// Throws when nobody is logged in, since CurrentAccessToken is then null.
		return token.UserId;
	}
	
	public void SwitchScene(string scene){
		SceneManager.LoadScene(scene);
	}
}
