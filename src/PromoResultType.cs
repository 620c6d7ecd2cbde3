/// <summary>
/// Outcome of redeeming a promo code.
/// </summary>
public enum PromoResultType
{
	Valid,
	Invalid,
	Redeemed
}
