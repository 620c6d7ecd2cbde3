/*
 * Plays the Tropics_01 level in the test engine and checks lane switching, scoring, stamina,
 * shields, powers, pausing, death and completion. Play loads the level, runs the countdown and
 * stores the player controller in the shark field. It can also pause the level manager so the
 * modules hold still. Put then drops a configured collidable object onto the shark, so one
 * collision can be tested on its own. UI and Stamina go through PlayManager.Instance on every
 * read, so they always follow the level currently loaded. Speed measures how far the active module
 * scrolls in one second.
 */
using System;
using DalreLia.Runner;
using Host;
using Resource;
using Resource.Pooling;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class RunnerTests : GameTest
    {
        /// <summary>
        /// Set by Play once the countdown ends; every test calls Play first, so Put and the
        /// assertions can rely on it.
        /// </summary>
        SharkController shark;

        LevelUI UI
        {
            get { return PlayManager.Instance.LevelUI; }
        }

        float Stamina
        {
            get { return UI.StaminaUI.Stamina; }
        }

        /// <summary>
        /// Tropics_01 with Reef at aSharkLevel and the bought power, run through the countdown; with
        /// aHoldLevel the modules stop scrolling, so only the objects a test puts reach the shark.
        /// </summary>
        void Play(int aSharkLevel = 0, SecondPower aPower = SecondPower.None, bool aHoldLevel = true)
        {
            // The power goes on the game manager before the level loads, so the level starts with
            // it.
            GameManager.Instance.sPower = aPower;
            LoadLevel("Tropics_01", LevelEnvironment.Tropics, 0, aSharkLevel);
            Engine.Frame();
            // One frame after loading, the countdown already shows 3, and 3.1 seconds then takes
            // it through to GO.
            Assert.Contains("Count: 3", Commands.Screen());
            Engine.Run(3.1f);
            shark = PlayManager.Instance.PlayerController;
            if (aHoldLevel)
            {
                // Only the level manager's state is paused, not the time scale as Escape does, so
                // frames and collisions keep running while the modules stay put.
                PlayManager.Instance.LevelManager.ChangeState(State.Paused);
            }
        }

        /// <summary>
        /// An object of the modules' kind put where the shark is; it touches it on the next frame.
        /// </summary>
        T Put<T>(params object[] aFields) where T : CollidableObject
        {
            // The BoxCollider2D gives the object its collision, and putting it at the shark's
            // position makes the touch happen on the next frame.
            T item = new GameObject(typeof(T).Name).AddComponent<T>();
            item.gameObject.AddComponent<BoxCollider2D>();
            item.transform.position = shark.transform.position;
            // Fields are passed as alternating name and value, as in "damage", 20f, and the built
            // item is returned for later checks.
            return Build.Set(item, aFields);
        }

        [Fact]
        public void SharkSwimsEatsHitsBreaksANetUsesPowersPausesAndCompletesTheLevel()
        {
            Play(2, SecondPower.Invincibility, false);
            Assert.Contains("Count: GO", Commands.Screen());

            // From the start lane, up leads to lane 2 and down back to 3, so the shark starts in
            // lane 3 and lane numbers grow downward.
            Commands.Run("swipe up");
            Engine.Run(0.3f);
            Assert.Equal(2, shark.CurrentLane.Index);
            Commands.Run("swipe down");
            Engine.Run(0.3f);
            Assert.Equal(3, shark.CurrentLane.Index);

            // Escape sets the time scale to 0, and the active module's x is unchanged after a
            // second.
            Commands.Run("key Escape");
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("Title: Paused", Commands.Screen());
            float x = PlayManager.Instance.LevelManager.ActiveModule.transform.position.x;
            Engine.Run(1f);
            Assert.Equal(x, PlayManager.Instance.LevelManager.ActiveModule.transform.position.x);
            Commands.Run("key Escape");
            Assert.Equal(1f, Time.timeScale);

            RunUntil(() => shark.Score > 0);
            Assert.Contains("Score: 10", Commands.Screen());
            // Score and stamina are unchanged over 3 seconds of the pause command. After resume
            // the Paused title is still up, so Escape is needed to play on.
            Commands.Run("pause");
            int score = shark.Score;
            float stamina = Stamina;
            Engine.Run(3f);
            Assert.Equal(score, shark.Score);
            Assert.Equal(stamina, Stamina);
            Commands.Run("resume");
            Assert.Contains("Title: Paused", Commands.Screen());
            Commands.Run("key Escape");

            // Ability gives a shield of strength 1. The first loop asserts that no frame loses 15
            // or more stamina until the shield is spent. The second loop waits for the first frame
            // that loses more than 15, which is an unshielded hit.
            Commands.Run("click Ability");
            Assert.Equal(1, shark.ShieldStrength);
            float before = Stamina;
            RunUntil(() => { Assert.True(before - Stamina < 15f); before = Stamina; return shark.ShieldStrength == 0; });
            RunUntil(() => { bool hit = before - Stamina > 15f; before = Stamina; return hit; });

            // While the shake prompt is up the modules stand still. After the shake command x has
            // dropped, so scrolling has resumed toward negative x.
            RunUntil(() => UI.ShakeUI.gameObject.activeSelf);
            x = PlayManager.Instance.LevelManager.ActiveModule.transform.position.x;
            Engine.Run(1f);
            Assert.Equal(x, PlayManager.Instance.LevelManager.ActiveModule.transform.position.x);
            Commands.Run("shake");
            Engine.Run(0.5f);
            Assert.False(UI.ShakeUI.gameObject.activeSelf);
            Assert.True(PlayManager.Instance.LevelManager.ActiveModule.transform.position.x < x);

            // Two presses but a single logged use, with sPower reset to None, show that the bought
            // power is spent on the first press.
            Commands.Run("click SecondAbility");
            Commands.Run("click SecondAbility");
            Assert.True(shark.Invulnerable);
            Assert.Equal(SecondPower.None, GameManager.Instance.sPower);
            Assert.Single(Engine.Log.FindAll(l => l.Contains("Used a Purchased Ability")));

            // The test waits for the logged completion, then for the next level's unlock. The
            // saved highscore must equal the final score, and the HUD is hidden.
            RunUntil(() => Engine.Log.Contains("[Flurry] Completed Level {Level: Tropics 01}"));
            RunUntil(() => GameManager.Instance.UserData.GetLevelData("Tropics_02").Unlocked);
            Assert.Equal(shark.Score, GameManager.Instance.UserData.GetLevelData("Tropics_01").Highscore);
            Assert.False(UI.HUD.activeSelf);
        }

        [Fact]
        public void SharkDiesAtZeroStaminaAndTheRevivePopupOpens()
        {
            Play(0, SecondPower.None, false);
            Commands.Run("swipe up");
            Commands.Run("swipe up");
            RunUntil(() => Engine.Log.Contains("[Flurry] Shark Dead"));
            Assert.Equal(0f, Stamina);
            // The modules stop at death, so x taken now still holds when the failure UI appears,
            // which the test allows up to 5 seconds to happen.
            float x = PlayManager.Instance.LevelManager.ActiveModule.transform.position.x;
            RunUntil(() => UnityEngine.Object.FindObjectOfType<FailureUI>() != null, 5f);
            Assert.Equal(x, PlayManager.Instance.LevelManager.ActiveModule.transform.position.x);
        }

        [Fact]
        public void SwipesStopAtTheOuterLanesAndASecondSwipeExtendsTheSwitch()
        {
            Play();
            // The second swipe comes 0.1 seconds into the first switch and still counts, taking
            // the shark from lane 3 to lane 1 at y 4.
            Device.Swipe(Vector2.up);
            Engine.Run(0.1f);
            Device.Swipe(Vector2.up);
            Engine.Run(0.5f);
            Assert.Equal(1, shark.CurrentLane.Index);
            Assert.Equal(4f, shark.transform.position.y);
            // A further up swipe at lane 1 leaves y at 4. Five down swipes stop at lane 5 with y
            // -4, which puts lanes 2 units apart.
            Commands.Run("swipe up");
            Engine.Run(0.5f);
            Assert.Equal(4f, shark.transform.position.y);
            for (int i = 0; i < 5; i++)
            {
                Commands.Run("swipe down");
                Engine.Run(0.3f);
            }
            Assert.Equal(5, shark.CurrentLane.Index);
            Assert.Equal(-4f, shark.transform.position.y);
        }

        [Fact]
        public void AShieldAbsorbsAHitAndAnInvulnerableSharkTakesNoneNorDeductions()
        {
            Play(2);
            Commands.Run("click Ability");
            float before = Stamina;
            // The shield takes the first 20-damage hit: stamina loss stays between 0 and 2, only
            // drain, and the hazard is deactivated. The second hit lands in full, between 20 and
            // 23 with drain.
            Obstacle hazard = Put<Obstacle>("type", ObstacleType.Hazard, "damage", 20f);
            Engine.Run(0.1f);
            Assert.Equal(0, shark.ShieldStrength);
            Assert.InRange(before - Stamina, 0f, 2f);
            Assert.False(hazard.gameObject.activeSelf);
            Put<Obstacle>("type", ObstacleType.Hazard, "damage", 20f);
            Engine.Run(0.1f);
            Assert.InRange(before - Stamina, 20f, 23f);

            // With Invulnerable set, a hazard that also deducts changes neither stamina nor rank
            // score over a full second.
            shark.Invulnerable = true;
            before = Stamina;
            Put<Obstacle>("type", ObstacleType.Hazard | ObstacleType.Deduction, "damage", 20f, "deduction", 10);
            Engine.Run(1f);
            Assert.Equal(before, Stamina);
            Assert.Equal(0, shark.RankScore);
        }

        [Fact]
        public void DeductionsLowerTheRankScoreOnly()
        {
            Play();
            // A 30-point pickup and a 10-point deduction in the same frame leave Score at 30,
            // while RankScore is 30 - 10 = 20, and the screen shows Score.
            Put<Collectible>("type", CollectibleType.Point, "score", 30);
            Put<Obstacle>("type", ObstacleType.Deduction, "deduction", 10);
            Engine.Run(0.1f);
            Assert.Equal(30, shark.Score);
            Assert.Equal(20, shark.RankScore);
            Assert.Contains("Score: 30", Commands.Screen());
        }

        [Fact]
        public void DrainWaitsTheDrainDelayAfterAGain()
        {
            Play();
            // A second of drain lowers stamina first, so the health gain below shows as a fresh
            // value.
            Engine.Run(1f);
            Put<Collectible>("type", CollectibleType.Health, "health", 5f);
            Engine.Frame();
            float gained = Stamina;
            // Stamina is unchanged 0.1 s after the gain and lower by 0.6 s, so the drain delay
            // ends somewhere between the two.
            Engine.Run(0.1f);
            Assert.Equal(gained, Stamina);
            Engine.Run(0.5f);
            Assert.True(Stamina < gained);
        }

        [Fact]
        public void AWallHurtsOnceAndSlowsUntilTheLastOverlappingWallIsLeft()
        {
            Play(0, SecondPower.None, false);
            float before = Stamina;
            // Two overlapping walls cost the damage once, between 10 and 11 with drain, and slow
            // scrolling to about 2 per second until both are gone, when it returns to about 5.
            Obstacle first = Put<Obstacle>("type", ObstacleType.Ground, "damage", 10f);
            Obstacle second = Put<Obstacle>("type", ObstacleType.Ground, "damage", 10f);
            Engine.Frame();
            Assert.InRange(before - Stamina, 10f, 11f);
            Assert.Equal(2f, Speed(), 1);
            first.gameObject.SetActive(false);
            Assert.Equal(2f, Speed(), 1);
            second.gameObject.SetActive(false);
            Assert.Equal(5f, Speed(), 1);
        }

        /// <summary>
        /// The modules' scroll speed over the next second.
        /// </summary>
        static float Speed()
        {
            // This frame first applies any pending collision change before x is sampled. The
            // result is positive because the modules move toward negative x.
            Engine.Frame();
            float x = PlayManager.Instance.LevelManager.ActiveModule.transform.position.x;
            Engine.Run(1f);
            return x - PlayManager.Instance.LevelManager.ActiveModule.transform.position.x;
        }

        [Fact]
        public void EatingSendsOneCoinPerTwoPointsToTheScore()
        {
            Play();
            // A 9-point fish spawns 4 floaters, 9 / 2 rounded down. A second later they are all
            // gone and the score is the full 9, so the rounding affects only the floaters.
            EdibleFish fish = Put<EdibleFish>("type", CollectibleType.Point, "score", 9);
            Engine.Frame();
            Assert.False(fish.gameObject.activeSelf);
            Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<Floater>().Length);
            Engine.Run(1f);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Floater>());
            Assert.Equal(9, shark.Score);
        }
    }
}
