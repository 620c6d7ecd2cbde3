/*
 * Opens the store from the selection screen and checks product labels, which store front is shown,
 * and purchases made through the billing double. A purchase that is not approved raises
 * OnProductPurchaseFailed and credits nothing. Each approved purchase updates both the currency on
 * screen and the saved data.
 */
using Resource;
using UnityEngine.Purchasing.StandIn;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class StoreTests : SelectionTest
    {
        [Fact]
        public void StoreListsItsFrontsProductsAndTheDeclinedPurchaseCreditsNothing()
        {
            StartGame();
            OpenSelection();
            GameProduct failed = null;
            // The handler keeps the failed product so its ID can be checked.
            Game.OnProductPurchaseFailed += p => failed = p;

            Click("Next");
            Click("Unlock");
            Assert.Equal("100 Clams $0.99", TextOf("Clams/com.standin.game.clams_small/Label"));
            Assert.Equal("1200 Clams $9.99", TextOf("Clams/com.standin.game.clams_large/Label"));
            Assert.False(Shown("StoreUI(Clone)/Features"));

            // No ApproveNextPurchase comes before this click, so the purchase fails.
            Click("com.standin.game.clams_small");
            Assert.Equal("com.standin.game.clams_small", failed.ID);
            Assert.Equal(0, Game.UserData.Clams);
            Assert.Equal("0", TextOf("Currency/Clams"));
        }

        [Fact]
        public void ApprovedPurchasesCreditClamsSharkPointsOrRemoveAds()
        {
            StartGame();
            OpenSelection();
            Click("Upgrade");
            // Approval covers only the next purchase, so it is repeated before each buy.
            Billing.ApproveNextPurchase();
            Click("com.standin.game.sharkpoints_small");
            Assert.Equal("1000", TextOf("Currency/SharkPoints"));
            Assert.Equal(1000, Saved().SharkPoints);

            // The features front is opened directly on the store, since Unlock shows the clams
            // front without it.
            Find<StoreUI>("StoreUI(Clone)").OpenStoreFront(StoreFrontType.Features);
            Engine.Run(0.1f);
            Assert.Equal("Remove Ads $2.99", TextOf("Features/com.standin.game.remove_ads/Label"));
            Billing.ApproveNextPurchase();
            Click("com.standin.game.remove_ads");
            Assert.Equal(AdStatus.Disabled, Saved().AdStatus);

            Click("StoreUI(Clone)/Close");
            Click("Next");
            Click("Unlock");
            Billing.ApproveNextPurchase();
            Click("com.standin.game.clams_medium");
            Assert.Equal("550", TextOf("Currency/Clams"));
            Assert.Equal(550, Saved().Clams);
        }
    }
}
