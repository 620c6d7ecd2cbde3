using System.Collections.Generic;

using UnityEngine;

namespace DalreLia.Runner
{
	/// <summary>
	/// Level manager whose modules move past a stationary player. Setup lines up the entrance
	/// module and the start of the pattern from this object's position to the right, each module
	/// Length after the one before. While Active the modules scroll left at the movement type's
	/// speed; the module the player is in is ActiveModule, marked WasExited once its right edge has
	/// passed the player and replaced by the next one on the following frame. Modules more than one
	/// behind are recycled for later use, and OnPatternComplete is raised once the player has left the
	/// last module of a non-repeating pattern.
	/// </summary>
	public class MovingLevelManager : LevelManager
	{
		/// <summary>
		/// Modules kept spawned beyond the one the player is in.
		/// </summary>

		[SerializeField]
		private int modulesAhead = 2;

		private Dictionary<string, Module> modulePrefabs = new Dictionary<string, Module>();

		private List<Module> spawnedModules = new List<Module>();

		/// <summary>
		/// Recycled modules, inactive, waiting to be spawned again.
		/// </summary>

		private List<Module> recycledModules = new List<Module>();

		private List<string> pattern;

		private int patternIndex;

		private bool repeatPattern;

		/// <summary>
		/// The last module of a non-repeating pattern, once it has been spawned.
		/// </summary>

		private Module finalModule;

		private Transform container;

		/// <summary>
		/// The player the modules move past.
		/// </summary>

		private Transform player;

		private Dictionary<string, MovementData> movementTypes = new Dictionary<string, MovementData>();

		private MovementData movementType;

		/// <summary>
		/// The spawned modules from left to right; the first is where the player starts.
		/// </summary>

		public Module[] SpawnedModules
		{
			get { return spawnedModules.ToArray(); }
		}

		/// <summary>
		/// Replaces any spawned modules with aEntranceModuleID followed by the start of aPattern,
		/// drawn from aModules by ID, under aContainer (this object when null). The level waits
		/// paused until Activate.
		/// </summary>
		public void Setup(Module[] aModules, Transform aContainer, List<string> aPattern, bool aRepeat, string aEntranceModuleID)
		{
			Load(aModules, aContainer);

			SpawnModule(aEntranceModuleID);

			SetPattern(aPattern, aRepeat);

			while (spawnedModules.Count <= modulesAhead && SpawnNextModule())
			{
			}

			activeModule = spawnedModules.Count > 0 ? spawnedModules[0] : null;

			ChangeState(State.Paused);
		}

		/// <summary>
		/// Following modules come from aPattern, from its start; with aRepeat it starts over at
		/// its end instead of completing. aReset removes every spawned module first.
		/// </summary>
		public void SetPattern(List<string> aPattern, bool aRepeat, bool aReset = false)
		{
			if (aReset)
			{
				ClearModules();
			}

			pattern = aPattern;
			patternIndex = 0;
			repeatPattern = aRepeat;
			finalModule = null;
		}

		/// <summary>
		/// Lays out every module of aPattern from aModules, to look at a level's pattern.
		/// </summary>
		public void PopulateTestPattern(Module[] aModules, List<string> aPattern)
		{
			Load(aModules, null);

			SetPattern(aPattern, false);

			while (SpawnNextModule())
			{
			}

			activeModule = spawnedModules.Count > 0 ? spawnedModules[0] : null;
		}

		/// <summary>
		/// Starts the level moving at aMovementData's speed.
		/// </summary>
		public void Activate(MovementData aMovementData)
		{
			PlayerController playerController = FindObjectOfType<PlayerController>();

			player = playerController != null ? playerController.transform : null;

			SetMovementType(aMovementData);

			ChangeState(State.Active);
		}

		public void SetMovementType(MovementData aMovementData)
		{
			if (aMovementData == null)
			{
				return;
			}

			movementTypes[aMovementData.ID] = aMovementData;
			movementType = aMovementData;
		}

		/// <summary>
		/// Switches to a movement type this level has been given before.
		/// </summary>
		public void SetMovementType(string aID)
		{
			MovementData movementData;

			if (movementTypes.TryGetValue(aID, out movementData))
			{
				SetMovementType(movementData);
			}
			else
			{
				Debug.LogWarning("[MovingLevelManager] Unknown movement type: " + aID);
			}
		}

		/// <summary>
		/// While Active: hands over to the next module once the active one was exited, keeps
		/// modulesAhead modules spawned beyond it, and moves the modules left past the player.
		/// </summary>
		private void Update()
		{
			if (state != State.Active || activeModule == null || movementType == null)
			{
				return;
			}

			if (activeModule.WasExited)
			{
				EnterNextModule();
			}

			while (spawnedModules.Count - spawnedModules.IndexOf(activeModule) <= modulesAhead && SpawnNextModule())
			{
			}

			Vector3 step = Vector3.left * movementType.Speed * Time.deltaTime;

			foreach (Module module in spawnedModules)
			{
				module.transform.position += step;
			}

			float playerX = player != null ? player.position.x : container.position.x;

			if (activeModule.transform.position.x + activeModule.Length <= playerX)
			{
				activeModule.WasExited = true;
			}
		}

		/// <summary>
		/// Leaving the last module of the pattern completes it. Then the module after the exited one
		/// becomes active, once there is one, and those behind the exited one are recycled.
		/// </summary>
		private void EnterNextModule()
		{
			if (activeModule == finalModule)
			{
				finalModule = null;

				RaisePatternComplete();
			}

			int index = spawnedModules.IndexOf(activeModule);

			if (index + 1 >= spawnedModules.Count)
			{
				return;
			}

			for (int i = 0; i < index; i++)
			{
				Recycle(spawnedModules[0]);
				spawnedModules.RemoveAt(0);
			}

			activeModule = spawnedModules[1];
		}

		/// <summary>
		/// Takes aModules as the prefabs to spawn by ID, under aContainer (this object when null),
		/// and removes any spawned modules.
		/// </summary>
		private void Load(Module[] aModules, Transform aContainer)
		{
			modulePrefabs.Clear();

			foreach (Module module in aModules)
			{
				modulePrefabs[module.ID] = module;
			}

			container = aContainer != null ? aContainer : transform;

			ClearModules();
		}

		/// <summary>
		/// Spawns the next module of the pattern; false once a non-repeating pattern is used up, and
		/// the last module it spawned becomes the final one.
		/// </summary>
		private bool SpawnNextModule()
		{
			if (pattern == null || pattern.Count == 0)
			{
				return false;
			}

			if (patternIndex >= pattern.Count)
			{
				if (!repeatPattern)
				{
					if (patternIndex == pattern.Count && spawnedModules.Count > 0)
					{
						finalModule = spawnedModules[spawnedModules.Count - 1];
						patternIndex++;
					}

					return false;
				}

				patternIndex = 0;
			}

			return SpawnModule(pattern[patternIndex++]) != null;
		}

		/// <summary>
		/// Adds the module with that ID to the right end of the spawned modules.
		/// </summary>
		private Module SpawnModule(string aID)
		{
			Module prefab;

			if (string.IsNullOrEmpty(aID) || !modulePrefabs.TryGetValue(aID, out prefab))
			{
				Debug.LogWarning("[MovingLevelManager] Module not found: " + aID);

				return null;
			}

			Vector3 position = container.position;

			if (spawnedModules.Count > 0)
			{
				Module last = spawnedModules[spawnedModules.Count - 1];

				position = last.transform.position + Vector3.right * last.Length;
			}

			Module module = recycledModules.Find(m => m != null && m.ID == aID);

			if (module != null)
			{
				recycledModules.Remove(module);
				module.gameObject.SetActive(true);
			}
			else
			{
				module = Instantiate<Module>(prefab);
				module.transform.parent = container;
			}

			module.transform.position = position;
			module.Activate();

			spawnedModules.Add(module);

			return module;
		}

		private void ClearModules()
		{
			foreach (Module module in spawnedModules)
			{
				Recycle(module);
			}

			spawnedModules.Clear();
			activeModule = null;
		}

		private void Recycle(Module aModule)
		{
			if (aModule != null)
			{
				aModule.gameObject.SetActive(false);
				recycledModules.Add(aModule);
			}
		}
	}
}
