using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using RTSGameParameter;

namespace GameState
{
    /// <summary>
    /// If the unit is complete, we will add this to the unit upon callback
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="group"></param>
    /// <returns></returns>
    public delegate bool calledWhenCompleted(PlayerIndex playerIndex, int group );

    /// <summary>
    /// This class will be used to enlist the building job of a unit
    /// It should be implemented inside the building class
    /// </summary>
    public class UnitBuildOrder
    {
        /// <summary>
        /// The percentage of how much this unit is completed
        /// </summary>
        private float percentCompleted;
        /// <summary>
        /// This is the rate in percent per second of game time. For example, at 20 and a 16 ms
        /// frame, progress grows by 20 × 16 / 1000 = 0.32.
        /// </summary>
        private float percentPerSecond;
        /// <summary>
        /// Determine the type of unit
        /// </summary>
        private EntityType type;
        /// <summary>
        /// When the unit is completed,the following function will take place
        /// </summary>
        private calledWhenCompleted callback;
        /// <summary>
        /// The group of the unit. This is important for the routing information for the unit, when it hits the battlefield
        /// </summary>
        private int group;

        /// <summary>
        /// The player which use this list
        /// </summary>
        private PlayerIndex playerIndex;

        /// <summary>
        /// In the case we the unit does not fulfil any wish, we will destroy it upon next action
        /// </summary>
        public bool PleaseKillMe
        {
            // The order is finished once the callback has reported success. An order made with a
            // null callback counts as finished from the start.
            get { return callback == null; }
        }

        /// <summary>
        /// The type of the unit
        /// </summary>
        public EntityType Type
        {
            get { return this.type; }
        }

        /// <summary>
        /// Return the group inside the item
        /// </summary>
        public int Group
        {
            get { return group; }
        }

        /// <summary>
        /// The current status of the unit, ready(100), at 20.2 or so
        /// </summary>
        public int PercentCompleted
        {
            // The value is cut down to a whole percent, so 99.9 reads as 99.
            get { return (int)this.percentCompleted;}
        }

        /// <summary>
        /// The update function, which handles the current status of the unit
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="building"></param>
        public bool Update(GameTime gameTime, Building building)
        {
            // Progress advances only while the building exists and is constructed. With a null
            // building, an order already at 100 can still fire its callback.
            if (building!=null && building.IsConstructed)
            {
                percentCompleted += (percentPerSecond * (float)gameTime.ElapsedGameTime.TotalMilliseconds) / 1000;
            }
            if (this.percentCompleted >= 100)
            {
                // Progress is held at 100. If the callback returns false, the order stays full and
                // the callback is tried again on every update.
                this.percentCompleted = 100;
                //When our callback is valid, we proceed to trigger the unit creation
                if (this.callback != null)
                {
                    if (this.callback(playerIndex, group))
                    {
                        //When everything was alright, we nullify the callback information and return true, 
                        // to tell our building, that everything was completed
                        this.callback = null;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Create a unit, which is scheduled to build up to a specific unit with a specific group.
        /// You can instance a callback when the unit is completed
        /// </summary>
        /// <param name="playerIndex"></param>
        public UnitBuildOrder(PlayerIndex playerIndex, int group, EntityType type, float percentPerSecond, calledWhenCompleted callback)
        {
            this.percentPerSecond = percentPerSecond;
            this.callback = callback;
            this.group = group;
            this.playerIndex = playerIndex;
            this.type = type;
            
         
        }

    }
}
