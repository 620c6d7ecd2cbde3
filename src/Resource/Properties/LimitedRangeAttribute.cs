using UnityEngine;

namespace Resource.Properties
{
    /// <summary>
    /// The limits within which the min and max of a <see cref="LimitedRange"/> field may be set.
    /// </summary>
    public class LimitedRangeAttribute : PropertyAttribute
    {
        private float minLimit;

        private float maxLimit;

        public float MinLimit
        {
            get { return minLimit; }
        }

        public float MaxLimit
        {
            get { return maxLimit; }
        }

        public LimitedRangeAttribute(float aMinLimit, float aMaxLimit)
        {
            minLimit = aMinLimit;
            maxLimit = aMaxLimit;
        }
    }
}
