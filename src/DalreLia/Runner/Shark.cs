namespace DalreLia.Runner
{
	/// <summary>
	/// The playable sharks.
	/// </summary>
	public enum Shark
	{
		Reef,
		Blue,
		Bull,
		Thresher,
		GreatWhite
	}
}
