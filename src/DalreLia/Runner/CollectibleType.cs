namespace DalreLia.Runner
{
	/// <summary>
	/// What a collectible gives; flags, so one collectible can give both.
	/// </summary>
	[System.Flags]
	public enum CollectibleType
	{
		None = 0,
		Point = 1,
		Health = 2
	}
}
