/// <summary>
/// The level select map of the selection scene; Active shows or hides it, and showing it brings
/// its level nodes up to date with the user data.
/// </summary>
public class LevelSelectUI : BaseUI
{
	private bool opened;

	/// <summary>
	/// Whether the map has been shown since the scene loaded.
	/// </summary>

	public bool Opened
	{
		get { return opened; }
	}

	public override bool Active
	{
		get
		{
			return base.Active;
		}
		set
		{
			base.Active = value;

			if (value)
			{
				opened = true;

				foreach (MapLevelNode node in GetComponentsInChildren<MapLevelNode>())
				{
					node.Display();
				}
			}
		}
	}
}
