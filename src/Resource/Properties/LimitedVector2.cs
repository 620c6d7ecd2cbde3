using UnityEngine;

namespace Resource.Properties
{
    /// <summary>
    /// A range for each axis of a Vector2 to pick random vectors from.
    /// </summary>
    [System.Serializable]
    public class LimitedVector2
    {
        [SerializeField]
        private Vector2 min;

        [SerializeField]
        private Vector2 max;

        /// <summary>
        /// A vector whose x lies from min.x to max.x and whose y lies from min.y to max.y.
        /// </summary>
        public Vector2 Random()
        {
            return new Vector2(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y));
        }
    }
}
