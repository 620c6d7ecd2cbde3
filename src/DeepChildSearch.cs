/*
 * Finds a descendant Transform by name. It checks direct children through Transform.Find first,
 * then recurses depth-first into each child in order, and returns null when nothing matches.
 */
using UnityEngine;

public static class DeepChildSearch {
  // ---- Methods -----------
  public static Transform FindDeepChild(this Transform aParent, string aName) {
    Transform lInstance = aParent.Find(aName);

    if (lInstance != null) {
      return lInstance;
    }

    foreach (Transform lChild in aParent) {
      lInstance = FindDeepChild(lChild, aName);

      if (lInstance != null) {
        return lInstance;
      }
    }

    return null;
  }
}
