using System.Collections.Generic;
using UnityEngine;

namespace Resource.Cameras
{
    /// <summary>
    /// An orthographic camera that follows an anchor object at an offset, kept inside level bounds,
    /// with a shake on top. Follow types are named ways to follow (offset and speed), e.g. "Default",
    /// "Boss", "Completion".
    /// </summary>
    public class Camera2D : MonoBehaviour
    {
        [System.Serializable]
        public class FollowType
        {
            [SerializeField]
            private string name = "Default";

            [SerializeField]
            private Vector3 offset;

            /// <summary>
            /// Share of the remaining distance moved per second; 0 snaps.
            /// </summary>
            [SerializeField]
            private float speed = 5f;

            public string Name
            {
                get { return name; }
            }

            public Vector3 Offset
            {
                get { return offset; }
            }

            public float Speed
            {
                get { return speed; }
            }
        }

        [SerializeField]
        private Camera camera;

        /// <summary>
        /// The first one is used from the start.
        /// </summary>
        [SerializeField]
        private List<FollowType> followTypes = new List<FollowType>() { new FollowType() };

        private FollowType followType;

        private GameObject anchor;

        private bool following;

        private Vector3 offset;

        private Bounds bounds;

        private bool bounded;

        private float shakeMagnitude;

        private float shakeTimeLeft;

        private Vector3 appliedShake;

        public Camera Camera
        {
            get
            {
                if (camera == null)
                {
                    camera = GetComponent<Camera>();
                }

                return camera;
            }
        }

        /// <summary>
        /// The camera's distance from its anchor.
        /// </summary>
        public Vector3 Offset
        {
            get
            {
                ResolveFollowType();
                return offset;
            }
            set
            {
                ResolveFollowType();
                offset = value;
            }
        }

        /// <summary>
        /// The world area the camera sees now.
        /// </summary>
        public Bounds Bounds
        {
            get { return new Bounds(new Vector3(transform.position.x, transform.position.y, 0f), new Vector3(HalfWidth * 2f, HalfHeight * 2f, 0f)); }
        }

        private float HalfHeight
        {
            get { return Camera.orthographicSize; }
        }

        private float HalfWidth
        {
            get { return Camera.orthographicSize * Camera.aspect; }
        }

        /// <summary>
        /// Follows aAnchor from now on (aFollow) or only holds it for <see cref="ResetPosition"/>.
        /// </summary>
        public void SetAnchor(GameObject aAnchor, bool aFollow)
        {
            anchor = aAnchor;
            following = aFollow;
        }

        /// <summary>
        /// Keeps the view inside aBounds.
        /// </summary>
        public void SetBounds(Bounds aBounds)
        {
            bounds = aBounds;
            bounded = true;
        }

        /// <summary>
        /// Moves the camera straight to its anchor plus offset; aResetOffset first puts the offset
        /// back to the follow type's.
        /// </summary>
        public void ResetPosition(bool aResetOffset)
        {
            ResolveFollowType();

            if (aResetOffset)
            {
                offset = followType.Offset;
            }

            appliedShake = Vector3.zero;
            transform.position = TargetPosition(transform.position);
        }

        /// <summary>
        /// Follows the named way (unknown names keep the current one); aInstantly also moves the
        /// camera straight there.
        /// </summary>
        public void SetFollowType(string aName, bool aInstantly)
        {
            FollowType type = followTypes.Find(t => t.Name == aName);

            if (type == null)
            {
                Debug.LogWarning("[Camera2D] No follow type " + aName);
                return;
            }

            followType = type;
            offset = type.Offset;

            if (aInstantly)
            {
                ResetPosition(false);
            }
        }

        /// <summary>
        /// Shakes the camera up to aMagnitude units around its place for aDuration seconds.
        /// </summary>
        public void Shake(float aMagnitude, float aDuration)
        {
            shakeMagnitude = aMagnitude;
            shakeTimeLeft = aDuration;
        }

        /// <summary>
        /// The first follow type is used until another is set; its offset is the starting offset.
        /// </summary>
        private void ResolveFollowType()
        {
            if (followType == null)
            {
                followType = followTypes.Count > 0 ? followTypes[0] : new FollowType();
                offset = followType.Offset;
            }
        }

        /// <summary>
        /// Where the camera goes from aPosition: the anchor plus offset (when there is an anchor),
        /// kept so the view stays inside the bounds; z stays.
        /// </summary>
        private Vector3 TargetPosition(Vector3 aPosition)
        {
            Vector3 target = aPosition;

            if (anchor != null)
            {
                target = anchor.transform.position + offset;
                target.z = aPosition.z;
            }

            if (bounded)
            {
                target.x = Clamp(target.x, bounds.min.x + HalfWidth, bounds.max.x - HalfWidth);
                target.y = Clamp(target.y, bounds.min.y + HalfHeight, bounds.max.y - HalfHeight);
            }

            return target;
        }

        /// <summary>
        /// Within [aMin, aMax], or their middle when the view is larger than the bounds.
        /// </summary>
        private static float Clamp(float aValue, float aMin, float aMax)
        {
            return aMin > aMax ? (aMin + aMax) / 2f : Mathf.Clamp(aValue, aMin, aMax);
        }

        private void Update()
        {
            ResolveFollowType();

            // Last frame's shake is taken off first, so shaking never moves the camera for good.
            Vector3 position = transform.position - appliedShake;

            if (following && anchor != null)
            {
                Vector3 target = TargetPosition(position);
                position = followType.Speed > 0f ? Vector3.Lerp(position, target, Mathf.Clamp01(followType.Speed * Time.deltaTime)) : target;
            }

            appliedShake = Vector3.zero;

            if (shakeTimeLeft > 0f)
            {
                shakeTimeLeft -= Time.deltaTime;
                appliedShake = new Vector3(Random.Range(-shakeMagnitude, shakeMagnitude), Random.Range(-shakeMagnitude, shakeMagnitude), 0f);
            }

            transform.position = position + appliedShake;
        }
    }
}
