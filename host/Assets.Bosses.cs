/*
 * Builds the three orca boss prefabs, the ice walls placed in an Arctic boss module and the
 * boss-defeated message, filling each component's fields through name and value pairs passed to
 * Build.Set. Boss gives every boss its sprite, weak point, chomp indicator, flash and animator.
 * Bite adds the damaging reach, Debris, Stage and Spawner make drifting debris and its spawn
 * schedule, and Item places the collectibles and walls. The ice walls go into a module loaded from
 * Resources, so that module must already be loadable with at least four lanes when this runs.
 */
using System;
using DalreLia.Runner;
using Resource;
using Resource.Properties;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    public static partial class Assets
    {
        /// <summary>
        /// The bosses ("Bosses/Orca", "Bosses/ArcticOrca", "Bosses/SunkenCityOrca"), the ice walls of
        /// the Arctic boss module and the message of a beaten boss ("UI/BossDefeatedMessageUI").
        /// A boss's bite reaches across its lane to the shark, as its attack animation would carry it.
        /// </summary>
        static partial void RegisterBosses()
        {
            // One lane indicator prefab with a blank sprite; within this method it is handed only
            // to the plain Orca, as its indicatorPrefab.
            LaneIndicator indicator = Engine.CreatePrefab("LaneIndicator").AddComponent<LaneIndicator>();
            indicator.gameObject.AddComponent<SpriteRenderer>().sprite = Build.Blank();

            // The plain Orca has no appear event and two actions, Attack with delay 1 and Lunge
            // with delay 1.5.
            Orca orca = Boss<Orca>("Orca", "Orca", null, Act("Attack", 1f), Act("Lunge", 1.5f));
            Bite(orca.transform, 10f);
            // The plain Orca spawns debris from its own fields: a spawn point 3 units along local
            // x, 10-damage rocks, 2 to 3 pieces with 0.4 to 0.6 between them, and actions every
            // 1.5 to 2.5.
            Build.Set(orca, "actionRateRange", new LimitedRange(1.5f, 2.5f), "reappearanceDelay", 1f, "entity", orca.transform, "indicatorPrefab", indicator,
                "debrisSpawnTransform", Point("Debris Spawn", orca.transform, 3f), "debrisPrefabs", new[] { Debris("Rock", 10f) }, "debrisSpawnDelay", new LimitedRange(0.4f, 0.6f),
                "debrisAmount", new LimitedRange(2f, 3f), "debrisShake", new ObjectShakeData(), "crashSFX", Scenes.Clip("swsd_boss_crash_sfx"));

            // The Arctic boss fires BeginAi at the end of its 1-long Appear state, and its second
            // action is Strike with a 0.3 delay.
            ArcticOrca arctic = Boss<ArcticOrca>("ArcticOrca", "Arctic Orca", "BeginAi", Act("Attack", 1f), Act("Strike", 0.3f));
            // The stalking movement works with a 2D body on the boss itself; it waits 0.5 before
            // acting, dodges at speed 2 and bites after 2.
            arctic.gameObject.AddComponent<Rigidbody2D>();
            Build.Set(arctic.gameObject.AddComponent<StalkMovementManager>(), "timeTillAction", 0.5f, "orcaDodgeSpeed", 2f, "timeTillBite", 2f);
            // A default-sized box moved 1.5 units along local x, assigned below as the boss's
            // front collider.
            BoxCollider2D front = Build.Object<BoxCollider2D>("DebrisColliderFront", arctic.transform);
            front.offset = new Vector2(1.5f, 0f);
            // A wider 2.5 by 1.6 box that reports through OrcaOuterCollision and serves as the
            // lunge collider.
            BoxCollider2D outer = Build.Object<BoxCollider2D>("Outer", arctic.transform);
            outer.size = new Vector2(2.5f, 1.6f);
            outer.gameObject.AddComponent<OrcaOuterCollision>();
            // The Arctic boss acts every 5 to 6, and the 10.5-unit box returned by Bite becomes
            // its attack collider.
            Build.Set(arctic, "actionRateRange", new LimitedRange(5f, 6f), "reappearanceDelay", 0.5f, "debrisShake", new ObjectShakeData(),
                "lungeCol", outer, "frontCol", front, "atkCol", Bite(arctic.transform, 10f));
            // The spawner sits at local x -3 with 10-damage ice as rocks and 15-damage icicles as
            // stalag pieces; Fall drops stalags in lanes 1 and 3 then a rock in lane 2, while
            // Slide sends rocks down lanes 0 and 4 and then a random lane.
            Spawner(arctic.transform, -3f, new[] { Debris("Ice", 10f) }, new[] { Debris("Icicle", 15f) },
                Stage("Fall", (SpawnLane.lane1, SpawnType.stalag, 1f), (SpawnLane.lane3, SpawnType.stalag, 1f), (SpawnLane.lane2, SpawnType.rock, 1.5f)),
                Stage("Slide", (SpawnLane.lane0, SpawnType.rock, 0.8f), (SpawnLane.lane4, SpawnType.rock, 0.8f), (SpawnLane.random, SpawnType.rock, 1.5f)));
            // The module must exist at this path with at least four lanes, or Lanes[3] throws; the
            // walls go into array entries 2, 1 and 3 at x 10, 4 and 16.
            Module module = Resources.Load<Module>("Modules/Arctic/Arctic_Boss");
            IceWall(module.Lanes[2], 10f);
            IceWall(module.Lanes[1], 4f);
            IceWall(module.Lanes[3], 16f);

            // The final form fires MoveToLastLane once it has appeared and has an Attack action
            // only.
            SunkenCityOrca sunken = Boss<SunkenCityOrca>("SunkenCityOrca", "Sunken City Orca", "MoveToLastLane", Act("Attack", 1f));
            // A heal drifts like debris; the shark eats the health item it carries.
            LaneDebris heal = Debris("Heal", null);
            // The health item is an ordinary Item child at the heal's origin on the prey layer,
            // restoring 30. The heal itself, built without damage, has no collider, sprite or
            // layer of its own.
            Item<Collectible>("Health", heal.transform, 0f, PreyLayer, "type", CollectibleType.Health, "health", 30f);
            // Heals come 1 to 2 at a time with healsSpawnPercent 0.5, from a point 3 units along
            // the boss's local x; actions come every 3 to 4.
            Build.Set(sunken, "isFinalForm", true, "actionRateRange", new LimitedRange(3f, 4f), "reappearanceDelay", 1f, "healsPrefabs", new[] { heal },
                "healsAmount", new LimitedRange(1f, 2f), "healsSpawnPercent", 0.5f, "debrisShake", new ObjectShakeData(),
                "healsSpawnTransform", Point("Heal Spawn", sunken.transform, 3f), "dirtParticles", Build.Object<ParticleSystem>("Dirt", sunken.transform));
            // This spawner sits at local x 8 with 10-damage rubble and an empty stalag array, so
            // both stages use rock spawns only: Columns covers lanes 0, 2 and 4, and Rain covers
            // lanes 1 and 3 and then a random lane.
            Spawner(sunken.transform, 8f, new[] { Debris("Rubble", 10f) }, new LaneDebris[0],
                Stage("Columns", (SpawnLane.lane0, SpawnType.rock, 0.7f), (SpawnLane.lane2, SpawnType.rock, 0.7f), (SpawnLane.lane4, SpawnType.rock, 1.5f)),
                Stage("Rain", (SpawnLane.lane1, SpawnType.rock, 0.7f), (SpawnLane.lane3, SpawnType.rock, 0.7f), (SpawnLane.random, SpawnType.rock, 1.5f)));

            // The message's animator holds Shown until the FadeOut trigger, then after 0.5 calls
            // DestroyDefeat.
            BossDefeatedMessageUI message = Build.Prefab<BossDefeatedMessageUI>("UI/BossDefeatedMessageUI");
            RuntimeAnimatorController fade = new RuntimeAnimatorController("BossDefeatedMessage");
            fade.AddState("Shown").SetLoop();
            fade.AddState("FadeOut", 0.5f).AddEvent(0.5f, "DestroyDefeat");
            fade.AddTransition(null, "FadeOut").OnTrigger("FadeOut");
            message.gameObject.AddComponent<Animator>().runtimeAnimatorController = fade;
            // Each of the four texts is created inactive by Message and assigned to its own field.
            Build.Set(message, "tropicsText", Message("Tropics", message, "The Tropics orca is beaten!"), "arcticText", Message("Arctic", message, "The Arctic orca is beaten!"),
                "ruinsText", Message("Ruins", message, "The Sunken City orca is beaten!"), "allClearText", Message("AllClear", message, "All clear: every orca is beaten!"));
            // The close button's click is stored as a persistent listener that calls Deactivate on
            // the message.
            UnityEventTools.AddPersistentListener(Build.Button("CloseMessage", message.transform).onClick, message.Deactivate);
        }

        /// <summary>
        /// A boss at aPath under "Bosses/": its sprite, the weak point tapped when it is stunned, the
        /// chomp indicator, its particles and flash, and the animator whose events drive it: aAppear
        /// when it has appeared, its state back to Active after an attack or a stun, Immobilized after
        /// a lunge and BossDefeated once it has fled or died.
        /// </summary>
        static T Boss<T>(string aPath, string aID, string aAppear, params ActionEvent[] aActions) where T : Boss
        {
            // aPath picks the prefab under Bosses/ and also names the animator built below.
            T boss = Build.Prefab<T>("Bosses/" + aPath);
            SpriteRenderer sprite = boss.gameObject.AddComponent<SpriteRenderer>();
            sprite.sprite = Build.Blank();
            // The weak point is a child on the Weakpoint layer, with a 1.5 by 1.5 box and a
            // reference back to its boss.
            BossWeakpoint weakpoint = Build.Object<BossWeakpoint>("Weakpoint", boss.transform);
            weakpoint.gameObject.layer = LayerMask.NameToLayer("Weakpoint");
            weakpoint.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            Build.Set(weakpoint, "boss", boss);
            GameObject chomp = Build.Object("Chomp Indicator", boss.transform);
            chomp.AddComponent<SpriteRenderer>().sprite = Build.Blank();
            // The flash records the sprite renderer's current material as the original, so the
            // renderer has to be added before this line.
            LerpFlash flash = Build.Set(boss.gameObject.AddComponent<LerpFlash>(), "orcaSprite", sprite, "flashMaterial", new Material((Shader)null), "originalMaterial", sprite.material);
            // Every boss gets 20 health and 3 to recover; aActions is stored as given, so the
            // caller's order is kept.
            Build.Set(boss, "id", aID, "maxHealth", 20f, "actions", aActions, "chompIndicator", chomp, "flash", flash,
                "damageParticles", Build.Object<ParticleSystem>("Damage Particles", boss.transform), "timeToRecover", 3f);

            RuntimeAnimatorController animator = new RuntimeAnimatorController(aPath);
            // Appear lasts 1 and then moves on to Idle; aAppear, when given, fires at that same 1,
            // the end of Appear.
            RuntimeAnimatorController.State appear = animator.AddState("Appear", 1f).SetNext("Idle");
            if (aAppear != null)
            {
                appear.AddEvent(1f, aAppear);
            }
            animator.AddState("Idle").SetTag("Idle").SetLoop();
            animator.AddState("Ready").SetLoop();
            RuntimeAnimatorController.State attack = animator.AddState("Attack", 0.5f).SetNext("Idle");
            // Only the plain Orca's Attack ends with ChangeState Active; the other bosses' Attack
            // state carries no event.
            if (typeof(T) == typeof(Orca))
            {
                attack.AddEvent(0.5f, "ChangeState", State.Active);
            }
            // A lunge ends Immobilized and in Hidden, which loops until one of the fight's
            // triggers, such as Idle, moves it on.
            animator.AddState("Lunge", 1f).SetNext("Hidden").AddEvent(1f, "ChangeState", State.Immobilized);
            animator.AddState("Hidden").SetLoop();
            animator.AddState("Stunned").SetTag("Stunned").SetLoop();
            // Recover is reached only by Stun Finish from Stunned, and it sets Active again as it
            // hands over to Idle.
            animator.AddState("Recover", 0.5f).SetNext("Idle").AddEvent(0.5f, "ChangeState", State.Active);
            // Flee and Dead both call BossDefeated after 1.5 and have no outgoing transitions of
            // their own.
            animator.AddState("Flee", 1.5f).AddEvent(1.5f, "BossDefeated");
            animator.AddState("Dead", 1.5f).AddEvent(1.5f, "BossDefeated");
            // Flee and Dead are reached from a null from-state, and Stun Finish is the only
            // trigger leading from Stunned back into the fight.
            animator.AddTransition(null, "Flee").OnTrigger("Flee");
            animator.AddTransition(null, "Dead").OnTrigger("Dead");
            animator.AddTransition("Stunned", "Recover").OnTrigger("Stun Finish");
            // The fight's triggers never cut into the stun or the defeat.
            string[][] moves = { new[] { "Start Action", "Ready" }, new[] { "Attack", "Attack" }, new[] { "Lunge", "Lunge" }, new[] { "Stun", "Stunned" }, new[] { "Idle", "Idle" } };
            // Six from-states times five triggers, less Attack from the four states other than
            // Idle and Ready, gives 26 transitions; for example, Hidden gets Start Action, Lunge,
            // Stun and Idle but no Attack.
            foreach (string from in new[] { "Appear", "Idle", "Ready", "Attack", "Hidden", "Recover" })
            {
                foreach (string[] move in moves)
                {
                    if (move[0] != "Attack" || from == "Idle" || from == "Ready")
                    {
                        animator.AddTransition(from, move[1]).OnTrigger(move[0]);
                    }
                }
            }
            boss.gameObject.AddComponent<Animator>().runtimeAnimatorController = animator;
            return boss;
        }

        static ActionEvent Act(string aID, float aDelay)
        {
            // One boss action with its id and delay; for example, Act("Lunge", 1.5f) gives id
            // Lunge and delay 1.5.
            return Build.Set(new ActionEvent(), "id", aID, "delay", aDelay);
        }

        static Transform Point(string aName, Transform aParent, float aX)
        {
            // An empty child at aX along the parent's local x, with y and z left at 0, used as a
            // spawn point.
            Transform point = Build.Object(aName, aParent).transform;
            point.localPosition = new Vector3(aX, 0f, 0f);
            return point;
        }

        /// <summary>
        /// The bite: a body of its own that reaches from the boss across its lane to the shark.
        /// </summary>
        static BoxCollider2D Bite(Transform aBoss, float aDamage)
        {
            BoxCollider2D bite = Build.Object<BoxCollider2D>("Bite", aBoss);
            // Width 10.5 with offset -5.25 spans local x -10.5 to 0, so the box reaches 10.5 units
            // along negative x from the boss and none the other way.
            bite.size = new Vector2(10.5f, 1f);
            bite.offset = new Vector2(-5.25f, 0f);
            bite.gameObject.AddComponent<Rigidbody2D>();
            // The bite is a Ground obstacle with id orca and the given damage, on the child that
            // has its own Rigidbody2D.
            Build.Set(bite.gameObject.AddComponent<Obstacle>(), "id", "orca", "type", ObstacleType.Ground, "damage", aDamage);
            return bite;
        }

        /// <summary>
        /// A piece of debris that sinks as it drifts towards the shark (without damage, only a carrier).
        /// </summary>
        static LaneDebris Debris(string aName, float? aDamage)
        {
            LaneDebris debris = Engine.CreatePrefab(aName).AddComponent<LaneDebris>();
            // Every debris starts as a carrier whose Obstacle has type None; only a non-null
            // aDamage turns it into a hazard.
            Obstacle obstacle = Build.Set(debris.gameObject.AddComponent<Obstacle>(), "id", aName, "type", ObstacleType.None);
            if (aDamage != null)
            {
                // With damage, the debris joins the obstacle layer with a 0.8 box and a blank
                // sprite, and its Obstacle is switched to Hazard.
                debris.gameObject.layer = ObstacleLayer;
                debris.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
                debris.gameObject.AddComponent<SpriteRenderer>().sprite = Build.Blank();
                Build.Set(obstacle, "type", ObstacleType.Hazard, "damage", aDamage.Value);
            }
            // The starting velocity lies between (-6, 0.3) and (-4, 0.6), heading towards negative
            // x and slightly up; the sinking range is 0.5 at both ends.
            return Build.Set(debris, "startingVelocity", Build.Set(new LimitedVector2(), "min", new Vector2(-6f, 0.3f), "max", new Vector2(-4f, 0.6f)),
                "sinkingSpeed", new LimitedRange(0.5f, 0.5f));
        }

        static DebrisSpawnStage Stage(string aName, params (SpawnLane lane, SpawnType type, float wait)[] aSpawns)
        {
            // Each tuple becomes one DebrisSpawn of a single piece named after its lane; for
            // example, (lane1, stalag, 1f) gives spawnName lane1 and 1 until the next spawn.
            return new DebrisSpawnStage { stageName = aName, spawnsThisStage = Array.ConvertAll(aSpawns, s => new DebrisSpawn { spawnName = s.lane.ToString(), spawnLane = s.lane, spawnType = s.type, debrisSpawnAmount = 1, timeTillNextSpawn = s.wait }) };
        }

        static void Spawner(Transform aBoss, float aX, LaneDebris[] aRocks, LaneDebris[] aStalags, params DebrisSpawnStage[] aStages)
        {
            // The spawner is a child at local x aX that spawns from its own transform; the other
            // stalag prefabs are empty, and movement waits 0 to 0.5.
            DebrisSpawnManager spawner = Build.Object<DebrisSpawnManager>("Debris Spawner", aBoss);
            spawner.transform.localPosition = new Vector3(aX, 0f, 0f);
            Build.Set(spawner, "debrisSpawnTransform", spawner.transform, "debrisPrefabs", aRocks, "stalagPrefabs", aStalags, "stalagOtherPrefabs", new LaneDebris[0],
                "spawningStages", aStages, "delayBeforeMoving", new LimitedRange(0f, 0.5f));
        }

        static void IceWall(Lane aLane, float aX)
        {
            // A 15-damage hazard placed by Item at aX in the lane.
            Obstacle wall = Item<Obstacle>("Ice Wall", aLane.transform, aX, ObstacleLayer, "id", "ice_wall", "type", ObstacleType.Hazard, "damage", 15f);
            // Item adds exactly one BoxCollider2D, so GetComponent finds that one and reshapes it
            // to 0.8 by 1.8.
            wall.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.8f);
            Build.Set(wall.gameObject.AddComponent<IceWall>(), "obs", wall, "sprite", Build.Object("Sprite", wall.transform), "particles", Build.Object<ParticleSystem>("Particles", wall.transform).gameObject);
        }

        static GameObject Message(string aName, Component aParent, string aText)
        {
            // The text is created inactive, and the GameObject rather than the Text is returned
            // for the message's fields.
            GameObject text = Build.Text(aName, aParent.transform, aText).gameObject;
            text.SetActive(false);
            return text;
        }
    }
}
