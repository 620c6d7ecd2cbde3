using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalreLia.Runner;
using Resource;

/// <summary>
/// Restores health once and stays active only while the particle effect plays.
/// </summary>
public class StaminaBoost : Ability
{
[SerializeField] float amount;

    public override void Activate(bool aAnimate = false)
    {
        base.Activate(false);

        if (particleSystem != null)
            particleSystem.gameObject.SetActive(true);

        // Applied right away on activation, not over time.
        player.IncreaseHealth(amount);

        StartCoroutine(ProcessAbility());
    }

    protected override IEnumerator ProcessAbility()
    {
        // Needs particleSystem even though Activate checks it for null; the wait is one particle
        // cycle.
        yield return new WaitForSeconds(particleSystem.main.duration);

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
