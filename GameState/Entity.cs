/*
 * Holds the shared state of a destroyable map object: its owner, opponent, selection, group,
 * clamped health, position and per-turn attack budget, plus a list of attacked positions and a
 * next-attack time. The constructor starts the entity at full health with an empty attack list,
 * and leaves maxAttacks and attackLeft at 0 for a subclass to fill. HasAttacked compares
 * attackLeft with maxAttacks, and resetAttack restores the budget. CenterPosition reads the
 * entity's size from the game parameters, keyed by its type.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RTSGameParameter;

namespace GameState
{
    /// <summary>
    /// An entity can be destroyed, and has a position somewhere on the map.
    /// </summary>
    public class Entity
    {
        private PlayerIndex playerIndex;
        private bool isSelected;
        Vector2 position;
        protected int healthMax;
        protected int health;
        protected double nextAttackTime;
        protected PlayerIndex opponent;
        private int group;
        private int unhandledHits;
        private bool justHasReceivedHits;
        protected int maxAttacks;
        protected int attackLeft;
        protected List<Vector2> lastAttacked;
        protected EntityType entityType;

        public bool HasAttacked
        {
            // True once attackLeft differs from the budget: with maxAttacks 2 and attackLeft 1 it
            // returns true, and after resetAttack it returns false.
            get { return !(attackLeft == maxAttacks); }
        }
        public int HealthMax { get { return healthMax; } }
        /// <summary>
        /// The health of the unit, kept within 0 and Entity.HealthMax (both inclusive).
        /// </summary>
        public int Health { get { return health; }  set { health = value; if (health < 0) health = 0; if (health > healthMax) health = healthMax;} }
        public PlayerIndex PlayerIndex { get { return playerIndex; } }
        public PlayerIndex Opponent { get { return opponent; } set { opponent = value; } }
        public bool IsSelected { get { return isSelected; } set { isSelected = value; } }

        public Vector2 Position { get { return position; } set { position = value; } }
        /// <summary>
        /// The center position, so the actual position plus half of the entity width and height.
        /// The width and height is taken from the game parameters.
        /// </summary>
        public Vector2 CenterPosition
        {
            get { 
                Vector2 pos = new Vector2(position.X, position.Y);
                // Dividing by 2f keeps the half of odd sizes: position (10,20) with size 5x6 gives
                // a center of (12.5,23).
                pos += new Vector2(GameParameter.Get.SizeX(entityType) / 2f, GameParameter.Get.SizeY(entityType) / 2f);
                return pos;
            }
        }

        public int Group { get { return group; } set { group = value; } }
        public int UnhandledHits { get { return unhandledHits; } set { unhandledHits = value; } }
        public bool JustHasReceivedHits { get { return justHasReceivedHits; } set { justHasReceivedHits = value; } }
        public EntityType Type { get { return entityType; } }
        public int AttackLeft { get { return attackLeft; } set { attackLeft = value; } }
        public void resetAttack() { attackLeft = maxAttacks; }
        public List<Vector2> LastAttacked { get { return lastAttacked; } set { lastAttacked = value; } }
        /// <summary>
        /// Empties the list in place, so any holder of the list returned by LastAttacked sees it
        /// cleared too.
        /// </summary>
        public void ClearLastAttack(){if(lastAttacked.Count > 0){ lastAttacked.Clear();}}
        /// <summary>
        /// The time of the next attack (double.MaxValue while not yet set).
        /// </summary>
        public double NextAttackTime { get { return nextAttackTime; } set { nextAttackTime = value; } }

        public override string ToString()
        {
            // The percentage multiplies before dividing in integer arithmetic: health 37 of 40
            // gives 3700/40 = 92, truncated.
            string s = "PlayerIndex." + playerIndex + ": "
                + entityType
                + " (" + (100 * health / healthMax) + "%)";
            // A group of -1 means no group, so the group part is omitted.
            if (group != -1) {
                s += " of group " + group;
            }
            s += " at " + position;
            return s;
        }

        public Entity(Vector2 position, PlayerIndex playerIndex, int healthMax, int group, EntityType entityType)
        {
            this.position = position;
            this.playerIndex = playerIndex;
            this.health = healthMax;
            this.healthMax = healthMax;
            this.group = group;
            this.entityType = entityType;
            lastAttacked = new List<Vector2>();
            // double.MaxValue stands for a next attack time that has not yet been set.
            nextAttackTime = double.MaxValue;
        }
    }
}
