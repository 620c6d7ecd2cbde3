using System;
using System.Collections;
using UnityEngine;
using Resource.UI;

namespace Resource
{
    /// <summary>
    /// Tests the internet connection and owns the dialog that shows progress and errors of online
    /// steps. A test answers on the next frame from the device's reachability; the URL is only
    /// named in the log.
    /// </summary>
    public class InternetConnectivityManager : Singleton<InternetConnectivityManager>
    {
        public event Action<IConnectivityResult> OnTestComplete;

        [SerializeField]
        private string dialogPath = "UI/ProcessingUI";

        [SerializeField]
        private string errorMessage = "Unable to connect to the internet. Please check your connection and try again.";

        private ProcessingUI dialog;
        private bool isConnected;

        /// <summary>
        /// The result of the last test; false before any test.
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
        }

        /// <summary>
        /// Made from the Resources prefab at dialogPath on first use; it outlives scene loads.
        /// </summary>
        public ProcessingUI Dialog
        {
            get
            {
                if (dialog == null)
                {
                    dialog = Instantiate<ProcessingUI>(Resources.Load<ProcessingUI>(dialogPath));
                    DontDestroyOnLoad(dialog.gameObject);
                }
                return dialog;
            }
        }

        /// <summary>
        /// With aDisplayDialog the dialog shows processing, then the error when the test fails
        /// (with a skip option when aSkippable). OnTestComplete reports the result.
        /// </summary>
        public void TestConnect(bool aDisplayDialog, string aURL, bool aSkippable)
        {
            if (aDisplayDialog)
            {
                Dialog.DisplayProcessing();
            }
            StartCoroutine(ProcessTest(aDisplayDialog, aURL, aSkippable));
        }

        public void OpenErrorDialog(bool aSkippable)
        {
            OpenErrorDialog(errorMessage, aSkippable);
        }

        public void OpenErrorDialog(string aMessage, bool aSkippable)
        {
            Dialog.DisplayError(aMessage, aSkippable);
        }

        private IEnumerator ProcessTest(bool aDisplayDialog, string aURL, bool aSkippable)
        {
            yield return null;

            ConnectivityResult result = new ConnectivityResult(Application.internetReachability == NetworkReachability.NotReachable);
            isConnected = !result.Error;
            Debug.Log("[InternetConnectivityManager] " + aURL + (result.Error ? " is unreachable" : " is reachable"));

            if (result.Error && aDisplayDialog)
            {
                OpenErrorDialog(aSkippable);
            }

            if (OnTestComplete != null)
            {
                OnTestComplete(result);
            }
        }
    }
}
