/*
 * Tests the first start-up: the age gate, social sign-in, the daily login reward, the save file,
 * the menu buttons, quit and the move to the selection scene. It also checks how later starts
 * handle the gate, the reward day, a cloud copy that differs from the device's, and being offline.
 * Click, Shows and StartMenu are shared with other test classes through a static import. SaveFile
 * and WriteSave read and rewrite the save on disk between Restart calls, so the next start sees
 * the edited data.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Resource;
using Resource.Data;
using Resource.Rewards;
using Resource.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartupTests : GameTest
    {
        /// <summary>
        /// Presses the active button of that name.
        /// </summary>
        internal static void Click(string aName)
        {
            // The first button found with the name is used, and both failure messages name it, so
            // a broken flow points to the step.
            Button button = Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == aName);
            Assert.True(button != null, aName + " is not on screen");
            Assert.True(button.Click(), aName + " can't be pressed");
            // Running a tenth of a second after each press puts its result on screen for the next
            // check.
            Engine.Run(0.1f);
        }

        internal static bool Shows(string aName)
        {
            return GameObject.Find(aName) != null;
        }

        /// <summary>
        /// Loads the main menu and lets the start-up run; answers the age gate when it asks.
        /// </summary>
        internal static GameManager StartMenu(bool aOfAge = true)
        {
            // Half a second lets start-up reach the age gate. The gate shows only while
            // unanswered, so later calls skip the click.
            SceneManager.LoadScene(GameManager.MainMenuScene);
            Engine.Run(0.5f);
            if (Shows("OfAge"))
            {
                Click(aOfAge ? "OfAge" : "UnderAge");
                Engine.Run(0.5f);
            }
            return GameManager.Instance;
        }

        string SaveFile
        {
            get { return File.ReadAllText(Path.Combine(DataPath, "UserData.gls")); }
        }

        void WriteSave(string aJson, float aPlaytime)
        {
            // The pattern takes the digits, point, exponent and minus sign after "playtime": so
            // the value can be swapped without parsing the JSON; the rest is written as given.
            File.WriteAllText(Path.Combine(DataPath, "UserData.gls"), Regex.Replace(aJson, "\"playtime\": [0-9.E-]+", "\"playtime\": " + aPlaytime));
        }

        [Fact]
        public void FirstStartAsksAgeSignsInPaysTheLoginRewardAndOpensTheMenu()
        {
            SceneManager.LoadScene(GameManager.MainMenuScene);
            Engine.Run(0.5f);
            // Input stays off until the gate is answered.
            Assert.False(GameManager.Instance.CanInput);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<AgeGatePicker>());
            Click("OfAge");
            Engine.Run(0.5f);

            UserData data = GameManager.Instance.UserData;
            Assert.True(data.HasSeenAgeGate && data.IsOfAge && GameManager.Instance.CanInput);
            Assert.Equal(Service.GooglePlay, data.LinkedService);
            // The first day's 100 points are already written to the save file.
            Assert.Equal(100, data.SharkPoints);
            Assert.Contains("\"sharkPoints\": 100", SaveFile);
            Assert.True(GameObject.Find("Day_1").transform.Find("Closed").gameObject.activeSelf);
            Assert.True(GameObject.Find("Day_2").transform.Find("Locked").gameObject.activeSelf);
            Assert.Contains("[AudioManager] BackgroundMusic plays swsd_main_menu_music (loop)", Engine.Log);

            Click("Close");
            Click("MoreApps");
            Assert.True(Shows("MoreAppsPanel"));
            Click("CloseMoreApps");
            Assert.False(Shows("MoreAppsPanel"));
            // Checked before each press: after the first Escape the quit dialog is open, and after
            // the second it is gone.
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(i == 1, Shows("QuitUI(Clone)"));
                Device.PressKey(KeyCode.Escape);
                Engine.Run(0.1f);
            }
            Click("Quit");
            // Quit only sets the engine's quit request, so the test can go on to Start.
            Assert.True(Engine.QuitRequested);

            Click("Start");
            Engine.Run(1.5f);
            Assert.Equal("Selection", SceneManager.GetActiveScene().name);
            Assert.Equal("Character Select", LoadingManager.Instance.GetLoadingData<string>("Selection", LoadingDataType.Menu));
        }

        [Fact]
        public void TheGateAsksOnceAndTheRewardIsPaidOncePerDay()
        {
            // An under-age answer is kept. The next start shows neither the gate nor the reward
            // popup, and points stay at 100 because the day has not changed.
            StartMenu(false);
            Assert.False(GameManager.Instance.UserData.IsOfAge);

            Restart();
            StartMenu();
            Assert.Null(UnityEngine.Object.FindObjectOfType<AgeGatePicker>());
            Assert.Null(UnityEngine.Object.FindObjectOfType<LoginRewardsUI>());
            Assert.False(GameManager.Instance.UserData.IsOfAge);
            Assert.Equal(100, GameManager.Instance.UserData.SharkPoints);

            // The next day (with more playtime on the device than in the cloud) pays day 2 and
            // shows day 1 as opened.
            WriteSave(SaveFile.Replace(GameManager.Instance.UserData.LastLogin.ToString(), DateTime.Now.AddDays(-1).ToFileTime().ToString()), 1000f);
            // Day 2 adds 150 to the first day's 100, giving 250.
            Restart();
            StartMenu();
            Assert.Equal(250, GameManager.Instance.UserData.SharkPoints);
            Assert.True(GameObject.Find("Day_1").transform.Find("Opened").gameObject.activeSelf);
            Assert.True(GameObject.Find("Day_2").transform.Find("Closed").gameObject.activeSelf);
        }

        [Theory]
        [InlineData(1000f, 70)]
        [InlineData(0f, 100)]
        public void CloudDataReplacesLocalDataOnlyWithAtLeastAsMuchPlaytime(float aLocalPlaytime, int aExpectedPoints)
        {
            StartMenu();
            // The first start must have sent its data to the cloud before the device copy is
            // edited.
            Assert.Contains("[PlayFab] Updated user data", string.Join("\n", Engine.Log));

            // The device's copy differs from the cloud's (100 points).
            WriteSave(SaveFile.Replace("\"sharkPoints\": 100", "\"sharkPoints\": 70"), aLocalPlaytime);
            // Row 1: a local playtime of 1000 keeps the device's 70 points. Row 2: a playtime of 0
            // lets the cloud's 100 replace them.
            Restart();
            StartMenu();
            Assert.Equal(aExpectedPoints, GameManager.Instance.UserData.SharkPoints);
        }

        [Fact]
        public void AnOfflineStartRetriesTheConnectionAndAFailedSignInCanBeSkipped()
        {
            // Offline, the gate is followed by an Error panel without Continue, and Retry keeps
            // failing.
            Device.Offline = true;
            SceneManager.LoadScene(GameManager.MainMenuScene);
            Engine.Run(0.5f);
            Click("OfAge");
            Assert.True(Shows("Error"));
            Assert.False(Shows("Continue"));
            Click("Retry");
            Assert.True(Shows("Error"));

            Device.Offline = false;
            // Back online but with social sign-in failing, the message names the service. The
            // second Retry logs the failure, after which Continue is pressed.
            Device.SocialSignInFails = true;
            Click("Retry");
            Assert.Contains("Google Play", GameObject.Find("Message").GetComponent<Text>().text);
            Click("Retry");
            Assert.Contains("Social: sign-in failed", Engine.Log);
            Click("Continue");
            Engine.Run(0.5f);

            // Skipping leaves the data linked to Device and not logged in to the cloud service,
            // writes that to the save, and still opens the login reward popup.
            Assert.Equal(Service.Device, GameManager.Instance.UserData.LinkedService);
            Assert.False(Resource.Plugins.PlayFabManager.Instance.IsLoggedIn);
            Assert.Contains("\"linkedService\": 1", SaveFile);
            Assert.True(GameManager.Instance.CanInput);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<LoginRewardsUI>());
        }
    }
}
