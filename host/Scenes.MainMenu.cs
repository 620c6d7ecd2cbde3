using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The main menu: its manager with the popups' paths, the menu buttons, the more-apps panel,
        /// the options button and the managers that outlive the scene.
        /// </summary>
        static void BuildMainMenu()
        {
            new GameObject("HighscoreManager").AddComponent<HighscoreManager>();
            // One reminder manager, from the first scene on: it lives on across scene loads.
            if (Object.FindObjectOfType<LocalPushManager>() == null)
            {
                Build.Set(new GameObject("LocalPushManager").AddComponent<LocalPushManager>(),
                    "morningPrizePushMessages", new[] { "Good morning! Your daily prize is waiting." },
                    "eveningPrizePushMessages", new[] { "Your daily prize is still waiting. Claim it before midnight!" },
                    "notOpenedAppPushMessages", new[] { "The sharks miss you! Come back for a swim." },
                    "initialUpgradePushMessages", new[] { "Spend your shark points on an upgrade!" });
            }

            MainMenuManager manager = new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
            Transform ui = Build.Object("Main Menu UI").transform;
            Build.Text("Title", ui, "Main Menu");
            Build.Button("Start", ui, manager.LoadSelectionScene);
            Build.Button("MoreApps", ui, manager.OpenMoreApps);
            GameObject moreApps = Build.Object("MoreAppsPanel", ui);
            Build.Text("Message", moreApps.transform, "More games from the studio");
            Build.Button("CloseMoreApps", moreApps.transform, manager.CloseMoreApps);
            moreApps.SetActive(false);
            AddOptionsButton(ui);

            Build.Set(manager, "moreAppsContainer", moreApps, "musicId", "swsd_main_menu_music", "pressStartSFX", Clip("swsd_press_start_sfx"),
                "rewardsUIPath", "UI/LoginUI", "ageGatePath", "UI/AgeGatePicker", "quitUIPath", "UI/QuitUI");
        }
    }
}
