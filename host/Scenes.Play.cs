/*
 * Builds the play scene in code and registers it under the play scene's name. BuildPlay creates
 * the level manager, a tagged main camera with its Camera2D follow modes, a trigger box for the
 * level bounds, the water renderer and the LevelUI canvas with its HUD, shake prompt and fade
 * overlay. The helpers Follow, Stamina and Ability each make one configured piece and return it,
 * so it can go straight into a Build.Set call. PlayManager is made last because it takes
 * references to the level, camera, bounds, UI and water created before it.
 */
using System.Collections.Generic;
using DalreLia.Runner;
using RavingBots.Water2D;
using Resource;
using Resource.Cameras;
using Resource.UI;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// This implements the partial method declared in Scenes.cs that Register calls; if no file
        /// gave a body, C# would drop that call.
        /// </summary>
        static partial void RegisterPlay()
        {
            Engine.RegisterScene(GameManager.PlayScene, BuildPlay);
        }

        /// <summary>
        /// The level: the modules' manager, the camera that follows the shark inside the level
        /// bounds, the water, and the level's interface with its HUD, shake prompt and fade.
        /// </summary>
        static void BuildPlay()
        {
            MovingLevelManager level = Build.Object<MovingLevelManager>("Level");

            // The MainCamera tag is what Camera.main looks up, so code that finds the camera that
            // way gets this one.
            Camera camera = Build.Object<Camera>("Main Camera");
            camera.gameObject.tag = "MainCamera";
            // At z = -10 the camera looks along +z, and the boss spawn at z = -5 lies ahead of it.
            camera.transform.position = new Vector3(0f, 0f, -10f);
            // Follow builds each mode: Follow("Boss", 7f, 5f) gives the name "Boss", offset (7, 0,
            // 0) and speed 5. Boss and ArcticOrca use the same values.
            Camera2D camera2D = Build.Set(camera.gameObject.AddComponent<Camera2D>(), "camera", camera, "followTypes", new List<Camera2D.FollowType>
            {
                Follow("Default", 5f, 0f), Follow("Boss", 7f, 5f), Follow("ArcticOrca", 7f, 5f), Follow("Completion", 9f, 1f)
            });
            camera.gameObject.AddComponent<CameraUtilities>();

            BoxCollider2D bounds = Build.Object<BoxCollider2D>("Level Bounds");
            bounds.size = new Vector2(100000f, 10f);
            // As a trigger, the bounds box reports overlaps without pushing bodies apart;
            // PlayManager receives it as levelBounds.
            bounds.isTrigger = true;
            MeshRenderer waterRenderer = Build.Object<MeshRenderer>("Water");

            LevelUI ui = Build.Object<LevelUI>("LevelUI");
            ui.gameObject.AddComponent<Canvas>();
            Transform hud = Build.Object("HUD", ui.transform).transform;
            ScoreUI score = Build.Object<ScoreUI>("ScoreUI", hud);
            Build.Set(score, "scoreField", Build.Set(new TextElement(), "textField", Build.Text("Score", score.transform, "0")), "icon", Build.Image("Icon", score.transform));
            PauseDisplayButton pause = Build.Button("Pause", hud).gameObject.AddComponent<PauseDisplayButton>();
            Build.Set(pause, "pauseUIPath", "UI/PauseUI", "pauseSFX", Clip("swsd_pause_sfx"));
            // A persistent listener is kept in the event's serialized data, unlike one added with
            // AddListener.
            UnityEventTools.AddPersistentListener(pause.GetComponent<Button>().onClick, pause.OpenMenu);
            AddOptionsButton(hud);

            ShakeUI shake = Assets.Popup<ShakeUI>("ShakeUI", ui.transform);
            Build.Text("Prompt", shake.transform, "Shake to break free!");
            Image fade = Build.Image("Fade", ui.transform);
            fade.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
            fade.gameObject.SetActive(false);

            // The pause button and LevelUI are both given "UI/PauseUI". Screens are named by
            // Resources path strings, so a renamed prefab must be renamed here too.
            Build.Set(ui, "scoreUI", score, "staminaUI", Stamina("StaminaUI", hud), "bossStaminaUI", Stamina("BossStaminaUI", hud),
                "abilityUI", Ability("AbilityUI", hud, false), "secondAbilityUI", Ability("SecondAbilityUI", hud, true),
                "fadeElement", Build.Set(new FadeElement(), "canvasGroup", fade.GetComponent<CanvasGroup>()), "shakeUI", shake, "hud", hud.gameObject,
                "rewardsUIPath", "UI/RewardsUI", "completedUIPath", "UI/CompletedUI", "failureUIPath", "UI/FailureUI", "countdownUIPath", "UI/CountdownUI",
                "pauseUIPath", "UI/PauseUI", "memeGeneratorUIPath", "UI/MemeGeneratorUI", "shareCompleteUIPath", "UI/ShareCompleteUI");

            Transform bossSpawn = Build.Object("Boss Spawn").transform;
            bossSpawn.position = new Vector3(10f, 6f, -5f);
            // The water scaler is added to the same object as the renderer that is passed next to
            // it.
            Build.Set(Build.Object<PlayManager>("PlayManager"), "levelManager", level, "camera2D", camera2D, "bossSpawnTransform", bossSpawn,
                "levelBounds", bounds, "levelUI", ui, "water", waterRenderer.gameObject.AddComponent<Water2DMaterialScaler>(), "waterRenderer", waterRenderer,
                "waterMaterials", new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) });
        }

        static Camera2D.FollowType Follow(string aName, float aOffsetX, float aSpeed)
        {
            return Build.Set(new Camera2D.FollowType(), "name", aName, "offset", new Vector3(aOffsetX, 0f, 0f), "speed", aSpeed);
        }

        static StaminaUI Stamina(string aName, Transform aHud)
        {
            StaminaUI stamina = Build.Object<StaminaUI>(aName, aHud);
            return Build.Set(stamina, "bar", Build.Set(new BarElement(), "fillImage", Build.Image("Fill", stamina.transform)));
        }

        /// <summary>
        /// An ability button with its cooldown overlay; the second power's is gone once used.
        /// </summary>
        static AbilityUI Ability(string aName, Transform aHud, bool aRemoveOnCooldown)
        {
            AbilityUI ability = Build.Object<AbilityUI>(aName, aHud);
            // The button's name is aName with "UI" removed: "AbilityUI" gives "Ability" and
            // "SecondAbilityUI" gives "SecondAbility". Replace removes every "UI" in the name, not
            // only the last one.
            return Build.Set(ability, "button", Build.Button(aName.Replace("UI", ""), ability.transform), "removeOnCooldown", aRemoveOnCooldown,
                "cooldown", Build.Set(new CooldownElement(), "cooldownImage", Build.Image("Cooldown", ability.transform)));
        }
    }
}
