/*
 * Drives the options menu through the test engine, using the Click, Shows and StartMenu helpers
 * from StartupTests. One test toggles music and sound, closes the menu with Escape, then checks
 * after a restart that the volumes were kept. It goes on to sign the social account out and back
 * in, press the rate link and clear data. The other test redeems promo codes. Each Click also runs
 * the engine for a tenth of a second, so every check sees the screen after the press has taken
 * effect.
 */
using System;
using System.IO;
using Resource;
using Resource.Data;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.StartupTests;

namespace Game.Tests
{
    public class OptionsTests : GameTest
    {
        static Text Find(string aName)
        {
            return GameObject.Find(aName).GetComponent<Text>();
        }

        /// <summary>
        /// Types into the first InputField named Code and then presses Submit, so the typed text is
        /// in place when the submit runs.
        /// </summary>
        static void Redeem(string aCode)
        {
            Array.Find(UnityEngine.Object.FindObjectsOfType<InputField>(), f => f.name == "Code").TypeText(aCode);
            Click("Submit");
        }

        [Fact]
        public void SoundSignInOutAndClearDataFromTheOptionsMenu()
        {
            StartMenu();
            Click("Close");
            Click("Options");
            // The half second lets the options panel replace the main menu before the test checks
            // which one is shown.
            Engine.Run(0.5f);
            Assert.False(Shows("MainMenu"));
            Assert.True(Shows("RateApp"));
            Image icon = GameObject.Find("SoundIcon").GetComponent<Image>();
            Sprite soundOn = icon.sprite;
            // Music and Sound are each pressed once here, and Sound is pressed again below to turn
            // it back on, so after the restart only music stays at 0 while sound effects are back
            // at 1.
            Click("Music");
            Click("Sound");
            Assert.Equal(0f, AudioManager.Instance.MusicVolume);
            Assert.Equal(0f, AudioManager.Instance.SoundEffectsVolume);
            Assert.NotSame(soundOn, icon.sprite);
            Click("Sound");
            Assert.Same(soundOn, icon.sprite);
            Device.PressKey(KeyCode.Escape);
            Engine.Run(0.5f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<OptionsUI>());

            Restart();
            GameManager game = StartMenu();
            Assert.Equal(0f, AudioManager.Instance.MusicVolume);
            Assert.Equal(1f, AudioManager.Instance.SoundEffectsVolume);
            Click("Options");
            Click("SignOut");
            Assert.True(Shows("Processing"));
            // Sign-out first shows a Processing state, and 1.1 seconds lets it finish, after which
            // the linked service has fallen back to Device and only SignIn is offered.
            Engine.Run(1.1f);
            Assert.Equal(Service.Device, game.UserData.LinkedService);
            Assert.True(Shows("SignIn") && !Shows("SignOut"));
            Click("SignIn");
            Engine.Run(0.5f);
            Assert.Equal(Service.GooglePlay, game.UserData.LinkedService);
            Assert.True(Shows("SignOut") && !Shows("SignIn"));
            // The save file must already hold the signed-in service right after SignIn, so the
            // change has been written to disk and not just kept in memory.
            Assert.Contains("\"linkedService\": 2", File.ReadAllText(Path.Combine(DataPath, "UserData.gls")));

            Click("RateApp");
            Assert.Contains("OpenURL: http://play.google.com/store/apps/details?id=" + Application.identifier, Engine.Log);

            // Clams are set just before ClearData so the test can show that clearing keeps the
            // currency while resetting music to 1 and returning to the Start screen.
            game.UserData.Clams = 40;
            Click("ClearData");
            Engine.Run(1.5f);
            Assert.Equal(40, game.UserData.Clams);
            Assert.Equal(1f, game.UserData.MusicVolume);
            Assert.True(Shows("Start"));
        }

        [Fact]
        public void PromoCodesUnlockOnceAndRejectUnknownOrEmptyCodes()
        {
            GameManager game = StartMenu();
            Click("Close");
            Click("Options");
            Click("Promo");
            // An empty code and an unknown one must both give the same error text.
            foreach (string code in new[] { "", "NOPE" })
            {
                Redeem(code);
                Assert.Equal("Invalid code", Find("Error").text);
            }
            // The code is given in lower case here and in upper case below, and the second is
            // refused as already redeemed, so redemption treats both as one code.
            Redeem("jawsome");
            Engine.Run(0.5f);
            Assert.Equal("GreatWhite", Find("Unlocked").text);
            Assert.False(Shows("Input"));
            Assert.True(Array.Find(game.Sharks, s => s.ID == "GreatWhite").Unlocked);
            Assert.Equal(0, game.UserData.GetSharkData("GreatWhite").Level);

            // Closing and reopening the panel brings the input back, since a successful redeem
            // hides it.
            Click("ClosePromo");
            Click("Promo");
            Redeem("JAWSOME");
            Assert.Equal("Code already redeemed", Find("Error").text);

        }
    }
}
