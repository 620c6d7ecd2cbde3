/*
 * On activation, sweeps a box of `size` along `direction` for `distance` and hides the objects it
 * hits. An object with no Obstacle component is always hidden, and an Obstacle only when it is
 * flagged as a hazard. The particle effect stays on for one cycle, and then the ability
 * deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalreLia.Runner;
using Resource.Utils;

public class ClearPath : Ability
{
    [SerializeField] LayerMask collisionLayers;
    [SerializeField] Vector2 size;
    [SerializeField] Vector2 direction;
    [SerializeField] float distance;

    public override void Activate(bool aAnimate = false)
    {
        base.Activate(false);

        if (particleSystem != null)
            particleSystem.gameObject.SetActive(true);
        // BoxCastAll returns every collider on the path in collisionLayers, not just the first,
        // with the box held unrotated (angle 0).
        RaycastHit2D[] raycast = Physics2D.BoxCastAll((Vector2)transform.position, size, 0, direction, distance, collisionLayers);

        foreach (RaycastHit2D hit in raycast)
        {
            if (hit.collider == null)
                continue;

            Obstacle obstacle = hit.collider.GetComponent<Obstacle>();

            if (obstacle != null)
            {
                // HasFlag means Type can combine several flags; any Obstacle whose flags include
                // Hazard is hidden, and all other Obstacles are left in place.
                if (obstacle.Type.HasFlag(ObstacleType.Hazard))
                {
                    hit.collider.gameObject.SetActive(false);
                }
            }
            else
            {
                hit.collider.gameObject.SetActive(false);
            }
        }

        StartCoroutine(ProcessAbility());
    }

    protected override IEnumerator ProcessAbility()
    {
        // The wait equals one particle cycle, and none when there is no particle system.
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
