using UnityEngine;

namespace Resource.Properties
{
    /// <summary>
    /// The smallest value a number field may be set to.
    /// </summary>
    public class MinAttribute : PropertyAttribute
    {
        private float min;

        public float Min
        {
            get { return min; }
        }

        public MinAttribute(float aMin)
        {
            min = aMin;
        }
    }
}
