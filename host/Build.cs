using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the Unity editor does by hand: objects in a hierarchy, UI pieces, buttons wired to the
    /// method they call (as persistent calls, so prefab clones call their own copies), inspector fields.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// A new object under aParent (a prefab's children are assets too); add components after.
        /// </summary>
        public static GameObject Object(string aName, Transform aParent = null)
        {
            GameObject gameObject = new GameObject(aName);
            if (aParent != null)
            {
                gameObject.transform.SetParent(aParent, false);
            }
            return gameObject;
        }

        public static T Object<T>(string aName, Transform aParent = null) where T : Component
        {
            return Object(aName, aParent).AddComponent<T>();
        }

        /// <summary>
        /// A prefab registered with Resources at aPath, holding T on its root.
        /// </summary>
        public static T Prefab<T>(string aPath) where T : Component
        {
            GameObject prefab = Engine.CreatePrefab(aPath.Substring(aPath.LastIndexOf('/') + 1));
            Engine.RegisterAsset(aPath, prefab);
            return prefab.AddComponent<T>();
        }

        public static Text Text(string aName, Transform aParent, string aText = "")
        {
            Text text = Object<Text>(aName, aParent);
            text.text = aText;
            return text;
        }

        public static Image Image(string aName, Transform aParent)
        {
            Image image = Object<Image>(aName, aParent);
            image.sprite = Blank();
            return image;
        }

        public static Button Button(string aName, Transform aParent, UnityAction aOnClick = null)
        {
            GameObject gameObject = Object(aName, aParent);
            gameObject.AddComponent<Image>().sprite = Blank();
            Button button = gameObject.AddComponent<Button>();
            if (aOnClick != null)
            {
                UnityEventTools.AddPersistentListener(button.onClick, aOnClick);
            }
            return button;
        }

        /// <summary>
        /// Missing art is a blank placeholder.
        /// </summary>
        public static Sprite Blank()
        {
            return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        }

        /// <summary>
        /// Sets serialized fields as the inspector would: pairs of field name and value.
        /// </summary>
        public static T Set<T>(T aTarget, params object[] aFieldsAndValues)
        {
            for (int i = 0; i + 1 < aFieldsAndValues.Length; i += 2)
            {
                Assets.Set(aTarget, (string)aFieldsAndValues[i], aFieldsAndValues[i + 1]);
            }
            return aTarget;
        }
    }
}
