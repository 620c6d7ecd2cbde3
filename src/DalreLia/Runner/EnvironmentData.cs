using System.Collections.Generic;

using UnityEngine;

namespace DalreLia.Runner
{
    /// <summary>
    /// Settings for one environment: its levels, the folder its modules come from, its music and
    /// its exit module order.
    /// </summary>
    [System.Serializable]
    public class EnvironmentData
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
        /// Which environment this belongs to. 
        /// </summary>

        [SerializeField]
        private LevelEnvironment environment;

        public LevelEnvironment Environment {
            get { return environment; }
        }

        /// <summary>
        /// Sub-directory of the root Modules folder which holds all of the modules for this particular environment.
        /// </summary>

        [SerializeField]
        private string modulesDirectory;

        public string ModulesDirectory
        {
            get { return modulesDirectory; }
        }

        /// <summary>
        /// Data for each level in this environment.
        /// </summary>

        [SerializeField]
        private LevelData[] levels;

        public LevelData[] Levels
        {
            get { return levels; }
        }

        /// <summary>
        /// Title of the background music played in this track.
        /// </summary>

        [Header("Audio")]

        [SerializeField]
        private string backgroundMusic;

        public string BackgroundMusic
        {
            get { return backgroundMusic; }
        }

        /// <summary>
        /// Title of the custom boss music for this environment.
        /// </summary>

        [SerializeField]
        private string bossMusic;

        public string BossMusic
        {
            get { return bossMusic; }
        }

        /// <summary>
        /// Module id pattern which dictates the order of the last modules.
        /// </summary>

        [SerializeField]
        private List<string> exitPattern;

        public List<string> ExitPattern
        {
            get { return exitPattern; }
        }
    }
}
