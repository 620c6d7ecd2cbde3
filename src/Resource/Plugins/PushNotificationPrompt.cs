using System;
using Resource.UI;

namespace Resource.Plugins
{
    /// <summary>
    /// The push notification sign-up popup: its Accept and Decline buttons submit the answer.
    /// </summary>
    public class PushNotificationPrompt : PopupElement
    {
        /// <summary>
        /// Raised with true for accept, false for decline.
        /// </summary>
        public event Action<bool> OnSubmitted;

        public void Accept()
        {
            Submit(true);
        }

        public void Decline()
        {
            Submit(false);
        }

        private void Submit(bool aAccepted)
        {
            if (OnSubmitted != null)
            {
                OnSubmitted(aAccepted);
            }
        }
    }
}
