/*
 * Drives the options popup. It covers audio toggles that copy volumes into saved user data, store
 * and policy links, promo-code and purchase-restore popups, data clearing, and sign-in and
 * sign-out of a linked service. Sign-in runs as a coroutine through three steps: connection check,
 * social login, then backend login. Each step is started by a helper that sets awaitingConnection
 * and hooks a GameManager event, and that event's handler clears the flag; meanwhile the coroutine
 * polls the flag every frame. Restoring purchases and signing out share one lazily created
 * ProcessingUI. Open sets which buttons are visible before the popup is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Resource;
using Resource.Data;
using Resource.Properties;
using Resource.UI;

public class OptionsUI : BasePopupUI
{
	#region Serialized Variables

	/// <summary>
	/// Resources paths passed to Resources.Load to create the processing and promo-code popups on
	/// demand.
	/// </summary>
	[SerializeField, AssetPath(AssetType.Resource, SystemType.GameObject)]
	private string processingUIPath;
	[SerializeField, AssetPath(AssetType.Resource, SystemType.GameObject)]
	private string promoUIPath;

	/// <summary>
	/// One icon stands for both channels. It shows Normal while sound effects or music is above
	/// zero, and Disabled only when both are zero.
	/// </summary>
	[SerializeField] private ImageElement soundIcon;

	[SerializeField] private Button mainMenuButton;
	[SerializeField] private Button rateAppButton;
	[SerializeField] private Button signInButton;
	[SerializeField] private Button signOutButton;
	[SerializeField] private Button restorePurchasesButton;

	#endregion // Serialized Variables

	#region Private Variables

	/// <summary>
	/// Set by each connection or login helper and cleared by its completion handler; ProcessSignIn
	/// yields a frame at a time until it is false.
	/// </summary>
	private bool awaitingConnection;

	/// <summary>
	/// Created on first use and kept, so restore and sign-out reuse the same popup.
	/// </summary>
	private ProcessingUI processingUI;
	private PromoCodeUI promoCodeUI;

	#endregion // Private Variables

	#region Public Functions

	/// <summary>
	/// Picks the icon state from the current volumes. For example, effects at 0 and music at 0.5
	/// still shows Normal because music is above zero.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();

		this.soundIcon.Initialize();

		if(Singleton<AudioManager>.Instance.SoundEffectsVolume > 0.0f || Singleton<AudioManager>.Instance.MusicVolume > 0.0f)
		{
			this.soundIcon.Display(ImageElement.TransitionState.Normal);
		}
		else
		{
			this.soundIcon.Display(ImageElement.TransitionState.Disabled);
		}
	}

	/// <summary>
	/// Switches effects between 0 and 1. When muting, the icon follows music, so with music already
	/// at 0 the icon turns Disabled. After either branch the new volume is copied into user data
	/// and saved.
	/// </summary>
	public void ToggleSFX()
	{
		if(Singleton<AudioManager>.Instance.SoundEffectsVolume > 0.0f)
		{
			Singleton<AudioManager>.Instance.SoundEffectsVolume = 0.0f;
			this.soundIcon.Display(Singleton<AudioManager>.Instance.MusicVolume > 0.0f ? ImageElement.TransitionState.Normal : ImageElement.TransitionState.Disabled);
		}
		else
		{
			Singleton<AudioManager>.Instance.SoundEffectsVolume = 1.0f;
			this.soundIcon.Display(ImageElement.TransitionState.Normal);
		}

		Singleton<GameManager>.Instance.UserData.SoundEffectsVolume = Singleton<AudioManager>.Instance.SoundEffectsVolume;
		Singleton<GameManager>.Instance.SaveUserData();
	}

	/// <summary>
	/// Same as ToggleSFX with the roles of music and sound effects swapped.
	/// </summary>
	public void ToggleMusic()
	{
		if(Singleton<AudioManager>.Instance.MusicVolume > 0.0f)
		{
			Singleton<AudioManager>.Instance.MusicVolume = 0.0f;
			this.soundIcon.Display(Singleton<AudioManager>.Instance.SoundEffectsVolume > 0.0f ? ImageElement.TransitionState.Normal : ImageElement.TransitionState.Disabled);
		}
		else
		{
			Singleton<AudioManager>.Instance.MusicVolume = 1.0f;
			this.soundIcon.Display(ImageElement.TransitionState.Normal);
		}

		Singleton<GameManager>.Instance.UserData.MusicVolume = Singleton<AudioManager>.Instance.MusicVolume;
		Singleton<GameManager>.Instance.SaveUserData();
	}

	public void LeaveFeedback()
	{

	}

	public void LoadPrivacyPolicy()
	{
		Application.OpenURL("http://studio.example/privacy-policy/");
	}

	/// <summary>
	/// Builds the store listing address from the running app's identifier.
	/// </summary>
	public void RateApp()
	{
		Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.identifier);
	}

	/// <summary>
	/// Creates and opens the promo popup only while no reference is held; once the field is set,
	/// further calls do nothing.
	/// </summary>
	public void RedeemPromoCode()
	{
		if(this.promoCodeUI == null)
		{
			this.promoCodeUI = GameObject.Instantiate(Resources.Load<PromoCodeUI>(this.promoUIPath));
			this.promoCodeUI.Open(false);
		}
	}

	/// <summary>
	/// Deletes the stored user data, then reloads the Main Menu scene.
	/// </summary>
	public void ClearData()
	{
		Singleton<GameManager>.Instance.DeleteUserData();
		Singleton<LoadingManager>.Instance.LoadScene("Main Menu");
	}

	/// <summary>
	/// Clears the paused flag before loading, so the main menu does not start in a paused state.
	/// </summary>
	public void ReturnToMainMenu()
	{
		Singleton<GameManager>.Instance.Paused = false;
		Singleton<LoadingManager>.Instance.LoadScene("Main Menu");
	}

	/// <summary>
	/// When the processing popup already exists, DisplayProcessing is not called again here. The
	/// popup's cancel event is wired to RetryRestoration and its continue event to
	/// CancelRestoration. The restore callback is hooked before RestorePurchases is called on the
	/// purchase manager.
	/// </summary>
	public void RestorePurchases()
	{
		if(this.processingUI == null)
		{
			this.processingUI = GameObject.Instantiate(Resources.Load<ProcessingUI>(this.processingUIPath));
			this.processingUI.DisplayProcessing();
		}

		this.processingUI.OnCancelSelected += this.RetryRestoration;
		this.processingUI.OnContinueSelected += this.CancelRestoration;

		Singleton<InAppPurchaseManager>.Instance.OnPurchaseRestored += this.RestoringComplete;
		Singleton<InAppPurchaseManager>.Instance.RestorePurchases();
	}

	#endregion // Public Functions

	#region Private Functions

	/// <summary>
	/// Removes itself from OnPurchaseRestored first, so it runs once per subscription. On success,
	/// each store product with a receipt is looked up as a game product and credited; for example,
	/// a Clams product with Amount 100 adds 100 clams, and ad removal sets AdStatus to Disabled.
	/// IDs with no game product are skipped. After that the popup handlers are removed, the popup
	/// closes and user data is saved once. On failure the popup shows an error and keeps its
	/// handlers, so its buttons still retry or cancel.
	/// </summary>
	private void RestoringComplete(bool aSuccess)
	{
		Singleton<InAppPurchaseManager>.Instance.OnPurchaseRestored -= this.RestoringComplete;

		if(aSuccess)
		{
			InAppPurchaseManager purchaseManager = Singleton<InAppPurchaseManager>.Instance;

			for (int cntr = 0; cntr < purchaseManager.StoreProducts.Length; cntr++)
			{
				if (purchaseManager.StoreProducts[cntr].hasReceipt)
				{
					GameProduct product = purchaseManager.GetGameProduct(purchaseManager.StoreProducts[cntr].definition.id);

					if (product != null)
					{
						switch (product.Type)
						{
							case GameProductType.Clams:
								Singleton<GameManager>.Instance.UserData.Clams += product.Amount;
								break;
							case GameProductType.SharkPoints:
								Singleton<GameManager>.Instance.UserData.SharkPoints += product.Amount;
								break;
							case GameProductType.AdRemoval:
								Singleton<GameManager>.Instance.UserData.AdStatus = AdStatus.Disabled;
								break;
						}

						Debug.Log("Had receipt for: " + product.ID + " : " + product.Type);
					}
				}
			}

			this.processingUI.OnCancelSelected -= this.RetryRestoration;
			this.processingUI.OnContinueSelected -= this.CancelRestoration;

			this.processingUI.Close(true);
			Singleton<GameManager>.Instance.SaveUserData();
		}
		else
		{
			this.processingUI.DisplayError("Unable to restore purchases. Please try again!", true);
		}
	}

	/// <summary>
	/// Unhooks both popup handlers before RestorePurchases hooks them again. Without this, each
	/// retry would add another copy of each handler.
	/// </summary>
	private void RetryRestoration()
	{
		this.processingUI.OnCancelSelected -= this.RetryRestoration;
		this.processingUI.OnContinueSelected -= this.CancelRestoration;

		this.RestorePurchases();
	}

	/// <summary>
	/// Unhooks the popup handlers and closes the popup without crediting anything.
	/// </summary>
	private void CancelRestoration()
	{
		this.processingUI.OnCancelSelected -= this.RetryRestoration;
		this.processingUI.OnContinueSelected -= this.CancelRestoration;

		this.processingUI.Close(true);
	}

	/// <summary>
	/// Runs sign-in as a coroutine so it can wait across frames for each asynchronous step.
	/// </summary>
	public void ServicesSignIn()
	{
		this.StartCoroutine(this.ProcessSignIn());
	}

	private IEnumerator ProcessSignIn()
	{
		this.ValidateInternetConnection();

		// Waits a frame at a time until Connected clears the flag.
		while(this.awaitingConnection)
		{
			yield return null;
		}

        // The social login step is skipped when the linked service is already GooglePlay.
        if(Singleton<GameManager>.Instance.UserData.LinkedService != Service.GooglePlay)
		{
			this.LoginToSocial();

			while(this.awaitingConnection)
			{
				yield return null;
			}
		}

        // The backend login and the save happen only when the social user is authenticated;
        // otherwise the coroutine goes straight to cleanup.
        if(Social.localUser.authenticated)
		{
			this.LoginToPlayFab();

			while(this.awaitingConnection)
			{
				yield return null;
			}

			Singleton<GameManager>.Instance.SaveUserData();
		}

		// Closes the connectivity dialog, then shows sign-in or sign-out to match the resulting
		// linked service.
		Singleton<InternetConnectivityManager>.Instance.Dialog.Close(false);

		this.UpdateSignInButton();
	}

	public void ServicesSignOut()
	{
		this.StartCoroutine(this.ProcessSignOut());
	}

	/// <summary>
	/// Shows the processing popup and waits one second of scaled time. It then sets the linked
	/// service to Device, saves, closes the popup and refreshes the buttons.
	/// </summary>
	private IEnumerator ProcessSignOut()
	{
		if(this.processingUI == null)
		{
			this.processingUI = GameObject.Instantiate(Resources.Load<ProcessingUI>(this.processingUIPath));
		}
		this.processingUI.DisplayProcessing();

		yield return new WaitForSeconds(1.0f);

		Singleton<GameManager>.Instance.UserData.LinkedService = Service.Device;
        Singleton<GameManager>.Instance.SaveUserData();

		this.processingUI.Close(false);

		this.UpdateSignInButton();
	}

	/// <summary>
	/// Sets button visibility before base.Open shows the popup. The main-menu button shows only
	/// outside the Main Menu scene, the rate button only when the user is of age, and the restore
	/// button is always hidden.
	/// </summary>
	protected override void Open(bool aInstantly = false)
	{
		this.mainMenuButton.gameObject.SetActive(Singleton<LoadingManager>.Instance.ActiveScene.name != "Main Menu");
		this.rateAppButton.gameObject.SetActive(Singleton<GameManager>.Instance.UserData.IsOfAge);
		this.restorePurchasesButton.gameObject.SetActive(false);
        this.UpdateSignInButton();

		base.Open(aInstantly);
	}

	/// <summary>
	/// Raises the flag and subscribes Connected before starting the test, so a result that arrives
	/// during the call is still handled.
	/// </summary>
	public void ValidateInternetConnection()
	{
		this.awaitingConnection = true;
		Singleton<GameManager>.Instance.OnConnectionTestCompleted += this.Connected;
		Singleton<GameManager>.Instance.ValidateInternetConnection(false);
	}

	/// <summary>
	/// Only a successful result clears awaitingConnection; an error opens the connectivity error
	/// dialog instead. The handler unsubscribes in both cases.
	/// </summary>
	private void Connected(IConnectivityResult aResult)
	{
		if(aResult.Error)
		{
			Singleton<InternetConnectivityManager>.Instance.OpenErrorDialog(false);
		}
		else
		{
			this.awaitingConnection = false;
		}

		Singleton<GameManager>.Instance.OnConnectionTestCompleted -= this.Connected;
	}

	/// <summary>
	/// Same pattern as ValidateInternetConnection: set the flag, subscribe, then start the login.
	/// </summary>
	private void LoginToSocial()
	{
		this.awaitingConnection = true;
		Singleton<GameManager>.Instance.OnLoginCompleted += this.LoginToSocialComplete;
		Singleton<GameManager>.Instance.LoginToSocial();
	}

	/// <summary>
	/// Clears the flag whether or not the login succeeded. ProcessSignIn then reads
	/// Social.localUser.authenticated to decide the next step.
	/// </summary>
	private void LoginToSocialComplete(bool aSuccess)
	{
		Singleton<GameManager>.Instance.OnLoginCompleted -= this.LoginToSocialComplete;
		this.awaitingConnection = false;
	}

	/// <summary>
	/// Uses the same OnLoginCompleted event as LoginToSocial. ProcessSignIn waits for the social
	/// step to finish before calling this, so only one login handler is attached at a time.
	/// </summary>
	private void LoginToPlayFab()
	{
		this.awaitingConnection = true;
		Singleton<GameManager>.Instance.OnLoginCompleted += this.LoginToPlayFabComplete;
		Singleton<GameManager>.Instance.LoginToPlayFab();
	}

	/// <summary>
	/// Clears the flag regardless of aSuccess, so the save in ProcessSignIn that follows runs in
	/// either case.
	/// </summary>
	private void LoginToPlayFabComplete(bool aSuccess)
	{
		Singleton<GameManager>.Instance.OnLoginCompleted -= this.LoginToPlayFabComplete;
		this.awaitingConnection = false;
	}

	/// <summary>
	/// Device, the value sign-out writes, shows only the sign-in button; any other linked service
	/// shows only sign-out.
	/// </summary>
	private void UpdateSignInButton()
	{
        if(Singleton<GameManager>.Instance.UserData.LinkedService == Service.Device)
		{
			this.signInButton.gameObject.SetActive(true);
			this.signOutButton.gameObject.SetActive(false);
		}
		else
		{
			this.signInButton.gameObject.SetActive(false);
			this.signOutButton.gameObject.SetActive(true);
		}
	}

	#endregion // Private Functions
}
