namespace DalreLia.Runner
{
	/// <summary>
	/// Kind of player input queued for the controller.
	/// </summary>
	public enum Action
	{
		Swipe,
		Tap,
		Shake
	}
}
