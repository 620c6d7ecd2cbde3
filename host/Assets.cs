using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    /// <summary>
    /// The game's assets as the Unity project held them: every data file of src/Resources as a
    /// TextAsset under its path without extension, and the prefabs, built in code with blank art.
    /// </summary>
    public static partial class Assets
    {
        public static void Register()
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                string path = Path.ChangeExtension(Path.GetRelativePath(root, file), null).Replace('\\', '/');
                Engine.RegisterAsset(path, new TextAsset(File.ReadAllText(file)));
            }
            RegisterGameManager();
            RegisterMenus();
            RegisterStore();
            RegisterSelection();
            RegisterPlay();
            RegisterEndOfLevel();
            RegisterBosses();
            RegisterFacebook();
        }

        // Each group of prefabs is registered by its own file (Assets.NAME.cs).
        static partial void RegisterMenus();
        static partial void RegisterStore();
        static partial void RegisterSelection();
        static partial void RegisterPlay();
        static partial void RegisterEndOfLevel();
        static partial void RegisterBosses();
        static partial void RegisterFacebook();

        /// <summary>
        /// GameManager's inspector values come from GameData.json; the shark details files are the
        /// TextAssets named after each shark.
        /// </summary>
        static void RegisterGameManager()
        {
            GameObject prefab = Engine.CreatePrefab("GameManager");
            GameManager manager = prefab.AddComponent<GameManager>();
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("GameData").text, manager);
            foreach (DalreLia.Runner.SharkData shark in manager.Sharks)
            {
                Set(shark, "detailsDataFile", Resources.Load<TextAsset>("SharkDetails/" + shark.ID));
            }
            Engine.RegisterAsset("GameManager", prefab);
        }

        /// <summary>
        /// Sets a serialized field as the Unity inspector would.
        /// </summary>
        public static void Set(object aTarget, string aField, object aValue)
        {
            Type type = aTarget.GetType();
            FieldInfo field = null;
            for (; field == null && type != null; type = type.BaseType)
            {
                field = type.GetField(aField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (field == null)
            {
                throw new MissingFieldException(aTarget.GetType().Name, aField);
            }
            field.SetValue(aTarget, aValue);
        }
    }
}
