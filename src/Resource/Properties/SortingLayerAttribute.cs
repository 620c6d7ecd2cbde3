using UnityEngine;

namespace Resource.Properties
{
    /// <summary>
    /// Marks a <see cref="SortingData"/> field as picked from the project's sorting layers.
    /// </summary>
    public class SortingLayerAttribute : PropertyAttribute
    {
    }
}
