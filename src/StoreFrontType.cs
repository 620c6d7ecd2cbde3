/// <summary>
/// The pages of the store.
/// </summary>
public enum StoreFrontType
{
	Clams,
	SharkPoints,
	Features
}
