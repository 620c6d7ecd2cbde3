/*
 * Holds the player's saved data and the game catalogs of sharks, environments and promos, along
 * with the current environment, level and shark selection. Initialize builds a level lookup,
 * starts the other managers, then reads the local save and runs SetupUserData, which seeds shark
 * state, registers notifications, saves and resets the highscore cache. The social, PlayFab and
 * connection-check flows each attach handlers to a shared dialog and a service. They detach them
 * on success, retry or skip, so repeated attempts never stack duplicate handlers. SaveUserData
 * writes locally and also uploads when the account is linked and logged in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Resource;
using Resource.Data;
using Resource.Properties;
using Resource.UI;
using Resource.Plugins;
using Resource.Rewards;
using PlayFab;
using PlayFab.SharedModels;
using PlayFab.ClientModels;
using DalreLia.Runner;

public class GameManager : Singleton<GameManager>
{
	public delegate void OnInputChangedEvent(bool aEnabled);
	public delegate void OnLoginCompletedEvent(bool aSuccess);
	public delegate void OnConnectionTestCompletedEvent(IConnectivityResult aResult);
	public delegate void OnProductPurchasedEvent(GameProduct aProduct);
	public delegate void OnProductPurchaseFailedEvent(GameProduct aProduct);

	public OnInputChangedEvent OnInputChanged;
	public OnLoginCompletedEvent OnLoginCompleted;
	public OnConnectionTestCompletedEvent OnConnectionTestCompleted;
	public OnProductPurchasedEvent OnProductPurchased;
	public OnProductPurchaseFailedEvent OnProductPurchaseFailed;

	public const string MainMenuScene = "Main Menu";
	public const string SelectionScene = "Selection";
	public const string PlayScene = "Play";
	public const string LoadingScene = "Loading";

	[SerializeField] SharkData[] sharks;
	[SerializeField] EnvironmentData[] environments;
	[SerializeField] PromoElement[] promos;

	[Resource.Properties.Min(0), Tooltip("Amount of play attempts (level completion success/fail) without viewing an ad before an ad can be forced"), SerializeField]
	int playAttemptsWithoutAd = 3;
	int currentPlayAttemptsWithoutAd;
	public bool doHideNets;

	public bool showClearPopup;

	public SecondPower sPower;
	public SecondPower tempPower;
	public SpriteStates invIcon;
	public SpriteStates freIcon;
	public SpriteStates magIcon;
	
	bool canInput = true;

	UserData userData;

	EnvironmentData currentEnvironment;
	Dictionary<string, LevelData> levelsMap;
	LevelData currentLevel;
	SharkData currentShark;

	bool initialized = false;
	bool paused = false;

	#region Properties
	public bool CanInput
	{
		get
		{
			return canInput;
		}
		set
		{
			// OnInputChanged fires on every assignment, even when the value does not change.
			canInput = value;
			if(OnInputChanged != null)
				OnInputChanged(canInput);
		}
	}

	public UserData UserData
	{
		get
		{
			return userData;
		}
	}

	public EnvironmentData[] Environments
	{
		get
		{
			return environments;
		}
	}

	public SharkData[] Sharks
	{
		get
		{
			return sharks;
		}
	}

	public EnvironmentData CurrentEnvironment
	{
		get
		{
			return currentEnvironment;
		}
		set
		{
			currentEnvironment = value;
		}
	}

	public LevelData CurrentLevel
	{
		get
		{
			return currentLevel;
		}
		set
		{
			currentLevel = value;
		}
	}

	public int CurrentLevelIndex
	{
		get
		{
			// Needs both the current environment and the current level to be set, and yields -1
			// when the level's ID is not among that environment's levels.
			return Array.FindIndex(currentEnvironment.Levels, (l) => { return l.ID == currentLevel.ID; });
		}
	}

	public SharkData CurrentShark
	{
		get
		{
			// Falls back to the first shark when none is selected, so the sharks array must not be
			// empty.
			return currentShark ?? sharks[0];
		}
		set
		{
			currentShark = value;
		}
	}

	public int CurrentSharkIndex
	{
		get
		{
			return Array.FindIndex(sharks, (s) => { return s.ID == CurrentShark.ID; });
		}
	}

	public int PlayAttemptsWithoutAd
	{
		get
		{
			return currentPlayAttemptsWithoutAd;
		}
		set
		{
			currentPlayAttemptsWithoutAd = value;
		}
	}

	public bool PlayAttemptsWithoutAdReached
	{
		get
		{
			return currentPlayAttemptsWithoutAd >= playAttemptsWithoutAd;
		}
	}

	public bool Paused
	{
		get
		{
			return paused;
		}
		set
		{
			paused = value;
			// Pausing sets the time scale to 0, which freezes time-scaled updates; unpausing
			// always restores 1, not any earlier scale.
			Time.timeScale = paused ? 0 : 1;
		}
	}
	#endregion

	public override void Initialize()
	{
		// The flag makes later calls no-ops, so the managers are started and the file is loaded
		// once only.
		if(!initialized)
		{
			levelsMap = new Dictionary<string, LevelData>();
			for (int i = 0; i < environments.Length; i++) 
			{
				//Map all levels for comprehensive search.
				foreach (LevelData item in environments[i].Levels) 
				{
					// IDs are keyed across all environments, so a repeated ID keeps only the last
					// level found.
					levelsMap[item.ID] = item;
				}
			}

			Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
			RewardsManager.Instance.Initialize();
			AnalyticsManager.Instance.Initialize();
			// The handlers are attached before the purchase manager starts, so any result it
			// reports from then on reaches this class.
			InAppPurchaseManager.Instance.OnPurchaseComplete += ProcessProductPurchase;
			InAppPurchaseManager.Instance.OnPurchaseFailure += ProcessProductPurchaseFailure;
			InAppPurchaseManager.Instance.Initialize();
			AnalyticsManager.Instance.LogEvent("Game Started");
			TouchScreenKeyboard.hideInput = false;
			AdManager.Instance.Initialize();

			// Defaults come first; SetupUserData then overlays the saved JSON, so any field
			// missing from the file keeps these values.
			userData = new UserData(0, 0, 1, 1, AdStatus.Enabled, Service.None, RegistrationStatus.None, -1, 0, false, false);
			SetupUserData(LoadFile<string>(userData.FileName));

			//Updates AudioManager with new values.
			AudioManager.Instance.Initialize(userData.MusicVolume, userData.SoundEffectsVolume);

			// The highscore cache is optional and is only filled when an instance already exists.
			if(HighscoreManager.IsInstanceSet())
				HighscoreManager.instance.Activate();
		}
		initialized = true;
	}

	#region Social
	public void LoginToSocial()
	{
		// On the shared dialog, cancel retries the login and continue skips it.
		InternetConnectivityManager.Instance.Dialog.OnCancelSelected += RetrySocialLogin;
		InternetConnectivityManager.Instance.Dialog.OnContinueSelected += SkipSocialLogin;
		InternetConnectivityManager.Instance.Dialog.DisplayProcessing("Connecting");

		SocialManager.Instance.OnAuthenticated += CompletedSocialAuthentication;
		SocialManager.Instance.Authenticate();
	}

	void CompletedSocialAuthentication(bool aSuccess)
	{
		if(aSuccess)
		{
			GameManager.Instance.UserData.LinkedService = Resource.Data.Service.GooglePlay;
			ClearSocialEvents();

			if(OnLoginCompleted != null)
			{
				OnLoginCompleted(true);
			}
		}
		else
		{
			// On failure the handlers stay attached, so the error dialog's buttons lead to
			// RetrySocialLogin or SkipSocialLogin.
			InternetConnectivityManager.Instance.OpenErrorDialog("Unable to connect to Google Play Services. Skipping this step will disable any data recovery.\nDo you want to continue?", true);
		}
	}
	/// <summary>
	/// Shows the processing dialog, waits one real second and then starts a fresh social login.
	/// </summary>
	IEnumerator EditorRetryLoginToSocial()
	{
		InternetConnectivityManager.Instance.Dialog.DisplayProcessing("Connecting");
		yield return new WaitForSeconds(1f);
		LoginToSocial();
	}
	void RetrySocialLogin()
	{
		// Detaching first keeps LoginToSocial from attaching a second copy of each handler.
		ClearSocialEvents();
		LoginToSocial();
	}
	void SkipSocialLogin()
	{
		ClearSocialEvents();
		userData.LinkedService = Resource.Data.Service.Device;
		if(OnLoginCompleted != null)
		{
			OnLoginCompleted(false);
		}
	}

	void ClearSocialEvents()
	{
		InternetConnectivityManager.Instance.Dialog.OnCancelSelected -= RetrySocialLogin;
		InternetConnectivityManager.Instance.Dialog.OnContinueSelected -= SkipSocialLogin;
		SocialManager.Instance.OnAuthenticated -= CompletedSocialAuthentication;
	}
	#endregion
	#region Cloud Service
	public void LoginToPlayFab()
	{
		InternetConnectivityManager.Instance.Dialog.OnCancelSelected += RetryPlayFabLogin;
		InternetConnectivityManager.Instance.Dialog.OnContinueSelected += SkipPlayFabLogin;
		InternetConnectivityManager.Instance.Dialog.DisplayProcessing("Connecting");

		PlayFabManager.Instance.OnLoginComplete += CompletedPlayFabLogin;
		PlayFabManager.Instance.Login(true);
	}
	
	IEnumerator EditorRetryLoginToPlayFab()
	{
		InternetConnectivityManager.Instance.Dialog.DisplayProcessing("Connecting");
		yield return new WaitForSeconds(1f);
		LoginToPlayFab();
	}

	void CompletedPlayFabLogin(PlayFabResultCommon aResult)
	{
		if(!aResult.InError)
		{
			// A result that is not in error is treated as a login result carrying the player's
			// stored key-value data.
			LoginResult result = (LoginResult)aResult;
			if(result.InfoResultPayload.UserData.ContainsKey("user"))
			{
				UserData loadedUserData = JsonUtility.FromJson<UserData>(result.InfoResultPayload.UserData["user"].Value);
				// Cloud data wins only when its playtime is at least the local one: cloud 120
				// against local 90 replaces local data, while cloud 60 is ignored.
				if(loadedUserData.Playtime >= userData.Playtime)
				{
					SetupUserData(result.InfoResultPayload.UserData["user"].Value);
				}
			}
			ClearPlayFabEvents();

			if(OnLoginCompleted != null)
			{
				OnLoginCompleted(true);
			}
		}
		else
		{
			InternetConnectivityManager.Instance.OpenErrorDialog("Unable to connect to our servers. Skipping this step will disable any data recovery.\nDo you want to continue?", true);
		}
	}

	void RetryPlayFabLogin()
	{
		ClearPlayFabEvents();
		LoginToPlayFab();
	}

	void SkipPlayFabLogin()
	{
		ClearPlayFabEvents();
		userData.LinkedService = Resource.Data.Service.Device;
		// Saving here persists the device-only link choice locally.
		SaveUserData();
		if(OnLoginCompleted != null)
		{
			OnLoginCompleted(false);
		}
	}

	void ClearPlayFabEvents()
	{
		InternetConnectivityManager.Instance.Dialog.OnCancelSelected -= RetryPlayFabLogin;
		InternetConnectivityManager.Instance.Dialog.OnContinueSelected -= SkipPlayFabLogin;
		PlayFabManager.Instance.OnLoginComplete -= CompletedPlayFabLogin;
	}
	#endregion

	#region Connection Validation
	public void ValidateInternetConnection(bool aSkippable = false)
	{
		InternetConnectivityManager.Instance.Dialog.OnCancelSelected += Reconnect;
		InternetConnectivityManager.Instance.OnTestComplete += Connected;
		// Connectivity is tested by reaching a public site, and the skippable flag is passed
		// through to the dialog.
		InternetConnectivityManager.Instance.TestConnect(true, "https://google.com", aSkippable);
	}

	void Reconnect()
	{
		ClearConnectionValidationEvents();
		// A retry always uses the default of false, so it is not skippable even if the first check
		// was.
		ValidateInternetConnection();
	}

	void Connected(IConnectivityResult aResult)
	{
		// On error the handlers stay attached, so the dialog's cancel button runs Reconnect.
		if(!aResult.Error)
		{
			ClearConnectionValidationEvents();
			if(OnConnectionTestCompleted != null)
			{
				OnConnectionTestCompleted(aResult);
			}
		}
		else
		{
			InternetConnectivityManager.Instance.Dialog.DisplayError();
		}
	}

	void ClearConnectionValidationEvents()
	{
		InternetConnectivityManager.Instance.Dialog.OnCancelSelected -= Reconnect;
		InternetConnectivityManager.Instance.OnTestComplete -= Connected;
	}
	#endregion
	public void SaveUserData()
	{
		if(!FileManager.Save(userData.FileName, userData, userData.FormatAsJson, false))
		{
			Debug.LogWarning("[GameManager] Unsuccesful save for file: " + userData.FileName);
		}
		// Upload happens after the local save and only when both linked and logged in; otherwise
		// only the device copy changes.
		if(userData.IsLinkedToCloudService && PlayFabManager.Instance.IsLoggedIn)
		{
			PlayFabManager.Instance.Upload("user", JsonUtility.ToJson(userData));
		}
	}

	public void DeleteUserData()
	{
		FileManager.Delete(userData.FileName, false);
		// Builds a fresh record that carries over currencies and account, ad, notification, login
		// and age-gate fields; every other field falls back to the constructor defaults.
		userData = new UserData(userData.SharkPoints, userData.Clams, 1, 1, userData.AdStatus, userData.LinkedService, userData.NotificationsStatus, userData.LastLogin, userData.LoginCount, userData.HasSeenAgeGate, userData.IsOfAge);
		// This overload skips JSON parsing and still re-seeds the sharks and saves the reset
		// record.
		SetupUserData(userData);
	}

	void SetupUserData(string aJsonData = null)
	{
		//Initialize needed values if they haven't been already.
		if(userData == null)
		{
			userData = new UserData(0, 0, 1, 1, AdStatus.Enabled, Service.None, RegistrationStatus.None, -1, 0, false, false);
		}

		//Overwrite user data.
		if(!string.IsNullOrEmpty(aJsonData))
		{
			// Only fields present in the JSON are replaced, so older saves keep defaults for newer
			// fields.
			JsonUtility.FromJsonOverwrite(aJsonData, userData);
		}

		//Setup user data.
		SetupUserData(userData);
	}

	void SetupUserData(UserData aUserData)
	{
		//Setup Sharks
		for (int i = 0; i < sharks.Length; i++)
		{
			// Each shark is re-initialized from the saved state for its ID, with its StartingLevel
			// passed along to GetSharkData.
			sharks[i].Initialize(userData.GetSharkData(sharks[i].ID, sharks[i].StartingLevel));
		}

		PushNotificationManager.Instance.Initialize();
		if(aUserData.NotificationsStatus == RegistrationStatus.Accepted)
		{
			PushNotificationManager.Instance.Register();
		}

		// Setup always ends in a save, so merely loading data also writes it back locally and,
		// when linked, to the cloud.
		SaveUserData();

		if(HighscoreManager.IsInstanceSet())
			HighscoreManager.instance.ResetManager();
	}

	public T LoadFile<T>(string aFilePath)
	{
		return FileManager.Load<T>(aFilePath, false);
	}

	public PromoResult ProcessCode(string aCode)
	{
		// The first promo that accepts the code is used.
		PromoElement promo = Array.Find(promos, (p) => { return p.IsValidCode(aCode); });
		if(promo == null)
		{
			return new PromoResult(PromoResultType.Invalid, null);
		}

		// Each promo ID can be redeemed once per user record.
		if(userData.WasCodeRedeemed(promo.ID))
		{
			return new PromoResult(PromoResultType.Redeemed, null);
		}

		switch(promo.Type)
		{
		case PromoType.Shark:
			// ObjectToUnlockID must name a shark; otherwise data is null and the Unlocked check
			// throws.
			SharkData data = Array.Find(sharks, (s) => { return s.ID == promo.ObjectToUnlockID; });
			// An already unlocked shark is left as it is, but the code is still marked redeemed
			// below.
			if(!data.Unlocked)
			{
				data.Upgrade();
				userData.UpdateSharkData(data);
			}
			break;
		case PromoType.CurrencyCheat:
			// CurrencyCheat grants a fixed 5000 clams and 50000 shark points.
			userData.Clams += 5000;
			userData.SharkPoints += 50000;
			if(FiniteSingleton<CurrencyUI>.Instance != null && FiniteSingleton<CurrencyUI>.Instance.Clams.Root != null)
			{
				FiniteSingleton<CurrencyUI>.Instance.Clams.UpdateAmount(userData.Clams, false);
			}
			if(FiniteSingleton<CurrencyUI>.Instance != null && FiniteSingleton<CurrencyUI>.Instance.SharkPoints.Root != null)
			{
				FiniteSingleton<CurrencyUI>.Instance.SharkPoints.UpdateAmount(userData.SharkPoints, false);
			}
			break;
		}

		// Promo types without a case are still marked redeemed and saved.
		userData.RedeemCode(promo.ID);
		SaveUserData();

		return new PromoResult(PromoResultType.Valid, promo.ObjectToUnlockID);
	}

	public void ProcessProductPurchase(GameProduct aProduct)
	{
		switch(aProduct.Type)
		{
		case GameProductType.Clams:
			AnalyticsManager.Instance.LogEvent("Purchased", "Clams", aProduct.Amount.ToString());
			// The product amount is cast to int before it is added to the balance.
			userData.Clams += (int)aProduct.Amount;
			break;
		case GameProductType.SharkPoints:
			AnalyticsManager.Instance.LogEvent("Purchased", "Coins", aProduct.Amount.ToString());
			userData.SharkPoints += (int)aProduct.Amount;
			break;
		case GameProductType.AdRemoval:
			AnalyticsManager.Instance.LogEvent("Purchased", "Ad Removal", "Removed Ads");
			userData.AdStatus = AdStatus.Disabled;
			break;
		}
		UpdateCurrencyUI();
		SaveUserData();

		if(OnProductPurchased != null)
		{
			OnProductPurchased(aProduct);
		}
	}

	void UpdateCurrencyUI()
	{
		// The balances are animated with true here, unlike the direct promo update, and a
		// CurrencyUI instance must exist.
		if(FiniteSingleton<CurrencyUI>.Instance.Clams != null && FiniteSingleton<CurrencyUI>.Instance.Clams.Root != null)
		{
			FiniteSingleton<CurrencyUI>.Instance.Clams.UpdateAmount(userData.Clams, true);
		}
		if(FiniteSingleton<CurrencyUI>.Instance.SharkPoints != null && FiniteSingleton<CurrencyUI>.Instance.SharkPoints.Root != null)
		{
			FiniteSingleton<CurrencyUI>.Instance.SharkPoints.UpdateAmount(userData.SharkPoints, true);
		}
	}

	void ProcessProductPurchaseFailure(GameProduct aProduct)
	{
		if(OnProductPurchaseFailed != null)
		{
			OnProductPurchaseFailed(aProduct);
		}
	}

	public LevelData GetLevel(string aID)
	{
		LevelData level = null;
		// Returns null when the ID is not in the map.
		levelsMap.TryGetValue(aID, out level);
		return level;
	}

	public void SetLevel(string aLevelID, LevelEnvironment aEnvironment)
	{
		// The environment array is searched again only when the environment actually changes.
		if(currentEnvironment == null || currentEnvironment.Environment != aEnvironment)
		{
			// Stays null when no environment matches.
			currentEnvironment = Array.Find(environments, (e) => { return e.Environment == aEnvironment; });
		}

		currentLevel = null;
		// On a miss, TryGetValue leaves currentLevel null, so callers must expect a null current
		// level.
		if(!levelsMap.TryGetValue(aLevelID, out currentLevel))
		{
			Debug.LogWarning("[GameManager] Level ID not found in levels mapping: " + aLevelID);
		}
	}
}
