/*
 * Rewards popup. On opening it builds an element for each pending reward, adds clam and
 * shark-point rewards to user data, records every reward as claimed and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using Resource;
using Resource.Rewards;
using Resource.UI;

public class RewardsUI : BasePopupUI
{
    [SerializeField] private RewardElement rewardPrefab;
    [SerializeField] private Transform rewardsContainer;
    [SerializeField] private Button closeButton;

    public Button CloseButton
    {
        get { return this.closeButton; }
    }

    /// <summary>
    /// The pending rewards are added and claimed before the treasure sound plays and the popup is
    /// shown.
    /// </summary>
    protected override void Open(bool aInstantly)
    {
		this.AddRewards(Singleton<GameManager>.Instance.UserData.PendingRewards.ToArray());
		Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_treasure_sfx", 1.0f);

		base.Open(false);
    }

	/// <summary>
	/// Each element is parented with worldPositionStays false so it takes the container's layout,
	/// named after its reward ID, and set up in the Locked status. It is then claimed straight
	/// away. The save runs once after the loop, even when the array is empty.
	/// </summary>
	public void AddRewards(params RewardInfo[] aRewardInfos)
	{
		for(int cntr = 0; cntr < aRewardInfos.Length; cntr++)
		{
			RewardElement element = GameObject.Instantiate(this.rewardPrefab);
			element.transform.SetParent(this.rewardsContainer, false);
			element.gameObject.name = aRewardInfos[cntr].RewardID;
			element.gameObject.SetActive(true);

			element.Initialize(Singleton<RewardsManager>.Instance.Data.GetReward(aRewardInfos[cntr].GroupID, aRewardInfos[cntr].RewardID), RewardElement.RewardElementStatus.Locked);
			this.ClaimReward(element);
		}

		Singleton<GameManager>.Instance.SaveUserData();
	}

	/// <summary>
	/// Only Clams and SharkPoints add currency, using the amount as an integer. Every reward,
	/// whatever its type, is still recorded through UserData.ClaimReward.
	/// </summary>
	private void ClaimReward(RewardElement aElement)
	{
		switch (aElement.Value.Type)
		{
			case RewardType.Clams:
				Singleton<GameManager>.Instance.UserData.Clams += aElement.Value.AmountToInt;
                break;
			case RewardType.SharkPoints:
				Singleton<GameManager>.Instance.UserData.SharkPoints += aElement.Value.AmountToInt;
				break;
		}

        Singleton<GameManager>.Instance.UserData.ClaimReward(aElement.Reward);
	}
}
