/*
 * Builds the selection scene in code from assets loaded out of Resources. The GameManager asset
 * supplies the environments, levels and sharks that the map nodes and carousel pages are generated
 * from. One StoreUI prefab is shared by character select, the confirmation screen and its net
 * service panel. BuildSelection creates the manager and UI root, calls the three section builders
 * and hands what they return to SelectionSceneUI, then sets up the cinematics. Most clicks get
 * persistent listeners through UnityEventTools. The carousel's page change and the stat buttons
 * use runtime listeners instead.
 */
using DalreLia.Runner;
using Resource;
using Resource.UI;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Reached from Scenes.Register through the partial declaration there. It hands
        /// BuildSelection to the engine under the selection scene's name.
        /// </summary>
        static partial void RegisterSelection()
        {
            Engine.RegisterScene(GameManager.SelectionScene, BuildSelection);
        }

        /// <summary>
        /// The selection scene: its manager and UI root with the currency counters, the options
        /// button, the level map, character select and the confirmation screen, and the cinematics
        /// with their overlay and skip button.
        /// </summary>
        static void BuildSelection()
        {
            // Resources.Load returns null for a missing asset, and BuildLevelSelect and
            // BuildCharacterSelect read aData.Environments and aData.Sharks without a check.
            GameManager data = Resources.Load<GameManager>("GameManager");
            StoreUI store = Resources.Load<StoreUI>("UI/StoreUI");
            SelectionSceneManager manager = Build.Object<SelectionSceneManager>("SelectionSceneManager");
            SelectionSceneUI ui = Build.Object<SelectionSceneUI>("SelectionUI");
            Transform root = ui.transform;
            CurrencyUI currency = Build.Object<CurrencyUI>("Currency", root);
            Build.Set(currency, "sharkPoints", Currency("SharkPoints", currency.transform), "clams", Currency("Clams", currency.transform));
            AddOptionsButton(root);
            // The map gets ui so that its Sharks button can call ui.DisplayCharacterUI.
            Build.Set(ui, "levelSelectUI", BuildLevelSelect(root, ui, data), "characterSelectUI", BuildCharacterSelect(root, data, store), "confirmationUI", BuildConfirmation(root, store));
            Build.Set(manager, "sceneUI", ui, "backgroundMusic", "swsd_main_menu_music");

            CinematicManager cinematics = Build.Object<CinematicManager>("Cinematics");
            Image overlay = Build.Image("Overlay", cinematics.transform);
            // The overlay is black at zero alpha and starts inactive. CinematicManager reaches it
            // only through the FadeElement that holds it as its graphic.
            overlay.color = new Color(0f, 0f, 0f, 0f);
            overlay.gameObject.SetActive(false);
            // Every Cinematic under a Resources "Cinematics" folder is loaded. The skip button
            // calls the scene manager's SkipCinematic, not a method on the cinematic manager.
            Build.Set(cinematics, "cinematics", Resources.LoadAll<Cinematic>("Cinematics"), "overlay", Build.Set(new FadeElement(), "graphic", overlay),
                "skipButton", Build.Button("Skip", cinematics.transform, manager.SkipCinematic));
        }

        static CurrencyElement Currency(string aName, Transform aParent)
        {
            Text amount = Build.Text(aName, aParent, "0");
            // One Text serves twice: its GameObject as root and the Text itself as amount.
            return Build.Set(new CurrencyElement(), "root", amount.gameObject, "amount", amount);
        }

        /// <summary>
        /// A Text shown through aFormat (TextElement takes the text it starts with as its format).
        /// </summary>
        static TextElement TextElement(string aName, Transform aParent, string aFormat = "")
        {
            // With the default empty format the text starts blank. Callers pass "Level {0}" or
            // "{0}s", which read as "Level 3" or "3s" for a value of 3.
            return Build.Set(new TextElement(), "textField", Build.Text(aName, aParent, aFormat));
        }

        /// <summary>
        /// The map: each environment's levels as nodes with their lock and three stars.
        /// </summary>
        static LevelSelectUI BuildLevelSelect(Transform aRoot, SelectionSceneUI aUI, GameManager aData)
        {
            LevelSelectUI map = Build.Object<LevelSelectUI>("LevelSelect", aRoot);
            foreach (EnvironmentData environment in aData.Environments)
            {
                // Each environment's ID label is also the parent of that environment's level
                // buttons.
                Transform area = Build.Text(environment.ID, map.transform, environment.ID).transform;
                foreach (LevelData level in environment.Levels)
                {
                    Button button = Build.Button(level.ID, area);
                    MapLevelNode node = button.gameObject.AddComponent<MapLevelNode>();
                    UnityEventTools.AddPersistentListener(button.onClick, node.Select);
                    // Stars are named Star1 to Star3 from i + 1, and each shows "*". The array
                    // length fixes each node at three stars.
                    GameObject[] stars = new GameObject[3];
                    for (int i = 0; i < stars.Length; i++)
                    {
                        stars[i] = Build.Text("Star" + (i + 1), button.transform, "*").gameObject;
                    }
                    Build.Set(node, "id", level.ID, "environment", environment.Environment, "stars", stars, "lockIcon", Build.Text("Locked", button.transform, "Locked").gameObject);
                }
            }
            // The Sharks button switches to character select by calling DisplayCharacterUI with
            // true.
            UnityEventTools.AddBoolPersistentListener(Build.Button("Sharks", map.transform).onClick, aUI.DisplayCharacterUI, true);
            map.gameObject.SetActive(false);
            return map;
        }

        /// <summary>
        /// Character select: the carousel of sharks with its arrows, the shark's name, ranks, unlock,
        /// upgrade or max button, stats, ability and facts, and the select and back buttons.
        /// </summary>
        static CharacterSelectUI BuildCharacterSelect(Transform aRoot, GameManager aData, StoreUI aStore)
        {
            CharacterSelectUI select = Assets.Popup<CharacterSelectUI>("CharacterSelect", aRoot);
            Transform t = select.transform;
            ScrollSnapRect carousel = Build.Object<ScrollSnapRect>("Carousel", t);
            // This is a runtime listener. Each page change calls DisplayCharacter.
            carousel.OnPageChanged.AddListener(select.DisplayCharacter);
            // There is one Character per entry of aData.Sharks, in the same order, so index i
            // matches the shark, its page and its Character.
            CharacterSelectUI.Character[] characters = new CharacterSelectUI.Character[aData.Sharks.Length];
            for (int i = 0; i < characters.Length; i++)
            {
                Animator page = Build.Object<Animator>(aData.Sharks[i].ID, carousel.transform);
                // Pages sit 10 units apart along x: the first at 0 and the third (i = 2) at 20.
                page.transform.localPosition = new Vector3(i * 10f, 0f, 0f);
                GameObject lockIcon = Build.Text("Locked", page.transform, aData.Sharks[i].ID + " locked").gameObject;
                lockIcon.SetActive(false);
                characters[i] = Build.Set(new CharacterSelectUI.Character(), "animator", page, "lockIcon", lockIcon);
            }
            // Each tuple pairs an arrow's name with the carousel method that turns the page.
            foreach ((string name, UnityAction turn) in new (string, UnityAction)[] { ("Previous", carousel.PreviousScreen), ("Next", carousel.NextScreen) })
            {
                Button arrow = Build.Button(name, t, turn);
                CharacterSelectArrow sound = Build.Set(arrow.gameObject.AddComponent<CharacterSelectArrow>(), "pressArrowSFX", new AudioClipExtended());
                // A second, persistent listener on the same click calls PressArrow on the
                // CharacterSelectArrow that holds the press sound.
                UnityEventTools.AddPersistentListener(arrow.onClick, sound.PressArrow);
            }

            CharacterSelectUI.PurchaseButton[] buttons = new CharacterSelectUI.PurchaseButton[3];
            for (int i = 0; i < buttons.Length; i++)
            {
                // Index 0 is an Unlock button and index 1 an Upgrade button, and both call
                // select.Purchase. Index 2 is only a "Max" text. CharacterSelectUI receives them
                // as one array in this order.
                GameObject button = i < 2 ? Build.Button(i == 0 ? "Unlock" : "Upgrade", t, select.Purchase).gameObject : Build.Text("Max", t, "Max").gameObject;
                // Only the two real buttons get a Cost text; the Max entry's cost is null.
                buttons[i] = Build.Set(new CharacterSelectUI.PurchaseButton(), "root", button, "cost", i < 2 ? Build.Text("Cost", button.transform) : null);
            }

            string[] statNames = { "Chomp", "Speed", "Stamina" };
            // Descriptions pair with statNames by index. Because stats is sized from statNames,
            // this array needs at least as many entries or the loop throws.
            string[] statDescriptions = { "How much each bite takes.", "How fast the shark swims.", "How long the shark lasts." };
            SelectStatUI[] stats = new SelectStatUI[statNames.Length];
            for (int i = 0; i < stats.Length; i++)
            {
                Button button = Build.Button(statNames[i], t);
                SelectStatUI stat = stats[i] = button.gameObject.AddComponent<SelectStatUI>();
                // stat is declared inside the loop, so each lambda captures its own SelectStatUI
                // rather than the last one.
                button.onClick.AddListener(() => select.OpenStatPopup(stat));
                BasePopupUI description = Assets.Popup<BasePopupUI>("Description", button.transform);
                Build.Text("Text", description.transform, statDescriptions[i]);
                Sprite[] sprites = new Sprite[5];
                for (int s = 0; s < sprites.Length; s++)
                {
                    sprites[s] = Build.Blank();
                }
                Build.Set(stat, "title", Build.Text("Title", button.transform, statNames[i]), "value", Build.Image("Value", button.transform), "upgradeIcon", Build.Image("Upgrade", button.transform),
                    "upgradeParticles", Build.Object<ParticleSystem>("Particles", button.transform), "sprites", sprites, "descriptionPopup", description);
            }

            Button ability = Build.Button("Ability", t, select.OpenAbilityPopup);
            ability.image = ability.GetComponent<Image>();
            BasePopupUI abilityPopup = Assets.Popup<BasePopupUI>("AbilityDescription", t);
            InformationPopup facts = Assets.Popup<InformationPopup>("Facts", t);
            Build.Set(facts, "header", Build.Text("Header", facts.transform, "Sharkopedia"), "body", Build.Text("Body", facts.transform));
            // Close calls the action returned by Assets.SetActive(facts) with false.
            UnityEventTools.AddBoolPersistentListener(Build.Button("Close", facts.transform).onClick, Assets.SetActive(facts), false);
            // Each button passes its lowercase id, "habitat" or "diet", to select.OpenDetails.
            foreach ((string name, string id) in new[] { ("Habitat", "habitat"), ("Diet", "diet") })
            {
                UnityEventTools.AddStringPersistentListener(Build.Button(name, t).onClick, select.OpenDetails, id);
            }
            Build.Button("Select", t, select.Select);
            Build.Button("Back", t, select.ReturnToLevelUI);

            // The ability popup's text field is a child of abilityPopup, and the three sound
            // fields get new AudioClipExtended objects.
            return Build.Set(select, "characters", characters, "characterCarousel", carousel, "characterName", Build.Text("Name", t), "detailsPopup", facts,
                "rankContainer", Build.Object<RectTransform>("Ranks", t), "rankIconPrefab", Resources.Load<GameObject>("UI/RankIcon"), "buttons", buttons, "storeMenuPrefab", aStore, "stats", stats,
                "abilityButton", ability, "abilityTitle", TextElement("AbilityTitle", t), "abilityUpgradeIcon", Build.Image("AbilityUpgrade", t),
                "abilityUpgradeParticles", Build.Object<ParticleSystem>("AbilityParticles", t), "abilityDescriptionPopup", abilityPopup, "abilityDescriptionPopupLifespan", 3f,
                "abilityDescriptionTextField", Build.Text("Text", abilityPopup.transform), "cooldownText", TextElement("Cooldown", t, "{0}s"),
                "popupSFX", new AudioClipExtended(), "upgradeSFX", new AudioClipExtended(), "unlockSFX", new AudioClipExtended());
        }

        /// <summary>
        /// The confirmation screen with its power-up panel and net service panel.
        /// </summary>
        static ConfirmationUI BuildConfirmation(Transform aRoot, StoreUI aStore)
        {
            ConfirmationUI confirmation = Assets.Popup<ConfirmationUI>("Confirmation", aRoot);
            Transform t = confirmation.transform;
            ImageElement[] stars = new ImageElement[3];
            for (int i = 0; i < stars.Length; i++)
            {
                // Each star gets an image named Star1 to Star3 and a blank sprite as its disabled
                // sprite.
                stars[i] = Build.Set(new ImageElement(), "image", Build.Image("Star" + (i + 1), t), "disabledSprite", Build.Blank());
            }
            Button cinematic = Build.Button("Cinematic", t);
            UnityEventTools.AddBoolPersistentListener(cinematic.onClick, confirmation.WatchCinematic, false);
            Button back = Build.Button("Close", t);
            // Close hides the confirmation through the action that Assets.SetActive returns. The
            // same button is set as backgroundButton below.
            UnityEventTools.AddBoolPersistentListener(back.onClick, Assets.SetActive(confirmation), false);
            Build.Button("Character", t, confirmation.DisplayCharacterSelectUI);
            // Play does not call confirmation.Play directly. That call sits on the net panel's
            // NoCleanup button.
            Build.Button("Play", t, confirmation.DisplayNetServiceUI);

            Transform powerUps = Assets.Popup<Animator>("PowerUps", t).transform;
            string[] powers = { "Invincibility", "Freeze", "Magnet" };
            for (int i = 0; i < powers.Length; i++)
            {
                // The index into powers is the int passed to ContinueAfterPowerUp: Invincibility
                // 0, Freeze 1, Magnet 2. Reordering the array changes what each button sends.
                UnityEventTools.AddIntPersistentListener(Build.Button(powers[i], powerUps).onClick, confirmation.ContinueAfterPowerUp, i);
            }
            Build.Button("NoPowerUp", powerUps, confirmation.OpenNetServiceUI);

            NetCleanupUI net = Assets.Popup<NetCleanupUI>("NetService", t, "HideSelf");
            Build.Text("Title", net.transform, "Clear the nets: 8 clams, 16 with a power-up");
            Build.Button("Cleanup", net.transform, net.PurchaseService);
            Build.Button("NoCleanup", net.transform, confirmation.Play);
            Build.Button("Close", net.transform, net.Close);
            // The net panel keeps the confirmation as conUI, and its animator is the Animator on
            // its own object.
            Build.Set(net, "storeMenuPrefab", aStore, "upgradeSFX", new AudioClipExtended(), "conUI", confirmation, "animator", net.GetComponent<Animator>());

            // netServiceUI and powerupUI are passed as GameObjects, not components.
            return Build.Set(confirmation, "levelHeader", TextElement("Environment", t), "levelDetail", TextElement("Level", t, "Level {0}"), "stars", stars,
                "levelHighscoreText", Build.Text("Highscore", t), "watchCinematicButton", cinematic, "characterIcon", Build.Image("SharkIcon", t), "characterName", TextElement("Shark", t),
                "playSFX", new AudioClipExtended(), "netServiceUI", net.gameObject, "powerupUI", powerUps.gameObject, "storeMenuPrefab", aStore,
                "upgradeSFX", new AudioClipExtended(), "backgroundButton", back);
        }
    }
}
