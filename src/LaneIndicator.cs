/*
 * A pooled object with a required Animator, which is looked up when the pool initializes it and
 * exposed so callers can drive its animations.
 */
using UnityEngine;
using Resource;
using Resource.Pooling;

[RequireComponent(typeof(Animator))]
public class LaneIndicator : PoolableObject {
  // ---- Accessors -----------
  public Animator Animator {
    get {
      return animator;
    }
  }

  // ---- Data Fields -----------
  private Animator animator;

  // ---- Built-In Methods -----------
  public override void Initialize(Pool aAssociatedPool) {
    base.Initialize(aAssociatedPool);
    animator = GetComponent<Animator>();
  }
}
