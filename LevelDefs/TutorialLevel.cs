/*
 * Builds the tutorial map. Rules supplies its configuration, Player reports the player count, and
 * CreateLevel builds a new 32 x 32 GameState.Level on each call. CreateLevel creates every field,
 * sets starting resources and places Player One's Barracks in one corner, and Player Two's
 * Barracks, mines and three units in the opposite one. It then paints terrain with field actions
 * that each check for a Free field, and last writes a resource patch straight into the grid.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input; 

namespace LevelDefs
{
    /// <summary>
    /// Two-player tutorial map on a fixed 32 x 32 grid. Player One starts with resources; player
    /// Two starts with none but holds two mines and units.
    /// </summary>
    public class TutorialLevel
    {
        /// <summary>
        /// The switches are the same as in Level1, all false, but minUnits is 30.
        /// </summary>
        public static GameState.GameConfigurationInput Rules()
        {
            return new GameState.GameConfigurationInput()
            {
                Influence = false,
                minInfluence = 1000,
                minResource = 10000,
                Resource = false,
                Plunder = false,
                minPlunder = 10,
                minUnits = 30,
                UnitMaster = false,
                armageddonTime = 10000,
                Armageddon = false
            };
        }

        /// <summary>
        /// Two players, matching the two PlayerIndex values that get buildings below, although
        /// resource entries are also added for Three and Four.
        /// </summary>
        private static int player = 2;
        public static int Player { get { return player; } }

        #region playground action definitions for the level
        /// <summary>
        /// Each action in this region first checks for FieldType.Free, so it never changes a field
        /// that is already a wall. setLineWall and setCornerWall have identical bodies.
        /// </summary>
        private static GameState.Level.FieldAction setLineWall =
            (int x, int y, GameState.Field f) =>
            {
                if (f.Type == GameState.Field.FieldType.Free)
                {
                    f.Type = GameState.Field.FieldType.Wall;
                }
            };

        private static GameState.Level.FieldAction setCornerWall =
            (int x, int y, GameState.Field f) =>
            {
                if (f.Type == GameState.Field.FieldType.Free)
                {
                    f.Type = GameState.Field.FieldType.Wall;
                }
            };

        private static GameState.Level.FieldAction setSand =
            (int x, int y, GameState.Field f) =>
            {
                // Surface is changed only on Free fields, so fields turned into walls by the wall
                // calls, which run first, keep their previous surface.
                if (f.Type == GameState.Field.FieldType.Free)
                {
                    f.Surface = RTSGameParameter.FieldSurfaceType.Sand;
                }
            };

        private static GameState.Level.FieldAction setNoGround =
            (int x, int y, GameState.Field f) =>
            {
                if (f.Type == GameState.Field.FieldType.Free)
                {
                    f.Surface = RTSGameParameter.FieldSurfaceType.NoGround;
                }
            };

        private static GameState.Level.FieldAction setMud =
            (int x, int y, GameState.Field f) =>
            {
                if (f.Type == GameState.Field.FieldType.Free)
                {
                    f.Surface = RTSGameParameter.FieldSurfaceType.Mud;
                }
            };

        #endregion

        #region creation of the level
        /// <summary>
        /// Creates the level.
        /// </summary>
        public static GameState.Level CreateLevel(GameState.EventDispatcher eventDispatcher)
        {
            GameState.Level level = new GameState.Level();

            level.InfluenceMinRange = 4.0f;
            // Equal to the 32-field width and height of this map.
            level.InfluenceMaxRange = 32.0f;
            level.EventDispatcher = eventDispatcher;

            #region level definition

            /*******************************************/
            /* CreateLevel() Method                    */
            /*                                         */
            /* "Level Area" Definition:                */
            /*                                         */
            /*    Size X: 32 fields                    */
            /*    Size Y: 32 fields                    */
            /*                                         */
            /*******************************************/
            #region definition of the map
            level.Playground = new GameState.Playground(32, 32);

            // The hard-coded 32 must match the Playground(32, 32) size above, or cells would stay
            // unset or fall outside the grid.
            for (int y = 0; y < 32; y++)
            {
                for (int x = 0; x < 32; x++)
                {
                    level.Playground[x, y] = new GameState.Field();
                }
            }

            #endregion

            #region definition of the player

            List<PlayerIndex> playerIndices = new List<PlayerIndex>();
            playerIndices.Add(PlayerIndex.One);
            playerIndices.Add(PlayerIndex.Two);
            playerIndices.Add(PlayerIndex.Three);
            playerIndices.Add(PlayerIndex.Four);

            #endregion

            #region initialise the Influence Area

            // Built with the same 32 x 32 size as the playground.
            level.InfluenceArea = new GameState.InfluenceArea(32, 32);

            #endregion

            #region definition of the resource of the player

            // Players Three and Four get entries of 0, even though the map places nothing for
            // them.
            level.Resources.Add(PlayerIndex.One, 25000f);
            level.Resources.Add(PlayerIndex.Two, 0f);
            level.Resources.Add(PlayerIndex.Three, 0f);
            level.Resources.Add(PlayerIndex.Four, 0f);

            #endregion

            #region objects in the level
            #region start buildings for the players
            // Both loops run once, with i = j = 0. The offsets then vanish, and the cast adds 0 to
            // Barracks and Mine. Player One's Barracks goes to (5.5, 5.5).
            for (int i = 0; i < 1; i++)
            {
                for (int j = 0; j < 1; j++)
                {
                    level.AddNewBuilding(PlayerIndex.One, new Vector2((5.5f + 6.0f * j), (5.5f + 6.0f * i)), new GameTime(), (RTSGameParameter.EntityType)(i + (int)RTSGameParameter.EntityType.Barracks), false);
                    level.AddNewBuilding(PlayerIndex.Two, new Vector2((level.Playground.XSize - 5.5f - 6.0f * j), (level.Playground.YSize - 5.5f - 6.0f * i)), new GameTime(), (RTSGameParameter.EntityType)(i + (int)RTSGameParameter.EntityType.Barracks), false);
                    // Two mines for Player Two, next to its main building at (26.5,
                    // 26.5): one at (29.5, 22.5) and one at (21.5, 29.5).
                    level.AddNewBuilding(PlayerIndex.Two, new Vector2((level.Playground.XSize - 2.5f - 6.0f * j), (level.Playground.YSize - 9.5f - 6.0f * i)), new GameTime(), (RTSGameParameter.EntityType)(i + (int)RTSGameParameter.EntityType.Mine), false);
                    level.AddNewBuilding(PlayerIndex.Two, new Vector2((level.Playground.XSize - 10.5f - 6.0f * j), (level.Playground.YSize - 2.5f - 6.0f * i)), new GameTime(), (RTSGameParameter.EntityType)(i + (int)RTSGameParameter.EntityType.Mine), false);

                    // Three AddNewUnit calls for Player Two, each with 1 as its second argument.
                    // Player One gets no units.
                    level.AddNewUnit(PlayerIndex.Two, 1);
                    level.AddNewUnit(PlayerIndex.Two, 1);
                    level.AddNewUnit(PlayerIndex.Two, 1);
                }
            }
            #endregion
            #region obstacle on the map (e.g. mountains)
            // The second call passes the first call's numbers with the values of each pair
            // swapped.
            level.ApplyOnRectangle(18, 25, 18, 32, setLineWall);
            level.ApplyOnRectangle(25, 18, 32, 18, setLineWall);
            // Corner discs of radius 7 at (0, 32) and (30, 0); y = 32 is one past the last row
            // index, 31. Walls are placed before any surface action, so those actions then skip
            // these fields.
            level.ApplyOnCircle(0, 32, 7.0f, setCornerWall);
            level.ApplyOnCircle(30, 0, 7.0f, setCornerWall);
            // The sand circle is applied after the NoGround one on the same centre, so sand
            // replaces NoGround on the Free fields that both cover.
            level.ApplyOnCircle(28, 16, 10.0f, setNoGround);
            level.ApplyOnCircle(28, 16, 5.0f, setSand);
            // Centred on (5, 5), next to Player One's Barracks at (5.5, 5.5).
            level.ApplyOnCircle(5, 5, 7.0f, setMud);

            #endregion
            #region obstacle on the map (e.g. woods)
            for (int i = -1; i <= 1; ++i)
            {
                for (int j = -1; j <= 1; ++j)
                {
                    // A 3x3 resource patch centred on (16, 3). These direct writes bypass the Free
                    // check and are applied whatever the field type is.
                    level.Playground[(level.Playground.XSize / 2) + i, 3 + j].Surface = RTSGameParameter.FieldSurfaceType.Resource;
                }
            }

            #endregion
            #endregion
            #endregion

            // The caller gets a fresh Level on every call.
            return level;
        }
        #endregion
    }
}
