using UnityEngine;

namespace Resource.Utils
{
    /// <summary>
    /// Moves its object along a <see cref="BezierSpline"/> from a starting progress to the end over
    /// a duration, then stops.
    /// </summary>
    public class SplineTraveler : MonoBehaviour
    {
        private BezierSpline spline;

        private float duration;

        private float progress;

        private bool active;

        /// <summary>
        /// Whether it travels; false holds it where it is.
        /// </summary>
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        /// <summary>
        /// How far along the spline it is: 0 at the start, 1 at the end.
        /// </summary>
        public float Progress
        {
            get { return progress; }
        }

        /// <summary>
        /// Places it at aStartingProgress along aSpline and starts travelling; going the whole path
        /// takes aDuration seconds.
        /// </summary>
        public void Activate(BezierSpline aSpline, float aStartingProgress, float aDuration)
        {
            spline = aSpline;
            duration = aDuration;
            progress = Mathf.Clamp01(aStartingProgress);
            active = true;

            transform.position = spline.GetPoint(progress);
        }

        private void Update()
        {
            if (!active || spline == null)
            {
                return;
            }

            progress = duration > 0f ? Mathf.Clamp01(progress + Time.deltaTime / duration) : 1f;
            transform.position = spline.GetPoint(progress);

            if (progress >= 1f)
            {
                active = false;
            }
        }
    }
}
