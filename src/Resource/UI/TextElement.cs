using UnityEngine;
using UnityEngine.UI;

namespace Resource.UI
{
    /// <summary>
    /// A Text that shows values through a format string (e.g. "{0}/{1}" shows 3 and 5 as "3/5").
    /// </summary>
    [System.Serializable]
    public class TextElement
    {
        [SerializeField]
        private Text textField;

        /// <summary>
        /// String.Format pattern of the values; when empty, the text the field shows at
        /// <see cref="Initialize"/> is taken, else the values are shown joined by spaces.
        /// </summary>
        [SerializeField]
        private string format;

        /// <summary>
        /// Takes the field's current text as the format when none is set.
        /// </summary>
        public void Initialize()
        {
            if (string.IsNullOrEmpty(format) && textField != null)
            {
                format = textField.text;
            }
        }

        /// <summary>
        /// Shows the values through the format.
        /// </summary>
        public void UpdateText(params object[] aValues)
        {
            textField.text = string.IsNullOrEmpty(format) ? string.Join(" ", aValues) : string.Format(format, aValues);
        }
    }
}
