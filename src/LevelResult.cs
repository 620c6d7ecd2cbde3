/// <summary>
/// How a level ended.
/// </summary>
public enum LevelResult
{
	Success,
	Failure
}
