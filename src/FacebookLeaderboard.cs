using UnityEngine;
using System.Collections.Generic;
using Resource;
using Facebook.Unity;

/// <summary>
/// Drives the leaderboard scene: picks a background, switches between the start, list, error and
/// loading canvases, and builds the ranked rows.
/// </summary>
public class FacebookLeaderboard : MonoBehaviour {

	public GameObject leaderboardPanel;

	public GameObject positionTemplate;
	public GameObject startCanvas;
	public GameObject leaderboardView;
	public GameObject errorCanvas;
	public GameObject loadingCanvas;
	public GameObject[] backgrounds;
	public LeaderboardPosition playerTemplate;

	private List<GameObject> canvasList;

	void Awake () {
		Singleton<FacebookManager>.Instance.Initialize();

		// Registers this scene object with the persistent manager so its callbacks can reach the
		// UI; this throws if no manager instance exists yet.
		FBLeaderboardInstance().Leaderboard = this;

		// Only canvases in this list are toggled by SwitchCanvas.
		canvasList = new List<GameObject>{startCanvas, leaderboardView, errorCanvas, loadingCanvas};

		GameObject activeBackground = RandomBackground(backgrounds);
		activeBackground.SetActive(true);

		SwitchCanvas(startCanvas);
	}

	public void AssembleLeaderboard(List<PositionData> aData){

		//Adds the leaderboard data to a list and sorts it by high score.
		aData = SortLeaderboard(aData);

		//Instantiates the leaderboard entries and assign active list data to them.
		foreach (PositionData pData in aData){
			Debug.Log("creating entry for " + pData.Name);
			GameObject gO = Instantiate(positionTemplate);
			LeaderboardPosition LBPos = gO.GetComponent<LeaderboardPosition>();
			LBPos.Initialize();
			// Rank is 1-based, e.g. the top score gets 1; IndexOf finds the first equal entry, so
			// it relies on the manager not adding duplicate IDs.
			LBPos.AssignEntry(pData, aData.IndexOf(pData) + 1);
			gO.transform.SetParent(leaderboardPanel.transform);
			// Reset after reparenting, since SetParent keeps world scale and can distort the row
			// under a scaled panel.
			gO.transform.localScale = Vector3.one;

			//Instantiate the player's position. 
			AccessToken token = AccessToken.CurrentAccessToken;
			// The signed-in user's own row is also copied into the fixed player slot.
			if(token.UserId == pData.Id){
				playerTemplate.Initialize();
				playerTemplate.AssignEntry(pData, aData.IndexOf(pData) + 1);
			}
		}

		SwitchCanvas(leaderboardView);
	}

	private List<PositionData> SortLeaderboard(List<PositionData> aData){
		aData.Sort(SortByScore);
		return aData;
	}
	
	private static int SortByScore(PositionData aData1, PositionData aData2){
		// Arguments are swapped so the list sorts by descending score.
		return aData2.Score.CompareTo(aData1.Score);
	}

	private FacebookLeaderboardManager FBLeaderboardInstance(){
		//returns the FB leaderboard manager instance if it exists.
		if(FacebookLeaderboardManager.instance != null)
		{
			return FacebookLeaderboardManager.instance;
		}else{
			Debug.LogError("Facebook Leaderboard - Cannot find manager instance.");
			return null;
		}
	}
		
	public GameObject RandomBackground(GameObject[] aBackgrounds){
	//Returns a random picture from an array
		int randomIndex = Random.Range(0, aBackgrounds.Length);
		return aBackgrounds[randomIndex];
	}

	public void SwitchCanvas(GameObject aNewCanvas){
	//Toggles all of the canvases to be off unless left on.
		foreach (GameObject canvas in canvasList){
			if(aNewCanvas == canvas){
				canvas.SetActive(true);
			}else{
				canvas.SetActive(false);
			}
		}
	}

	public void ButtonSceneSwitch(string aScene){
		Singleton<LoadingManager>.Instance.LoadScene(aScene, new LoadingData[0]);
	}

	 public void ButtonLogin(){
	 //Calls the facebook manager initializing into a login.
		FBLeaderboardInstance().Login();
	 }
}
