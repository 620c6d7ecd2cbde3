using UnityEngine;

namespace Resource.Rewards
{
    /// <summary>
    /// Holds the rewards table, read from the JSON TextAsset at dataPath in Resources.
    /// </summary>
    public class RewardsManager : Singleton<RewardsManager>
    {
        [SerializeField]
        private string dataPath = "Rewards";

        private RewardsData data;

        public RewardsData Data
        {
            get { return data; }
        }

        public override void Initialize()
        {
            data = JsonUtility.FromJson<RewardsData>(Resources.Load<TextAsset>(dataPath).text);
        }
    }
}
