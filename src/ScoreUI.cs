using UnityEngine;
using UnityEngine.UI;
using Resource;
using Resource.UI;

/// <summary> Class that handles the score UI. </summary>
public class ScoreUI : BaseUI
{
    [SerializeField] private TextElement scoreField;
    [SerializeField] private Animator animator;
    [SerializeField] private Image icon;

    public TextElement ScoreField { get { return scoreField; } }
    public Image Icon { get { return icon; } }

    /// <summary> Update the score ui. </summary>
    /// <param name="aAmount"> The score to display. </param>
    public void UpdateScore(int aAmount)
    {
        scoreField.UpdateText(aAmount);
    }

    /// <summary> Trigger the score <see cref="Animator"/>. </summary>
    public void TriggerUpdatedAnimation()
    {
        // The animator is optional; without one the score still updates, just without the
        // "Updated" trigger.
        if (animator != null)
        {
            animator.SetTrigger("Updated");
        }
    }

    /// <summary> Override of <see cref="BaseUI.OnReset"/>. </summary>
    public override void OnReset()
    {
        // A reset shows zero rather than clearing the field.
        scoreField.UpdateText(0);
    }
}
