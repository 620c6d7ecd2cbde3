using System.Collections.Generic;
using UnityEngine;

namespace Resource.Pooling
{
    /// <summary>
    /// Copies of one prefab made ahead of use. A copy is free while its object is inactive: it is
    /// handed out active and comes back when deactivated (see <see cref="PoolableObject.Repool"/>).
    /// </summary>
    public abstract class Pool
    {
        private PoolableObject prefab;

        private List<PoolableObject> objects = new List<PoolableObject>();

        protected Pool(PoolableObject aPrefab, int aInitialSize)
        {
            prefab = aPrefab;

            for (int i = 0; i < aInitialSize; i++)
            {
                Add();
            }
        }

        /// <summary>
        /// A free copy, activated; a new one is made when every copy is in use.
        /// </summary>
        protected PoolableObject Take()
        {
            // Copies destroyed along with their scene are forgotten.
            objects.RemoveAll(o => o == null);

            PoolableObject free = objects.Find(o => !o.gameObject.activeSelf);

            if (free == null)
            {
                free = Add();
            }

            free.gameObject.SetActive(true);

            return free;
        }

        private PoolableObject Add()
        {
            PoolableObject copy = Object.Instantiate(prefab);

            copy.Initialize(this);
            copy.gameObject.SetActive(false);
            objects.Add(copy);

            return copy;
        }
    }
}
