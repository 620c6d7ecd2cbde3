/*
 * Dresses a collectible fish in a randomly chosen look each time it activates and counts it toward
 * the play session's consumable total. Initialize must run before Activate, since it caches the
 * components that Activate uses.
 */
using UnityEngine;
using System;
using Resource.Utils;

public class EdibleFish : DalreLia.Runner.Collectible {

    [Serializable]
    public class SpriteAnimationSet {
        [SerializeField]
        RuntimeAnimatorController animationController;
        [SerializeField]
        Sprite sprite;

        public RuntimeAnimatorController AnimationController {
            get {
                return animationController;
            }
        }

        public Sprite Sprite {
            get {
                return sprite;
            }
        }
    }

    [SerializeField]
    SpriteAnimationSet[] spriteAnimationSets;

    SpriteRenderer renderer;
    Animator animator;

    public override void Initialize(){
        base.Initialize();
        animator = GetComponent<Animator>();
        renderer = GetComponentInChildren<SpriteRenderer>();
    }

    public override void Activate(){
        base.Activate ();

        if(spriteAnimationSets != null && spriteAnimationSets.Length > 0){
            // Random.Range with ints excludes the maximum, so three sets give an index of 0, 1 or
            // 2.
            SpriteAnimationSet asSet = spriteAnimationSets[UnityEngine.Random.Range(0,spriteAnimationSets.Length)];
            // A missing animator or controller leaves the current controller in place, and a null
            // sprite keeps the previous sprite.
            if(animator != null && asSet.AnimationController != null){
                animator.runtimeAnimatorController = asSet.AnimationController;
            }
            if(asSet.Sprite != null){
                renderer.sprite = asSet.Sprite;
            }
        }

        if(animator != null){
            animator.PlayWithStartTime("Idle");
        }

        // This count rises on every activation, including reuse of the same fish.
        Resource.FiniteSingleton<PlayManager>.Instance.MaxConsumables++;
    }
}
