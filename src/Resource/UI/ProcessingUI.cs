using System;
using UnityEngine;
using UnityEngine.UI;

namespace Resource.UI
{
    /// <summary>
    /// Dialog for online steps: a processing panel while something runs, or an error panel whose
    /// cancel (retry) button and, when skippable, continue (skip) button report through events.
    /// </summary>
    public class ProcessingUI : MonoBehaviour
    {
        [SerializeField]
        private Text messageField;

        [SerializeField]
        private GameObject processingPanel;

        [SerializeField]
        private GameObject errorPanel;

        /// <summary>
        /// The continue button's object; shown only for skippable errors.
        /// </summary>
        [SerializeField]
        private GameObject continueButton;

        [SerializeField]
        private string processingMessage = "Processing";

        [SerializeField]
        private string errorMessage = "Something went wrong. Please try again!";

        /// <summary>
        /// The cancel (retry) button was pressed.
        /// </summary>
        public event Action OnCancelSelected;

        /// <summary>
        /// The continue (skip) button was pressed.
        /// </summary>
        public event Action OnContinueSelected;

        public void DisplayProcessing()
        {
            DisplayProcessing(processingMessage);
        }

        /// <summary>
        /// Shows the dialog with the processing panel and aMessage.
        /// </summary>
        public void DisplayProcessing(string aMessage)
        {
            Display(aMessage, false);
        }

        public void DisplayError()
        {
            DisplayError(errorMessage, false);
        }

        /// <summary>
        /// Shows the dialog with the error panel and aMessage; aSkippable shows the continue button.
        /// </summary>
        public void DisplayError(string aMessage, bool aSkippable)
        {
            Display(aMessage, true);
            continueButton.SetActive(aSkippable);
        }

        /// <summary>
        /// Hides the dialog; aDestroy also removes it.
        /// </summary>
        public void Close(bool aDestroy)
        {
            gameObject.SetActive(false);

            if (aDestroy)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Called by the cancel (retry) button.
        /// </summary>
        public void SelectCancel()
        {
            if (OnCancelSelected != null)
            {
                OnCancelSelected();
            }
        }

        /// <summary>
        /// Called by the continue (skip) button.
        /// </summary>
        public void SelectContinue()
        {
            if (OnContinueSelected != null)
            {
                OnContinueSelected();
            }
        }

        private void Display(string aMessage, bool aError)
        {
            gameObject.SetActive(true);
            processingPanel.SetActive(!aError);
            errorPanel.SetActive(aError);
            messageField.text = aMessage;
        }
    }
}
