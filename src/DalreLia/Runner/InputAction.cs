using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// One queued player input: a swipe with its direction, a tap with its screen position, or a
	/// shake.
	/// </summary>
	public class InputAction
	{
		private Action action;
		private Direction direction;
		private Vector3 position;

		public InputAction(Action aAction, Direction aDirection = Direction.Up, Vector3 aPosition = default(Vector3))
		{
			action = aAction;
			direction = aDirection;
			position = aPosition;
		}

		public Action Action
		{
			get { return action; }
		}

		public Direction Direction
		{
			get { return direction; }
		}

		/// <summary>
		/// Screen position of a tap.
		/// </summary>

		public Vector3 Position
		{
			get { return position; }
		}
	}
}
