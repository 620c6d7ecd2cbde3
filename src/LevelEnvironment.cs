/// <summary>
/// The worlds a level can belong to.
/// </summary>
public enum LevelEnvironment
{
	Tropics,
	Arctic,
	SunkenCity
}
