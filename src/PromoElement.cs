using System;
using UnityEngine;

[Serializable]
public class PromoElement {
  // ---- Serializable Properties -----------
  [SerializeField]
  private string id;
  [SerializeField]
  private string[] unlockCodes;
  [SerializeField]
  private string objectToUnlockId;
  [SerializeField]
  private PromoType type;

  // ---- Accessors -----------
  public string ID {
    get {
      return id;
    }
  }

  public PromoType Type {
    get {
      return type;
    }
  }

  public string ObjectToUnlockID {
    get {
      return objectToUnlockId;
    }
  }

  // ---- Method -----------
  public bool IsValidCode(string aCode) {
    // Compare with equality operator is too finicky. Instead,
    // we find an id that satifies the idea that both strings ignore case.
    return Array.Find(unlockCodes, (string id) => id.Equals(aCode, StringComparison.CurrentCultureIgnoreCase)) != null;
  }
}
