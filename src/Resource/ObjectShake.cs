/*
 * Jitters the object within ±magnitude on x and y around its resting local position for the given
 * duration, then restores it; a new shake cancels a running one.
 */
using System.Collections;
using UnityEngine;

namespace Resource
{
    /// <summary>
    /// Shakes its object around its local position, then puts it back.
    /// </summary>
    public class ObjectShake : MonoBehaviour
    {
        private Coroutine shake;
        private Vector3 origin;

        public void Shake(float aMagnitude, float aDuration)
        {
            if (shake != null)
            {
                StopCoroutine(shake);
                // ProcessShake reads origin from the current position, so without this reset it
                // would capture a shaken offset as the rest spot.
                transform.localPosition = origin;
            }
            shake = StartCoroutine(ProcessShake(aMagnitude, aDuration));
        }

        private IEnumerator ProcessShake(float aMagnitude, float aDuration)
        {
            origin = transform.localPosition;
            for (float time = 0f; time < aDuration; time += Time.deltaTime)
            {
                transform.localPosition = origin + new Vector3((Random.value * 2f - 1f) * aMagnitude, (Random.value * 2f - 1f) * aMagnitude, 0f);
                yield return null;
            }
            transform.localPosition = origin;
            shake = null;
        }
    }
}
