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
            RegisterSelection();
            RegisterPlay();
            RegisterLeaderboards();
        }

        // Each scene's builder lives in its own file (Scenes.NAME.cs), which registers it.
        static partial void RegisterSelection();
        static partial void RegisterPlay();
        static partial void RegisterLeaderboards();
    }
}
