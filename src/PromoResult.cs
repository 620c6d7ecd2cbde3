/// <summary>
/// Holds a promo result type with an optional unlocked ID, which is null when none is given.
/// </summary>
public class PromoResult {
  private PromoResultType type;
  private string unlockedId;

  public PromoResult(PromoResultType aType, string aUnlockedID = null) {
    type = aType;
    unlockedId = aUnlockedID;
  }

  public PromoResultType Type {
    get {
      return type;
    }
  }

  public string UnlockedID {
    get {
      return unlockedId;
    }
  }
}
