/*
 * A net obstacle that tangles an unshielded player. On activation it resets its sorting to the
 * default data, adds a random spin within spawnRotationRange and plays its "Active" animation. On
 * collision with no shield, it immobilizes the player, moves onto them and switches to the tangled
 * sorting and animation. BreakImmobilization only triggers the "Disabled" animation.
 */
using UnityEngine;
using DalreLia.Runner;
using Resource;
using Resource.Properties;

public class Net : Obstacle, IImmobilizer
{
    [SerializeField] SpriteRenderer renderer;

    [Header("Sorting"),SerializeField, SortingLayer] SortingData defaultSortingData;
    [SerializeField, SortingLayer] SortingData tangledSortingData;

    Animator animator;

    [SerializeField, LimitedRange(-100, 100)] LimitedRange spawnRotationRange = new LimitedRange(-45, 45);

    public override void Initialize()
    {
        base.Initialize();

        // Found in Initialize, so Initialize must run before Activate or HandleCollision use the
        // animator.
        animator = GetComponent<Animator>();
    }

    public override void Activate()
    {
        base.Activate();

        // When nets are hidden, the object is switched off, but the sorting, rotation and trigger
        // below still run.
        if (Singleton<GameManager>.Instance.doHideNets)
        {
            gameObject.SetActive(false);
        }
        
        renderer.sortingLayerName = defaultSortingData.Layer;
        renderer.sortingOrder = defaultSortingData.Order;
        // Rotate adds to the current z rotation instead of setting it; by default the spin added
        // is between -45 and 45 degrees.
        transform.Rotate(0, 0, spawnRotationRange.Random());

        animator.SetTrigger("Active");
    }

    public override void HandleCollision(PlayerController aPlayerController)
    {
        // Only a player with no shield strength is tangled; base.HandleCollision runs in either
        // case.
        if (aPlayerController.ShieldStrength <= 0)
        {
            aPlayerController.BecomeImmobilized(this);

            renderer.sortingLayerName = tangledSortingData.Layer;
            renderer.sortingOrder = tangledSortingData.Order;
            transform.position = aPlayerController.transform.position;
            animator.SetTrigger("Tangled");
        }

        base.HandleCollision(aPlayerController);
    }

    public void BreakImmobilization()
    {
        animator.SetTrigger("Disabled");
    }
}
