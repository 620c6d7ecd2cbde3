namespace Resource.Pooling
{
    /// <summary>
    /// A <see cref="Pool"/> of copies of a T prefab.
    /// </summary>
    public class ObjectPool<T> : Pool where T : PoolableObject
    {
        /// <summary>
        /// Makes the prefab's <see cref="PoolableObject.InitialPoolSize"/> copies.
        /// </summary>
        public ObjectPool(T aPrefab) : this(aPrefab, aPrefab.InitialPoolSize)
        {
        }

        /// <summary>
        /// Makes aInitialSize inactive copies of aPrefab.
        /// </summary>
        public ObjectPool(T aPrefab, int aInitialSize) : base(aPrefab, aInitialSize)
        {
        }

        /// <summary>
        /// A free copy, active; the pool grows when all are in use.
        /// </summary>
        public T GetObject()
        {
            return (T)Take();
        }
    }
}
