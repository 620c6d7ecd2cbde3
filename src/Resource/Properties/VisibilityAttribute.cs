using UnityEngine;

namespace Resource.Properties
{
    /// <summary>
    /// Shows a field only while the named bool field of the same object has the given value.
    /// </summary>
    public class VisibilityAttribute : PropertyAttribute
    {
        private string propertyName;

        private bool visibleValue;

        public string PropertyName
        {
            get { return propertyName; }
        }

        public bool VisibleValue
        {
            get { return visibleValue; }
        }

        public VisibilityAttribute(string aPropertyName, bool aVisibleValue)
        {
            propertyName = aPropertyName;
            visibleValue = aVisibleValue;
        }
    }
}
