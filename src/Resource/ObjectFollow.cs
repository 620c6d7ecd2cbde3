using UnityEngine;

namespace Resource
{
    /// <summary>
    /// Keeps its object at the target's position plus an offset.
    /// </summary>
    public class ObjectFollow : MonoBehaviour
    {
        [SerializeField]
        private Transform target;

        [SerializeField]
        private Vector3 offset;

        void Update()
        {
            if (target != null)
            {
                transform.position = target.position + offset;
            }
        }
    }
}
