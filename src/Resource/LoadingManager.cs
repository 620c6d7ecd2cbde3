using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Resource
{
    /// <summary>
    /// Moves between scenes behind a loading screen and hands data to the scene it loads. The
    /// loaded scene's manager calls TriggerCompleteEvent when it is ready; the loading ends once the
    /// screen has faded out. The data stays readable until the next load.
    /// </summary>
    public class LoadingManager : Singleton<LoadingManager>
    {
        [SerializeField]
        private float fadeDuration = 0.5f;

        private string sceneName;
        private LoadingData[] loadingData = new LoadingData[0];
        private bool isLoading;

        #region Properties
        public bool IsLoading
        {
            get { return isLoading; }
        }

        public Scene ActiveScene
        {
            get { return SceneManager.GetActiveScene(); }
        }
        #endregion

        public void LoadScene(string aSceneName)
        {
            LoadScene(aSceneName, new LoadingData[0]);
        }

        public void LoadScene(string aSceneName, LoadingData aData)
        {
            LoadScene(aSceneName, new LoadingData[] { aData });
        }

        /// <summary>
        /// Ignored while another load is running.
        /// </summary>
        public void LoadScene(string aSceneName, LoadingData[] aData)
        {
            if (isLoading)
            {
                Debug.LogWarning("[LoadingManager] Already loading " + sceneName + ", ignoring " + aSceneName);
                return;
            }

            isLoading = true;
            sceneName = aSceneName;
            loadingData = aData != null ? aData : new LoadingData[0];
            StartCoroutine(ProcessLoad());
        }

        public bool LoadingOperationExists(string aSceneName)
        {
            return isLoading && sceneName == aSceneName;
        }

        /// <summary>
        /// The first value of that type passed to the last load of aSceneName; default when there
        /// is none.
        /// </summary>
        public T GetLoadingData<T>(string aSceneName, LoadingDataType aType)
        {
            if (sceneName == aSceneName)
            {
                foreach (LoadingData data in loadingData)
                {
                    if (data.Type == aType && data.Data is T)
                    {
                        return (T)data.Data;
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Runs aBeforeFadeOut at once, fades the loading screen out, ends the loading and runs
        /// aAfterFadeOut. Without a running load both run at once.
        /// </summary>
        public void TriggerCompleteEvent(Action aBeforeFadeOut, Action aAfterFadeOut = null)
        {
            if (aBeforeFadeOut != null)
            {
                aBeforeFadeOut();
            }

            if (isLoading)
            {
                StartCoroutine(ProcessComplete(aAfterFadeOut));
            }
            else if (aAfterFadeOut != null)
            {
                aAfterFadeOut();
            }
        }

        /// <summary>
        /// The screen fades in over real time (the game may be paused), then the scene is
        /// replaced and starts with time running.
        /// </summary>
        private IEnumerator ProcessLoad()
        {
            Debug.Log("[LoadingManager] Loading " + sceneName);
            yield return new WaitForSecondsRealtime(fadeDuration);

            Time.timeScale = 1f;
            SceneManager.LoadScene(sceneName);
        }

        private IEnumerator ProcessComplete(Action aAfterFadeOut)
        {
            yield return new WaitForSecondsRealtime(fadeDuration);

            isLoading = false;
            Debug.Log("[LoadingManager] Loaded " + sceneName);
            if (aAfterFadeOut != null)
            {
                aAfterFadeOut();
            }
        }
    }
}
