using UnityEngine;

namespace Resource.Rewards
{
    /// <summary>
    /// The daily login rewards popup: hidden once initialized, shown by Open.
    /// </summary>
    public class LoginRewardsUI : MonoBehaviour
    {
        public virtual void Initialize()
        {
            gameObject.SetActive(false);
        }

        public virtual void Open()
        {
            gameObject.SetActive(true);
        }
    }
}
