using System.Collections;
using UnityEngine;

namespace Resource.Pooling
{
    /// <summary>
    /// An object handed out by a <see cref="Pool"/>. It goes back by <see cref="Repool"/>.
    /// </summary>
    public class PoolableObject : MonoBehaviour
    {
        [SerializeField]
        private int initialPoolSize = 5;

        private Pool pool;

        /// <summary>
        /// How many copies a pool of this prefab makes up front.
        /// </summary>
        public int InitialPoolSize
        {
            get { return initialPoolSize; }
        }

        /// <summary>
        /// Called once by the pool that made this copy.
        /// </summary>
        public virtual void Initialize(Pool aAssociatedPool)
        {
            pool = aAssociatedPool;
        }

        /// <summary>
        /// Deactivates the object, which frees it for its pool.
        /// </summary>
        public virtual void Repool()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Repools the object after aTime seconds (see <see cref="ProcessTimedRepool"/>).
        /// </summary>
        public void StartTimedRepool(float aTime)
        {
            StartCoroutine(ProcessTimedRepool(aTime));
        }

        protected virtual IEnumerator ProcessTimedRepool(float aTime)
        {
            yield return new WaitForSeconds(aTime);

            Repool();
        }
    }
}
