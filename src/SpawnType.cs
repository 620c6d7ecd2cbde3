/// <summary>
/// Which set of debris prefabs a spawn draws from.
/// </summary>
public enum SpawnType
{
	rock,
	stalag,
	stalagother
}
