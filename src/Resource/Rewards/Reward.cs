using System;
using UnityEngine;

namespace Resource.Rewards
{
    /// <summary>
    /// An entry of the rewards table: its ID within its group and the values it may pay.
    /// </summary>
    [Serializable]
    public class Reward
    {
        [SerializeField]
        private string id;

        [SerializeField]
        private RewardValue[] values;

        public string ID
        {
            get { return id; }
        }

        /// <summary>
        /// One of the values picked at random when aRandom, otherwise the first.
        /// </summary>
        public RewardValue GetValue(bool aRandom)
        {
            return values[aRandom ? UnityEngine.Random.Range(0, values.Length) : 0];
        }
    }
}
