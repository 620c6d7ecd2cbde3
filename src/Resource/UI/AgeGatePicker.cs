using System;

namespace Resource.UI
{
    /// <summary>
    /// Popup asking whether the player is of age; its two buttons call <see cref="SubmitOfAge"/> and
    /// <see cref="SubmitUnderAge"/>.
    /// </summary>
    public class AgeGatePicker : PopupElement
    {
        /// <summary>
        /// Raised with the answer: true when the player is of age.
        /// </summary>
        public event Action<bool> OnSubmitted;

        public void SubmitOfAge()
        {
            Submit(true);
        }

        public void SubmitUnderAge()
        {
            Submit(false);
        }

        private void Submit(bool aOfAge)
        {
            if (OnSubmitted != null)
            {
                OnSubmitted(aOfAge);
            }
        }
    }
}
