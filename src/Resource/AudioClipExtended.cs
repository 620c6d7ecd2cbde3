using System;
using UnityEngine;

namespace Resource
{
    /// <summary>
    /// A clip with the volume it is played at.
    /// </summary>
    [Serializable]
    public class AudioClipExtended
    {
        [SerializeField]
        private AudioClip clip;

        [SerializeField, Range(0, 1)]
        private float volume = 1f;

        public AudioClip Clip
        {
            get { return clip; }
        }

        public float Volume
        {
            get { return volume; }
        }
    }
}
