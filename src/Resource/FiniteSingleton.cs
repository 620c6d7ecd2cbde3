/*
 * Instance is the T that last ran Awake, or else the first one found in the scene. Once the scene
 * unloads, the destroyed object compares equal to null, so the next call searches again.
 */
using UnityEngine;

namespace Resource
{
    /// <summary>
    /// The current scene's T; it goes with its scene.
    /// </summary>
    public class FiniteSingleton<T> : MonoBehaviour where T : FiniteSingleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            instance = (T)this;
        }

        public virtual void Initialize()
        {
        }
    }
}
