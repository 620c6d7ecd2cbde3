using UnityEngine;

/// <summary>
/// A level's node on the level select map.
/// </summary>
public class MapLevelNode : MonoBehaviour
{
	/// <summary>
	/// ID of the level this node opens.
	/// </summary>

	[SerializeField]
	private string id;

	public string ID
	{
		get { return id; }
	}
}
