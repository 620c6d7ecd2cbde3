/// <summary>
/// The purchased, single-use power taken into a level next to the shark's own ability.
/// </summary>
public enum SecondPower
{
	None,
	Base,
	Invincibility,
	Freeze,
	Magnet
}
