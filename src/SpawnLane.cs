/// <summary>
/// Lane a debris spawn drops into; lane0 is the top lane and random picks one of the five.
/// </summary>
public enum SpawnLane
{
	lane0,
	lane1,
	lane2,
	lane3,
	lane4,
	random
}
