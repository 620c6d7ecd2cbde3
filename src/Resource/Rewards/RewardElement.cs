using UnityEngine;
using UnityEngine.UI;

namespace Resource.Rewards
{
    /// <summary>
    /// Shows one reward: its amount and which status it is in (one indicator object per status,
    /// in the enum's order). Login slots name their reward in the scene by group and ID.
    /// </summary>
    public class RewardElement : MonoBehaviour
    {
        public enum RewardElementStatus
        {
            Opened,
            Closed,
            Locked
        }

        [SerializeField]
        private string rewardGroupID;

        [SerializeField]
        private string rewardID;

        [SerializeField]
        private Text amountText;

        [SerializeField]
        private GameObject[] statusIndicators = new GameObject[0];

        private Reward reward;
        private RewardValue value;

        #region Properties
        public string RewardGroupID
        {
            get { return rewardGroupID; }
        }

        public string RewardID
        {
            get { return rewardID; }
        }

        public Reward Reward
        {
            get { return reward; }
        }

        public RewardValue Value
        {
            get { return value; }
        }
        #endregion

        public void Initialize(Reward aReward, RewardElementStatus aStatus)
        {
            reward = aReward;
            value = aReward.GetValue(false);

            if (amountText != null)
            {
                amountText.text = value.AmountToInt + " " + value.Type;
            }
            for (int i = 0; i < statusIndicators.Length; i++)
            {
                statusIndicators[i].SetActive(i == (int)aStatus);
            }
        }
    }
}
