/*
 * Walks the Selection scene's level map: locked and unlocked levels, the confirmation panel,
 * character select opened over it, buying power-ups, the net service cleanup, and the intro and
 * outro cinematics. Each test seeds user data through StartGame, then opens the selection scene,
 * in some tests straight onto the level menu through the LevelSelect loading data, and clicks
 * through by object path. Clam costs are followed in Game.UserData and Saved(). A chosen power
 * sits in Game.tempPower while the net service panel is open and lands in Game.sPower once paid
 * for. The tests stop once LoadingManager holds a "Play" operation, without entering the level.
 */
using Resource;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LevelMapTests : SelectionTest
    {
        /// <summary>
        /// Loading data that opens the selection scene directly on the level menu.
        /// </summary>
        static readonly LoadingData LevelSelect = new LoadingData(LoadingDataType.Menu, "Level Select");

        /// <summary>
        /// Back from a level: the level menu with aClams and the level unlocked.
        /// </summary>
        static void ReturnToLevelMenu(int aClams, string aUnlockedLevel)
        {
            // Recording rank 0 for a level is how these tests unlock it without giving it stars.
            StartGame(d => { d.Clams = aClams; d.UpdateLevelRank(Game.GetLevel(aUnlockedLevel), 0); });
            Game.CurrentShark = Shark("Reef");
            OpenSelection(LevelSelect);
        }

        [Fact]
        public void ChooseALevelAPowerUpAndPlayItsIntroCinematic()
        {
            // Tropics_01 is cleared with rank 2 and a highscore of 250, while Tropics_02 stays
            // locked.
            StartGame(d => { d.UpdateLevelRank(Game.GetLevel("Tropics_01"), 2); d.GetLevelData("Tropics_01").SetHighscore(250); });
            OpenSelection();
            Click("Select");
            Assert.False(Shown("Tropics_01/Locked"));
            Assert.True(Shown("Tropics_01/Star2"));
            Assert.False(Shown("Tropics_01/Star3"));
            Assert.True(Shown("Tropics_02/Locked"));
            Click("Tropics_02");
            // Clicking a locked level opens no confirmation.
            Assert.False(Shown("Confirmation"));

            Click("Tropics_01");
            Assert.Equal("Tropics_01", Game.CurrentLevel.ID);
            Assert.Equal("Tropics", TextOf("Confirmation/Environment"));
            Assert.Equal("Level 1", TextOf("Confirmation/Level"));
            Assert.Equal("Highscore: 250", TextOf("Confirmation/Highscore"));
            Assert.Equal("Reef", TextOf("Confirmation/Shark"));
            Assert.Same(Shark("Reef").Icon, Find<Image>("Confirmation/SharkIcon").sprite);
            // The earned Star2 and the unearned Star3 use different sprites.
            Assert.NotSame(Find<Image>("Confirmation/Star2").sprite, Find<Image>("Confirmation/Star3").sprite);
            Assert.False(Shown("Confirmation/Cinematic"));

            // The character button opens character select over it; Select closes back onto it,
            // and Escape closes character select, then the confirmation.
            Click("Confirmation/Character");
            Click("Select");
            Assert.True(Shown("Confirmation") && !Shown("CharacterSelect"));
            Click("Confirmation/Character");
            Device.PressKey(KeyCode.Escape);
            Engine.Run(0.5f);
            Assert.True(Shown("Confirmation") && !Shown("CharacterSelect"));
            Device.PressKey(KeyCode.Escape);
            Engine.Run(0.5f);
            Assert.False(Shown("Confirmation"));
            Assert.True(Shown("LevelSelect"));

            // Too few clams for a power-up opens the clam store; with 8 it is charged and the
            // unseen intro cinematic plays (marked viewed) and can be skipped into the level.
            Click("Tropics_01");
            Click("Confirmation/Play");
            Assert.True(Shown("PowerUps"));
            // With no clams, the power-up opens the clam store and no power is set.
            Click("Invincibility");
            Assert.True(Shown("StoreUI(Clone)/Clams"));
            Assert.Equal(SecondPower.None, Game.sPower);
            Click("StoreUI(Clone)/Close");
            Game.UserData.Clams = 10;
            Click("Invincibility", 1.5f);
            // 10 - 8 = 2, so the power-up costs 8 clams, and the charge is saved.
            Assert.Equal(2, Saved().Clams);
            Assert.Equal(SecondPower.Invincibility, Game.sPower);
            Assert.True(Saved().WasCinematicViewed("Tropics_Intro"));
            Assert.Contains("[AudioManager] BackgroundMusic plays Tropics_Intro_Music (loop)", Engine.Log);
            // The cinematic plays without any loading; Skip then starts loading Play.
            Assert.False(LoadingManager.Instance.IsLoading);
            Click("Cinematics/Skip", 0.8f);
            Assert.True(LoadingManager.Instance.LoadingOperationExists("Play"));
        }

        [Fact]
        public void NetServiceOfALaterLevelCostsEightMoreWithAPowerUpAndCloseDropsThePower()
        {
            ReturnToLevelMenu(15, "Tropics_03");
            Click("Tropics_03");
            Click("Confirmation/Play");
            Click("Freeze");
            Assert.Equal(SecondPower.Freeze, Game.tempPower);
            Assert.True(Shown("NetService"));
            // The power-up's 8 plus the cleanup's 8 make 16, one more than the 15 held, so Cleanup
            // opens the store and charges nothing.
            Click("Cleanup");
            Assert.True(Shown("StoreUI(Clone)/Clams"));
            Assert.Equal(15, Game.UserData.Clams);
            Click("StoreUI(Clone)/Close");
            Click("NetService/Close");
            Assert.False(Shown("NetService"));
            // Closing the net service panel drops the pending power.
            Assert.Equal(SecondPower.None, Game.tempPower);

            // Declining the cleanup still charges the pending power when Play starts the level.
            Click("Confirmation/Play");
            Click("Magnet");
            Click("NoCleanup");
            // Only the power-up is charged, 15 - 8 = 7, and the nets stay shown.
            Assert.Equal(7, Saved().Clams);
            Assert.Equal(SecondPower.Magnet, Game.sPower);
            Assert.False(Game.doHideNets);
            Assert.True(LoadingManager.Instance.LoadingOperationExists("Play"));
        }

        [Fact]
        public void CleanupWithAPowerUpCostsSixteenAndHidesTheNets()
        {
            ReturnToLevelMenu(16, "Arctic_03");
            Click("Arctic_03");
            Click("Confirmation/Play");
            Click("Freeze");
            Click("Cleanup");
            // Exactly 16 clams pay for both, leaving 0, and the nets are hidden.
            Assert.Equal(0, Saved().Clams);
            Assert.True(Game.doHideNets);
            Assert.Equal(SecondPower.Freeze, Game.sPower);
            Assert.True(LoadingManager.Instance.LoadingOperationExists("Play"));
        }

        [Fact]
        public void ViewedIntroGoesStraightToPlayAndCanBeWatchedAgain()
        {
            StartGame(d => d.UpdateCinematic("Tropics_Intro"));
            Game.CurrentShark = Shark("Reef");
            OpenSelection(LevelSelect);
            Click("Tropics_01");
            // Replays the viewed intro from the panel; after 7 seconds the main menu music is back
            // and nothing is loading.
            Click("Confirmation/Cinematic", 7f);
            Assert.Contains("[AudioManager] BackgroundMusic plays Tropics_Intro_Music (loop)", Engine.Log);
            Assert.Equal("[AudioManager] BackgroundMusic plays swsd_main_menu_music (loop)", Engine.Log.FindLast(l => l.Contains("BackgroundMusic")));
            Assert.False(LoadingManager.Instance.IsLoading);

            Click("Confirmation/Play");
            // NoPowerUp starts loading straight away, with no cinematic because the intro was
            // already viewed.
            Click("NoPowerUp");
            Assert.True(LoadingManager.Instance.LoadingOperationExists("Play"));
        }

        [Fact]
        public void OutroLoadingDataShowsTheOutroBeforeTheLevelMenu()
        {
            StartGame();
            // Two entries follow the menu entry: the outro cinematic and then Tropics_10.
            OpenSelection(LevelSelect, new LoadingData(LoadingDataType.Cinematic, "Tropics_Outro"), new LoadingData(LoadingDataType.Level, "Tropics_10"));
            Assert.True(Saved().WasCinematicViewed("Tropics_Outro"));
            Assert.Contains("[AudioManager] BackgroundMusic plays Tropics_Outro_Music (loop)", Engine.Log);
            Assert.False(Shown("LevelSelect"));
            // The outro keeps the level menu hidden until 6 seconds have run.
            Engine.Run(6f);
            Assert.True(Shown("LevelSelect"));
            Assert.False(Shown("Cinematics/Overlay"));
        }
    }
}
