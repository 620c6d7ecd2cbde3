using System.IO;
using System.Linq;
using DalreLia.Runner;
using Resource;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The selection scene as the main menu's Start (or a level's end) opens it, and a player's taps.
    /// </summary>
    public abstract class SelectionTest : GameTest
    {
        protected static GameManager Game
        {
            get { return GameManager.Instance; }
        }

        /// <summary>
        /// The Main Menu made the HighscoreManager and started the game; aSetup changes its data.
        /// </summary>
        protected static void StartGame(System.Action<UserData> aSetup = null)
        {
            new GameObject("HighscoreManager").AddComponent<HighscoreManager>();
            Game.Initialize();
            // Runs after Initialize, so the changes land on the loaded data and are not replaced
            // by it.
            aSetup?.Invoke(Game.UserData);
        }

        protected static void OpenSelection(params LoadingData[] aData)
        {
            // With no data given, the scene opens on the Menu entry "Character Select"; the 1.5 s
            // run lets the load finish.
            LoadingManager.Instance.LoadScene("Selection", aData.Length > 0 ? aData : new[] { new LoadingData(LoadingDataType.Menu, "Character Select") });
            Engine.Run(1.5f);
        }

        static string PathOf(Transform aTransform)
        {
            // Builds the path from the root down, each name led by "/". A root gives "/Canvas" and
            // its child "/Canvas/Currency"; a null transform ends the recursion with "".
            return aTransform == null ? "" : PathOf(aTransform.parent) + "/" + aTransform.name;
        }

        /// <summary>
        /// The active component of type T at the end of path aPath ("Parent/Name" or "Name").
        /// </summary>
        protected static T Find<T>(string aPath) where T : Component
        {
            // Matching on "/" plus the path means only whole names count, so "Clams" never matches
            // "MoreClams". The first match is returned when several fit, and null when none does.
            return Object.FindObjectsOfType<T>().FirstOrDefault(c => PathOf(c.transform).EndsWith("/" + aPath));
        }

        protected static bool Shown(string aPath)
        {
            // Looks for a Transform, which every object has, so any active object at that path
            // counts as shown.
            return Find<Transform>(aPath) != null;
        }

        protected static string TextOf(string aPath)
        {
            // A path with no active Text makes Find return null, and reading text then throws a
            // NullReferenceException.
            return Find<Text>(aPath).text;
        }

        protected static void Click(string aPath, float aSeconds = 0.5f)
        {
            Button button = Find<Button>(aPath);
            Assert.True(button != null && button.Click(), "press " + aPath);
            Engine.Run(aSeconds);
            Assert.DoesNotContain(Engine.Log, l => l.Contains("Exception"));
        }

        protected UserData Saved()
        {
            UserData data = new UserData();
            // Reads the file on disk, so the asserts see what was saved rather than what is held
            // in memory. Fields absent from the JSON keep the values of a new UserData.
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(DataPath, "UserData.gls")), data);
            return data;
        }

        protected static SharkData Shark(string aID)
        {
            // Array.Find gives null when no shark has that ID.
            return System.Array.Find(Game.Sharks, s => s.ID == aID);
        }
    }

    public class CharacterSelectTests : SelectionTest
    {
        [Fact]
        public void BrowseUnlockUpgradeAndSelectASharkThenEscapeToTheMainMenu()
        {
            StartGame(d => { d.Clams = 60; d.SharkPoints = 600; });
            // The currency is saved and the game restarted, so the values shown below come from
            // the save file.
            Game.SaveUserData();
            Restart();
            StartGame();
            OpenSelection();

            Assert.Equal("600", TextOf("Currency/SharkPoints"));
            Assert.Equal("60", TextOf("Currency/Clams"));
            Assert.Equal("Reef", TextOf("CharacterSelect/Name"));
            // Reef starts at level 0 with an upgrade cost of 500; upgrading later leaves 600 - 500
            // = 100 points.
            Assert.Equal("500", TextOf("Upgrade/Cost"));
            Assert.Equal("Shield", TextOf("AbilityTitle"));
            Assert.Equal("20s", TextOf("Cooldown"));
            Assert.Same(Shark("Reef").AbilityIcon.Disabled, Find<Button>("Ability").image.sprite);

            Click("Next");
            Assert.Equal(1, Find<Resource.UI.ScrollSnapRect>("Carousel").CurrentIndex);
            Assert.Equal("Blue", TextOf("CharacterSelect/Name"));
            Assert.Equal("Blue locked", TextOf("Blue/Locked"));
            Assert.Equal("50", TextOf("Unlock/Cost"));
            Assert.Contains("[AudioManager] SoundEffects plays no clip", Engine.Log);

            // Unlocking Blue costs 50 clams, leaving 60 - 50 = 10, and saves Blue at level 0,
            // whose upgrade costs 800.
            Click("Unlock");
            Assert.True(Shark("Blue").Unlocked);
            Assert.False(Shown("Blue/Locked"));
            Assert.Equal("10", TextOf("Currency/Clams"));
            Assert.Equal(10, Saved().Clams);
            Assert.Equal(0, Saved().GetSharkData("Blue").Level);
            Assert.Equal("800", TextOf("Upgrade/Cost"));

            Click("Previous");
            Assert.Equal("Reef", TextOf("CharacterSelect/Name"));
            // The upgrade icon shows because 600 points cover the 500 cost.
            Assert.True(Find<SelectStatUI>("Chomp").UpgradeIcon.enabled);
            Click("Upgrade");
            Assert.Equal(1, Shark("Reef").Level);
            Assert.Same(Find<SelectStatUI>("Chomp").Sprites[2], Find<Image>("Chomp/Value").sprite);
            Assert.Single(Find<RectTransform>("Ranks").GetComponentsInChildren<Text>());
            Assert.True(Find<SelectStatUI>("Chomp").GetComponentInChildren<ParticleSystem>().isPlaying);
            Assert.Equal("100", TextOf("Currency/SharkPoints"));
            Assert.True(Saved().HasUpgraded);
            Assert.Equal(1, Saved().GetSharkData("Reef").Level);

            // Stat descriptions close each other; the facts and ability popups show the shark's texts.
            Click("Chomp");
            Assert.True(Shown("Chomp/Description"));
            Click("Speed");
            Assert.False(Shown("Chomp/Description"));
            Assert.True(Shown("Speed/Description"));
            Click("Habitat");
            Assert.Equal("The Reef shark lives in warm coastal waters.", TextOf("Facts/Body"));
            Click("Facts/Close");
            Assert.False(Shown("Facts"));
            Click("Ability");
            Assert.Equal("Blocks the next hit.", TextOf("AbilityDescription/Text"));
            // The ability popup hides on its own within 3 s.
            Engine.Run(3f);
            Assert.False(Shown("AbilityDescription"));

            Click("Select");
            Assert.Same(Shark("Reef"), Game.CurrentShark);
            Assert.True(Shown("LevelSelect"));
            Assert.False(Shown("CharacterSelect"));

            // A shark chosen from the level confirmation shows there at once.
            Click("Tropics_01");
            // Opening the shark selection from Tropics_01's confirmation, choosing Blue and
            // selecting returns to the confirmation, which shows Blue straight away.
            Click("Character");
            Click("Next");
            Click("Select");
            Assert.Equal("Blue", TextOf("Shark"));
            Assert.Same(Shark("Blue").Icon, Find<Image>("SharkIcon").sprite);
            Click("Close");

            // Escape starts loading the Main Menu; the 0.2 s run lets the key be handled.
            Device.PressKey(KeyCode.Escape);
            Engine.Run(0.2f);
            Assert.True(LoadingManager.Instance.LoadingOperationExists("Main Menu"));
        }

        [Fact]
        public void PurchaseBranchesOpenTheStoreOrDoNothing()
        {
            StartGame(d => { d.Clams = 10; d.SharkPoints = 100; });
            // Set after StartGame so the selection opens with GreatWhite already at level 3, which
            // the test treats as max level.
            Shark("GreatWhite").Level = 3;
            OpenSelection();

            // Too few points to upgrade: the shark point store opens and nothing is taken.
            Click("Upgrade");
            Assert.True(Shown("StoreUI(Clone)/SharkPoints"));
            Assert.False(Shown("StoreUI(Clone)/Clams"));
            Assert.Equal(0, Shark("Reef").Level);
            Assert.Equal(100, Game.UserData.SharkPoints);
            Click("StoreUI(Clone)/Close");

            // Too few clams to unlock: the clam store; selecting the locked shark does nothing.
            Click("Next");
            // 10 clams fall short of Blue's 50, so the clam store opens instead.
            Click("Unlock");
            Assert.True(Shown("StoreUI(Clone)/Clams"));
            Assert.False(Shark("Blue").Unlocked);
            // Selecting the still-locked Blue keeps the selection screen open and leaves Reef as
            // the current shark.
            Click("Select");
            Assert.True(Shown("CharacterSelect"));
            Assert.False(Shown("LevelSelect"));
            Assert.Same(Shark("Reef"), Game.CurrentShark);

            // At max level only the max label shows.
            Click("Next");
            Assert.Equal("GreatWhite", TextOf("CharacterSelect/Name"));
            Assert.True(Shown("CharacterSelect/Max"));
            Assert.False(Shown("CharacterSelect/Upgrade") || Shown("CharacterSelect/Unlock"));
        }
    }
}
