using UnityEngine;
using Resource;
using Resource.UI;

/// <summary> Class that handles the stamina user interface. </summary>
public class StaminaUI : BaseUI 
{
    [SerializeField] private BarElement bar;
    private Animator animator;
    private bool initialized;

    /// <summary>
    /// Exact float comparisons on the fill amount: depleted only at exactly 0 and full only at
    /// exactly 1.
    /// </summary>
    public bool IsStaminaDepleted { get { return bar.FillAmount == 0; } }
    public bool IsStaminaFull { get { return bar.FillAmount == 1; } }
    public float Stamina { get { return bar.Value; } set { bar.Value = value; } }
    public float MaxStamina { get { return bar.MaxValue; } set { bar.MaxValue = value; } }
    
    public BarElement Bar { get { return bar; } }
    public Animator Animator { get { return animator; } }

    /// <summary> Initialize the stamina UI elements. </summary>
    /// <param name="aStartingStamina"> The start stamina amount. </param>
    /// <param name="aMaxStamina"> The max stamina amount. </param>
    public void Initialize(float aStartingStamina, float aMaxStamina)
    {
        bar.Initialize(aStartingStamina, aMaxStamina);
        if (!initialized)
        {
            // May be null when no Animator is on this object; the trigger methods check for that.
            animator = GetComponent<Animator>();
        }
        initialized = true;
    }
	
    /// <summary> Update the stamina UI elements values. </summary>
    /// <param name="aAmount"> The new stamina amount. </param>
    public void UpdateStamina(float aAmount)
    {
        bar.Value = aAmount;
    }

    /// <summary> Update the stamina UI elements max value. </summary>
    /// <param name="aAmount"> The new max stamina amount. </param>
    public void UpdateMaxStamina(float aAmount)
    {
        bar.MaxValue = aAmount;
    }

    /// <summary> Trigger the gain <see cref="Animator"/>. </summary>
    public void TriggerGain()
    {
        // Triggers are skipped when no Animator was found or before Initialize has run.
        if (animator != null)
        {
            animator.SetTrigger("Gained");
        }
    }

    /// <summary> Trigger the loss <see cref="Animator"/>. </summary>
    public void TriggerLost()
    {
        if (animator != null)
        {
            animator.SetTrigger("Lost");
        }
    }

    /// <summary> Reset the stamina ui.  </summary>
    public override void OnReset()
    {
        // Resets only the bar; the cached animator and the initialized flag stay as they are.
        bar.OnReset();
    }
}
