using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Assets
    {
        /// <summary>
        /// The store at "UI/StoreUI": a page per store front (titled with its name), the product
        /// button it fills them with, and a close button.
        /// </summary>
        static partial void RegisterStore()
        {
            StoreUI store = Build.Prefab<StoreUI>("UI/StoreUI");
            GameObject[] fronts = new GameObject[3];
            for (int i = 0; i < fronts.Length; i++)
            {
                fronts[i] = Build.Text(((StoreFrontType)i).ToString(), store.transform, ((StoreFrontType)i).ToString()).gameObject;
            }
            Button product = Build.Prefab<Button>("UI/StoreProduct");
            Build.Text("Label", product.transform);
            Build.Set(store, "storeFronts", fronts, "productButtonPrefab", product);
            Build.Button("Close", store.transform, store.Close);
        }
    }
}
