using System;
using System.Collections;
using UnityEngine;

namespace Resource.Pooling
{
    /// <summary>
    /// A pooled object that flies from where it is spawned to a target object (e.g. a coin flying to
    /// the score icon).
    /// </summary>
    public class Floater : PoolableObject
    {
        /// <summary>
        /// Seconds the flight takes.
        /// </summary>
        [SerializeField]
        private float travelTime = 0.5f;

        /// <summary>
        /// Places it at aPosition.
        /// </summary>
        public void Spawn(Vector3 aPosition)
        {
            transform.position = aPosition;
        }

        /// <summary>
        /// Flies to aTarget (following it if it moves) and calls aOnArrived with itself on arrival;
        /// with aRepoolOnArrival it then goes back to its pool. World space: the target's transform
        /// position is a world position.
        /// </summary>
        public void Launch(GameObject aTarget, bool aRepoolOnArrival, SpaceType aSpace, Action<Floater> aOnArrived = null)
        {
            StartCoroutine(ProcessFlight(aTarget, aRepoolOnArrival, aOnArrived));
        }

        private IEnumerator ProcessFlight(GameObject aTarget, bool aRepoolOnArrival, Action<Floater> aOnArrived)
        {
            Vector3 start = transform.position;
            float time = 0f;

            while (time < 1f && aTarget != null)
            {
                time = travelTime > 0f ? Mathf.Min(1f, time + Time.deltaTime / travelTime) : 1f;
                Vector3 target = aTarget.transform.position;
                transform.position = Vector3.Lerp(start, new Vector3(target.x, target.y, start.z), time);

                yield return null;
            }

            if (aOnArrived != null)
            {
                aOnArrived(this);
            }

            if (aRepoolOnArrival)
            {
                Repool();
            }
        }
    }
}
