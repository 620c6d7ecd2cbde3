/*
 * Sells the net cleanup service for clams, optionally bundled with a pending second power held in
 * GameManager.tempPower. A successful purchase deducts clams, updates the currency display, saves,
 * sets the hide-nets flag and plays the confirmation animation. Otherwise the clams store opens.
 * Closing clears the pending power.
 */
using UnityEngine;
using Resource;
using Analytics;

/// <summary> UI for purchasing net cleanup. </summary>
public class NetCleanupUI : MonoBehaviour {
    [SerializeField] private StoreUI storeMenuPrefab;
    [SerializeField] private AudioClipExtended upgradeSFX;
    [SerializeField] private ConfirmationUI conUI;
    [SerializeField] Animator animator;
    public int priceOfService = 8;
    private StoreUI storeUI;

    private void OnEnable()
    {
        animator.SetTrigger("Open");
    }

    public void PurchaseService()
    {
        bool purchasingSPower = false;
        // With a pending power, the price rises by 8 for this call. For example, 8 becomes 16, and
        // both branches below subtract 8 again, so the field holds the base price between calls.
        if (Resource.Singleton<GameManager>.Instance.tempPower == SecondPower.None){ //not buying second power
            purchasingSPower = false;
        }
        else{ //buying second power
            purchasingSPower = true;
            priceOfService += 8;
        }
		
        // Because the check is >=, a balance exactly equal to the price is enough.
        if (Singleton<GameManager>.Instance.UserData.Clams >= priceOfService) //if player has enough
        {
            MonoSingleton<Flurry>.Instance.LogEvent("Cleanup Purchased");

            Singleton<GameManager>.Instance.UserData.Clams -= priceOfService; //do purchase
            FiniteSingleton<CurrencyUI>.Instance.Clams.UpdateAmount(Singleton<GameManager>.Instance.UserData.Clams, true);
            Singleton<GameManager>.Instance.SaveUserData();
            
            //make thing that uses this service
            Singleton<GameManager>.Instance.doHideNets = true;
            if (purchasingSPower)
            {
                // The pending power becomes the active second power and the pending slot is
                // emptied.
                Singleton<GameManager>.Instance.sPower = Singleton<GameManager>.Instance.tempPower;
                Singleton<GameManager>.Instance.tempPower = SecondPower.None;
                priceOfService -= 8;
            }

            Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(upgradeSFX.Clip, upgradeSFX.Volume); //play upgrade sound

            conUI.Play(); //play the purchase animation
        }
        else
        {
            Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_pop_up_sfx", 1f); //pop up sfx
            if (purchasingSPower)
            {
                priceOfService -= 8;
            }
            OpenShop(StoreFrontType.Clams);
        }

    }

    public void Close()
    {
        animator.SetTrigger("Close");
        // Clearing the pending power means a later purchase charges only the base price unless a
        // power is chosen again.
        Singleton<GameManager>.Instance.tempPower = SecondPower.None;
    }

    public void HideSelf()
    {
        // Re-enabling this object runs OnEnable, which fires the Open trigger again.
        gameObject.SetActive(false);
    }

    /// <summary> Initialize the shop menu, instantiating a new one on the first call. </summary>
    public void OpenShop(StoreFrontType aStoreFront)
    {
        // The store is found once, or created from the prefab and initialized if none exists, then
        // cached for later calls.
        if (storeUI == null)
        {
            storeUI = FindObjectOfType<StoreUI>();
            if (storeUI == null)
            {
                storeUI = Instantiate(storeMenuPrefab);
                storeUI.Initialize();
            }
        }
        storeUI.OpenStoreFront(aStoreFront);
    }
}
