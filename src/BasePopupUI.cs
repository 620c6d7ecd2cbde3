/*
 * Base for animated popups. Visibility is read from whether layer 0 of the Animator is in a state
 * tagged "Open", and changed by setting the Open/Opened or Close/Closed triggers. Activate can arm
 * a lifetime coroutine that closes the popup after a delay, and EndLifetime cuts that timer short.
 * The onOpen and onClose callbacks run right after the trigger is set, and subclasses override
 * Open and Close to fill in content before calling the base.
 */
using UnityEngine;
using System.Collections;

[RequireComponent( typeof( Animator ) )]
public class BasePopupUI : BaseUI
{
    public delegate void OnOpen();
    public OnOpen onOpen;
    
    public delegate void OnClose();
    public OnClose onClose;
    
    protected Animator animator;
    protected bool initialized = false;
    
    private Coroutine lifetimeCoroutine;

    public override bool Active
    {
        get
        {
            // Until Initialize has cached the Animator, the popup counts as active, so Activate
            // does nothing at that point.
            if( animator == null )
            {
                return true;
            }

            return animator.GetCurrentAnimatorStateInfo( 0 ).IsTag( "Open" );
        }
        set
        {
            // Only a change of state sets a trigger, so assigning the current value does not
            // replay the animation.
            if( Active != value )
            {
                if( value )
                {
                    this.Open( false );
                }
                else
                {
                    this.Close( false );
                }
            }
        }
    }

    public override void Activate( bool aInstantly = false )
    {
        if( !Active )
        {
            Open( aInstantly );
        }        
    }

    public override void Activate( float aLifetime, bool aInstantly = false )
    {
        if( !Active )
        {
            Open( aInstantly );
        }

        // A second timed Activate replaces the running timer, so the popup closes aLifetime
        // seconds after the latest call.
        if( lifetimeCoroutine != null )
        {
            StopCoroutine( lifetimeCoroutine );
        }
        
        lifetimeCoroutine = StartCoroutine( ProcessActiveLifetime( aLifetime ) );
    }

    protected virtual void Awake()
    {
        Initialize();
    }

    public virtual void Initialize()
    {
        if( !initialized )
        {
            animator = GetComponent<Animator>();
        }

        initialized = true;
    }
    
    protected virtual void Open( bool aInstantly = false )
    {
        // The sound plays only when the object was inactive, so opening an already visible popup
        // stays silent.
        if( !gameObject.activeSelf )
        {
            Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffectOneShot( "swsd_pop_up_sfx" );
            gameObject.SetActive( true );
        }

        if( aInstantly )
        {
            animator.SetTrigger( "Opened" );
        }
        else
        {
            animator.SetTrigger( "Open" );
        }

        if( onOpen != null )
        {
            onOpen();
        }
    }
    
    protected virtual void Close( bool aInstantly = false )
    {
        // The object must be active for the Animator to run the close transition.
        if( !gameObject.activeSelf )
        {
            gameObject.SetActive( true );
        }

        if( aInstantly )
        {
            animator.SetTrigger( "Closed" );
        }
        else
        {
            animator.SetTrigger( "Close" );
        }

        if( onClose != null )
        {
            onClose();
        }
    }

    IEnumerator ProcessActiveLifetime( float aLifetime )
    {
        yield return new WaitForSeconds( aLifetime );
        lifetimeCoroutine = null;
        Close( false );
    }

    public void EndLifetime()
    {
        // The handle is cleared when the lifetime expires or ends here, so only a running timer
        // closes the popup.
        if( lifetimeCoroutine != null )
        {
            StopCoroutine( lifetimeCoroutine );
            lifetimeCoroutine = null;
            Close( false );
        }        
    }

    public void DestroyPopup()
    {
        Destroy( gameObject );
    }
}
