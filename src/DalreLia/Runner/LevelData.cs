using System.Collections.Generic;

using UnityEngine;

using Resource.Properties;

namespace DalreLia.Runner
{
    [System.Serializable]
    public class LevelData
    {
        /// <summary>
        /// Identifier
        /// </summary>

        [SerializeField]
        private string id;

        public string ID
        {
            get { return id; }
        }

        /// <summary>
        /// If checked will be available from the start.
        /// </summary>

        [SerializeField]
        [Tooltip("No prerequisite to unlock this level")]
        private bool unlockedByDefault;

        public bool UnlockedByDefault
        {
            get { return unlockedByDefault; }
        }

        /// <summary>
        /// IDs of level which should unlock when this level is completed.
        /// </summary>

        [SerializeField]
        private string[] connectedLevelIds;

        public string[] ConnectedLevelIDs
        {
            get { return connectedLevelIds; }
        }

        /// <summary>
        /// Maximum score the player can achieve.
        /// </summary>

        [SerializeField]
        [Tooltip("Maximum score the player can get within the level")]
        private int maxScore;
        #region Module Data

        /// <summary>
        /// Pattern for the modules that should load between E and E + 1.
        /// </summary>

        [Header("Module Data")]

        [SerializeField]
        [Tooltip("Module pattern used in the level")]
        private List<string> pattern;

        public List<string> Pattern
        {
            get { return pattern; }
        }


        /// <summary>
        /// Pattern for the modules that should load during the boss battle.
        /// </summary>

        [SerializeField]
        [Tooltip("Module pattern to be used when the boss appears")]
        private List<string> bossPattern;

        public List<string> BossPattern
        {
            get { return bossPattern; }
        }

        /// <summary>
        /// The first module shown whenever starting the level.
        /// </summary>

        [SerializeField]
        [Tooltip("ID for the entrance module")]
        private string entranceModuleId;

        public string EntranceModuleID
        {
            get { return entranceModuleId; }
        }

        #endregion Module Data

        #region Level Settings

        [Header("Level Settings")]

        /// <summary>
        /// Lane that the level will set as the starting lane.
        /// </summary>

        [SerializeField]
        [Range(1, 5)]
        [Tooltip("Which lane the player starts in when the level loads")]
        private int startingLane = 1;

        public int StartingLane
        {
            get { return startingLane; }
        }

        /// <summary>
        /// Cinematic that should be played before the level starts.
        /// </summary>

        [SerializeField]
        private string introCinematicID;

        public string IntroCinematicID
        {
            get { return introCinematicID; }
        }

        /// <summary>
        /// Cinematic that should be played after the player has completed the level and triggers the outro.
        /// </summary>

        [SerializeField]
        private string outroCinematicID;

        public string OutroCinematicID
        {
            get { return outroCinematicID; }
        }

        [SerializeField]
        [AssetPath(AssetType.Resource, SystemType.GameObject)]
        private string bossFilePath;

        public string BossFilePath
        {
            get { return bossFilePath; }
        }

        #endregion Level Settings

        public bool HasBoss
        {
            // A level has a boss only when a boss prefab path is set.
            get { return !string.IsNullOrEmpty(bossFilePath); }
        }

        /// <summary>
        /// With a maxScore of 1000, 900 or more ranks 3, 500 to 899 ranks 2, and anything below 500
        /// ranks 1; with a maxScore of 0 every score, even 0, ranks 3.
        /// </summary>
        public int DetermineRank(int aScore)
        {
            if (aScore >= maxScore * .9f)
            {
                return 3;
            }
            else if (aScore >= maxScore * .5f)
            {
                return 2;
            }

            return 1;
        }
    }
}
