namespace DalreLia.Runner
{
	/// <summary>
	/// Something that holds the player in place until it is broken free, e.g. a net.
	/// </summary>
	public interface IImmobilizer
	{
		void BreakImmobilization();
	}
}
