/*
 * Builds the playing assets: one shared shark animator and a shark prefab per SharkData, modules
 * for every environment from the text layouts, the coin, the countdown and the pause popup.
 * RegisterModule turns each layout into five lanes. Item then turns each character into a
 * collectible or obstacle at its x, on the prey and obstacle layers that the sharks' power masks
 * also use. The generic Item is also used by the boss methods to place the heal's health item and
 * the ice walls.
 */
using System.Collections.Generic;
using DalreLia.Runner;
using Resource;
using Resource.Pooling;
using Resource.Properties;
using Resource.Utils;
using UnityEditor.Events;
using UnityEngine;

namespace Host
{
    public static partial class Assets
    {
        /// <summary>
        /// Layers of the modules' objects: what the shark eats (Freeze's bare layer 9) and what it
        /// runs into; the powers' layer masks name them.
        /// </summary>
        public const int PreyLayer = 9, ObstacleLayer = 10;

        /// <summary>
        /// Module layouts after the environment's prefix: one string per lane from the top, one
        /// character per world unit: f fish, m fish swimming down from the lane above, h health item,
        /// x hazard, w wall, d deduction object, n net.
        /// </summary>
        static readonly Dictionary<string, string[]> Layouts = new Dictionary<string, string[]>
        {
            { "Entrance", new[] { "", "", "..........h....f...f", "", "" } },
            { "Fish", new[] { "....f.f.f", "..............m", "..f.f.....h.f.f.f", "......f.f.f", "" } },
            { "Hazards", new[] { "", "......d", "....x.....h...x", "..........wwww", "...f.f.f" } },
            { "Nets", new[] { "", "", "...h.....n......f", "", "" } },
            { "Boss", new string[5] },
            { "Exit", new string[5] },
        };

        /// <summary>
        /// Every environment gets all six layouts, and every shark shares one animator.
        /// </summary>
        static partial void RegisterPlay()
        {
            // The shark's states, each tagged with its name (SharkController looks for "Idle"), and the
            // boss chomp of layer 2 that it waits out.
            RuntimeAnimatorController animator = new RuntimeAnimatorController("Shark");
            // The three base-layer states loop, and each is reached from a null from-state by a
            // trigger of its own name.
            foreach (string state in new[] { "Idle", "Dead", "Immobilized" })
            {
                animator.AddState(state).SetTag(state).SetLoop();
                animator.AddTransition(null, state).OnTrigger(state);
            }
            // Layer 2 rests in None; the Boss Chomp trigger plays Chomp for 0.3 and then returns
            // to None.
            animator.AddState("None", 1f, 2).SetLoop();
            animator.AddState("Chomp", 0.3f, 2).SetTag("Chomp").SetNext("None");
            animator.AddTransition(null, "Chomp", 2).OnTrigger("Boss Chomp");

            GameManager manager = Resources.Load<GameManager>("GameManager");
            foreach (SharkData data in manager.Sharks)
            {
                RegisterShark(data, animator);
            }
            foreach (EnvironmentData environment in manager.Environments)
            {
                // The prefix is the first level's entrance id with every "Entrance" removed; for
                // example, X_Entrance gives X_ and modules X_Fish to X_Exit. Each environment
                // needs at least one level.
                string prefix = environment.Levels[0].EntranceModuleID.Replace("Entrance", "");
                foreach (KeyValuePair<string, string[]> layout in Layouts)
                {
                    RegisterModule(environment.ModulesDirectory, prefix + layout.Key, layout.Value);
                }
            }

            // The coin prefab is named Coin, the same path the sharks store as coinPath, and
            // floats with a blank sprite.
            Build.Prefab<Floater>("Coin").gameObject.AddComponent<SpriteRenderer>().sprite = Build.Blank();

            CountdownUI countdown = Build.Prefab<CountdownUI>("UI/CountdownUI");
            RuntimeAnimatorController count = new RuntimeAnimatorController("Countdown");
            count.AddState("Idle");
            // Open runs for 3, with DecrementCountdown at 1 and 2 and Complete at 3; then Done
            // waits 0.5 and calls DestroyPopup.
            count.AddState("Open", 3f).SetTag("Open").SetNext("Done").AddEvent(1f, "DecrementCountdown").AddEvent(2f, "DecrementCountdown").AddEvent(3f, "Complete");
            count.AddState("Done", 0.5f).AddEvent(0.5f, "DestroyPopup");
            count.AddTransition(null, "Open").OnTrigger("Open");
            countdown.GetComponent<Animator>().runtimeAnimatorController = count;
            Build.Set(countdown, "textField", Build.Text("Count", countdown.transform));

            PauseUI pause = Build.Prefab<PauseUI>("UI/PauseUI");
            pause.GetComponent<Animator>().runtimeAnimatorController = Popup("DestroyPopup");
            Build.Text("Title", pause.transform, "Paused");
            Build.Set(pause, "characterIcon", Build.Image("Character", pause.transform));
            // Resume passes false to the callback that SetActive(pause) returns.
            UnityEventTools.AddBoolPersistentListener(Build.Button("Resume", pause.transform).onClick, SetActive(pause), false);
            // Both navigation buttons call NavigateToLevelSelect, LevelSelect with false and
            // CharacterSelect with true.
            UnityEventTools.AddBoolPersistentListener(Build.Button("LevelSelect", pause.transform).onClick, pause.NavigateToLevelSelect, false);
            UnityEventTools.AddBoolPersistentListener(Build.Button("CharacterSelect", pause.transform).onClick, pause.NavigateToLevelSelect, true);
        }

        /// <summary>
        /// A shark: its collider and animator, its own ability, the three second powers (Freeze is
        /// also the script walls and death report to) and the point coins fly from.
        /// </summary>
        static void RegisterShark(SharkData aData, RuntimeAnimatorController aAnimator)
        {
            SharkController shark = Build.Prefab<SharkController>(aData.PrefabFilePath);
            // Each shark prefab gets a 1.5 by 1 box, a blank sprite and the shared animator.
            shark.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1f);
            shark.gameObject.AddComponent<SpriteRenderer>().sprite = Build.Blank();
            shark.gameObject.AddComponent<Animator>().runtimeAnimatorController = aAnimator;
            // The masks come from the layers: prey is 1 << 9 = 512, obstacles 1 << 10 = 1024, and
            // Freeze takes both, 1536.
            LayerMask prey = 1 << PreyLayer, obstacles = 1 << ObstacleLayer;
            // The shark's own ability follows its ID: Reef gets a shield of strength 1, Blue a
            // stamina boost of 40, and any other ID a Clear Path of size 1 by 1.5, direction right
            // and distance 12 on the obstacle layer.
            Ability own = aData.ID == "Reef" ? Power<Shield>(shark, "shield", "strength", 1)
                : aData.ID == "Blue" ? Power<StaminaBoost>(shark, "stamina_boost", "amount", 40f)
                : Power<ClearPath>(shark, "clear_path", "collisionLayers", obstacles, "size", new Vector2(1f, 1.5f), "direction", Vector2.right, "distance", 12f);
            Freeze freeze = Power<Freeze>(shark, "freeze", "freezeLayers", (LayerMask)(prey | obstacles), "duration", 5f, "area", new Vector2(20f, 10f));
            // The same Freeze is stored as both freeze and freezeScript; precisionTapping is off
            // only for Reef.
            Build.Set(shark, "abilities", new[] { own }, "freeze", freeze, "freezeScript", freeze,
                "invincibility", Power<Invincibility>(shark, "invincibility", "duration", 5f),
                "magnet", Power<Magnet>(shark, "magnet", "magnetLayers", prey, "duration", 5f, "area", new Vector2(12f, 10f), "strength", 10f),
                "coinSpawnPoint", Build.Object("Coin Spawn", shark.transform).transform, "coinPath", "Coin", "chompAudio", Scenes.Clip("swsd_chomp_sfx"),
                "precisionTapping", aData.ID != "Reef");
        }

        static T Power<T>(Component aShark, string aID, params object[] aFields) where T : Ability
        {
            // Each power is a child named by its id with an inactive particle child; the id is set
            // before aFields, so an id in aFields would replace it.
            T power = Build.Object<T>(aID, aShark.transform);
            ParticleSystem particles = Build.Object<ParticleSystem>("Particles", power.transform);
            particles.gameObject.SetActive(false);
            Build.Set(power, "id", aID, "particleSystem", particles);
            return Build.Set(power, aFields);
        }

        /// <summary>
        /// A module 20 units long with five lanes 2 units apart, its objects placed by the layout.
        /// </summary>
        static void RegisterModule(string aDirectory, string aID, string[] aLanes)
        {
            Module module = Build.Prefab<Module>(aDirectory + "/" + aID);
            Lane[] lanes = new Lane[aLanes.Length];
            for (int i = 0; i < lanes.Length; i++)
            {
                // Lanes are numbered from 1 and placed 2 apart, from y 4 down to y -4 for five
                // layout strings.
                lanes[i] = Build.Set(Build.Object<Lane>("Lane " + (i + 1), module.transform), "index", i + 1);
                lanes[i].transform.localPosition = new Vector3(0f, 4f - 2f * i, 0f);
                // A null lane string, as in the Boss and Exit layouts, gives an empty lane; each
                // character's index is its x, so ....f.f.f puts fish at x 4, 6 and 8.
                for (int x = 0; aLanes[i] != null && x < aLanes[i].Length; x++)
                {
                    Item(aLanes[i][x], lanes[i].transform, x);
                }
            }
            // Every module is 20 long, whatever its layout.
            Build.Set(module, "id", aID, "length", 20f, "lanes", lanes);
        }

        static void Item(char aKind, Transform aLane, float aX)
        {
            // Characters with no case, such as '.', place nothing.
            switch (aKind)
            {
                case 'f': Item<EdibleFish>("Fish", aLane, aX, PreyLayer, "type", CollectibleType.Point, "score", 10); break;
                // A lane's health item restores 40, while the boss heal's item restores 30.
                case 'h': Item<Collectible>("Health", aLane, aX, PreyLayer, "type", CollectibleType.Health, "health", 40f); break;
                case 'x': Item<Obstacle>("Hazard", aLane, aX, ObstacleLayer, "id", "rock", "type", ObstacleType.Hazard, "damage", 20f); break;
                case 'w': Item<Obstacle>("Wall", aLane, aX, ObstacleLayer, "id", "wall", "type", ObstacleType.Ground, "damage", 10f); break;
                // The turtle obstacle sets a deduction of 10 instead of a damage value.
                case 'd': Item<Obstacle>("Deduction", aLane, aX, ObstacleLayer, "id", "turtle", "type", ObstacleType.Deduction, "deduction", 10); break;
                case 'm':
                    // The moving fish is a 2D body at aX whose traveler child sits on the prey
                    // layer at its origin.
                    MovingCollectible moving = Build.Object<MovingCollectible>("Moving Fish", aLane);
                    moving.transform.localPosition = new Vector3(aX, 0f, 0f);
                    moving.gameObject.AddComponent<Rigidbody2D>();
                    SplineTraveler traveler = Item<SplineTraveler>("Traveler", moving.transform, 0f, PreyLayer);
                    // The spline runs from (-3, 2) to the origin, so it starts 2 units up, one
                    // lane's spacing, and ends in this lane.
                    BezierSpline spline = Build.Set(Build.Object<BezierSpline>("Spline", moving.transform), "points", new[] { new Vector3(-3f, 2f, 0f), new Vector3(-2f, 2f, 0f), new Vector3(-1f, 0f, 0f), Vector3.zero });
                    // The moving fish scores 10 like a plain fish and starts its path at time 0,
                    // taking 8 to 10 to travel it.
                    Build.Set(moving, "type", CollectibleType.Point, "score", 10, "traveler", traveler, "splines", new[] { spline },
                        "startingTimeRange", new LimitedRange(0f, 0f), "durationRange", new LimitedRange(8f, 10f));
                    break;
                case 'n':
                    // The net's renderer field reads the SpriteRenderer that Item added, so it has
                    // to come after Item; the Animator is added without a controller.
                    Net net = Item<Net>("Net", aLane, aX, ObstacleLayer, "id", "net", "type", ObstacleType.Hazard, "damage", 5f, "defaultSortingData", new SortingData(), "tangledSortingData", new SortingData());
                    Build.Set(net, "renderer", net.GetComponent<SpriteRenderer>());
                    net.gameObject.AddComponent<Animator>();
                    break;
            }
        }

        static T Item<T>(string aName, Transform aLane, float aX, int aLayer, params object[] aFields) where T : Component
        {
            // Every item is a child at aX on the given layer, with a 0.8 box and a blank sprite,
            // and is then given aFields.
            T item = Build.Object<T>(aName, aLane);
            item.transform.localPosition = new Vector3(aX, 0f, 0f);
            item.gameObject.layer = aLayer;
            item.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            item.gameObject.AddComponent<SpriteRenderer>().sprite = Build.Blank();
            return Build.Set(item, aFields);
        }
    }
}
