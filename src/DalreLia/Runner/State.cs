namespace DalreLia.Runner
{
	/// <summary>
	/// State of the player, the level scroll or a boss.
	/// </summary>
	public enum State
	{
		None,
		Active,
		Paused,
		Free,
		Immobilized,
		Dead,
		Controlled,
		Attacking
	}
}
