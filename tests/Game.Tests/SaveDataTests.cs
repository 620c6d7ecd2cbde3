/*
 * Checks that user data survives a restart, that an empty save file falls back to defaults, and
 * that deleting data resets progress but keeps currencies and settings. StartGame takes the place
 * of the main menu scene by creating the HighscoreManager before initializing the game manager.
 * Each test changes data through the UserData API, saves, restarts the engine and starts again to
 * read the values back.
 */
using System;
using System.IO;
using DalreLia.Runner;
using Resource.Rewards;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveDataTests : GameTest
    {
        static GameManager StartGame()
        {
            // The Main Menu scene holds the HighscoreManager that GameManager activates.
            new GameObject("HighscoreManager").AddComponent<HighscoreManager>();
            GameManager.Instance.Initialize();
            return GameManager.Instance;
        }

        [Fact]
        public void ProgressSavedInOneRunIsLoadedInTheNext()
        {
            GameManager game = StartGame();
            UserData data = game.UserData;
            data.Clams = 120;
            data.SharkPoints = 3400;
            data.MusicVolume = 0f;
            // The first locked shark is taken, and the restart check shows that one upgrade
            // unlocks it.
            SharkData shark = Array.Find(game.Sharks, s => !s.Unlocked);
            shark.Upgrade();
            data.UpdateSharkData(shark);
            LevelData level = game.GetLevel("Tropics_01");
            // The rank is saved with the boss flag. The highscore is read back through
            // HighscoreManager, so both stores must persist.
            data.UpdateLevelRank(level, 2, true);
            data.GetLevelData(level).SetHighscore(900);
            data.AddPendingReward(new RewardInfo("Daily", "Daily"));
            data.RedeemCode("promo");
            data.UpdateCinematic("intro");
            data.TrackLogin();
            // Everything set above reaches disk only through this single save before Restart.
            game.SaveUserData();

            Restart();
            game = StartGame();
            data = game.UserData;
            Assert.Equal(120, data.Clams);
            Assert.Equal(3400, data.SharkPoints);
            Assert.Equal(0f, data.MusicVolume);
            // The loaded music volume must also reach the audio manager at start-up.
            Assert.Equal(0f, AudioManagerVolume());
            Assert.True(Array.Find(game.Sharks, s => s.ID == shark.ID).Unlocked);
            Assert.Equal(2, data.GetLevelData(level).Rank);
            Assert.True(data.GetLevelData(level).BossDefeated);
            Assert.Equal(900, HighscoreManager.instance.GrabScore("Tropics_01"));
            Assert.Equal("Daily", Assert.Single(data.PendingRewards).RewardID);
            Assert.True(data.WasCodeRedeemed("promo"));
            Assert.True(data.WasCinematicViewed("intro"));
            Assert.Equal(1, data.LoginCount);
            Assert.True(data.LoggedInToday);
        }

        static float AudioManagerVolume()
        {
            return Resource.AudioManager.Instance.MusicVolume;
        }

        [Fact]
        public void AnEmptySaveFileStartsFromTheDefaults()
        {
            // The file is zero-length rather than missing, and start-up must still give 0 clams
            // and some, but not all, sharks unlocked.
            File.WriteAllText(Path.Combine(DataPath, "UserData.gls"), "");
            GameManager game = StartGame();
            Assert.Equal(0, game.UserData.Clams);
            Assert.False(Array.TrueForAll(game.Sharks, s => s.Unlocked));
            Assert.True(Array.Exists(game.Sharks, s => s.Unlocked));
        }

        [Fact]
        public void DeletingDataResetsProgressButKeepsCurrenciesAndSettings()
        {
            GameManager game = StartGame();
            game.UserData.Clams = 75;
            game.UserData.HasSeenAgeGate = true;
            SharkData shark = Array.Find(game.Sharks, s => !s.Unlocked);
            shark.Upgrade();
            game.UserData.UpdateSharkData(shark);
            game.UserData.UpdateLevelRank(game.GetLevel("Tropics_02"), 3);
            game.SaveUserData();

            // Deletion comes after a save, so the test checks that saved progress is removed, not
            // just unsaved changes.
            game.DeleteUserData();

            Restart();
            game = StartGame();
            // Clams and the age-gate flag survive the delete; the upgraded shark's unlock and the
            // Tropics_02 unlock from the rank do not.
            Assert.Equal(75, game.UserData.Clams);
            Assert.True(game.UserData.HasSeenAgeGate);
            Assert.False(Array.Find(game.Sharks, s => s.ID == shark.ID).Unlocked);
            Assert.False(game.UserData.GetLevelData(game.GetLevel("Tropics_02")).Unlocked);
        }
    }
}
