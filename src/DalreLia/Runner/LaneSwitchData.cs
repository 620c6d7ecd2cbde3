namespace DalreLia.Runner
{
	/// <summary>
	/// The lane switch in flight: its direction and the one-based index of the target lane.
	/// </summary>
	public class LaneSwitchData
	{
		private Direction direction;
		private int laneIndex;

		public LaneSwitchData(Direction aDirection, int aLaneIndex)
		{
			direction = aDirection;
			laneIndex = aLaneIndex;
		}

		public Direction Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		public int LaneIndex
		{
			get { return laneIndex; }
			set { laneIndex = value; }
		}
	}
}
