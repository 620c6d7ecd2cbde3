/*
 * Builds the three end-of-level popups through EndPopup, which gives each a Hider and a popup
 * animator, and fills their fields by name. The completion screen gets a title, score, stars and
 * store buttons, the revive popup gets currency, tips and buttons, and the rewards screen gets its
 * reward row prefab. The store prefab is loaded once and shared by the completion and revive
 * popups.
 */
using Resource.Rewards;
using Resource.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Assets
    {
        /// <summary>
        /// The end of a level's popups: the completion screen ("UI/CompletedUI"), the revive popup
        /// ("UI/FailureUI") and the rewards screen ("UI/RewardsUI") with its reward row.
        /// </summary>
        static partial void RegisterEndOfLevel()
        {
            StoreUI store = Resources.Load<StoreUI>("UI/StoreUI");

            CompletedUI completed = EndPopup<CompletedUI>("UI/CompletedUI");
            Transform t = completed.transform;
            Image background = Build.Image("Background", t);
            ImageElement[] stars = new ImageElement[3];
            // Three stars named Star1 to Star3, each an ImageElement with blank normal and
            // disabled sprites.
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = Build.Set(new ImageElement(), "image", Build.Image("Star" + (i + 1), t), "normalSprite", Build.Blank(), "disabledSprite", Build.Blank());
            }
            // The clam store button starts hidden and is listed second in purchaseables, after
            // RemoveAds.
            GameObject clamStore = Build.Button("BuyClams", t, completed.OpenClamStoreFront).gameObject;
            clamStore.SetActive(false);
            // The title format takes two values and the score format one; for example, "Reef" and
            // 2 would read "Reef - Level 2".
            Build.Set(completed, "levelTitle", Field("Title", t, "{0} - Level {1}"), "collectedField", Field("Score", t, "Shark points: {0}"), "background", background,
                "stars", stars, "purchaseables", new[] { Build.Button("RemoveAds", t, completed.OpenFeatureStoreFront).gameObject, clamStore },
                "successBackground", Build.Blank(), "failureBackground", Build.Blank(), "storeMenuPrefab", store, "shareButton", Build.Button("Share", t, completed.Share).gameObject);
            Build.Button("Replay", t, completed.Replay);
            Build.Button("Next", t, completed.NextOnDown);

            FailureUI failure = EndPopup<FailureUI>("UI/FailureUI");
            t = failure.transform;
            CurrencyUI currency = Build.Object<CurrencyUI>("Currency", t);
            Text clams = Build.Text("Clams", currency.transform, "0");
            Build.Set(currency, "clams", Build.Set(new CurrencyElement(), "root", clams.gameObject, "amount", clams));
            Button revive = Build.Button("Revive", t, failure.Resume);
            // The buttons array keeps the order GiveUp, Revive, WatchAd; Revive and WatchAd both
            // call Resume, and the cost text is a child of the Revive button.
            Build.Set(failure, "buttons", new[] { Build.Button("GiveUp", t, failure.Cancel), revive, Build.Button("WatchAd", t, failure.Resume) },
                "tips", new[] { "Swipe up or down to switch lanes.", "Health items refill your stamina.", "Shake to break free of a net.", "Walls slow you down: switch lanes early." },
                "currencyUI", currency, "tipField", Build.Text("Tip", t), "storeMenuPrefab", store, "cost", Build.Text("Cost", revive.transform));

            RewardsUI rewards = EndPopup<RewardsUI>("UI/RewardsUI");
            RewardElement element = Build.Prefab<RewardElement>("UI/RewardElement");
            // The reward row shows its amount in a Text on its own GameObject.
            Build.Set(element, "amountText", element.gameObject.AddComponent<Text>());
            // The Continue button is created without a listener and is only handed to the rewards
            // popup as closeButton.
            Build.Set(rewards, "rewardPrefab", element, "rewardsContainer", Build.Object("Rewards", rewards.transform).transform, "closeButton", Build.Button("Continue", rewards.transform));
        }

        /// <summary>
        /// A popup prefab with the popup controller; it hides once closed.
        /// </summary>
        static T EndPopup<T>(string aPath) where T : BasePopupUI
        {
            T popup = Build.Prefab<T>(aPath);
            popup.gameObject.AddComponent<Hider>();
            // GetComponent expects the prefab to carry an Animator already; without one it returns
            // null and this assignment throws.
            popup.GetComponent<Animator>().runtimeAnimatorController = Popup();
            return popup;
        }

        static TextElement Field(string aName, Transform aParent, string aFormat)
        {
            // A TextElement pairing a new Text child with its format string.
            return Build.Set(new TextElement(), "textField", Build.Text(aName, aParent), "format", aFormat);
        }
    }
}
