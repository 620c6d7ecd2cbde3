/*
 * Tests of the orca boss fights, driven through the game host. Play loads a boss level and stores
 * the player's shark in the shared field. ReachBoss then waits until PlayManager reports a boss,
 * and SwimTo moves the shark lane by lane, so the three are called in that order. Each test
 * watches boss states with RunUntil and waits on conditions rather than fixed times. Input goes
 * through Commands ("swipe", "tap", "click") and Device. Results are checked in Engine.Log, on
 * screen, in the UI objects and, after Restart and a fresh Initialize, in the saved user data.
 */
using System;
using System.Linq;
using DalreLia.Runner;
using Host;
using Resource;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class BossTests : GameTest
    {
        /// <summary>
        /// Set only by Play, after the countdown, so it refers to the shark of the most recent
        /// load.
        /// </summary>
        SharkController shark;

        /// <summary>
        /// Read from PlayManager on every use, never cached. It is null until the boss appears,
        /// which is what ReachBoss waits for, and after a scene reload it is already the new orca.
        /// </summary>
        Boss Boss
        {
            get { return PlayManager.Instance.Boss; }
        }

        /// <summary>
        /// The boss level with aShark at aSharkLevel, run through the countdown.
        /// </summary>
        void Play(string aLevel, LevelEnvironment aEnvironment, int aShark, int aSharkLevel = 3)
        {
            LoadLevel(aLevel, aEnvironment, aShark, aSharkLevel);
            // The player controller is fetched only after this run, so the shark used by the test
            // is the one present once play has begun.
            Engine.Run(3.2f);
            shark = PlayManager.Instance.PlayerController;
        }

        /// <summary>
        /// Swims the level to its boss, shaking free of nets; with aSkip the level's pattern ends at once.
        /// </summary>
        void ReachBoss(bool aSkip)
        {
            if (aSkip)
            {
                // Ending the pattern before the wait lets the boss arrive without swimming the
                // whole level; without aSkip the same loop has to last through the full pattern
                // within its 40-second limit.
                PlayManager.Instance.OnPatternComplete();
            }
            RunUntil(() =>
            {
                // Checked on every step of the wait, so each net met on the way is shaken off as
                // soon as its prompt shows.
                if (PlayManager.Instance.LevelUI.ShakeUI.gameObject.activeSelf)
                {
                    Device.Shake();
                }
                return Boss != null;
            }, 40f);
        }

        /// <summary>
        /// Swipes the shark into the lane of that index.
        /// </summary>
        void SwimTo(int aLane)
        {
            // A lower lane index is reached with "swipe up" and a higher one with "swipe down";
            // from lane 4 to lane 2 this swipes up twice. The 0.3 s run after each swipe lets the
            // move finish before the index is read again.
            while (shark.CurrentLane.Index != aLane)
            {
                Commands.Run(aLane < shark.CurrentLane.Index ? "swipe up" : "swipe down");
                Engine.Run(0.3f);
            }
        }

        [Fact]
        public void TheTropicsOrcaAttacksIsBittenWhenStunnedAndDiesAndTheLevelCompletesWithItsMessage()
        {
            Play("Tropics_10", LevelEnvironment.Tropics, 0);
            ReachBoss(false);
            Assert.Contains("[AudioManager] BackgroundMusic plays Boss_Music (loop)", Engine.Log);
            Assert.Contains("[AudioManager] SoundEffects plays swsd_boss_appear_sfx", Engine.Log);
            Assert.True(PlayManager.Instance.LevelUI.BossStaminaUI.gameObject.activeSelf);
            // Read before the first attack so the cost of the hit can be checked against it.
            float stamina = PlayManager.Instance.LevelUI.StaminaUI.Stamina;
            RunUntil(() => Boss.CurrentState == State.Attacking, 40f);
            // One indicator marks a plain attack on a single lane (a lunge shows three, as the
            // next test checks).
            Assert.Single(UnityEngine.Object.FindObjectsOfType<LaneIndicator>());
            // The boss strikes once it has reached the height of its lane. One more frame applies
            // the hit, which must cost exactly 10 stamina.
            RunUntil(() => Boss.CurrentLane != null && Boss.transform.position.y == Boss.CurrentLane.transform.position.y, 40f);
            Engine.Frame();
            Assert.Equal(stamina - 10f, PlayManager.Instance.LevelUI.StaminaUI.Stamina);
            // From here on the shark cannot die, so the bite loop below is not cut short by a
            // failed level.
            shark.Invulnerable = true;

            // Each round waits for a stun with the boss level with its lane, swims into that lane
            // and taps once. Every bite takes the shark's Chomp off the health, and the boss bar
            // shows health floored at 0: health 5 with a Chomp of 8 leaves -3, shown as 0.
            while (Boss.Health > 0f)
            {
                float health = Boss.Health;
                RunUntil(() => Boss.IsStunned && Boss.transform.position.y == Boss.CurrentLane.transform.position.y, 40f);
                SwimTo(Boss.CurrentLane.Index);
                Commands.Run("tap");
                Assert.Equal(health - GameManager.Instance.CurrentShark.Chomp, Boss.Health);
                Assert.Equal(Math.Max(Boss.Health, 0f), PlayManager.Instance.LevelUI.BossStaminaUI.Stamina);
            }

            RunUntil(() => UnityEngine.Object.FindObjectOfType<CompletedUI>() != null, 40f);
            Assert.Equal(LevelResult.Success, PlayManager.Instance.CompletionResult);
            Assert.Contains("The Tropics orca is beaten!", Commands.Screen());
            Assert.Contains("[Flurry] Defeated Orca", Engine.Log);
            // After Restart, Initialize loads the user data again, so the asserts below read what
            // the completed level saved.
            Restart();
            Singleton<GameManager>.Instance.Initialize();
            Assert.True(GameManager.Instance.UserData.GetLevelData("Tropics_10").BossDefeated);
            Assert.True(GameManager.Instance.UserData.HasBeatenTropics);
            Assert.True(GameManager.Instance.UserData.GetLevelData("Arctic_01").Unlocked);
        }

        [Fact]
        public void TheOrcaAttacksThreeTimesThenLungesOverLanesTwoToFourAndDropsDebrisWhileImmobilized()
        {
            Play("Tropics_10", LevelEnvironment.Tropics, 0);
            ReachBoss(true);
            shark.Invulnerable = true;
            string order = "";
            // Eight attacks are recorded as "A" for one lane indicator and "L" for three; "?"
            // would fail the final check. "AAALAAAL" means three plain attacks, then a lunge,
            // twice over.
            for (int i = 0; i < 8; i++)
            {
                RunUntil(() => Boss.CurrentState == State.Attacking, 40f);
                // The indicators are counted one frame after the state turns Attacking.
                Engine.Frame();
                LaneIndicator[] indicators = UnityEngine.Object.FindObjectsOfType<LaneIndicator>();
                order += indicators.Length == 3 ? "L" : indicators.Length == 1 ? "A" : "?";
                if (indicators.Length == 3)
                {
                    // Sorted by height because the order of FindObjectsOfType is not relied on; a
                    // lunge marks the lanes at y -2, 0 and 2.
                    Assert.Equal(new[] { -2f, 0f, 2f }, Array.ConvertAll(indicators, l => l.transform.position.y).OrderBy(y => y));
                    RunUntil(() => Boss.CurrentState == State.Immobilized, 40f);
                    // While immobilized after a lunge the boss sits in lane 3, the middle of the
                    // three lanes it covered.
                    Assert.Equal(3, Boss.CurrentLane.Index);
                    RunUntil(() => UnityEngine.Object.FindObjectOfType<LaneDebris>() != null, 40f);
                    RunUntil(() => Boss.IsStunned, 40f);
                    Assert.InRange(Boss.CurrentLane.Index, 2, 4);
                    Assert.True(Boss.transform.Find("Chomp Indicator").gameObject.activeSelf);
                }
                // Waiting for Active first makes the next round see a new Attacking state, not the
                // one just recorded.
                RunUntil(() => Boss.CurrentState == State.Active, 40f);
            }
            Assert.Equal("AAALAAAL", order);
        }

        [Fact]
        public void TheArcticOrcaFollowsTheSharkCrashesIntoAnIceWallAndAWeakpointTapBitesAndEndsTheStun()
        {
            Play("Arctic_10", LevelEnvironment.Arctic, 1);
            ReachBoss(true);
            shark.Invulnerable = true;
            // The Arctic orca follows the shark: with the shark in lane 2, the boss must reach y 2
            // within 3 s.
            SwimTo(2);
            RunUntil(() => Boss.transform.position.y == 2f, 3f);
            RunUntil(() => Boss.IsStunned, 20f);
            // The crash shows as at least one ice wall with its collider switched off.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<IceWall>(), w => !w.GetComponent<BoxCollider2D>().enabled);
            RunUntil(() => Boss.transform.position.y == Boss.CurrentLane.transform.position.y, 40f);
            float health = Boss.Health;
            // A tap at a screen point away from the weakpoint must leave the health unchanged.
            Commands.Run("tap 10 10");
            Engine.Run(1f);
            Assert.Equal(health, Boss.Health);

            // The weakpoint's world position is projected through the main camera, so the tap
            // lands on it.
            Vector3 weakpoint = Camera.main.WorldToScreenPoint(Boss.GetComponentInChildren<BossWeakpoint>().transform.position);
            Commands.Run("tap " + weakpoint.x + " " + weakpoint.y);
            RunUntil(() => Boss.Health < health, 3f);
            Assert.Equal(health - GameManager.Instance.CurrentShark.Chomp, Boss.Health);
            // The bite leaves the shark in the boss's lane and ends the stun together with its
            // chomp marker.
            Assert.Equal(Boss.CurrentLane.Index, shark.CurrentLane.Index);
            Assert.False(Boss.IsStunned);
            Assert.False(Boss.transform.Find("Chomp Indicator").gameObject.activeSelf);
            RunUntil(() => Boss.CurrentState == State.Active, 3f);

            // The fight again after the scene reloads: only the new orca follows the shark.
            Play("Arctic_10", LevelEnvironment.Arctic, 1);
            ReachBoss(true);
            SwimTo(2);
            // The orca from the first load is gone; a follow attempt by it would leave this
            // coroutine message in the log.
            Assert.DoesNotContain(Engine.Log, l => l.Contains("Coroutine couldn't be started"));
        }

        [Fact]
        public void ADeathDuringTheFightAndAReplayDestroyTheBossPoolItsDebrisAndBringItBack()
        {
            // Shark level 0 and no invulnerability, so the shark dies during the fight within the
            // 120 s wait.
            Play("Tropics_10", LevelEnvironment.Tropics, 0, 0);
            ReachBoss(true);
            Boss first = Boss;
            RunUntil(() => Engine.Log.Contains("[Flurry] Shark Dead"), 120f);
            RunUntil(() => UnityEngine.Object.FindObjectOfType<FailureUI>() != null, 5f);
            Commands.Run("click GiveUp");
            RunUntil(() => UnityEngine.Object.FindObjectOfType<CompletedUI>() != null, 5f);
            // Debris keeps spawning while the completion screen is up, which the Replay below must
            // clean away.
            RunUntil(() => UnityEngine.Object.FindObjectOfType<LaneDebris>() != null, 30f);
            Commands.Run("click Replay");
            // The comparison turns true once the first boss object has been destroyed.
            RunUntil(() => first == null, 5f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<LaneDebris>());
            Assert.False(PlayManager.Instance.LevelUI.BossStaminaUI.gameObject.activeSelf);
            // Covers the countdown of the replayed level before ReachBoss swims the full pattern
            // again.
            Engine.Run(4f);
            ReachBoss(false);
            // The replay builds a new boss instead of reusing the destroyed one.
            Assert.NotSame(first, Boss);
        }

        [Fact]
        public void TheLastEnvironmentBeatenShowsTheAllClearAndResetsTheFlags()
        {
            Play("Sunken_City_10", LevelEnvironment.SunkenCity, 2);
            // The other environments' flags are set before the fight, so beating this orca
            // completes the set.
            GameManager.Instance.UserData.HasBeatenTropics = true;
            GameManager.Instance.UserData.HasBeatenArctic = true;
            ReachBoss(true);
            // A single weakpoint bite is enough to beat this orca with this shark.
            RunUntil(() => Boss.IsStunned && Boss.transform.position.y == Boss.CurrentLane.transform.position.y, 40f);
            Vector3 weakpoint = Camera.main.WorldToScreenPoint(Boss.GetComponentInChildren<BossWeakpoint>().transform.position);
            Commands.Run("tap " + weakpoint.x + " " + weakpoint.y);
            RunUntil(() => UnityEngine.Object.FindObjectOfType<BossDefeatedMessageUI>() != null, 5f);
            string screen = Commands.Screen();
            Assert.Contains("All clear: every orca is beaten!", screen);
            // The all-clear message replaces the message naming this environment.
            Assert.DoesNotContain("Sunken City orca", screen);
            UserData data = GameManager.Instance.UserData;
            // The Ruins flag must be cleared too, even though this test never set it.
            Assert.False(data.HasBeatenTropics || data.HasBeatenArctic || data.HasBeatenRuins);
        }
    }
}
