using System;
using Microsoft.Xna.Framework;
using RTSGameParameter;
using Microsoft.Xna.Framework.Graphics;
using Utilities;
using Microsoft.Xna.Framework.Input;

namespace GameState
{
    /// <summary>
    /// Für alle Gebäude im Game. Passt die bisherigen
    /// Base Eigenschaften an
    /// </summary>
    public class Building : Entity
    {
        #region Methoden
        #region Public
        #region Properties
        public bool IsConstructed
        {
            get
            {
                // Construction is finished once the remaining health to add reaches exactly 0.
                return addHealth == 0;
            }
        } 
        /// <summary>
        /// Wenn != 0 wird wachsend erstmal aufgebaut
        /// Bis es dann 0 ist
        /// Bis hierhin ist HealthMax != HealthCurrent
        /// </summary>
        public int AddHealth
        {
            get { return addHealth; }
            set { this.addHealth = value; }
        }
        /// <summary>
        /// Gesundheitsgutschrift pro Sekunde falls Gebäude komplett
        /// ist und HealtMax kleiner als 100% des HealthMax
        /// </summary>
        public int HealthPerSecond
        {
            get { return healthPerSecond; }
        }
        /// <summary>
        /// Heilunggeschwindigkeit wenn das Gebäude durch
        /// eigene Einheit umstanden wird
        /// </summary>
        public int HealingSpeed
        {
            get { return this.healingSpeed; }
        }
        /// <summary>
        /// Kann das Gebäude Einheiten bauen
        /// </summary>
        public Boolean IsUnitBuildableHere
        {
            get { return RTSGameParameter.EntityTypeHelper.BuildsUnit(Type); }
        }
        /// <summary>
        /// Anzahl der angeforderten Units
        /// </summary>
        public int RequestedBuildUnits
        {
            get { return this.requestedBuildUnits; }
            set { this.requestedBuildUnits = value; }
        }
        /// <summary>
        /// Zeitstempel für den Beginn des Builden
        /// der nächsten Unit
        /// </summary>
        public TimeSpan BuildTime
        {
            get { return buildTime; }
            set { buildTime = value; }
        }
        /// <summary>
        /// Steht das Gebäude im feindlichen Territorium
        /// </summary>
        public Boolean EnemyTerritorium
        {
            get { return this.enemyTerritorium; }
            set { this.enemyTerritorium = value; }
        }
        /// <summary>
        /// Zeitstempel für das feindliche Territorium
        /// </summary>
        public TimeSpan EnemyTerritoriumTimeStamp
        {
            get { return this.enemyTerritoriumTimeStamp; }
            set { this.enemyTerritoriumTimeStamp = value; }
        }
        /// <summary>
        /// Anzahl der Einheiten in der Gruppe des Gebäudes
        /// </summary>
        public int NumberUnits
        {
            get { return this.numberUnits; }
            set { this.numberUnits = value; }
        }
        #endregion
        
        /// <summary>
        /// Liegt das Tile x,y innerhalb des Gebäudes
        /// </summary>
        /// <param name="x">x-Position des Tiles</param>
        /// <param name="y">y-Position des Tiles</param>
        /// <returns>Wenn das Gebäude die Stelle(x,y) abdeckt</returns>
        public Boolean ContainsPosition(Int32 x, Int32 y)
        {
            // Both corners are inclusive.
            return TopLeftCorner.X <= x && x <= BottomRightCorner.X &&
                TopLeftCorner.Y <= y && y <= BottomRightCorner.Y;
        }
        public Position TopLeftCorner
        {
            get { return Position; }
        }
        public Position BottomRightCorner
        {
            get { return BottomRightCornerFromTopLeftCorner(Type, TopLeftCorner); }
        }
        public Vector2 CenterPosition
        {
            get { return CenterPositionFromTopLeftCorner(Type, TopLeftCorner); }
        } 
        public Vector2 GetRealCenterPosition
        {
            get
            {
                // Unlike CenterPosition, this uses the full size, so a 2x2 at (3,3) gives (4,4),
                // the geometric middle of the covered area.
                return new Vector2(Position.X + (float)GameParameter.Get.SizeX(this.entityType)/2, Position.Y + (float)GameParameter.Get.SizeY(this.entityType)/2);
            }
        }
        public static Vector2 CenterPositionFromTopLeftCorner(EntityType type, Position topleft)
        {
            Vector2 topLeft = topleft;
            Position bottomRight = BottomRightCornerFromTopLeftCorner(type, topleft);
            Vector2 topRight = bottomRight;
            topRight.Y = topLeft.Y;
            Vector2 bottomLeft = bottomRight;
            bottomLeft.X = topLeft.X;
            // Averaging the four inclusive corners gives the centre cell position: a 2x2 building
            // at (3,3) has its centre at (3.5,3.5).
            return (topLeft + topRight + bottomLeft + (Vector2)bottomRight) / 4f;
        }               

        public static Position TopLeftCornerFromCenterPosition(EntityType type, Vector2 center)
        {
            Vector2 size = GameParameter.Get.Size(type);
            // Inverse of CenterPositionFromTopLeftCorner: centre (3.5,3.5) and size 2 give (3,3).
            // The 0.5 offset compensates the inclusive corners.
            return center - size/2 + new Vector2(0.5f, 0.5f);
        }
        public static Position BottomRightCornerFromCenterPosition(EntityType type, Vector2 center)
        {
            return BottomRightCornerFromTopLeftCorner(type, TopLeftCornerFromCenterPosition(type, center));
        }
        public static Position BottomRightCornerFromTopLeftCorner(EntityType type, Position topleft)
        {
            // Size minus one because the bottom-right corner is inclusive; a 2x2 at (3,3) ends at
            // (4,4).
            return topleft + GameParameter.Get.Size(type) - new Position(1, 1);
        }
        #endregion

        #region Private
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="position"></param>
        /// <param name="playerIndex"></param>
        /// <param name="healthMax"></param>
        /// <param name="group"></param>
        /// <param name="healthPerSecond"></param>
        /// <param name="healingSpeed"></param>
        /// <param name="entityType"></param>
        /// <param name="gameTime"></param>
        public Building(Vector2 position, PlayerIndex playerIndex,
           int healthMax, int group, int healthPerSecond, int healingSpeed,
            EntityType entityType, GameTime gameTime)
            : base(position, playerIndex, healthMax, group, entityType)
        {
            //Vorerst nach der Errichtung ist die Health zu 10%
            addHealth = (int)(0.9f * healthMax);
            health = (int)(0.1f * healthMax);

            this.healthPerSecond = healthPerSecond;
            this.healingSpeed = healingSpeed;
            int maxAttack = RTSGameParameter.GameParameter.Get.UnitMaxAttacks(entityType);
            this.maxAttacks = maxAttack;
            this.attackLeft = maxAttack;
            // Bau von neuen Units
            this.requestedBuildUnits = 0;
            // The build timer starts at creation time, so the first unit is measured from here.
            this.buildTime = gameTime.TotalGameTime;
        }
        #endregion
        #endregion

        #region Member
        /// <summary>
        /// Zeigt falls true, dass das Gebäude im EnemyTerritorium steht
        /// </summary>
        private Boolean enemyTerritorium = false;
        /// <summary>
        /// Zeitstempel für das feindliche Territorium
        /// </summary>
        private TimeSpan enemyTerritoriumTimeStamp;
        /// <summary>
        /// Wachsender Anteil der Lebenspunkte
        /// Sind erstmal leer
        /// </summary>
        private int addHealth;
        /// <summary>
        /// Heilung pro Sekunde
        /// </summary>
        private int healthPerSecond;
        /// <summary>
        /// Anteil der Health, welche von den Units pro Attacke geheilt wird
        /// </summary>
        private int healingSpeed;
        /// <summary>
        /// Anzahl der Einheiten, welche das Gebäude produzieren soll
        /// </summary>
        private int requestedBuildUnits;
        /// <summary>
        /// Zeitstempel der zuletzt berechneten Unit
        /// </summary>
        private TimeSpan buildTime;
        /// <summary>
        /// Anzahl der Einheiten in der Gruppe des Gebäudes
        /// </summary>
        private int numberUnits;
        #endregion
    }
}
