using System;
using UnityEngine;

namespace Resource
{
    /// <summary>
    /// A named action with the warning time before it happens (a boss's "Attack" or "Lunge").
    /// </summary>
    [Serializable]
    public class ActionEvent
    {
        [SerializeField]
        private string id;

        [SerializeField]
        private float delay;

        public string ID
        {
            get { return id; }
        }

        public float Delay
        {
            get { return delay; }
        }
    }
}
