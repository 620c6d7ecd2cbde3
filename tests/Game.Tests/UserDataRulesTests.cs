/*
 * Checks UserData rules on fresh instances that are never saved: the login count wrapping after
 * seven days, one-time rewards not being queued twice, the daily reward completing the daily, and
 * a level's rank history.
 */
using DalreLia.Runner;
using Resource.Rewards;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules the save data rests on.
    /// </summary>
    public class UserDataRulesTests : GameTest
    {
        [Fact]
        public void LoginCountCyclesThroughSevenDays()
        {
            UserData data = new UserData();
            Assert.False(data.LoggedInToday);
            // Seven logins give 7; the eighth wraps to 1, not 8, and marks today as logged in.
            for (int i = 0; i < 7; i++)
            {
                data.TrackLogin();
            }
            Assert.Equal(7, data.LoginCount);
            data.TrackLogin();
            Assert.Equal(1, data.LoginCount);
            Assert.True(data.LoggedInToday);
        }

        [Fact]
        public void AnObtainedOneTimeRewardIsNotQueuedAgainUntilPendingRewardsAreCleared()
        {
            UserData data = new UserData();
            data.ObtainedRewards.Add(new RewardInfo("Any", "Other"));
            // Adding the same one-time reward twice queues it once and records it once, which with
            // the earlier entry makes 2 obtained rewards.
            data.AddPendingReward(new RewardInfo("Tropics", "First"), true);
            data.AddPendingReward(new RewardInfo("Tropics", "First"), true);
            Assert.Single(data.PendingRewards);
            Assert.Equal(2, data.ObtainedRewards.Count);

            // Clearing the pending rewards lets the same one-time reward be queued again, even
            // though it was already obtained.
            data.ClearPendingRewards();
            Assert.Empty(data.PendingRewards);
            data.AddPendingReward(new RewardInfo("Tropics", "First"), true);
            Assert.Single(data.PendingRewards);
        }

        [Fact]
        public void ClaimingTheDailyRewardCompletesTheDaily()
        {
            // RewardsManager is initialized first so that GetReward can find the daily reward.
            Resource.Rewards.RewardsManager.Instance.Initialize();
            UserData data = new UserData();
            data.AddPendingReward(new RewardInfo("Daily", "Daily"));
            Assert.False(data.DailyCompletedToday);

            data.ClaimReward(Resource.Rewards.RewardsManager.Instance.Data.GetReward("Daily", "Daily"));

            Assert.Empty(data.PendingRewards);
            Assert.True(data.DailyCompletedToday);
        }

        [Fact]
        public void UpdatingALevelRankKeepsTheBossDefeated()
        {
            UserData data = new UserData();
            LevelData level = GameManager.Instance.Environments[0].Levels[0];
            data.UpdateLevelRank(level, 3, true);
            // A later rank given without the boss flag keeps BossDefeated true and moves 3 into
            // PreviousRank.
            data.UpdateLevelRank(level, 1);
            Assert.True(data.GetLevelData(level).BossDefeated);
            Assert.Equal(1, data.GetLevelData(level).Rank);
            Assert.Equal(3, data.GetLevelData(level).PreviousRank);
        }
    }
}
