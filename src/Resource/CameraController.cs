/*
 * Exposes three camera-related components, assigned in the Inspector, through read-only
 * properties: the level camera, the component that follows an object and the component that shakes
 * it.
 */
using UnityEngine;

using Resource.Properties;

namespace Resource
{
    public class CameraController : MonoBehaviour
    {
        #region IMPLEMENTED

        [SerializeField]
        private Camera camera;

        public Camera LevelCamera
        {
            get { return camera; }
        }

        [SerializeField]
        private ObjectFollow follow;

        public ObjectFollow CameraFollow
        {
            get { return follow; }
        }

        [SerializeField]
        private ObjectShake shake;

        public ObjectShake CameraShake
        {
            get { return shake; }
        }
        
        #endregion
    }
}
