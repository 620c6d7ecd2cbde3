using UnityEngine;

namespace Resource
{
    /// <summary>
    /// One instance for the whole game: the scene's T, else one made from the T prefab in Resources
    /// (path: the type's name), else a new GameObject with T. It survives scene loads.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        T prefab = Resources.Load<T>(typeof(T).Name);
                        instance = prefab != null ? Instantiate<T>(prefab) : new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }

        /// <summary>
        /// The instance when one exists, without creating it.
        /// </summary>
        public static T EditorInstance
        {
            get
            {
                return instance != null ? instance : FindObjectOfType<T>();
            }
        }

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = (T)this;
                DontDestroyOnLoad(gameObject);
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
        }

        public virtual void Initialize()
        {
        }
    }
}
