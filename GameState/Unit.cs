using System;

using Utilities;
using PathFinder;
using Microsoft.Xna.Framework;
using RTSGameParameter;

namespace GameState
{
    /// <summary>
    /// A unit is a mobile entity that may be ordered to go to a specific position.
    /// </summary>
    public class Unit : Entity
    {
        private TimeSpan targetByUserTime = new TimeSpan();
        private TimeSpan targetChangedTime = new TimeSpan();
        private TimeSpan followTargetTime = new TimeSpan();

        private Position target;
        private Path targetPath;

        private Vector2 oldPosition;
        /// <summary>Denotes if an unit may attack while moving (default value form game parameter). </summary>
        private bool mayAttackWhileMoving = false;

        /// <summary>
        /// Holds the position the unit is going to, or null if there currently are no
        /// orders for the unit to go somewhere.
        /// </summary>
        public Position Target { 
            get { return target; }
            set { target = value; }
        }
        /// <summary>
        /// Holds the path that we use to reach the target, or null if we are not making use of
        /// a path to get to our target.
        /// </summary>
        public Path TargetPath
        {
            get { return targetPath; }
            set { targetPath = value; }
        }

        /// <summary>
        /// The time the unit target was set.
        /// Used by the game controller to see if a unit is stuck
        /// or does not get where it needs to be togo in a timely manner.
        /// </summary>
        public TimeSpan TargetChangedTime { get { return targetChangedTime; } set { targetChangedTime = value; } }
        public TimeSpan FollowTargetTime { get { return followTargetTime; } set { followTargetTime = value; } }
        /// <summary>
        /// The time where targetByUserTime where changed the last time
        /// </summary>
        public TimeSpan TargetByUserTime { get { return targetByUserTime; } set { targetByUserTime = value; } }
        
        /// <summary>
        /// Holds the position of the tank in the last game tick, or still its position before it started movment.
        /// Used to check if an unit could attack in the last turn or is still turning.
        /// </summary>
        public Vector2 OldPosition { get { return oldPosition; } set { oldPosition = value; } }
        /// <summary>
        /// Denotes if a unit may attack if the unit has moves in the last turn
        /// </summary>
        /// <returns>true if the unit may attack, else false</returns>
        public bool UnitMayAttack(){ return mayAttackWhileMoving || this.Position == OldPosition; }
        /// <summary>
        /// Denotes if an unit has moved in the last turn
        /// </summary>
        /// <returns>True if the unit has moved, else false</returns>
        public bool HasMoved { get { return this.Position != OldPosition; } }

        public override string ToString()
        {
            // Without an explicit target, the goal of the current path is shown instead, so a unit
            // following a path still reports where it is heading.
            Position p = this.target;
            if (p == null && targetPath != null)
                p = targetPath.Goal;

            return base.ToString() + (p != null ? " to " + p : "");
        }
        
        public Unit(Vector2 position, PlayerIndex playerIndex, int healthMax, int group, EntityType unitType)
            : base(position, playerIndex, healthMax, group, unitType)
        {
            // Read live values of units
            // The health passed to the base constructor is overwritten here by the value from the
            // game parameters for this unit type.
            int hp = GameParameter.Get.EntityHealth(unitType);
            // The attack budget is set only here for units, so maxAttacks stays zero for plain
            // entities and HasAttacked is then never true.
            maxAttacks = GameParameter.Get.UnitMaxAttacks(unitType);
            
            // Both current and maximum health are set to the parameter value, so a unit starts at
            // full health regardless of the healthMax argument.
            health = hp;
            this.healthMax = hp;

            // Starting with the full budget keeps HasAttacked false until the first attack is
            // spent.
            attackLeft = maxAttacks;
            // Equal old and current position means a new unit counts as not moved, so
            // UnitMayAttack is true even when attacking while moving is off.
            oldPosition = position;
            // Units of this type may attack regardless of movement when this is set; otherwise
            // they only attack when Position equals OldPosition.
            mayAttackWhileMoving = GameParameter.Get.UnitMayAttackAndMove(unitType);
        }
    }
}
