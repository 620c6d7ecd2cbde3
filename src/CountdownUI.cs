/*
 * Runs a numeric countdown shown in a text field. Initialize or OnReset set it to startingNumber,
 * DecrementCountdown lowers it by one, and Complete shows completeText and marks it done. Open and
 * Close set Animator triggers and raise the static OnOpen and OnClose events, which every instance
 * shares.
 */
using UnityEngine;
using UI = UnityEngine.UI;

[RequireComponent( typeof( Animator ) )]
public class CountdownUI : BaseUI
{
    public delegate void OnCloseEvent( bool aOnCancel );
    public delegate void OnOpenEvent();

    [SerializeField]
    private UI.Text textField;

    [SerializeField]
    private int startingNumber = 3;

    [SerializeField]
    [TooltipAttribute( "Text to display once the countdown completes" )]
    private string completeText = "GO";

    public static OnOpenEvent OnOpen;
    public static OnCloseEvent OnClose;

    private Animator animator;

    private int currentNumber;

    private bool initialized;

    private bool completed = false;

    public override bool Active
    {
        get
        {
            // Needs the Animator cached by Initialize; unlike BasePopupUI, there is no null check
            // here.
            return animator.GetCurrentAnimatorStateInfo( 0 ).IsTag( "Open" );
        }
        set
        {
            if( !gameObject.activeSelf )
            {
                gameObject.SetActive( true );
            }

            // Unlike BasePopupUI, assigning true always sets the Open trigger again, even when
            // already open.
            if( value )
            {
                Open();
            }
            else
            {
                Close();
            }
        }
    }

    public bool Completed
    {
        get
        {
            return completed;
        }
    }

    private void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        if( !initialized )
        {
            animator = GetComponent<Animator>();

            initialized = true;
        }

        currentNumber = startingNumber;

        textField.text = currentNumber.ToString();

        completed = false;
    }

    private void Open()
    {
        animator.SetTrigger( "Open" );

        if( OnOpen != null )
        {
            OnOpen();
        }
    }

    private void Close()
    {
        // Closing a countdown that is not open raises nothing; OnClose always receives true.
        if( Active )
        {
            animator.SetTrigger( "Close" );

            if( OnClose != null )
            {
                OnClose( true );
            }
        }
    }

    public void DecrementCountdown()
    {
        // Nothing here stops at zero: from 3, three calls show 2, 1 and 0, and Complete then
        // replaces the digits.
        currentNumber--;
        textField.text = currentNumber.ToString();
    }

    public void Complete()
    {
        textField.text = completeText;
        completed = true;
    }

    public override void OnReset()
    {
        currentNumber = startingNumber;

        textField.text = currentNumber.ToString();

        completed = false;
    }

    public void DestroyPopup()
    {
        Destroy( gameObject );
    }
}
