using Resource;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The options button each scene shows; it opens OptionsUI from Resources.
        /// </summary>
        public static OptionsDisplayButton AddOptionsButton(Transform aParent)
        {
            UnityEngine.UI.Button button = Build.Button("Options", aParent);
            OptionsDisplayButton options = button.gameObject.AddComponent<OptionsDisplayButton>();
            Build.Set(options, "optionsUIPath", "UI/OptionsUI", "openSFX", Clip("swsd_menu_open_sfx"), "closeSFX", Clip("swsd_menu_close_sfx"));
            UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, options.OpenMenu);
            return options;
        }

        /// <summary>
        /// A sound effect named like its (missing) clip.
        /// </summary>
        public static AudioClipExtended Clip(string aName)
        {
            AudioClip clip = new AudioClip();
            clip.name = aName;
            return Build.Set(new AudioClipExtended(), "clip", clip);
        }
    }
}
