/*
 * Exercises the leaderboard, challenge, login test panel and meme-sharing screens against Graph,
 * whose scores, friends, photos and LoginFails switch the tests set and read. Most tests start at
 * the main menu with a Tropics_01 highscore, open the leaderboard with PageUp and log in. They
 * then check the rendered rows, the scores and photos Graph received, and the engine log. The
 * local Find and Click helpers look components up by exact name across the scene, so a missing
 * object gives null from Find and an exception from Click. ReadInt decodes big-endian integers
 * from posted photo bytes.
 */
using System.Linq;
using Facebook.Unity.StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FacebookTests : GameTest
    {
        /// <summary>
        /// Id under which Graph records the logged-in player's score, friendship and photos.
        /// </summary>
        const string Me = "100000000000001";

        /// <summary>
        /// The main menu after a run in which the player scored aHighscore on Tropics_01; no shark is
        /// chosen in this run, so the first one (Reef) stands in.
        /// </summary>
        static void StartWithHighscore(int aHighscore)
        {
            SceneManager.LoadScene(GameManager.MainMenuScene);
            Engine.Run(1f);
            // The highscore is written straight into the GameManager's user data after the menu
            // has run for a second.
            GameManager.Instance.UserData.GetLevelData("Tropics_01").SetHighscore(aHighscore);
        }

        static void OpenLeaderboardAndLogin()
        {
            // PageUp opens the leaderboard screen, and its Login button is pressed after half a
            // second.
            Device.PressKey(KeyCode.PageUp);
            Engine.Run(0.5f);
            Click("Login");
            Engine.Run(1f);
        }

        static T Find<T>(string aName) where T : Component
        {
            // Returns the first component whose object name matches exactly, or null when none
            // matches.
            return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == aName);
        }

        static void Click(string aName)
        {
            // Throws if no button has that name; after the click, half a second of game time runs
            // so the UI can react.
            Find<Button>(aName).Click();
            Engine.Run(0.5f);
        }

        static string[] Rows()
        {
            // Walks the direct children of Rows in order and joins each row's number, name and
            // score with spaces, such as "1." + name + "1500".
            return Find<Transform>("Rows").Cast<Transform>().Select(r => r.GetComponent<LeaderboardPosition>())
                .Select(r => r.PositionNumberText.text + " " + r.PositionNameText.text + " " + r.PositionScoreText.text).ToArray();
        }

        [Fact]
        public void LeaderboardRanksFriendsAndChallengePostsTheCard()
        {
            StartWithHighscore(1200);
            // The log position before login, so the exception check at the end covers only what
            // follows.
            int start = Engine.Log.Count;
            OpenLeaderboardAndLogin();

            // Logging in posted the local highscore of 1200 as the player's score.
            Assert.Equal(1200, Graph.Scores[Me]);
            // Rows are ordered by score, highest first, and the player's 1200 lands in second
            // place.
            Assert.Equal(new[] { "1. Bea 1500", "2. Sam 1200", "3. Cal 900", "4. Dee 300" }, Rows());
            LeaderboardPosition you = Find<LeaderboardPosition>("You");
            Assert.Equal("Sam", you.PositionNameText.text);
            Assert.Equal("2.", you.PositionNumberText.text);
            Assert.True(Find<Transform>("List").gameObject.activeSelf);
            Assert.Null(Find<Transform>("Loading"));

            // The Challenge button on a friend's row opens the challenge card with that friend's
            // name and the player's score.
            LeaderboardPosition cal = Find<Transform>("Rows").GetComponentsInChildren<LeaderboardPosition>().First(r => r.PositionNameText.text == "Cal");
            cal.transform.Find("Challenge").GetComponent<Button>().Click();
            Engine.Run(0.5f);
            Assert.True(ChallengeFriendUI.instance.Active);
            Assert.Equal("Cal", Find<Text>("friendNameText").text);
            Assert.Equal("1200", Find<Text>("playerScoreText").text);
            // The top caption comes from two possible texts, so either one passes.
            Assert.Contains(Find<Text>("Top Caption").text, new[] { "OUT OF MY WAY", "SMELL THAT?" });
            // The card shows the Reef shark model and not Blue.
            Assert.NotNull(Find<Transform>("Reef"));
            Assert.Null(Find<Transform>("Blue"));

            Click("PostChallenge");
            Engine.Run(1f);
            // Exactly one photo is posted, under the player's id, and its bytes at offsets 16 and
            // 20 must read 864 and 486.
            Graph.Photo photo = Assert.Single(Graph.Photos);
            Assert.Equal(Me, photo.UserId);
            Assert.Equal(864, ReadInt(photo.Data, 16));
            Assert.Equal(486, ReadInt(photo.Data, 20));
            Assert.NotNull(Find<Text>("Success"));
            Assert.Null(Find<Text>("Failure"));
            Assert.DoesNotContain(Engine.Log.Skip(start), l => l.Contains("Exception"));
        }

        [Fact]
        public void ScoreIsPostedOnlyWhenHigherAndTheOwnIdIsListedOnce()
        {
            // The server already holds 2000 for the player, and the player is also listed as their
            // own friend.
            Graph.SetScore(Me, 2000);
            Graph.AddFriend(Me, Me);
            StartWithHighscore(1200);
            OpenLeaderboardAndLogin();

            // The lower local 1200 is not posted, and the duplicate own id is logged and skipped,
            // so the player appears once, first with 2000.
            Assert.Equal(2000, Graph.Scores[Me]);
            Assert.Contains("Facebook Leaderboard Callback - Found identical ID. Skipping duplicate.", Engine.Log);
            Assert.Equal(new[] { "1. Sam 2000", "2. Bea 1500", "3. Cal 900", "4. Dee 300" }, Rows());
        }

        [Fact]
        public void RefusedLoginKeepsTheStartScreenAndFailsThePost()
        {
            StartWithHighscore(1200);
            Graph.LoginFails = true;
            OpenLeaderboardAndLogin();
            Engine.Run(2f);

            // One refused attempt leaves a single login log line, logs the no-token message, keeps
            // the Login button and shows no list.
            Assert.Single(Engine.Log, l => l.StartsWith("[Facebook] Login"));
            Assert.Contains("Facebook Leaderboard Manager - No access token obtained", Engine.Log);
            Assert.NotNull(Find<Button>("Login"));
            Assert.Null(Find<Transform>("List"));

            Graph.LoginFails = false;
            Click("Login");
            Engine.Run(1f);
            // The retry brings the total of login log lines to three.
            Assert.Equal(3, Engine.Log.Count(l => l.StartsWith("[Facebook] Login")));
            Graph.LoginFails = true;
            // The first button under Rows opens the challenge card; with logins failing again,
            // posting uploads no photo and shows Failure.
            Find<Transform>("Rows").GetComponentInChildren<Button>().Click();
            Click("PostChallenge");
            Assert.Empty(Graph.Photos);
            Assert.NotNull(Find<Text>("Failure"));
            Assert.Null(Find<Text>("Success"));
        }

        [Theory]
        [InlineData("Facebook Leaderboard Manager - Grabbing current highscore.", "Error")]
        [InlineData("Facebook Leaderboard Generation - Grabbing user", "List")]
        public void ARequestFailingOfflineEndsTheLoadingScreen(string aLastStepOnline, string aCanvas)
        {
            StartWithHighscore(1200);
            Device.PressKey(KeyCode.PageUp);
            Engine.Run(0.5f);
            Find<Button>("Login").Click();
            // Uses GameTest's RunUntil, capped at 30 seconds, to reach the given log step before
            // the device goes offline.
            RunUntil(() => Engine.Log.Any(l => l.StartsWith(aLastStepOnline)));
            Device.Offline = true;
            Engine.Run(1f);

            Assert.NotNull(Find<Transform>(aCanvas));
            // In either case the loading screen is gone.
            Assert.Null(Find<Transform>("Loading"));
        }

        [Fact]
        public void TestPanelShowsTheUserAndPermissionsUntilLogout()
        {
            SceneManager.LoadScene(Host.Scenes.Leaderboards);
            Click("TestLogin");
            Assert.Equal("Welcome, Sam!", Find<Text>("Title").text);
            // Each permission is followed by a space, so the text ends with one.
            Assert.Equal("public_profile email user_friends publish_actions ", Find<Text>("Permissions").text);

            Click("TestLogout");
            Assert.Equal("Facebook Login!", Find<Text>("Title").text);
            Assert.Equal("", Find<Text>("Permissions").text);

            // With Publish toggled, the next login asks only for publish_actions.
            Find<Toggle>("Publish").Click();
            Click("TestLogin");
            Assert.Equal("publish_actions ", Find<Text>("Permissions").text);

            Click("Back");
            Engine.Run(1f);
            Assert.Equal(GameManager.MainMenuScene, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void CompletedLevelIsSharedThroughTheMemeGenerator()
        {
            StartWithHighscore(0);
            GameManager.Instance.UserData.IsOfAge = true;
            GameManager.Instance.SetLevel("Tropics_01", LevelEnvironment.Tropics);
            SceneManager.LoadScene(GameManager.PlayScene);
            // Up to 600 rounds of a shake plus 0.2 seconds, at most 120 seconds of game time,
            // until the Share button exists; the shakes free the shark from nets.
            for (int i = 0; i < 600 && Find<Button>("Share") == null; i++)
            {
                Device.Shake();
                Engine.Run(0.2f);
            }
            int score = PlayManager.Instance.PlayerController.Score;
            Click("Share");
            Assert.Equal(score.ToString(), Find<Text>("Meme Score").text);
            // The meme shows the score and as many "Star n" images, out of three, as the level's
            // rank.
            Assert.Equal(PlayManager.Instance.Rank, Enumerable.Range(1, 3).Count(i => Find<Image>("Star " + i) != null));
            Assert.NotNull(Find<Transform>("Reef"));
            // Pausing and resuming while the meme is open creates no PauseUI; after ShareOK, Share
            // and CloseMeme, the same toggle does.
            Device.SetPause(true);
            Device.SetPause(false);
            Engine.Run(0.5f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<PauseUI>());

            Click("PostMeme");
            Engine.Run(1f);
            Assert.Single(Graph.Photos);
            Assert.NotNull(Find<Text>("Success"));

            Click("ShareOK");
            Click("Share");
            Click("CloseMeme");
            Device.SetPause(true);
            Device.SetPause(false);
            Engine.Run(0.5f);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<PauseUI>());
        }

        static int ReadInt(byte[] aData, int aOffset)
        {
            // Big-endian read of four bytes: 00 00 03 60 gives 3 << 8 | 0x60 = 768 + 96 = 864.
            return aData[aOffset] << 24 | aData[aOffset + 1] << 16 | aData[aOffset + 2] << 8 | aData[aOffset + 3];
        }
    }
}
