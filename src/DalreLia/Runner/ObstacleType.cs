namespace DalreLia.Runner
{
	/// <summary>
	/// What an obstacle does on contact; flags, so one obstacle can combine them.
	/// </summary>
	[System.Flags]
	public enum ObstacleType
	{
		None = 0,
		Hazard = 1,
		Ground = 2,
		Deduction = 4
	}
}
