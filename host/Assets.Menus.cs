/*
 * Builds the menu popups as prefabs whose children and fields are set by name: the age gate,
 * processing dialog, seven-day login rewards, quit popup and push prompt, then the promo code and
 * options popups through their own methods. Buttons call the popups' own methods, some through
 * persistent listeners that carry a bool argument. The options popup gets its own animator, and
 * its processing and promo paths name prefabs built here.
 */
using System;
using Resource.Plugins;
using Resource.Rewards;
using Resource.UI;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Assets
    {
        /// <summary>
        /// The menus' popups: age gate, online dialog, login rewards, quit, options, promo code and
        /// the push notification prompt.
        /// </summary>
        static partial void RegisterMenus()
        {
            AgeGatePicker gate = Build.Prefab<AgeGatePicker>("UI/AgeGatePicker");
            Build.Text("Question", gate.transform, "Are you 13 or older?");
            Build.Button("OfAge", gate.transform, gate.SubmitOfAge);
            Build.Button("UnderAge", gate.transform, gate.SubmitUnderAge);

            ProcessingUI dialog = Build.Prefab<ProcessingUI>("UI/ProcessingUI");
            Text message = Build.Text("Message", dialog.transform);
            // The error panel holds Retry, which calls SelectCancel, and Continue, which calls
            // SelectContinue.
            GameObject error = Build.Object("Error", dialog.transform);
            Build.Button("Retry", error.transform, dialog.SelectCancel);
            Build.Set(dialog, "messageField", message, "processingPanel", Build.Object("Processing", dialog.transform), "errorPanel", error,
                "continueButton", Build.Button("Continue", error.transform, dialog.SelectContinue).gameObject);
            // The error panel is hidden only after its buttons are built under it; the processing
            // panel stays active.
            error.SetActive(false);

            LoginUI login = Build.Prefab<LoginUI>("UI/LoginUI");
            // Seven days, Day_1 to Day_7, each in reward group Login with a reward id that matches
            // its name.
            RewardElement[] days = new RewardElement[7];
            for (int i = 0; i < days.Length; i++)
            {
                days[i] = Build.Object<RewardElement>("Day_" + (i + 1), login.transform);
                days[i].gameObject.AddComponent<Text>().text = "Day " + (i + 1);
                // ConvertAll runs its lambda at once, so the captured i is still the current day;
                // the indicators read opened, collected today and locked.
                Build.Set(days[i], "rewardGroupID", "Login", "rewardID", "Day_" + (i + 1), "amountText", Build.Text("Amount", days[i].transform),
                    "statusIndicators", Array.ConvertAll(new[] { "Opened", "Closed", "Locked" }, s => Build.Text(s, days[i].transform, s == "Closed" ? "collected today" : s.ToLower()).gameObject));
            }
            Build.Set(login, "rewards", days);
            Build.Button("Close", login.transform, login.DestroyPopup);

            QuitUI quit = Build.Prefab<QuitUI>("UI/QuitUI");
            Build.Text("Message", quit.transform, "Do you want to quit?");
            Build.Button("Quit", quit.transform, quit.Quit);
            Build.Button("Cancel", quit.transform, quit.Cancel);

            PushNotificationPrompt prompt = Build.Prefab<PushNotificationPrompt>("UI/PushNotificationPrompt");
            Build.Text("Message", prompt.transform, "Get reminders of your daily prizes?");
            Build.Button("Accept", prompt.transform, prompt.Accept);
            Build.Button("Decline", prompt.transform, prompt.Decline);

            // The options popup built next stores UI/PromoCodeUI as its promo path, the prefab
            // RegisterPromoCode builds.
            RegisterPromoCode();
            RegisterOptions();
        }

        static void RegisterPromoCode()
        {
            PromoCodeUI promo = Build.Prefab<PromoCodeUI>("UI/PromoCodeUI");
            // The promo popup's own GameObject carries the title Text.
            promo.gameObject.AddComponent<Text>().text = "Promo code";
            GameObject input = Build.Object("Input", promo.transform);
            InputField field = Build.Object<InputField>("Code", input.transform);
            // Every change to the code field calls ForceUpperCase as a void persistent call.
            field.onValueChanged.AddPersistentCall(new UnityAction(promo.ForceUpperCase), PersistentListenerMode.Void, new PersistentCall());
            Text errorText = Build.Text("Error", input.transform);
            // The error text and the success panel start hidden, while the input panel stays
            // visible.
            errorText.gameObject.SetActive(false);
            Build.Button("Submit", input.transform, promo.Submit);
            GameObject success = Build.Object("Success", promo.transform);
            Build.Text("Title", success.transform, "Unlocked:");
            Text unlocked = Build.Text("Unlocked", success.transform);
            success.SetActive(false);
            // The close button calls Close with false.
            UnityEventTools.AddBoolPersistentListener(Build.Button("ClosePromo", promo.transform).onClick, promo.Close, false);
            // The input and success panels are each wrapped in a FadeElement that runs on the
            // promo popup.
            Build.Set(promo, "inputPanel", Fade(input, promo), "inputField", field, "errorTextField", errorText, "successPanel", Fade(success, promo), "unlockedTextField", unlocked);
        }

        static FadeElement Fade(GameObject aPanel, MonoBehaviour aRunner)
        {
            // Adds a CanvasGroup to the panel and uses aRunner for coroutines, at a default rate
            // of 4.
            return Build.Set(new FadeElement(), "canvasGroup", aPanel.AddComponent<CanvasGroup>(), "coroutineRunner", aRunner, "defaultRate", 4f);
        }

        /// <summary>
        /// OptionsUI with the animator its popup base watches: "Open" states are tagged Open and the
        /// close state ends by removing the menu.
        /// </summary>
        static void RegisterOptions()
        {
            OptionsUI options = Build.Prefab<OptionsUI>("UI/OptionsUI");
            RuntimeAnimatorController controller = new RuntimeAnimatorController("Options");
            controller.AddState("Idle");
            // Open lasts 0.25 and then goes to Opened, and both are tagged Open; Close calls
            // DestroyPopup at its end, and Closed calls it at time 0.
            controller.AddState("Open", 0.25f).SetTag("Open").SetNext("Opened");
            controller.AddState("Opened").SetTag("Open").SetLoop();
            controller.AddState("Close", 0.25f).AddEvent(0.25f, "DestroyPopup");
            controller.AddState("Closed").AddEvent(0f, "DestroyPopup");
            // Each trigger leads, from a null from-state, to the state of the same name.
            foreach (string trigger in new[] { "Open", "Opened", "Close", "Closed" })
            {
                controller.AddTransition(null, trigger).OnTrigger(trigger);
            }
            // The prefab must already have an Animator for GetComponent to return one.
            options.GetComponent<Animator>().runtimeAnimatorController = controller;

            options.gameObject.AddComponent<Text>().text = "Options";
            Transform root = options.transform;
            Image icon = Build.Image("SoundIcon", root);
            Build.Button("Music", root, options.ToggleMusic);
            Build.Button("Sound", root, options.ToggleSFX);
            Build.Button("Promo", root, options.RedeemPromoCode);
            Build.Button("Privacy", root, options.LoadPrivacyPolicy);
            Build.Button("ClearData", root, options.ClearData);
            // The setter of BaseUI's Active property is bound to this options instance as a bool
            // callback, so the close button can set Active to false.
            UnityAction<bool> setActive = (UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), options, typeof(BaseUI).GetProperty("Active").SetMethod);
            UnityEventTools.AddBoolPersistentListener(Build.Button("CloseOptions", root).onClick, setActive, false);
            // The two paths name prefabs built above, UI/ProcessingUI and UI/PromoCodeUI;
            // soundIcon is given only a disabled sprite.
            Build.Set(options, "processingUIPath", "UI/ProcessingUI", "promoUIPath", "UI/PromoCodeUI",
                "soundIcon", Build.Set(new ImageElement(), "image", icon, "disabledSprite", Build.Blank()),
                "mainMenuButton", Build.Button("MainMenu", root, options.ReturnToMainMenu), "rateAppButton", Build.Button("RateApp", root, options.RateApp),
                "signInButton", Build.Button("SignIn", root, options.ServicesSignIn), "signOutButton", Build.Button("SignOut", root, options.ServicesSignOut),
                "restorePurchasesButton", Build.Button("RestorePurchases", root, options.RestorePurchases));
        }
    }
}
