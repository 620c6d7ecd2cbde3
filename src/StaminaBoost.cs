/*
 * Adds `amount` to the player's health once per activation. It then keeps the particle effect on
 * for one cycle before deactivating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalreLia.Runner;
using Resource;

public class StaminaBoost : Ability
{
[SerializeField] float amount;

    public override void Activate(bool aAnimate = false)
    {
        base.Activate(false);

        if (particleSystem != null)
            particleSystem.gameObject.SetActive(true);

        // Health is raised right away, so it is not undone when the effect ends.
        player.IncreaseHealth(amount);

        StartCoroutine(ProcessAbility());
    }

    protected override IEnumerator ProcessAbility()
    {
        // The wait is one particle cycle, and none when there is no particle system.
        yield return new WaitForSeconds(particleSystem != null ? particleSystem.main.duration : 0f);

        Deactivate();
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
