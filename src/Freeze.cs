/*
 * For `duration` seconds, freezes everything inside a box of size `area` around this object. Each
 * frame it disables animators, disables layer-9 travelers outright, stops and records other
 * travelers and pushes them left, and shows their "Ice" children. When the ability deactivates,
 * MoveFish takes over the recorded travelers and pushes them left every frame until each one is
 * destroyed. OnDead, OnSlowed and OnSlowedExit act on the same box, and only while the ability is
 * active. splineList and splineTimeList are shared by ProcessAbility, which fills them, and
 * MoveFish, which drains destroyed entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalreLia.Runner;
using Resource;
using Resource.Utils;

public class Freeze : Ability
{
    [SerializeField] LayerMask freezeLayers;
    [SerializeField, Tooltip("How long the freeze is on.")] float duration;
    [SerializeField, Tooltip("How far reaching the freeze is.")] Vector2 area;
    /// <summary>
    /// Visual shown on activation and hidden in Deactivate.
    /// </summary>
    [SerializeField] GameObject frost;

    /// <summary>
    /// Travelers stopped by any freeze, in the order they were first caught; a traveler appears at
    /// most once.
    /// </summary>
    List<SplineTraveler> splineList;
    /// <summary>
    /// Filled together with splineList: the traveler's Progress at the moment it was first caught.
    /// </summary>
    List < float > splineTimeList;

    /// <summary>
    /// The one MoveFish loop that pushes the tracked travelers.
    /// </summary>
    Coroutine moveCoroutine;

    public override void Activate(bool aAnimate = false)
    {
        base.Activate(false);

        if (frost != null)
        {
            frost.SetActive(true);
        }
        if (particleSystem != null)
            particleSystem.gameObject.SetActive(true);
        // A second activation replaces the running loop instead of stacking, so only one timer
        // runs and its count starts again at zero.
        if (processCoroutine != null)
            StopCoroutine(processCoroutine);
        processCoroutine = StartCoroutine(ProcessAbility());
    }

   

    protected override IEnumerator ProcessAbility()
    {
        // Summed from deltaTime; because the loop is do-while, the effect runs for at least one
        // frame even when duration is zero or negative.
        float time = 0;
        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_boss_crash_ice_sfx");

        // Lists are kept across activations, so travelers of a replaced freeze, or still pushed
        // after an earlier one, stay tracked for MoveFish.
        if (splineList == null)
        {
            splineList = new List<SplineTraveler>();
            splineTimeList = new List<float>();
        }

        do
        {
            time += Time.deltaTime;
            // The box is scanned again every frame, so objects that enter it mid-freeze are caught
            // as well.
            Collider2D[] raycast = Physics2D.OverlapBoxAll((Vector2)transform.position, area, 0, freezeLayers);
            foreach (Collider2D hit in raycast)
            {

                if (hit.GetComponent<Animator>() != null)
                {
                    // Animators switched off here are not switched back on by this class.
                    hit.GetComponent<Animator>().enabled = false;
                }

                    // Layer-9 travelers only have the component disabled; they are never recorded
                    // or pushed, and all other travelers go through the branch below.
                    if (hit.GetComponent<SplineTraveler>() != null && hit.gameObject.layer == 9)
                {
                    SplineTraveler fish = hit.GetComponent<SplineTraveler>();
                    fish.enabled = false;

                }

                else if (hit.GetComponent<SplineTraveler>() != null)
                {
                    SplineTraveler traveler = hit.GetComponent<SplineTraveler>();
                    // The Contains check keeps a traveler that stays in the box across frames or
                    // activations from being recorded twice; Active is cleared only on first
                    // capture.
                    if (!splineList.Contains(traveler))
                    {
                        traveler.Active = false;
                        splineList.Add(traveler);
                        splineTimeList.Add(traveler.Progress);
                    }

                    // Extra distance added to deltaTime for the current shark type; types with no
                    // case keep .02.
                    float grant = .02f;

                    switch (Singleton<GameManager>.Instance.CurrentShark.Type)
                    {
                        case Shark.Reef:
                            grant = .032f;
                            break;
                        case Shark.Blue:
                            grant = .0345f;
                            break;
                        case Shark.Bull:
                            grant = .0345f;
                            break;
                        case Shark.Thresher:
                            grant = .0385f;
                            break;
                        case Shark.GreatWhite:
                            grant = .04f;
                            break;
                    }


                    // The frame rate (1/deltaTime) picks the multiplier. At 30 fps with a Reef
                    // shark: dt ≈ 0.0333, 30 ≤ 35, so the push is (0.0333 + 0.032) × 3.75 ≈ 0.245
                    // units left. At 60 fps it is (0.0167 + 0.032) × 2.5 ≈ 0.122 units.
                    if (1f/Time.deltaTime <= 35)
                    {
                        Debug.Log("Low frame rate case " + (1f / Time.deltaTime));
                        hit.gameObject.transform.position += Vector3.left * ( Time.deltaTime + grant) * 3.75f;
                    }
                    else if (1f/Time.deltaTime <= 65)
                    {
                        Debug.Log("Smooth frame rate case " + (1f / Time.deltaTime));
                        hit.gameObject.transform.position += Vector3.left * (Time.deltaTime + grant) * 2.5f;
                    }
                    else
                    {
                        Debug.Log("High frame rate case " + (1f / Time.deltaTime));
                        hit.gameObject.transform.position += Vector3.left * (Time.deltaTime + grant);
                    }
                }

                // Enumerating a Transform yields only its direct children; those tagged "Ice" are
                // switched on and left on.
                foreach (Transform child in hit.gameObject.transform)
                {
                    if (child.gameObject.tag == "Ice")
                    {
                        child.gameObject.SetActive(true);
                    }
                }
           }

            // Resumes next frame, so the scan and push repeat once per frame until time reaches
            // duration.
            yield return null;
   
        }
        while (time < duration);

        Deactivate();
    }

    public override void Deactivate()
    {
        // The active guard turns repeated calls into no-ops, so MoveFish is not restarted by a
        // late second call.
        if (active)
        {
            if (particleSystem != null)
                particleSystem.gameObject.SetActive(false);
            if (frost != null)
            {
                frost.SetActive(false);
            }

            // Started before base.Deactivate, which this coroutine must survive; it keeps running
            // until every tracked traveler is destroyed. It replaces an earlier loop, so each
            // traveler is pushed once a frame.
            if (moveCoroutine != null)
                StopCoroutine(moveCoroutine);
            moveCoroutine = StartCoroutine(MoveFish());
            base.Deactivate();
        }
    }
    /// <summary>
    /// While active, hides every non-layer-9 traveler currently inside the freeze box.
    /// </summary>
    public void OnDead()
    {
        if (active)
        {
            Debug.Log("OnDead");
            Collider2D[] raycast = Physics2D.OverlapBoxAll((Vector2)transform.position, area, 0, freezeLayers);
            foreach (Collider2D hit in raycast)
            {

                if (hit.GetComponent<SplineTraveler>() != null && hit.gameObject.layer != 9)
                {
                    Debug.Log("Deactivating object");
                    hit.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// While active, gives non-layer-9 travelers in the box the same one-frame leftward push as
    /// ProcessAbility, with the same shark grant and frame-rate multiplier; it neither stops nor
    /// records them, and each call pushes once.
    /// </summary>
    public void OnSlowed()
    {
        if (active)
        {
            Debug.Log("Handling onslow");
            Collider2D[] raycast = Physics2D.OverlapBoxAll((Vector2)transform.position, area, 0, freezeLayers);
            
            foreach (Collider2D hit in raycast)
            {
                if (hit.GetComponent<SplineTraveler>() != null && hit.gameObject.layer != 9)
                {
                    float grant = .02f;

                    switch (Singleton<GameManager>.Instance.CurrentShark.Type)
                    {
                        case Shark.Reef:
                            grant = .032f;
                            break;
                        case Shark.Blue:
                            grant = .0345f;
                            break;
                        case Shark.Bull:
                            grant = .0345f;
                            break;
                        case Shark.Thresher:
                            grant = .0385f;
                            break;
                        case Shark.GreatWhite:
                            grant = .04f;
                            break;
                    }


                    if (1f/Time.deltaTime <= 35)
                    {
                        Debug.Log("Low frame rate case " + (1f / Time.deltaTime));
                        hit.gameObject.transform.position += Vector3.left * ( Time.deltaTime + grant) * 3.75f;
                    }
                    else if (1f/Time.deltaTime <= 65)
                    {
                        Debug.Log("Smooth frame rate case " + (1f / Time.deltaTime));
                        hit.gameObject.transform.position += Vector3.left * (Time.deltaTime + grant) * 2.5f;
                    }
                    else
                    {
                        Debug.Log("High frame rate case " + (1f / Time.deltaTime));
                        hit.gameObject.transform.position += Vector3.left * (Time.deltaTime + grant);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same single push as OnSlowed, applied on each call while active.
    /// </summary>
    public void OnSlowedExit()
    {

        if (active)
        {
            Debug.Log("Handling onslowexit");
            Collider2D[] raycast = Physics2D.OverlapBoxAll((Vector2)transform.position, area, 0, freezeLayers);

            foreach (Collider2D hit in raycast)
            {
                if (hit.GetComponent<SplineTraveler>() != null && hit.gameObject.layer != 9)
                {
                    float grant = .02f;

                    switch (Singleton<GameManager>.Instance.CurrentShark.Type)
                    {
                        case Shark.Reef:
                            grant = .032f;
                            break;
                        case Shark.Blue:
                            grant = .0345f;
                            break;
                        case Shark.Bull:
                            grant = .0345f;
                            break;
                        case Shark.Thresher:
                            grant = .0385f;
                            break;
                        case Shark.GreatWhite:
                            grant = .04f;
                            break;
                    }


                    if (1f/Time.deltaTime <= 35)
                    {
                        Debug.Log("Low frame rate case " + (1f / Time.deltaTime));
                        hit.gameObject.transform.position += Vector3.left * ( Time.deltaTime + grant) * 3.75f;
                    }
                    else if (1f/Time.deltaTime <= 65)
                    {
                        Debug.Log("Smooth frame rate case " + (1f / Time.deltaTime));
                        hit.gameObject.transform.position += Vector3.left * (Time.deltaTime + grant) * 2.5f;
                    }
                    else
                    {
                        Debug.Log("High frame rate case " + (1f / Time.deltaTime));
                        hit.gameObject.transform.position += Vector3.left * (Time.deltaTime + grant);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Pushes the recorded travelers left by a fixed deltaTime + .03 per frame, ignoring the shark
    /// type and frame rate; at 60 fps that is about 0.047 units.
    /// </summary>
    public IEnumerator MoveFish()
    {
        do {
            // Iterating a ToArray copy lets destroyed entries be removed from splineList during
            // the loop; Unity's == null is also true for destroyed objects.
            foreach (SplineTraveler child in splineList.ToArray())
            {
                if (child == null)
                {
                    splineList.Remove(child);
                    continue;
                }


                child.gameObject.transform.position += Vector3.left * (Time.deltaTime + .03f);
            }
            // Ends once every entry has been pruned, so any traveler that is never destroyed keeps
            // the loop running.
            yield return null; 
        } while (splineList.Count > 0);
    }
}
