namespace DalreLia.Runner
{
	/// <summary>
	/// Vertical direction of a swipe or lane switch; Up moves to a lower lane index.
	/// </summary>
	public enum Direction
	{
		Up,
		Down
	}
}
