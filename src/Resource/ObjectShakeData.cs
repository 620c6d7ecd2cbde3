using System;
using UnityEngine;

namespace Resource
{
    /// <summary>
    /// How hard and how long a shake lasts.
    /// </summary>
    [Serializable]
    public class ObjectShakeData
    {
        [SerializeField]
        private float duration = 0.5f;

        [SerializeField]
        private float magnitude = 0.2f;

        public float Duration
        {
            get { return duration; }
        }

        public float Magnitude
        {
            get { return magnitude; }
        }
    }
}
