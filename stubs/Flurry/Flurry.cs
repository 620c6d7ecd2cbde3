// Stands in for the Flurry Analytics plugin for Unity (namespace Analytics): sessions and events
// are written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Analytics
{
    /// <summary>
    /// The scene's T, else a new GameObject with T that outlives scene loads.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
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
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                        DontDestroyOnLoad(instance.gameObject);
                    }
                }
                return instance;
            }
        }
    }

    public class Flurry : MonoSingleton<Flurry>
    {
        public void StartSession(string iOSApiKey, string androidApiKey)
        {
            Engine.WriteLog("[Flurry] Session started (" + androidApiKey + ")");
        }

        public void LogEvent(string eventName)
        {
            Engine.WriteLog("[Flurry] " + eventName);
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Engine.WriteLog("[Flurry] " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}");
        }
    }
}
