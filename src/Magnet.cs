/*
 * For `duration` seconds, pulls colliders on magnetLayers inside a box of size `area` toward this
 * object each frame, then deactivates. With ignorePrey set, objects that carry a MovingCollectible
 * are left alone. A new activation restarts the timer rather than running a second loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalreLia.Runner;
using Resource;

public class Magnet : Ability
{
    [SerializeField] LayerMask magnetLayers;
    [SerializeField, Tooltip("How long the magent is on.")] float duration;
    [SerializeField, Tooltip("How far reaching the magnet is.")] Vector2 area;
    [SerializeField, Tooltip("Strength of the magnet, how quickly things are pulled in.")] float strength;
    [SerializeField] bool ignorePrey = true;

    public override void Activate(bool aAnimate = false)
    {
        base.Activate(false);

        if (particleSystem != null)
            particleSystem.gameObject.SetActive(true);

        if (processCoroutine != null)
            StopCoroutine(processCoroutine);

        processCoroutine = StartCoroutine(ProcessAbility());
    }

    protected override IEnumerator ProcessAbility()
    {
        float time = 0;

        // Do-while, so the pull runs at least one frame even with zero duration; the box is
        // scanned again each frame, so objects that enter it later are pulled too.
        do
        {
            time += Time.deltaTime;
            Collider2D[] raycast = Physics2D.OverlapBoxAll((Vector2)transform.position, area, 0, magnetLayers);
            foreach (Collider2D hit in raycast)
            {
                // With ignorePrey false every collider is pulled; with it true, only colliders
                // without a MovingCollectible are pulled.
                if (!ignorePrey)
                {
                    // MoveTowards moves by at most strength × deltaTime and never overshoots the
                    // target. With strength 10 at 60 fps, the step is about 0.167 units per frame.
                    hit.transform.position = Vector3.MoveTowards(hit.transform.position, transform.position, strength * Time.deltaTime);
                }
                else if (!hit.GetComponent<MovingCollectible>())
                {
                    hit.transform.position = Vector3.MoveTowards(hit.transform.position, transform.position, strength * Time.deltaTime);
                }
            }

            yield return null;
        }
        while (time < duration);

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
