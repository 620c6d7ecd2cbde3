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
            Build.Set(options, "optionsUIPath", "UI/OptionsUI", "openSFX", new AudioClipExtended(), "closeSFX", new AudioClipExtended());
            UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, options.OpenMenu);
            return options;
        }
    }
}
