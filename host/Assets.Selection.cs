using System;
using DalreLia.Runner;
using Resource;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    /// <summary>
    /// Stands for the curve on the active flag that the popups' close clips hold: the closed state's
    /// animation event hides the object.
    /// </summary>
    public class Hider : MonoBehaviour
    {
        void Hide()
        {
            gameObject.SetActive(false);
        }
    }

    public static partial class Assets
    {
        /// <summary>
        /// The selection scene's art (shark and ability icons, the rank icon at "UI/RankIcon") and
        /// its cinematics at "Cinematics/ID": each one's clip fades the overlay out, plays its music
        /// and a sound, fades the overlay back in and ends.
        /// </summary>
        static partial void RegisterSelection()
        {
            GameManager manager = Resources.Load<GameManager>("GameManager");
            foreach (SharkData shark in manager.Sharks)
            {
                Build.Set(shark, "icon", Build.Blank(), "abilityIcon", Build.Set(new SpriteStates(), "normal", Build.Blank(), "disabled", Build.Blank()));
            }
            Build.Prefab<UnityEngine.UI.Text>("UI/RankIcon").text = "*";
            foreach (EnvironmentData environment in manager.Environments)
            {
                foreach (LevelData level in environment.Levels)
                {
                    foreach (string id in new[] { level.IntroCinematicID, level.OutroCinematicID })
                    {
                        if (string.IsNullOrEmpty(id) || Resources.Load("Cinematics/" + id) != null)
                        {
                            continue;
                        }
                        RuntimeAnimatorController clip = new RuntimeAnimatorController(id);
                        clip.AddState("Not Playing").SetTag("Not Playing");
                        clip.AddState("Playing", 5f).SetNext("Not Playing").AddEvent(0f, "FadeOut", 1f).AddEvent(0f, "PlayMusic", id + "_Music")
                            .AddEvent(2f, "PlaySoundEffect", id + "_Sound").AddEvent(3.5f, "FadeIn", 1f).AddEvent(4.5f, "Finish");
                        clip.AddTransition("Not Playing", "Playing").OnTrigger("Play");
                        clip.AddTransition(null, "Not Playing").OnTrigger("Stop");
                        Cinematic cinematic = Build.Prefab<Cinematic>("Cinematics/" + id);
                        Build.Set(cinematic, "id", id);
                        cinematic.GetComponent<Animator>().runtimeAnimatorController = clip;
                    }
                }
            }
        }

        /// <summary>
        /// The popups' and panels' controller: the "Open" and "Opened" triggers lead to states tagged
        /// "Open", "Close" and "Closed" to the closed state, whose event aHide hides the object. It
        /// starts closed, or shown for a panel that is shown by activating it.
        /// </summary>
        public static RuntimeAnimatorController Popup(string aHide = "Hide", bool aShown = false)
        {
            RuntimeAnimatorController popup = new RuntimeAnimatorController("Popup");
            if (aShown)
            {
                popup.AddState("Shown");
            }
            popup.AddState("Closed").AddEvent(0f, aHide);
            popup.AddState("Open", 0.25f).SetTag("Open").SetNext("Opened");
            popup.AddState("Opened").SetTag("Open").SetLoop();
            popup.AddState("Close", 0.25f).SetNext("Closed");
            foreach (string state in new[] { "Open", "Opened", "Close", "Closed" })
            {
                popup.AddTransition(null, state).OnTrigger(state);
            }
            return popup;
        }

        /// <summary>
        /// A popup T under aParent with the popup controller calling aHide. A BasePopupUI starts
        /// active, as in the scene, so its Awake sets it up, and hides on its first frame; a panel
        /// that is shown by activating it starts hidden.
        /// </summary>
        public static T Popup<T>(string aName, Transform aParent, string aHide = "Hide") where T : Component
        {
            GameObject gameObject = Build.Object(aName, aParent);
            T popup = gameObject.AddComponent<T>();
            gameObject.AddComponent<Hider>();
            bool panel = !(popup is BasePopupUI);
            (gameObject.GetComponent<Animator>() ?? gameObject.AddComponent<Animator>()).runtimeAnimatorController = Popup(aHide, panel);
            gameObject.SetActive(!panel);
            return popup;
        }

        /// <summary>
        /// The inspector's bool call of the UI's Active setter (e.g. a popup's close button).
        /// </summary>
        public static UnityAction<bool> SetActive(BaseUI aUI)
        {
            return (UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), aUI, "set_Active");
        }
    }
}
