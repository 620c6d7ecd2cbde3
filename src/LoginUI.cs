/*
 * Fills each reward slot of the login pop-up based on the user's login count and pays out the
 * current day's reward before opening. Slots before the current day show as opened, the current
 * one as closed, and later ones as locked.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Resource;
using Resource.Rewards;
using Resource.UI;

public class LoginUI : LoginRewardsUI
{
    [SerializeField, FormerlySerializedAs("days")] private RewardElement[] rewards;
    
    /// <summary> Initialize and open this <see cref="LoginUI"/>. </summary>
    public override void Open()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_pop_up_sfx", 1f);

        UserData userData = Singleton<GameManager>.Instance.UserData;
        for (int i = 0; i < rewards.Length; ++i)
        {
            // If a slot's lookup returns null, the slot is skipped and left uninitialized.
            Reward reward = Singleton<RewardsManager>.Instance.Data.GetReward(rewards[i].RewardGroupID, rewards[i].RewardID);
            if (reward != null)
            {
                // For example, with LoginCount 3, indices 0 and 1 are opened, index 2 is closed
                // and paid out, and 3 onward are locked. With LoginCount 0, every slot is locked
                // and nothing is paid.
                if(i < userData.LoginCount - 1) //* Login days already observed
                {
                    rewards[i].Initialize(reward, RewardElement.RewardElementStatus.Opened);
                }
                else if(i == userData.LoginCount - 1) //* Login day to observe
                {
                    rewards[i].Initialize(reward, RewardElement.RewardElementStatus.Closed);

                    RewardValue value = reward.GetValue(false);

                    // The event uses the zero-based index, so the first day logs as "Day 0".
                    Singleton<AnalyticsManager>.Instance.LogEvent("Collected Day " + i + " reward");

                    // Only Clams and SharkPoints add to user data. Other reward types are shown
                    // but not granted here.
                    switch(value.Type)
                    {
                        case RewardType.Clams:
                            userData.Clams += value.AmountToInt;
                            break;
                        case RewardType.SharkPoints:
                            userData.SharkPoints += value.AmountToInt;
                            break;
                    }

                    Singleton<GameManager>.Instance.UserData.LastClaimedDailyRewardDate = System.DateTime.Now.ToFileTime();
                    Singleton<GameManager>.Instance.SaveUserData();
                }
                else //* Day not reached
                {
                    rewards[i].Initialize(reward, RewardElement.RewardElementStatus.Locked);
                }
            }
        }

        base.Open();
    }

    public void DestroyPopup()
    {
        Destroy(gameObject);
    }
}
