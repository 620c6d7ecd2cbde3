/*
 * Drives whole levels through the Play scene and checks what follows when one ends: the completion
 * screen, the saved rank and points, the rewards screen, revives after the stamina runs out,
 * giving up, and the count that triggers an ad between levels. Each test seeds a game with
 * StartGame and enters a level with Play. It then reaches the end either by Complete, which frames
 * until the completion screen's Next button shows, or by Die, which drops a hazard on the shark
 * and waits for the revive popup. Both waits use this class's RunUntil, which hides the base
 * version and shakes the device whenever the net prompt shows. Assertions compare the in-memory
 * Game.UserData with the copy returned by Saved().
 */
using System;
using DalreLia.Runner;
using Resource;
using Resource.Rewards;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EndOfLevelTests : SelectionTest
    {
        /// <summary>
        /// Read anew from PlayManager on each access, so after a replay it shows whether the same
        /// controller instance was kept.
        /// </summary>
        static SharkController Shark
        {
            get { return PlayManager.Instance.PlayerController; }
        }

        /// <summary>
        /// Reef in aLevel, run through the countdown.
        /// </summary>
        static void Play(string aLevel = "Tropics_01")
        {
            Game.CurrentShark = Game.Sharks[0];
            Game.SetLevel(aLevel, LevelEnvironment.Tropics);
            SceneManager.LoadScene(GameManager.PlayScene);
            Engine.Run(3.2f);
        }

        /// <summary>
        /// Frames until aCondition, shaking free of every net as a player would.
        /// </summary>
        static new void RunUntil(Func<bool> aCondition, float aMaxSeconds = 40f)
        {
            for (int i = 0; !aCondition(); i++)
            {
                // The cap is counted in frames, not seconds: at 30 frames per second, the default
                // 40 seconds allows 1200 frames.
                Assert.True(i < aMaxSeconds * Engine.FramesPerSecond, "timed out");
                // Checked on every tenth frame, frame 0 included, so a shown net prompt is shaken
                // within ten frames.
                if (i % 10 == 0 && Shown("ShakeUI/Prompt"))
                {
                    Device.Shake();
                }
                Engine.Frame();
            }
        }

        static void Complete()
        {
            RunUntil(() => Shown("CompletedUI(Clone)/Next"));
        }

        /// <summary>
        /// A hazard that ends the shark's stamina on the next frame, then the revive popup.
        /// </summary>
        static void Die()
        {
            // The hazard is built at runtime with a 2D collider and placed on the shark's
            // position, so the two overlap on the next frame.
            Obstacle hazard = new GameObject("Hazard").AddComponent<Obstacle>();
            hazard.gameObject.AddComponent<BoxCollider2D>();
            hazard.transform.position = Shark.transform.position;
            Host.Build.Set(hazard, "type", ObstacleType.Hazard, "damage", 1000f);
            // Waits at most 10 seconds rather than the default 40 for the revive popup's GiveUp
            // button.
            RunUntil(() => Shown("GiveUp"), 10f);
        }

        [Fact]
        public void ACompletedLevelShowsItsRankCreditsItsRewardsAndTheMapShowsTheNextLevelUnlocked()
        {
            StartGame(d => d.IsOfAge = true);
            Play();
            Complete();
            // The score is read while still on the completion screen, so the score text, the saved
            // points and the later total of score + 25 can all be checked against it.
            int score = Shark.Score;
            int rank = Game.CurrentLevel.DetermineRank(Shark.RankScore);
            Assert.Equal(1, rank);
            Assert.Equal("Tropics - Level 1", TextOf("CompletedUI(Clone)/Title"));
            Assert.Equal("Shark points: " + score, TextOf("CompletedUI(Clone)/Score"));
            // With IsOfAge set and ads not disabled, the completion screen offers Share and
            // RemoveAds and hides BuyClams; the last test shows the swap once ads are disabled.
            Assert.True(Shown("Share") && Shown("RemoveAds") && !Shown("BuyClams"));
            // The sprites for the earned star and the next one differ, so after a rank-1 clear
            // Star1 and Star2 look different.
            Assert.NotSame(Find<Image>("Star" + rank).sprite, Find<Image>("Star" + (rank + 1)).sprite);
            Assert.False(Shown("HUD"));
            UserData saved = Saved();
            Assert.Equal(score, saved.SharkPoints);
            Assert.Equal(rank, saved.GetLevelData("Tropics_01").Rank);
            Assert.True(saved.GetLevelData("Tropics_02").Unlocked);

            Click("Next");
            // The rewards screen lists a 5-clam first-clear reward, a 3-clam daily reward and 25
            // shark points; from no clams this gives 5 + 3 = 8, both in memory and in the saved
            // data.
            Assert.Equal("5 Clams", TextOf("Rewards/Level_1_First"));
            Assert.Equal("3 Clams", TextOf("Rewards/Daily"));
            Assert.Equal("25 SharkPoints", TextOf("Rewards/1"));
            Assert.Contains(new RewardInfo("Level_1", "Level_1_First"), Saved().ObtainedRewards);
            Assert.Equal(8, Game.UserData.Clams);
            Assert.Equal(8, Saved().Clams);
            Assert.Equal(score + 25, Game.UserData.SharkPoints);
            // Every reward is paid out on the rewards screen, so nothing is left pending.
            Assert.Empty(Game.UserData.PendingRewards);

            Click("Continue", 1.5f);
            Assert.Equal("Selection", SceneManager.GetActiveScene().name);
            // Decline dismisses the prompt that can appear on arrival at the map, before the stars
            // and locks are read.
            Click("Decline");
            Assert.True(Shown("Tropics_01/Star1") && !Shown("Tropics_01/Star2"));
            Assert.False(Shown("Tropics_02/Locked"));
            Assert.True(Shown("Tropics_03/Locked"));
            // One level ended without an ad adds one to the no-ad count.
            Assert.Equal(1, Game.PlayAttemptsWithoutAd);
        }

        [Fact]
        public void RanksFollowTheShareOfTheMaximumScoreAndAreNeverLowered()
        {
            StartGame();
            LevelData level = Game.GetLevel("Tropics_01");
            // Traced thresholds for Tropics_01: 0 and 89 give rank 1, 90 and 161 give rank 2, and
            // 162 gives rank 3, so the boundaries lie at 90 and 162.
            Assert.Equal(new[] { 1, 1, 2, 2, 3 }, Array.ConvertAll(new[] { 0, 89, 90, 161, 162 }, level.DetermineRank));

            // A replay starts again with the same shark; a lower rank keeps the stored one and pays
            // no first-clear reward.
            Game.UserData.UpdateLevelRank(level, 3);
            Play();
            Complete();
            SharkController shark = Shark;
            Click("Replay", 1f);
            Assert.True(Shown("HUD") && !Shown("CompletedUI(Clone)/Next"));
            // Four seconds cover the restart's countdown before the shark instance and its score
            // are checked.
            Engine.Run(4f);
            Assert.Same(shark, Shark);
            Assert.Equal(0, Shark.Score);
            Complete();
            // The replay reaches only rank 1, so the stored rank 3 stays.
            Assert.Equal(3, Game.UserData.GetLevelData("Tropics_01").Rank);
            Click("Next");
            Assert.True(Shown("Rewards/1") && !Shown("Rewards/Level_1_First"));
        }

        [Fact]
        public void GivingUpEndsTheLevelAsAFailureWithoutRewards()
        {
            StartGame(d => d.IsOfAge = true);
            Play();
            Die();
            Click("GiveUp");
            // A failed level still reaches the completion screen's Next button, but without Share,
            // and the revive popup is gone.
            Assert.True(Shown("CompletedUI(Clone)/Next") && !Shown("Share") && !Shown("GiveUp"));
            Click("Next", 1.5f);
            Assert.Equal("Selection", SceneManager.GetActiveScene().name);
            // Giving up pays no clams, leaves no pending rewards and unlocks nothing.
            Assert.Equal(0, Game.UserData.Clams);
            Assert.Empty(Game.UserData.PendingRewards);
            Assert.False(Game.UserData.GetLevelData("Tropics_02").Unlocked);
        }

        [Fact]
        public void TheFirstReviveCostsAnAdLaterOnesClamsFromTheFibonacciSequence()
        {
            // A single clam is enough for the first clam revive but not for the second.
            StartGame(d => d.Clams = 1);
            Play();
            Die();
            // The first death offers only the ad revive.
            Assert.True(Shown("WatchAd") && !Shown("Revive"));
            // An ad that could not be shown revives nobody.
            Device.Offline = true;
            // Offline, the ad cannot play, so the popup stays and the stamina stays at 0.
            Click("WatchAd", 1f);
            Assert.True(Shown("GiveUp"));
            Assert.Equal(0, PlayManager.Instance.LevelUI.StaminaUI.Stamina);
            Device.Offline = false;
            Click("WatchAd", 3.5f);
            Assert.Contains("[Ads] Finished rewardedVideo", Engine.Log);
            Assert.False(Shown("GiveUp"));
            // A watched ad refills the stamina to the shark's full value and resets the no-ad
            // count to 0.
            Assert.Equal(Game.CurrentShark.Stamina, PlayManager.Instance.LevelUI.StaminaUI.Stamina);
            Assert.Equal(0, Game.PlayAttemptsWithoutAd);
            Engine.Run(4f);

            Die();
            // The second death costs 1 clam, paid from the single clam, and PlayAttempts rises to
            // 2.
            Assert.Equal("1", TextOf("Revive/Cost"));
            Click("Revive");
            Assert.Equal(0, Game.UserData.Clams);
            Assert.Equal(2, PlayManager.Instance.PlayAttempts);
            Engine.Run(7f);

            Die();
            Assert.Equal("2", TextOf("Revive/Cost"));
            Click("Revive");
            // The third death costs 2 with 0 clams left, so Revive opens the clam store instead;
            // the popup stays and PlayAttempts stays at 2.
            Assert.True(Shown("GiveUp") && Shown("StoreUI(Clone)/Clams"));
            Assert.Equal(2, PlayManager.Instance.PlayAttempts);
        }

        [Fact]
        public void EveryThirdLevelEndWithoutAnAdPlaysOneBeforeTheMapUnlessAdsAreRemoved()
        {
            StartGame();
            // Two no-ad level ends are already counted, so this one is the third.
            Game.PlayAttemptsWithoutAd = 2;
            Play();
            Die();
            Click("GiveUp");
            Click("Next", 1.5f);
            // The ad plays while the Play scene is still active, with audio muted; once it has
            // run, the map loads and the count returns to 0.
            Assert.Contains("[AudioManager] Muted", Engine.Log);
            Assert.Equal("Play", SceneManager.GetActiveScene().name);
            Engine.Run(4f);
            Assert.Equal("Selection", SceneManager.GetActiveScene().name);
            Assert.Equal(0, Game.PlayAttemptsWithoutAd);

            // With ads disabled, the end screen swaps RemoveAds for BuyClams, no ad plays, and the
            // count stays at 2.
            Game.UserData.AdStatus = AdStatus.Disabled;
            Game.PlayAttemptsWithoutAd = 2;
            Play();
            Die();
            Click("GiveUp");
            Assert.True(Shown("BuyClams") && !Shown("RemoveAds"));
            Click("Next", 1.5f);
            Assert.Equal("Selection", SceneManager.GetActiveScene().name);
            Assert.Equal(2, Game.PlayAttemptsWithoutAd);
            // The only ad logged across both runs is the one from the first run.
            Assert.Single(Engine.Log.FindAll(l => l.Contains("[Ads] Showing")));
        }
    }
}
