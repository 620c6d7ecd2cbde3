/*
 * Opens and closes the rewards popup. It reuses one already in the scene, or instantiates the
 * prefab once if none is found.
 */
using UnityEngine;
using UnityEngine.UI;
using Resource;

[RequireComponent(typeof(Button))]
public class RewardsDisplayButton : MonoBehaviour
{
    #region Serialized Variables

    [SerializeField] private RewardsUI rewardsMenuPrefab;

    #endregion // Serialized Variables

    #region Private Variables

    private RewardsUI rewardsUI;

    #endregion // Private Variables

    #region Public Functions

    /// <summary>
    /// Lookup order: the cached reference, then a scene search, then the prefab. Only a freshly
    /// instantiated popup is initialized.
    /// </summary>
    public void OpenMenu()
    {
        if(this.rewardsUI == null)
        {
            this.rewardsUI = FindObjectOfType<RewardsUI>();

            if(this.rewardsUI == null)
            {
                this.rewardsUI = GameObject.Instantiate(this.rewardsMenuPrefab);
                this.rewardsUI.Initialize();
            }
        }

        this.rewardsUI.Active = true;
    }

    /// <summary>
    /// Does nothing until a popup has been found or created.
    /// </summary>
    public void CloseMenu()
    {
        if(this.rewardsUI != null)
        {
            this.rewardsUI.Active = false;
        }
    }

    #endregion // Public Functions
}
