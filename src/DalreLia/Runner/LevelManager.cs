using System.Collections.Generic;

using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// Holds the level's modules: the module the player is in (ActiveModule), the moving fish
	/// that live outside the modules, and the level state (Active or Paused).
	/// </summary>
	public class LevelManager : MonoBehaviour
	{
		/// <summary>
		/// Raised when a non-repeating pattern has run out of modules.
		/// </summary>

		public event System.Action OnPatternComplete;

		protected Module activeModule;

		protected State state;

		/// <summary>
		/// Moving fish registered while they live.
		/// </summary>

		protected List<MovingFish> obstacles = new List<MovingFish>();

		public Module ActiveModule
		{
			get { return activeModule; }
		}

		public virtual void ChangeState(State aState)
		{
			state = aState;
		}

		public void AddObstacle(MovingFish aObstacle)
		{
			if (!obstacles.Contains(aObstacle))
			{
				obstacles.Add(aObstacle);
			}
		}

		public void RemoveObstacle(MovingFish aObstacle)
		{
			obstacles.Remove(aObstacle);
		}

		protected void RaisePatternComplete()
		{
			if (OnPatternComplete != null)
			{
				OnPatternComplete();
			}
		}
	}
}
