using UnityEngine;

namespace Resource.Properties
{
    /// <summary>
    /// A range of floats [min, max] to pick random values from.
    /// </summary>
    [System.Serializable]
    public class LimitedRange
    {
        [SerializeField]
        private float min;

        [SerializeField]
        private float max;

        /// <summary>
        /// The upper end. It never drops below the lower end: lowering it stops at min.
        /// </summary>
        public float Max
        {
            get { return max; }
            set { max = Mathf.Max(value, min); }
        }

        public LimitedRange()
        {
        }

        public LimitedRange(float aMin, float aMax)
        {
            min = aMin;
            max = Mathf.Max(aMin, aMax);
        }

        /// <summary>
        /// A random float from min to max, both included.
        /// </summary>
        public float Random()
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// A random whole number from min to max, both included (e.g. 0 to 3 gives 0, 1, 2 or 3).
        /// </summary>
        public int RandomToInt()
        {
            int lowest = Mathf.CeilToInt(min);
            int highest = Mathf.FloorToInt(max);

            return highest < lowest ? lowest : UnityEngine.Random.Range(lowest, highest + 1);
        }
    }
}
