/*
 * Builds the leaderboard test scene in code and registers it under its name. The builder places
 * the camera and the leaderboard with its canvases and back button. It also adds a challenge popup
 * and a panel that tests login and logout.
 */
using Resource;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The scene name that LoadScene looks up.
        /// </summary>
        public const string Leaderboards = "TestLeaderboards";

        static partial void RegisterLeaderboards()
        {
            // The builder runs when the scene is loaded, not when it is registered.
            Engine.RegisterScene(Leaderboards, BuildLeaderboards);
        }

        /// <summary>
        /// The Facebook leaderboard: start, list, error and loading canvases, the player's own slot,
        /// the challenge card with its result popup, and the login test panel.
        /// </summary>
        static void BuildLeaderboards()
        {
            GameObject camera = Build.Object("Main Camera");
            // The MainCamera tag lets Camera.main find this camera.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraUtilities>();
            Build.Object<FacebookLeaderboardManager>("FacebookLeaderboardManager");

            FacebookLeaderboard board = Build.Object<FacebookLeaderboard>("Leaderboard");
            Transform root = board.transform;
            // Both backgrounds start hidden.
            board.backgrounds = new[] { Build.Image("Reef Background", root).gameObject, Build.Image("Deep Background", root).gameObject };
            foreach (GameObject background in board.backgrounds)
            {
                background.SetActive(false);
            }
            board.startCanvas = Build.Object("Start", root);
            Build.Text("Prompt", board.startCanvas.transform, "See how your friends score!");
            Build.Button("Login", board.startCanvas.transform, board.ButtonLogin);
            board.leaderboardView = Build.Object("List", root);
            board.leaderboardPanel = Build.Object("Rows", board.leaderboardView.transform);
            board.playerTemplate = Assets.Row(Build.Object<LeaderboardPosition>("You", board.leaderboardView.transform), false);
            // The row template is the registered prefab itself, loaded and not instantiated.
            board.positionTemplate = Resources.Load<GameObject>("UI/LeaderboardPosition");
            board.errorCanvas = Build.Object("Error", root);
            Build.Text("Message", board.errorCanvas.transform, "Could not load the leaderboard.");
            board.loadingCanvas = Build.Object("Loading", root);
            Build.Text("Message", board.loadingCanvas.transform, "Loading...");
            Button back = Build.Button("Back", root);
            // The persistent string call passes the main menu's scene name to ButtonSceneSwitch
            // when the button is clicked.
            UnityEventTools.AddStringPersistentListener(back.onClick, board.ButtonSceneSwitch, GameManager.MainMenuScene);

            // Both popups are instantiated, so the scene holds its own copies of the registered
            // prefabs. The result popup starts hidden.
            ChallengeFriendUI challenge = Object.Instantiate(Resources.Load<ChallengeFriendUI>("UI/ChallengeFriendUI"));
            challenge.shareCompleteUI = Object.Instantiate(Resources.Load<ShareCompleteUI>("UI/ShareCompleteUI"));
            challenge.shareCompleteUI.gameObject.SetActive(false);

            Test test = Build.Object<Test>("Test Panel");
            test.title = Build.Text("Title", test.transform, "Facebook Login!");
            test.permissions = Build.Text("Permissions", test.transform);
            test.PublishingPermissions = Build.Object<Toggle>("Publish", test.transform);
            Build.Button("TestLogin", test.transform, test.Login);
            Build.Button("TestLogout", test.transform, test.Logout);
        }
    }
}
