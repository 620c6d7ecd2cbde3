using System;
using UnityEngine;

namespace Resource
{
    /// <summary>
    /// A store product as the game grants it: what it gives and how much.
    /// </summary>
    [Serializable]
    public class GameProduct
    {
        [SerializeField]
        private string id;

        [SerializeField]
        private GameProductType type;

        [SerializeField]
        private int amount;

        [SerializeField]
        private string price;

        /// <summary>
        /// The store's product ID.
        /// </summary>
        public string ID
        {
            get { return id; }
        }

        public GameProductType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Clams or shark points granted; 0 for the ad removal.
        /// </summary>
        public int Amount
        {
            get { return amount; }
        }

        /// <summary>
        /// Price as the store shows it, e.g. "$0.99".
        /// </summary>
        public string Price
        {
            get { return price; }
        }
    }
}
