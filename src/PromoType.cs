/// <summary>
/// What a promo code unlocks: a shark, or a currency grant.
/// </summary>
public enum PromoType
{
	Shark,
	CurrencyCheat
}
