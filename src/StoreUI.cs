using System;

using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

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

	/// <summary>
	/// A product's button, made once per product on its page; its Text shows what it gives and
	/// its price.
	/// </summary>

	[SerializeField]
	private Button productButtonPrefab;

	private InAppPurchaseManager purchaseManager;

	private bool productsListed;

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
		ListProducts();

		for (int i = 0; i < storeFronts.Length; i++)
		{
			storeFronts[i].SetActive(i == (int)aStoreFront);
		}
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Buys the product aID; the outcome comes back through the purchase manager.
	/// </summary>
	public void Purchase(string aID)
	{
		purchaseManager.Purchase(aID);
	}

	/// <summary>
	/// Puts each product the store sells on the page of its type (GameProductType follows the
	/// StoreFrontType order); waits until the store has its products.
	/// </summary>
	private void ListProducts()
	{
		if (productsListed || purchaseManager.StoreProducts.Length == 0)
		{
			return;
		}

		productsListed = true;

		foreach (Product product in purchaseManager.StoreProducts)
		{
			GameProduct gameProduct = purchaseManager.GetGameProduct(product.definition.id);
			Button button = Instantiate(productButtonPrefab, storeFronts[(int)gameProduct.Type].transform);
			button.name = gameProduct.ID;
			button.GetComponentInChildren<Text>().text = (gameProduct.Type == GameProductType.AdRemoval ? "Remove Ads" : gameProduct.Amount + " " + gameProduct.Type) + " " + gameProduct.Price;
			button.onClick.AddListener(() => Purchase(gameProduct.ID));
		}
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
