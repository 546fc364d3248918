using System;
using Microsoft.Xna.Framework;
using Utilities;
using RTSGameParameter;

namespace GameState
{
    /// <summary>
    /// Player erstellt ein Spieler
    /// </summary>
    public class Player
    {   
        #region Attribute
        /// <summary>
        /// Selection of which entity type the player builds next.
        /// </summary>
        private Selector<EntityType> buildingToBuild = new Selector<EntityType>();
        private int score;
        private GroupManager groupManager = new GroupManager();      
        private PlayModeType playMode;
        #endregion Attribute

        #region Properties

        /// <summary>
        /// Bauen von Gebäuden
        /// </summary>
        public Selector<EntityType> BuildingToBuild
        {
            get { return buildingToBuild; }
        }

        /// <summary>
        /// Aktueller Punktestand
        /// </summary>
        public int Score
        {
            get { return score; }
            set { score = value; }
        }

        /// <summary>
        /// Verwaltung der Gruppe
        /// </summary>
        public GroupManager GroupManager
        {
            get { return groupManager; }
        }

        /// <summary>
        /// Selektieren des PlayModes: BuildMode/ArmyMode
        /// </summary>
        public PlayModeType PlayMode
        {
            get { return playMode; }
            set { playMode = value; }
        }

        #endregion Properties

        /// <summary>
        /// Konstruktor dient zum Selektieren des Armeemodus
        /// </summary>
        public Player()
        {
            // Players start in army mode.
            this.playMode = PlayModeType.ArmyMode;
        }
    }
}
