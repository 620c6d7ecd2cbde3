using UnityEngine;

namespace Resource.Properties
{
    /// <summary>
    /// A renderer's sorting layer name and order within it.
    /// </summary>
    [System.Serializable]
    public class SortingData
    {
        [SerializeField]
        private string layer = "Default";

        [SerializeField]
        private int order;

        public string Layer
        {
            get { return layer; }
        }

        public int Order
        {
            get { return order; }
        }
    }
}
