using UnityEngine;

namespace Resource.Properties
{
    /// <summary>
    /// The limits within which the x and y ranges of a <see cref="LimitedVector2"/> field may be set.
    /// </summary>
    public class LimitedVector2Attribute : PropertyAttribute
    {
        private Vector2 minLimit;

        private Vector2 maxLimit;

        public Vector2 MinLimit
        {
            get { return minLimit; }
        }

        public Vector2 MaxLimit
        {
            get { return maxLimit; }
        }

        public LimitedVector2Attribute(float aMinX, float aMaxX, float aMinY, float aMaxY)
        {
            minLimit = new Vector2(aMinX, aMinY);
            maxLimit = new Vector2(aMaxX, aMaxY);
        }
    }
}
