/*
 * Makes the player invulnerable for `duration` seconds with a particle effect, then clears the
 * flag and deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalreLia.Runner;
using Resource;

public class Invincibility : Ability
{
    [SerializeField] float duration;

    public override void Activate(bool aAnimate = false)
    {
        base.Activate(false);

        if (particleSystem != null)
            particleSystem.gameObject.SetActive(true);

        // Restarting replaces the running timer, so a new activation gives a full duration again
        // instead of ending early.
        if (processCoroutine != null)
            StopCoroutine(processCoroutine);

        processCoroutine = StartCoroutine(ProcessAbility());
    }

    protected override IEnumerator ProcessAbility()
    {
        player.Invulnerable = true;

        yield return new WaitForSeconds(duration);

        player.Invulnerable = false;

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
