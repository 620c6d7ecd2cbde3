using System;
using UnityEngine;

namespace Resource.Rewards
{
    /// <summary>
    /// Names a reward of the rewards table by group and ID; kept in the save data for pending and
    /// obtained rewards. Two infos are equal when both IDs are.
    /// </summary>
    [Serializable]
    public class RewardInfo
    {
        [SerializeField]
        private string groupID;

        [SerializeField]
        private string rewardID;

        /// <summary>
        /// aSpecificRewardID (e.g. a reward for one environment) is taken instead of aRewardID when
        /// the rewards table holds it in the group.
        /// </summary>
        public RewardInfo(string aGroupID, string aRewardID, string aSpecificRewardID = null)
        {
            groupID = aGroupID;
            rewardID = aRewardID;
            if (aSpecificRewardID != null && RewardsManager.Instance.Data != null && RewardsManager.Instance.Data.GetReward(aGroupID, aSpecificRewardID) != null)
            {
                rewardID = aSpecificRewardID;
            }
        }

        public string GroupID
        {
            get { return groupID; }
        }

        public string RewardID
        {
            get { return rewardID; }
        }

        public override bool Equals(object aOther)
        {
            RewardInfo other = aOther as RewardInfo;
            return other != null && other.groupID == groupID && other.rewardID == rewardID;
        }

        public override int GetHashCode()
        {
            return (groupID + "/" + rewardID).GetHashCode();
        }
    }
}
