using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    /// <summary>
    /// One builder per scene the game loads: it makes the scene's objects with the references the
    /// Unity editor set and wires each button to the method it calls.
    /// </summary>
    public static partial class Scenes
    {
        public const string First = GameManager.MainMenuScene;

        public static void Register()
        {
            Engine.RegisterScene(GameManager.MainMenuScene, BuildMainMenu);
        }

        static void BuildMainMenu()
        {
            new GameObject("HighscoreManager").AddComponent<HighscoreManager>();
            new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
        }
    }
}
