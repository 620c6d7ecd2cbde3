using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildMainMenu()
        {
            new GameObject("HighscoreManager").AddComponent<HighscoreManager>();
            new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
        }
    }
}
