/*
 * End-of-level popup for both success and failure. Open reads the result, rank and score from
 * PlayManager and the player data from GameManager. It fills in the background, share button,
 * purchase options, title, stars and score, logs an analytics event, then hands off to
 * BasePopupUI.Open. From there NextOnDown settles rewards and goes to level select, Replay
 * restarts the level, Share opens the meme generator, and the store entries open or create a
 * StoreUI.
 */
using UnityEngine;
using System.Collections;

using UI = UnityEngine.UI;

using Resource;
using Resource.Math;
using Resource.UI;
using DalreLia.Runner;


public class CompletedUI : BasePopupUI
{
    [SerializeField]
    private TextElement levelTitle;

    [SerializeField]
    private TextElement collectedField;

    [SerializeField]
    private TextElement consumedField;

    [SerializeField]
    private UnityEngine.UI.Image background;

    [SerializeField]
    private ImageElement[] stars;

    /// <summary>
    /// Index 0 is shown while ads run and index 1 once ads are disabled; both Open and
    /// OnPurchaseComplete make that swap.
    /// </summary>
    [SerializeField]
    private GameObject[] purchaseables;

    [Header( "Backgrounds" )]
    [SerializeField]
    private Sprite successBackground;

    [SerializeField]
    private Sprite failureBackground;

    [Header( "Store" )]
    [SerializeField]
    private StoreUI storeMenuPrefab;

    private StoreUI storeUI;

    /// <summary>
    /// Not serialized, so it must be assigned from code before Share is called.
    /// </summary>
    [HideInInspector]
    public MemeGeneratorUI memeGenerator;

    [SerializeField]
    private GameObject shareButton;

    [Header( "Header Text" )]
    [SerializeField]
    private string completedText = "Level Complete!";

    [SerializeField]
    private string failureText = "Try Again!";

    protected override void Open( bool aInstantly = false )
    {
        GameManager gameManager = Singleton<GameManager>.Instance;
        PlayManager playManager = FiniteSingleton<PlayManager>.Instance;

        if( playManager.CompletionResult == LevelResult.Success )
        {
            background.sprite = successBackground;
            shareButton.SetActive( true );
        }
        else
        {
            background.sprite = failureBackground;
            shareButton.SetActive( false );
        }

        // Runs after the result check, so a player who is not of age never sees the share button,
        // even on success.
        if( !gameManager.UserData.IsOfAge )
        {
            shareButton.SetActive( false );
        }

        if( gameManager.UserData.AdStatus == AdStatus.Disabled )
        {
            purchaseables[0].SetActive( false );
            purchaseables[1].SetActive( true );            
        }

        // CurrentLevelIndex is zero-based; the title and the analytics show it one-based, so index
        // 9 appears as 10.
        levelTitle.UpdateText( gameManager.CurrentEnvironment.ID, gameManager.CurrentLevelIndex + 1 );
        // Star i lights when Rank exceeds i: with a rank of 2 and three stars, stars 0 and 1 show
        // Normal and star 2 shows Disabled.
        for( int i = 0; i < stars.Length; i++ )
        {
            if( playManager.Rank > i )
            {
                stars[i].Display( ImageElement.TransitionState.Normal );
            }
            else
            {
                stars[i].Display( ImageElement.TransitionState.Disabled );
            }
        }

        collectedField.UpdateText( playManager.PlayerController.Score.ToString() );

        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot( "swsd_level_complete_sfx", 1f );

        Debug.Log( "Finished " + gameManager.CurrentEnvironment.ID + " " + ( gameManager.CurrentLevelIndex + 1 ) );
        Singleton<AnalyticsManager>.Instance.LogEvent( "Completed " + gameManager.CurrentEnvironment.ID + " " + ( gameManager.CurrentLevelIndex + 1 ) );

        // Called last so onOpen listeners see the filled-in fields.
        base.Open( aInstantly );
    }

    protected override void Close( bool aInstantly = false )
    {
        // Unlike the base Close, this does not activate the object, and it sets the animated Close
        // trigger whether or not aInstantly is set. A popup that is not open is left alone.
        if( Active )
        {
            animator.SetTrigger( "Close" );

            if( onClose != null )
            {
                onClose();
            }
        }
    }

    public void NextOnDown()
    {
        Singleton<AudioManager>.Instance.Stop( "NetSource" );
        Singleton<AudioManager>.Instance.Stop( "DizzySource" );

        // Pending rewards are settled first; after a failed level they are then cleared, so none
        // carry over.
        FiniteSingleton<PlayManager>.Instance.CheckEndRewards();

        if( FiniteSingleton<PlayManager>.Instance.CompletionResult == LevelResult.Failure )
        {
            Singleton<GameManager>.Instance.UserData.ClearPendingRewards();
        }

        // The rewards popup opens only for a successful level with rewards waiting, and gets
        // NavigateToLevelSelect as its follow-up, so level select comes after the rewards either
        // way.
        if( Singleton<GameManager>.Instance.UserData.PendingRewards.Count > 0 && FiniteSingleton<PlayManager>.Instance.CompletionResult == LevelResult.Success )
        {
            FiniteSingleton<PlayManager>.Instance.LevelUI.OpenRewardsUI( FiniteSingleton<PlayManager>.Instance.NavigateToLevelSelect );
        }
        else
        {
            FiniteSingleton<PlayManager>.Instance.NavigateToLevelSelect();
        } 
    }

    public void Replay()
    {
        LevelData level = Singleton<GameManager>.Instance.CurrentLevel;

        // Level IDs are logged with underscores turned into spaces, so "Arctic_10" is sent as
        // "Arctic 10". A replay counts as both a start and a restart.
        Singleton<AnalyticsManager>.Instance.LogEvent( "Level Started", "Level", level.ID.Replace( '_', ' ' ) );
        Singleton<AnalyticsManager>.Instance.LogEvent( "Level Restarted", "Level", level.ID.Replace( '_', ' ' ) );

        FiniteSingleton<PlayManager>.Instance.Restart();

        Close( false );
    }

    public void Share()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot( "swsd_pop_up_sfx" );

        // Moving to the last sibling draws the meme generator over the other UI under the same
        // parent.
        memeGenerator.transform.SetAsLastSibling();
        memeGenerator.gameObject.SetActive( true );
        memeGenerator.shareCompleteUI = FiniteSingleton<PlayManager>.Instance.LevelUI.ShareCompleteUI;
        memeGenerator.Activate();
    }

    private void ProcessShare( Facebook.Unity.ILoginResult aResult )
    {
        if( string.IsNullOrEmpty( aResult.Error ) )
        {
            //share score
            GameManager gameManager = Singleton<GameManager>.Instance;

            string contentDescription = string.Format( "I had a blast playing Shark Week presents Shark Strike and in the {0} {1} level I even got {2} shark points!",
                gameManager.CurrentEnvironment.ID,
                Resource.Utils.StringUtils.RemoveLeadingCharacters( ( gameManager.CurrentLevelIndex + 1 ).ToString(), '0' ),
                FiniteSingleton<PlayManager>.Instance.PlayerController.Score );

            string contentTitle = "Join the fun on iOS at 'AppStore Link' or on Android at 'Android Link'!";
            System.Uri contentUrl = new System.Uri( "http://www.broadcaster.example/tv-shows/show/" );
            System.Uri uriImageURL = new System.Uri( "http://moneyinc.com/wp-content/uploads/2016/05/Shark-Week.jpg" );
            string imageURL = "http://moneyinc.com/wp-content/uploads/2016/05/Shark-Week.jpg";
            Singleton<FacebookManager>.Instance.ShareFeed( string.Empty, contentUrl, contentDescription, string.Empty, contentTitle, imageURL, uriImageURL );
        }
        else
        {
            Debug.LogWarning( "[CompletedUI] Login failed with error, " + aResult.Error );
        }

        Singleton<FacebookManager>.Instance.OnLoginFinish -= ProcessShare;
    }

    public void OpenFeatureStoreFront()
    {
        OpenStore( StoreFrontType.Features );
    }

    public void OpenClamStoreFront()
    {
        OpenStore( StoreFrontType.Clams );
    }

    private void OpenStore( StoreFrontType aStoreFront )
    {
        // Tries the cached store first, then any StoreUI already in the scene, and only builds one
        // from the prefab as a last step. Only a store built here gets the purchase callback.
        if( storeUI == null )
        {
            storeUI = FindObjectOfType<StoreUI>();

            if( storeUI == null )
            {
                storeUI = Instantiate<StoreUI>( storeMenuPrefab );
                storeUI.Initialize();
                storeUI.OnPurchaseCompleted += OnPurchaseComplete;
            }
        }

        storeUI.OpenStoreFront( aStoreFront );
    }

    private void OnPurchaseComplete( GameProduct aProduct )
    {
        // An ad removal bought through the store swaps the purchase options at once, without
        // reopening the popup.
        if( aProduct.Type == GameProductType.AdRemoval )
        {
            purchaseables[0].SetActive( false );
            purchaseables[1].SetActive( true );
        }
    }

    IEnumerator UpdateCollectedField( TextElement aTextField, int aStartingValue, int aFinalValue, float aIncrementAcceleration = 0f, bool aDisplayFinalValue = false )
    {
        float time = 0.0f;
        do
        {
            time += Time.deltaTime + aIncrementAcceleration;
            if( aIncrementAcceleration > 0f )
            {
                aIncrementAcceleration += Time.deltaTime * aIncrementAcceleration;
            }

            if( aDisplayFinalValue )
            {
                aTextField.UpdateText( Mathf.RoundToInt( Mathf.Lerp( aStartingValue, aFinalValue, time ) ), aFinalValue );
            }
            else
            {
                aTextField.UpdateText( Mathf.RoundToInt( Mathf.Lerp( aStartingValue, aFinalValue, time ) ) );
            }

            yield return null;
        }
        while( time < 1f );
    }

    public override void OnReset()
    {
        Close( false );
    }
}
