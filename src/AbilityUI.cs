/*
 * Drives one ability button. Initialize wires up a cooldown element, an icon and a click action.
 * StartCooldown and ClearCooldown swap the icon between its disabled and normal sprites, and
 * OnReset undoes the wiring. When the cooldown reports completion, the button either returns to
 * ready or, with removeOnCooldown set, resets GameManager's sPower to SecondPower.None and hides.
 */
using UnityEngine;
using UI = UnityEngine.UI;
using Resource.UI;
using Resource;

public class AbilityUI : BaseUI
{
    [SerializeField]
    private UI.Button button;

    [SerializeField]
    private CooldownElement cooldown;

    /// <summary>
    /// Read by Initialize: true makes the end of the cooldown hide the button instead of
    /// re-enabling it.
    /// </summary>
    [SerializeField]
    private bool removeOnCooldown;

    /// <summary>
    /// Set only by the SpriteStates overload; while null, the cooldown calls leave the button
    /// sprite unchanged.
    /// </summary>
    private SpriteStates buttonIconStates;

    /// <summary>
    /// The click action Initialize added, taken off again on reset.
    /// </summary>
    private UnityEngine.Events.UnityAction onClickAction;

    public bool IsOnCooldown
    {
        get
        {
            return cooldown.IsOnCooldown;
        }
    }

    /// <summary>
    /// Subscribes to completion before calling cooldown.Initialize. A null icon keeps the sprite
    /// already on the button, and a null action adds no listener.
    /// </summary>
    public void Initialize( float aAbilityCooldown, Sprite aIcon = null, UnityEngine.Events.UnityAction aOnClickAction = null )
    {
        if( removeOnCooldown )
        {
            cooldown.OnCooldownComplete += RemoveAfterCooldown;
        }
        else
        {
            cooldown.OnCooldownComplete += ClearCooldown;
        }
        
        cooldown.Initialize( aAbilityCooldown );
        
        if( aIcon != null )
        {
            button.image.sprite = aIcon;
        }

        if( aOnClickAction != null )
        {
            onClickAction = aOnClickAction;
            button.onClick.AddListener( aOnClickAction );
        }
    }

    /// <summary>
    /// Same wiring as the Sprite overload, but keeps the states so later cooldown calls can swap
    /// sprites; the button starts on the Normal sprite.
    /// </summary>
    public void Initialize( float aAbilityCooldown, SpriteStates aIconStates = null, UnityEngine.Events.UnityAction aOnClickAction = null )
    {
        if( removeOnCooldown )
        {
            cooldown.OnCooldownComplete += RemoveAfterCooldown;
        }
        else
        {
            cooldown.OnCooldownComplete += ClearCooldown;
        }

        cooldown.Initialize( aAbilityCooldown );

        if( aIconStates != null )
        {
            buttonIconStates = aIconStates;
            button.image.sprite = buttonIconStates.Normal;
        }

        if( aOnClickAction != null )
        {
            onClickAction = aOnClickAction;
            button.onClick.AddListener( aOnClickAction );
        }
    }

    public void StartCooldown()
    {
        cooldown.StartCooldown();

        if( buttonIconStates != null )
        {
            button.image.sprite = buttonIconStates.Disabled;
        }
    }

    public void ClearCooldown()
    {
        cooldown.ClearCooldown();
        if( buttonIconStates != null )
        {
            button.image.sprite = buttonIconStates.Normal;
        }
    }

    public void RemoveAfterCooldown()
    {
        Singleton<GameManager>.Instance.sPower = SecondPower.None;
        // Hides the button through BaseUI.Active.
        Active = false;
    }

    /// <summary>
    /// Listeners added here are not stored in onClickAction, so OnReset does not remove them.
    /// </summary>
    public void AddButtonAction( UnityEngine.Events.UnityAction aActionToAdd )
    {
        button.onClick.AddListener( aActionToAdd );
    }

    public override void OnReset()
    {
        cooldown.Reset();

        // Detaches what Initialize attached so a later Initialize does not attach it a second time.
        cooldown.OnCooldownComplete -= ClearCooldown;
        cooldown.OnCooldownComplete -= RemoveAfterCooldown;
        button.onClick.RemoveListener( onClickAction );
    }
}
