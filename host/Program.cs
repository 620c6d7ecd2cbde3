using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Host
{
    /// <summary>
    /// The start: does Unity's part (assets, scenes, frames) and reads the device's input from
    /// standard input, one command a line, printing the log.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] aArgs)
        {
            string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            for (int i = 0; i + 1 < aArgs.Length; i++)
            {
                if (aArgs[i] == "--data")
                {
                    dataPath = aArgs[i + 1];
                }
            }
            if (string.IsNullOrEmpty(dataPath))
            {
                dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".shark-runner");
            }
            Directory.CreateDirectory(dataPath);

            Engine.EchoLog = true;
            Start(dataPath);

            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length > 0 && !line.StartsWith("#"))
                {
                    Console.WriteLine("> " + line);
                    Commands.Run(line);
                }
            }
            return 0;
        }

        /// <summary>
        /// Resets the engine, registers the game's assets and scenes and loads the first scene.
        /// </summary>
        public static void Start(string aDataPath)
        {
            Engine.Reset();
            Engine.PersistentDataPath = aDataPath;
            Assets.Register();
            Scenes.Register();
            SceneManager.LoadScene(Scenes.First);
            Engine.Frame();
        }
    }
}
