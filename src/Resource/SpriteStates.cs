using System;
using UnityEngine;

namespace Resource
{
    /// <summary>
    /// The sprites of an icon when usable and when not.
    /// </summary>
    [Serializable]
    public class SpriteStates
    {
        [SerializeField]
        private Sprite normal;

        [SerializeField]
        private Sprite disabled;

        public Sprite Normal
        {
            get { return normal; }
        }

        public Sprite Disabled
        {
            get { return disabled; }
        }
    }
}
