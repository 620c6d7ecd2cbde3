using UnityEngine;

namespace Resource.Utils
{
    /// <summary>
    /// A path of cubic Bezier curves joined end to end. Its points are offsets from the spline's
    /// position: point 0 starts the path, then each curve adds two control points and its end point.
    /// </summary>
    public class BezierSpline : MonoBehaviour
    {
        [SerializeField]
        private Vector3[] points = { Vector3.zero, new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(3f, 0f, 0f) };

        private int CurveCount
        {
            get { return (points.Length - 1) / 3; }
        }

        /// <summary>
        /// Moves the spline within its parent so the chosen end lies at aPosition (in the parent's
        /// space, e.g. a sibling's localPosition).
        /// </summary>
        public void MoveTo(Vector3 aPosition, BezierEdgeType aEdge)
        {
            Vector3 edge = aEdge == BezierEdgeType.Start ? points[0] : points[CurveCount * 3];

            transform.localPosition = aPosition - edge;
        }

        /// <summary>
        /// The world position at aProgress along the path (0 = start, 1 = end), each curve taking an
        /// equal share.
        /// </summary>
        public Vector3 GetPoint(float aProgress)
        {
            if (CurveCount == 0)
            {
                return transform.position + (points.Length > 0 ? points[0] : Vector3.zero);
            }

            float t = Mathf.Clamp01(aProgress) * CurveCount;
            int curve = Mathf.Min((int)t, CurveCount - 1);
            t -= curve;

            int i = curve * 3;
            float u = 1f - t;
            Vector3 point = points[i] * (u * u * u) + points[i + 1] * (3f * u * u * t) + points[i + 2] * (3f * u * t * t) + points[i + 3] * (t * t * t);

            return transform.position + point;
        }
    }
}
