using System;

using UnityEngine;

using Resource;

/// <summary>
/// The store: one page per StoreFrontType. Completed purchases are passed on through
/// OnPurchaseCompleted.
/// </summary>
public class StoreUI : MonoBehaviour
{
	/// <summary>
	/// Pages in StoreFrontType order: Clams, SharkPoints, Features.
	/// </summary>

	[SerializeField]
	private GameObject[] storeFronts;

	private InAppPurchaseManager purchaseManager;

	public event Action<GameProduct> OnPurchaseCompleted;

	public void Initialize()
	{
		if (purchaseManager == null)
		{
			purchaseManager = Singleton<InAppPurchaseManager>.Instance;
			purchaseManager.OnPurchaseComplete += PurchaseCompleted;
		}
	}

	/// <summary>
	/// Shows the store at the page aStoreFront.
	/// </summary>
	public void OpenStoreFront(StoreFrontType aStoreFront)
	{
		gameObject.SetActive(true);

		for (int i = 0; i < storeFronts.Length; i++)
		{
			storeFronts[i].SetActive(i == (int)aStoreFront);
		}
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	private void PurchaseCompleted(GameProduct aProduct)
	{
		if (OnPurchaseCompleted != null)
		{
			OnPurchaseCompleted(aProduct);
		}
	}

	private void OnDestroy()
	{
		if (purchaseManager != null)
		{
			purchaseManager.OnPurchaseComplete -= PurchaseCompleted;
		}
	}
}
