/*
 * Runs one text command from the host's input against the running game and describes what is on
 * screen. Run splits the line into a verb and up to two arguments. It clicks, types or toggles a
 * control found by Find, or acts on Device. It then advances the engine a tenth of a second so the
 * effect shows. Screen walks every root object and prints the active branches that show a control,
 * text or partial fill.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The device commands of the start: each one acts on the device or the screen, then lets a few
    /// frames run so its effect shows.
    /// </summary>
    public static class Commands
    {
        public static void Run(string aLine)
        {
            // The limit of three parts keeps the rest of the line whole as the last part, so "type
            // Form/Name John Smith" gives parts[2] = "John Smith". Main passes only trimmed,
            // non-empty lines, so parts[0] always exists.
            string[] parts = aLine.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1] : null;
            switch (parts[0])
            {
                // wait, screen, quit and unknown commands return without the extra 0.1 s run
                // below. Only the commands that break out of the switch get it.
                case "wait":
                    Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    return;
                case "screen":
                    Console.Write(Screen());
                    return;
                case "quit":
                    Application.Quit();
                    return;
                case "click":
                    Find<Button>(arg)?.Click();
                    break;
                case "type":
                    Find<InputField>(arg)?.TypeText(parts.Length > 2 ? parts[2] : "");
                    break;
                case "toggle":
                    Find<Toggle>(arg)?.Click();
                    break;
                // Any argument other than "up", or none, swipes down.
                case "swipe":
                    Device.Swipe(arg == "up" ? Vector2.up : Vector2.down);
                    break;
                case "tap":
                    // "tap 100 200" taps at (100, 200). With fewer than two numbers, the tap lands
                    // on the screen's centre, e.g. (540, 960) on a 1080×1920 screen.
                    Device.Tap(parts.Length > 2 ? new Vector2(float.Parse(arg, CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture)) : new Vector2(Device.ScreenWidth / 2f, Device.ScreenHeight / 2f));
                    break;
                case "shake":
                    Device.Shake();
                    break;
                case "key":
                    Device.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                    break;
                // Focus is dropped before pausing, and resume undoes the steps in reverse order.
                case "pause":
                    Device.SetFocus(false);
                    Device.SetPause(true);
                    break;
                case "resume":
                    Device.SetPause(false);
                    Device.SetFocus(true);
                    break;
                case "offline":
                    Device.Offline = true;
                    break;
                case "online":
                    Device.Offline = false;
                    break;
                case "signin":
                    // Only the argument "fail" makes sign-in fail. Any other argument, or none,
                    // makes it succeed again.
                    Device.SocialSignInFails = arg == "fail";
                    break;
                default:
                    Console.WriteLine("unknown command: " + parts[0]);
                    return;
            }
            // Lets a few frames run so the command's result is on screen before the next command
            // or screen dump.
            Engine.Run(0.1f);
        }

        /// <summary>
        /// The control on the active object of that name, or of "Parent/Child" when names repeat.
        /// </summary>
        static T Find<T>(string aPath) where T : Component
        {
            // Path names are matched from the last one upward. The last name must be the
            // component's own object and each earlier name its next ancestor. Ancestors above the
            // path are not checked.
            string[] names = aPath.Split('/');
            foreach (T component in UnityEngine.Object.FindObjectsOfType<T>())
            {
                Transform transform = component.transform;
                bool match = true;
                // The walk stops at the first mismatch. A path longer than the object's chain of
                // ancestors fails when it runs out of parents.
                for (int i = names.Length - 1; i >= 0 && match; i--, transform = transform != null ? transform.parent : null)
                {
                    match = transform != null && transform.name == names[i];
                }
                if (match)
                {
                    // When several objects match, the first one FindObjectsOfType returns wins.
                    return component;
                }
            }
            // The caller gets null and skips the action through ?., but Run still advances the
            // frames.
            Console.WriteLine("not on screen: " + aPath);
            return null;
        }

        /// <summary>
        /// The active objects that show something: their names by depth, with their text (and the
        /// fill of a bar or cooldown that is not full).
        /// </summary>
        public static string Screen()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject root in RootObjects())
            {
                Print(root.transform, 0, screen);
            }
            return screen.ToString();
        }

        static List<GameObject> RootObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                // Only objects with no parent are roots. Print reaches the rest by walking down
                // from them.
                if (transform.parent == null)
                {
                    roots.Add(transform.gameObject);
                }
            }
            return roots;
        }

        static void Print(Transform aTransform, int aDepth, StringBuilder aScreen)
        {
            // An inactive object hides its whole branch, so its children are skipped too.
            if (!aTransform.gameObject.activeSelf)
            {
                return;
            }
            Text text = aTransform.GetComponent<Text>();
            Button button = aTransform.GetComponent<Button>();
            Toggle toggle = aTransform.GetComponent<Toggle>();
            InputField input = aTransform.GetComponent<InputField>();
            Image image = aTransform.GetComponent<Image>();
            // Only an enabled image with fillAmount below 1 counts, e.g. a cooldown at 0.5 prints
            // " [fill 0.50]".
            bool partFilled = image != null && image.enabled && image.fillAmount < 1f;
            if (text != null || button != null || toggle != null || input != null || partFilled)
            {
                // Indent is two spaces per depth level. It counts unprinted parents too, so depth
                // shows the real nesting.
                aScreen.Append(new string(' ', aDepth * 2)).Append(aTransform.name);
                if (button != null) aScreen.Append(button.interactable ? " [button]" : " [button, off]");
                if (toggle != null) aScreen.Append(toggle.isOn ? " [on]" : " [off]");
                if (input != null) aScreen.Append(" [input: ").Append(input.text).Append(']');
                if (partFilled) aScreen.Append(" [fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).Append(']');
                if (text != null && text.enabled) aScreen.Append(": ").Append(text.text);
                aScreen.AppendLine();
            }
            foreach (Transform child in aTransform)
            {
                Print(child, aDepth + 1, aScreen);
            }
        }
    }
}
