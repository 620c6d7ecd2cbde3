/*
 * Sets the player's shield strength to `strength` hits while its particle effect shows. There is
 * no timer in this class.
 */
using UnityEngine;
using DalreLia.Runner;

public class Shield : Ability
{
    [SerializeField, Tooltip("Number of hits the shield can take")] int strength;

    public override void Activate(bool aAnimate = false)
    {
        base.Activate(false);

        if (particleSystem != null)
            particleSystem.gameObject.SetActive(true);

        // Assigns rather than adds, so activating again resets the shield to full strength.
        player.ShieldStrength = strength;
    }

    public override void Deactivate()
    {
        if (active)
        {
            if (particleSystem != null)
            particleSystem.gameObject.SetActive(false);

            base.Deactivate();
        }
    }
}
