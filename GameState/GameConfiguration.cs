using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using RTSGameParameter;

namespace GameState
{
    /// <summary>
    /// Contains a set of configurations for the game begin and end 
    /// In the game-setting screen, there is an function to toggle those properties
    /// </summary>
    public struct GameConfigurationInput
    {
        /// <summary>
        /// When turned on, and the area reaches a specific limit, one player gets to win
        /// </summary>
        public bool Influence;
        /// <summary>
        /// When turned on, and the resources on the map reaches a specific limit, one player gets to win
        /// </summary>
        public bool Resource;
        /// <summary>
        /// After a specific time, Armageddon will be executed and hit the middle of the map, destroying everything around it
        /// </summary>
        public bool Armageddon;
        /// <summary>
        /// A specific type of type can be monopolized by player with this setting turned on
        /// </summary>
        public bool UnitMaster;
        /// <summary>
        /// When no one gets the lead with the above settings, the player whch collected most of the ressources, get the win
        /// </summary>
        public bool Plunder;
        /// <summary>
        /// When everyone gave up, the persons left will be win
        /// </summary>
        public bool LastMan;

        /// <summary>
        /// How much area we require for one player to win
        /// </summary>
        public uint minInfluence;
        /// <summary>
        /// How much resources we need for a player to win
        /// </summary>
        public uint minResource;
        /// <summary>
        /// The amount of time for Armageddon to come
        /// </summary>
        public double armageddonTime;
        /// <summary>
        /// The amount of unit for a player to win the game
        /// </summary>
        public uint minUnits;
        /// <summary>
        /// The amount of plunder you need to get your reward
        /// </summary>
        public uint minPlunder;
    }
    /// <summary>
    /// The game configuration implements an interface to communicate with the menu settings
    /// </summary>
     class GameConfiguration
    {
        /// <summary>
        /// The container for holding the done setting from the settings-menu
        /// </summary>
        private GameConfigurationInput config;

        /// <summary>
        /// When not set to somethin, the time of armageddon equals to infinity
        /// </summary>
        private double armageddonTime = double.MaxValue;
        /// <summary>
        /// The constructor of the GameConfiguration
        /// </summary>
        /// <param name="gameConfigurationInput"></param>
        public GameConfiguration(GameConfigurationInput gameConfigurationInput)
        {
            //We will set up a game mode here
            this.config = gameConfigurationInput;

           
            
        }
        
        /// <summary>
        /// Update-mode is here to determine the current happenings on earth
        /// ie. armageddon, or whatever we need to decide who wins
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="level"></param>
        public void update(GameTime gameTime, Level level)
        {
            //up high now set up our detect-queue
            bool detected = false;
            // Each flag records whether that player has met at least one active win condition this
            // tick. The flags from all conditions are combined with OR.
            bool player1 = false;
            bool player2 = false;
            bool player3 = false;
            bool player4 = false;

            /**************************
             *  Influence
             *  when turned on, 
             *  the player which has 
             *  a specifig amount of area, wins
             */
            if (this.config.Influence)
            {
                // Each count is compared with the unsigned minimum, so the int is widened to long.
                // A minInfluence of 0 marks every player as meeting the condition.
                int player1CountInfluenceArea = level.InfluenceArea.Count(PlayerIndex.One);
                int player2CountInfluenceArea = level.InfluenceArea.Count(PlayerIndex.Two);
                int player3CountInfluenceArea = level.InfluenceArea.Count(PlayerIndex.Three);
                int player4CountInfluenceArea = level.InfluenceArea.Count(PlayerIndex.Four);
                // when someone has enough influence we take note
                if (player1CountInfluenceArea >= this.config.minInfluence ||
                    player2CountInfluenceArea >= this.config.minInfluence ||
                    player3CountInfluenceArea >= this.config.minInfluence ||
                    player4CountInfluenceArea >= this.config.minInfluence)
                {
                    detected = true;
                    if (player1CountInfluenceArea >= this.config.minInfluence)
                    {
                        player1 = true;
                    }
                    if (player2CountInfluenceArea >= this.config.minInfluence)
                    {
                        player2 = true;
                    }
                    if (player3CountInfluenceArea >= this.config.minInfluence)
                    {
                        player3 = true;
                    }
                    if (player4CountInfluenceArea >= this.config.minInfluence)
                    {
                        player4 = true;
                    }
                    
                }
            }

            /*****************************
             * Resources 
             * when a player hits a specific
             * amount of resources, we win
             */
            if (this.config.Resource)
            {
                // The resource values are cast to int before the compare. Any fraction is cut off,
                // so 99.9 does not meet a minimum of 100.
                if ((int)level.Resources[PlayerIndex.One] >= this.config.minResource ||
                   (int)level.Resources[PlayerIndex.Two] >= this.config.minResource ||
                   (int)level.Resources[PlayerIndex.Three] >= this.config.minResource ||
                   (int)level.Resources[PlayerIndex.Four] >= this.config.minResource)
                {
                    detected = true;
                    if ((int)level.Resources[PlayerIndex.One] >= this.config.minResource)
                    {
                        player1 = true;
                    }
                    if ((int)level.Resources[PlayerIndex.Two] >= this.config.minResource)
                    {
                        player2 = true;
                    }
                    if ((int)level.Resources[PlayerIndex.Three] >= this.config.minResource)
                    {
                        player3 = true;
                    }
                    if ((int)level.Resources[PlayerIndex.Four] >= this.config.minResource)
                    {
                        player4 = true;
                    }
                    
                }
            }
            /***************************
             * Armageddon
             * with this on , armageddon drops down after
             * a specific amount of time
             */
            if (this.config.Armageddon)
            {
                // First life tick
                if (this.armageddonTime == double.MaxValue)
                {
                    this.armageddonTime = gameTime.TotalGameTime.TotalMilliseconds + config.armageddonTime;
                }
                //MassiveDestruction upon enemies
                if (this.armageddonTime < gameTime.TotalGameTime.TotalMilliseconds)
                {
                    level.StartArmageddon();
                }             
            }

            /*********************************
             * Unit Master
             * with this on, the player which got
             * a specific amount of one unit, win
             * the ranking
             */
            if (this.config.UnitMaster)
            {
                bool player1Unit = false;
                bool player2Unit = false;
                bool player3Unit = false;
                bool player4Unit = false;
                // A player meets this condition when any one unit type, heavy, light or ranged,
                // reaches minUnits. The types are not added together, so 3 heavy and 3 light units
                // do not meet a minimum of 5.
                List<Unit> list;
                // player1 unit list
                list = level.Units[PlayerIndex.One].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Cavalry == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player1Unit = true;
                }
                list = level.Units[PlayerIndex.One].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Warrior == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player1Unit = true;
                }
                list = level.Units[PlayerIndex.One].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Archer == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player1Unit = true;
                }
                // player2 unit list
                list = level.Units[PlayerIndex.Two].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Cavalry == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player2Unit = true;
                }
                list = level.Units[PlayerIndex.Two].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Warrior == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player2Unit = true;
                }
                list = level.Units[PlayerIndex.Two].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Archer == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player2Unit = true;
                }
                // player3 unit list
                list = level.Units[PlayerIndex.Three].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Cavalry == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player3Unit = true;
                }
                list = level.Units[PlayerIndex.Three].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Warrior == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player3Unit = true;
                }
                list = level.Units[PlayerIndex.Three].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Archer == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player3Unit = true;
                }
                // player4 unit list
                list = level.Units[PlayerIndex.Four].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Cavalry == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player4Unit = true;
                }
                list = level.Units[PlayerIndex.Four].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Warrior == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player4Unit = true;
                }
                list = level.Units[PlayerIndex.Four].FindAll(delegate(Unit u)
                    {
                        if (EntityType.Archer == u.Type)
                            return true;
                        else
                            return false;
                    });
                if (list.Count >= this.config.minUnits)
                {
                    player4Unit = true;
                }

                if (player1Unit || player2Unit || player3Unit || player4Unit)
                {
                    detected = true;
                    if (player1Unit)
                    {
                        player1 = true;
                    }
                    if(player2Unit)
                    {
                        player2 = true;
                    }
                    if (player3Unit)
                    {
                        player3 =true;
                    }
                    if (player4Unit)
                    {
                        player4 = true;
                    }
                }
            }
            /**********************
             * Plunder
             * when this is turned on
             * the player which won the most
             * ressources and has enough resourced, 
             * gets the win
             */
            if (this.config.Plunder)
            {
                // Plunder uses the same threshold test as Resource. It only checks against
                // minPlunder and does not compare players with each other.
                if ((int)level.ResourcePlunder[PlayerIndex.One] >= this.config.minPlunder ||
                    (int)level.ResourcePlunder[PlayerIndex.Two] >= this.config.minPlunder ||
                    (int)level.ResourcePlunder[PlayerIndex.Three] >= this.config.minPlunder ||
                    (int)level.ResourcePlunder[PlayerIndex.Four] >= this.config.minPlunder)
                {
                    detected = true;
                    if ((int)level.ResourcePlunder[PlayerIndex.One] >= this.config.minPlunder)
                    {
                        player1 = true;
                    }
                    if ((int)level.ResourcePlunder[PlayerIndex.Two] >= this.config.minPlunder)
                    {
                        player2 = true;
                    }
                    if ((int)level.ResourcePlunder[PlayerIndex.Three] >= this.config.minPlunder)
                    {
                        player3 =true;
                    }
                    if ((int)level.ResourcePlunder[PlayerIndex.Four] >= this.config.minPlunder)
                    {
                        player4 = true;
                    }
                    
                }
            }

           
            //After we detected somesomething, we proceed to kill the player which isn't on the highscore
            if (detected)
            {
                //Player1
                if (!player1)
                {
                    level.KillPlayer(PlayerIndex.One);
                }

                //player2
                if (!player2)
                {
                    level.KillPlayer(PlayerIndex.Two);
                }

                //Player3
                if (!player3)
                {
                    level.KillPlayer(PlayerIndex.Three);
                }

                //Player4
                if(!player4)
                {
                    level.KillPlayer(PlayerIndex.Four);
                }
            }
            PlayerIndex playerIndex;

            /****************************
             * A player without any building
             * is out of the game
             */
            {
                //Player1
                playerIndex = PlayerIndex.One;
                // This check runs whatever the configuration. A player with no buildings is killed
                // on every update, including a player slot that never had any buildings.
                if (level.Buildings[playerIndex].Count == 0)
                {
                    level.KillPlayer(playerIndex);
                }

                //Player2
                playerIndex = PlayerIndex.Two;
                if (level.Buildings[playerIndex].Count == 0)
                {
                    level.KillPlayer(playerIndex);
                }

                //Player3
                playerIndex = PlayerIndex.Three;
                if (level.Buildings[playerIndex].Count == 0)
                {
                    level.KillPlayer(playerIndex);
                }

                //Player4
                playerIndex = PlayerIndex.Four;
                if (level.Buildings[playerIndex].Count == 0)
                {
                    level.KillPlayer(playerIndex);
                }
            }
            
        }
    }
}
