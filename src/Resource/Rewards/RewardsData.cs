using System;
using UnityEngine;

namespace Resource.Rewards
{
    /// <summary>
    /// The rewards table: groups of rewards (Daily, Login, Level_1, ...), read from JSON.
    /// </summary>
    [Serializable]
    public class RewardsData
    {
        [Serializable]
        private class RewardGroup
        {
            public string id;
            public Reward[] rewards;
        }

        [SerializeField]
        private RewardGroup[] groups;

        /// <summary>
        /// Null when the group or the reward is not in the table.
        /// </summary>
        public Reward GetReward(string aGroupID, string aRewardID)
        {
            RewardGroup group = Array.Find(groups, (g) => { return g.id == aGroupID; });
            return group != null ? Array.Find(group.rewards, (r) => { return r.ID == aRewardID; }) : null;
        }
    }
}
