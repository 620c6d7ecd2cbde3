/*
 * Popup shown when the player fails a level, offering a revive or a way out. Open refreshes the
 * clam counter, picks which buttons to show by PlayAttempts, works out a revive cost and shows a
 * random tip. Resume spends clams to revive, opens the clam store when the player cannot afford
 * it, or plays a video ad whose completion revives through FinishAd. Cancel fails the level.
 */
using UnityEngine;
using UI = UnityEngine.UI;

using Resource;
using Resource.Math;

public class FailureUI : BasePopupUI
{
    [SerializeField]
    private UI.Button[] buttons;

    [SerializeField]
    [TextArea]
    private string[] tips;

    [SerializeField]
    private CurrencyUI currencyUI;

    [SerializeField]
    private UI.Text tipField;

    [Header( "Store" )]
    [SerializeField]
    private StoreUI storeMenuPrefab;

    [Header( "Currency Fields" )]
    [SerializeField]
    private UI.Text cost;

    [SerializeField]
    private UI.Text current;

    private StoreUI storeUI;

    /// <summary>
    /// Static, so the last tip shown is shared across instances and remembered between openings.
    /// </summary>
    private static int tipIndex = -1;
    private int reviveCost;

    protected override void Open( bool aInstantly = false )
    {
        currencyUI.Clams.UpdateAmount( Singleton<GameManager>.Instance.UserData.Clams );

        //default state
        for( int i = 0; i < buttons.Length; i++ )
        {
            buttons[i].gameObject.SetActive( false );
        }

        //if revive-able display currency, else we just have the cancel button
        if( FiniteSingleton<PlayManager>.Instance.PlayAttempts >= 1 )
        {
            // The index rises with each attempt: with 2 attempts the cost is entry 3 of
            // Fibonnaci.Sequence. It is stored so Resume charges the same amount the popup shows.
            reviveCost = Fibonnaci.Sequence[FiniteSingleton<PlayManager>.Instance.PlayAttempts + 1];
            cost.text = reviveCost.ToString();
            currencyUI.gameObject.SetActive( true );
            buttons[0].gameObject.SetActive( true );
            buttons[1].gameObject.SetActive( true );
        }
        else
        {
            currencyUI.gameObject.SetActive( false );
            // Button 0 shows in both cases; button 1 pairs with the clam cost, and button 2
            // appears when no revive cost is shown.
            buttons[0].gameObject.SetActive( true );
            buttons[2].gameObject.SetActive( true );
        }

        //get a random tip, 
        int tipTemp = 0;
        // Draws again while the pick repeats the last tip, so the same tip never shows twice in a
        // row unless there is only one.
        do
        {
            tipTemp = Random.Range( 0, tips.Length );
        }
        while( tipIndex == tipTemp && tips.Length > 1 );

        tipIndex = tipTemp;
        tipField.text = tips[tipIndex];

        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot( "swsd_level_failed_sfx", 1f );

        base.Open( aInstantly );
    }

    protected override void Close( bool aInstantly = false )
    {
        if( Active )
        {
            animator.SetTrigger( "Close" );

            if( onClose != null )
            {
                onClose();
            }
        }
    }
        
    public void Resume()
    {
        //check if we can afford the revive
        if( FiniteSingleton<PlayManager>.Instance.PlayAttempts >= 1 )
        {
            // Compared with the cost worked out in Open; the PlayAttempts branch above matches the
            // one Open took, so this is the price the popup showed.
            if( reviveCost <= Singleton<GameManager>.Instance.UserData.Clams )
            {
                Singleton<AudioManager>.Instance.PlaySoundEffectOneShot( "swsd_button_press_sfx", 1f );
                //subtract money from wallet
                Singleton<GameManager>.Instance.UserData.Clams -= reviveCost;

                currencyUI.Clams.UpdateAmount( Singleton<GameManager>.Instance.UserData.Clams, true );

                //Revive player and close UI
                FiniteSingleton<PlayManager>.Instance.Revive();
                Close( false );
            }
            else
            {
                //store front
                Singleton<AudioManager>.Instance.PlaySoundEffectOneShot( "swsd_pop_up_sfx", 1f );
                OpenStore();
            }
        }
        else
        {
            Singleton<AudioManager>.Instance.PlaySoundEffectOneShot( "swsd_button_press_sfx", 1f );
            // The ad path resets the attempts-without-ad counter and subscribes FinishAd before
            // the video plays.
            FiniteSingleton<PlayManager>.Instance.AdViewed = true;
            Singleton<GameManager>.Instance.PlayAttemptsWithoutAd = 0;
            Singleton<AdManager>.Instance.OnVideoAdEnded += FinishAd;
            Singleton<AdManager>.Instance.PlayVideo(); 
        }       
    }

    public void Cancel()
    {
        FiniteSingleton<PlayManager>.Instance.FailLevel( false );

        Close( false );
    }

    public void FinishAd( bool aInCompletedView )
    {
        // Unsubscribes first, so one ad ending calls this only once.
        Singleton<AdManager>.Instance.OnVideoAdEnded -= FinishAd;

        //Revive player and close UI, only for an ad watched to its end; else the popup stays open
        if( aInCompletedView )
        {
            FiniteSingleton<PlayManager>.Instance.Revive();

            Close( false );
        }
    }

    private void OpenStore()
    {
        if( storeUI == null )
        {
            storeUI = FindObjectOfType<StoreUI>();

            if( storeUI == null )
            {
                storeUI = Instantiate<StoreUI>( storeMenuPrefab );
                storeUI.Initialize();
            }
        }
        
        storeUI.OpenStoreFront( StoreFrontType.Clams );
    }

    public override void OnReset()
    {
        Close( false );
    }
}
