/*
 * Pairs a serialized currency type with a float amount, which callers read only as a rounded whole
 * number.
 */
using System;
using UnityEngine;

namespace Resource.Rewards
{
    /// <summary>
    /// An amount of one currency.
    /// </summary>
    [Serializable]
    public class RewardValue
    {
        [SerializeField]
        private RewardType type;

        [SerializeField]
        private float amount;

        public RewardType Type
        {
            get { return type; }
        }

        public int AmountToInt
        {
            // Rounds to the nearest integer, with halves going to the even one: 2.5 gives 2, and
            // 3.5 gives 4.
            get { return Mathf.RoundToInt(amount); }
        }
    }
}
