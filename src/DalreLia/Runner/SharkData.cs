using System.Collections.Generic;

using UnityEngine;

using Resource;
using Resource.Properties;

namespace DalreLia.Runner
{
	/// <summary>
	/// Holds a shark's settings along with its current level; a level of -1 means the shark is
	/// still locked.
	/// </summary>
	[System.Serializable]
	public class SharkData
	{
		#region Base Data

		/// <summary>
		/// Identifier.
		/// </summary>

		[SerializeField]
		private string id;

		public string ID { get { return id; } }

		/// <summary>
		/// The initial type of shark this data represents. 
		/// </summary>

		[SerializeField]
		private Shark type;

		public Shark Type { get { return type; } }

		/// <summary>
		/// The level data when the shark is at its base level. 
		/// </summary>

		[SerializeField]
		private int startingLevel = -1;

		public int StartingLevel { get { return startingLevel; } }

		/// <summary>
		/// The current level of this shark.
		/// </summary>

		private int currentLevel = -1;

		/// <summary>
		/// Returns whether the shark is unlocked or not.
		/// </summary>

		public bool Unlocked
		{
			get { return currentLevel >= 0; }
		}

		/// <summary>
		/// Returns whether the shark is at its max level or not.
		/// </summary>

		public bool IsAtMaxLevel
		{ 
			// With 4 entries in levelData, level 3 is the highest level.
			get { return (currentLevel + 1) >= levelData.Length; } 
		}

		#endregion Base Data

		#region Core Data

		/// <summary>
		/// How fast the stamina will decrease over time 
		/// </summary>

		[Header("Core Data")]

		[SerializeField]
		private float staminaLossRate = 10;

		/// <summary>
		/// Stamina loss rate for this data
		/// </summary>

		public float StaminaLossRate { get { return staminaLossRate; } }

		#endregion Core Data

		#region Level/Upgrade Data

		/// <summary>
		/// Data for each available level.
		/// </summary>

		[Header("Levels/Upgrades")]

		[SerializeField]
		private SharkLevelData[] levelData;

		/// <summary>
		/// The level required for the player to be able to access this shark's ability.
		/// </summary>

		public int AbilityRequiredLevel
		{
			// Returns the first level index whose data unlocks the ability, or -1 when no level
			// does.
			get { return System.Array.FindIndex(levelData, aLevel => aLevel.AbilityUnlocked); }
		}

		/// <summary>
		/// Returns whether this special has been unlocked or not. 
		/// </summary>

		public bool IsAbilityUnlocked
		{
			// A locked shark reports what its first level would give.
			get { return currentLevel >= 0 ? levelData[currentLevel].AbilityUnlocked : levelData[0].AbilityUnlocked; }
		}

		/// <summary>
		/// How much it'll cost to unlock/upgrade to the next level.
		/// </summary>

		public int UpgradeCost
		{
			// Reads the entry above the current level; at max level that index is past the end of
			// the array.
			get { return levelData[currentLevel + 1].Cost; }
		}

		/// <summary>
		/// Returns the data for the current level.
		/// </summary>

		public SharkLevelData LevelData
		{
			get { return (currentLevel >= 0) ? levelData[currentLevel] : levelData[0]; }
		}

        /// <summary>
        /// Current level of this shark. 
        /// </summary>

        public int Level
        {
            get { return currentLevel; }

            // Stored as given with no range check, and the movement speed modifiers are only
            // recomputed in Initialize.
            set { currentLevel = value; }
        }

        /// <summary>
        /// Returns the data for the next level, if any.
        /// </summary>

        public SharkLevelData UpgradeData
        {
            get { return (currentLevel + 1) < levelData.Length ? levelData[currentLevel + 1] : null; }
        }
        #endregion Level/Upgrade Data

        #region Stat Data

        /// <summary>
        /// Starting chomp
        /// </summary>

        [Header("Base Stats")]

        [SerializeField]
        [Tooltip("Starting chomp")]
		private float baseChomp;

        /// <summary>
        /// Starting stamina
        /// </summary>

        [SerializeField]
        [Tooltip("Starting stamina")]
        private float baseStamina;

		/// <summary>
		/// How much chomp increments by each player level.
		/// </summary>

		[Header("Stat Increments")]

		[SerializeField]
		[Tooltip("How much chomp increases by each level")]
		private float chompIncrement;

		/// <summary>
		/// How much speed increments by each player level.
		/// </summary>

		[SerializeField]
		[Tooltip("How much speed increases by each level")]
		private float speedIncrement;

		/// <summary>
		/// How much stamina increments by each player level.
		/// </summary>

		[SerializeField]
		[Tooltip("How much stamina increases by each level")]
		private float staminaIncrement;

		/// <summary>
		/// Starting movement types
		/// </summary>

		[SerializeField]
		[Tooltip("Starting movement types")]
		protected MovementData[] baseMovementTypes = new MovementData[] { new MovementData("Base Speed", 5, 1) };

		/// <summary>
		/// Returns chomp at it's current level.
		/// </summary>

		public float Chomp
		{
			// Each level adds one increment, so level 2 with a base of 10 and an increment of 3
			// gives 16; while locked, level -1 gives less than the base.
			get { return baseChomp + (currentLevel * chompIncrement); }
		}

		/// <summary>
		/// Returns movement types. Technically they shouldn't be present on the data object but whatever.
		/// </summary>

		public MovementData[] MovementTypes
		{
			get { return baseMovementTypes; }
		}

		/// <summary>
		/// Returns stamina at it's current level.
		/// </summary>

		public float Stamina
		{
			get { return baseStamina + (currentLevel * staminaIncrement); }
        }

        #endregion Stat Data

        #region Object Data

        /// <summary>
        /// Path to the prefab which should instantiate for the player.
        /// </summary>
        
        [Header("Object Data")]

        [SerializeField]
        [AssetPath(AssetType.Resource, SystemType.GameObject)]
        private string prefabFilePath;

        /// <summary>
        /// Icon which represents this shark.
        /// </summary>

        [SerializeField]
        private Sprite icon;

        /// <summary>
        /// Title of the special ability this shark has, if any
        /// </summary>

        [SerializeField]
        private string abilityTitle;

        /// <summary>
        /// Description of the special ability this shark has, if any
        /// </summary>

        [SerializeField]
        [TextAreaAttribute]
        private string abilityDescription;

        /// <summary>
        /// Icon of the special ability this shark has, if any
        /// </summary>

        [SerializeField]
        private SpriteStates abilityIcon;

        /// <summary>
        /// Data file which stores information about this creature.
        /// </summary>

        [SerializeField]
        [Tooltip("File path to data json")]
        private TextAsset detailsDataFile;

        /// <summary>
        /// Contains information about this shark, its behavior and habitat.
        /// </summary>

        private SharkDetailsData details;

        /// <summary>
        /// Maps movement type IDs to their data.
        /// </summary>

        private Dictionary<string, MovementData> movementTypesMap;

        /// <summary>
        /// Returns data path to the shark prefab.
        /// </summary>

        public string PrefabFilePath
        {
            get { return prefabFilePath; }
        }

        /// <summary>
        /// Returns shark icon.
        /// </summary>

        public Sprite Icon
		{
			get { return icon;}
		}

		public string AbilityTitle
		{
			get { return abilityTitle; }
		}
		
		public string AbilityDescription
		{
			get { return abilityDescription; }
		}

		public SpriteStates AbilityIcon
		{
			get { return abilityIcon; }
		}

		/// <summary>
		/// Returns details about this shark data.
		/// </summary>

		public SharkDetailsData Details
		{
			get { return details; }
		}

		#endregion Object Data

		#region Implementation

		private bool initialized;

		/// <summary>
		/// Setup all of the data based on what the player has unlocked.
		/// </summary>

		public void Initialize(UserSharkData aSharkData = null)
		{
			if (aSharkData != null)
			{
				// User data overrides startingLevel, which keeps its default of -1 (locked) unless
				// it is set.
				currentLevel = aSharkData.Level;
			}

			else
			{
				// Use our starting level if the user data isn't available.
				currentLevel = startingLevel;
			}

			if (detailsDataFile != null)
            {
                details = JsonUtility.FromJson<SharkDetailsData>(detailsDataFile.text);
			}
			
			movementTypesMap = new Dictionary<string, MovementData>();

            foreach (MovementData movementData in baseMovementTypes)
            {
                float modifier = movementData.IncreasesSpeedByLevel ? speedIncrement : 0;

                // Writes into the shared MovementData objects, so every reader of MovementTypes
                // sees the modifier from the most recent Initialize.
                movementData.SpeedModifier = currentLevel * modifier;

                // If two entries share an ID, the later one replaces the earlier in the map.
                movementTypesMap[movementData.ID] = movementData;
            }
        }
        
        #endregion Implementation

        /// <summary>
        /// Advances to the next level if one is available.
        /// </summary>

        public bool Upgrade()
        {
            // Upgrade moves the level up without touching the movement speed modifiers until
            // Initialize is called again.
            if (currentLevel + 1 < levelData.Length)
            {
                currentLevel++;

                return true;
            }

            return false;
        }
	}
}
