using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a reset engine with the host's assets and a fresh persistentDataPath.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Directory.CreateDirectory(DataPath);
            Facebook.Unity.StandIn.Graph.Reset();
            Restart();
        }

        /// <summary>
        /// A new run of the game on the same device: everything in memory is gone, the files stay.
        /// </summary>
        protected void Restart()
        {
            Engine.Reset();
            PlayFab.PlayFabClientAPI.ForgetAllCredentials();
            Engine.PersistentDataPath = DataPath;
            Host.Assets.Register();
            Host.Scenes.Register();
        }

        /// <summary>
        /// The Play scene on aLevel with the shark of index aShark at aSharkLevel, as the menus
        /// leave GameManager (the Main Menu's HighscoreManager included).
        /// </summary>
        protected static void LoadLevel(string aLevel, LevelEnvironment aEnvironment, int aShark, int aSharkLevel)
        {
            GameManager.Instance.Initialize();
            new GameObject("HighscoreManager").AddComponent<HighscoreManager>();
            GameManager.Instance.CurrentShark = GameManager.Instance.Sharks[aShark];
            GameManager.Instance.CurrentShark.Level = aSharkLevel;
            GameManager.Instance.SetLevel(aLevel, aEnvironment);
            SceneManager.LoadScene(GameManager.PlayScene);
        }

        /// <summary>
        /// Runs frames until aCondition holds, failing past aMaxSeconds of game time.
        /// </summary>
        protected static void RunUntil(Func<bool> aCondition, float aMaxSeconds = 30f)
        {
            for (int i = 0; !aCondition(); i++)
            {
                Assert.True(i < aMaxSeconds * Engine.FramesPerSecond, "timed out");
                Engine.Frame();
            }
        }

        public void Dispose()
        {
            Engine.Reset();
            Directory.Delete(DataPath, true);
        }
    }
}
