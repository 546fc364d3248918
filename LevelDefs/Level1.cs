/*
 * Builds a fixed four-player map of 106 by 66 fields. Rules supplies the game configuration,
 * static fields give the player count and display texts, and CreateLevel builds a new
 * GameState.Level from nothing on each call. CreateLevel creates every field, gives each player
 * 8000 resources, one Barracks in its own corner and a batch of units. It then paints walls and
 * surfaces with the field-action delegates through ApplyOnCircle, and last writes resource patches
 * straight into the grid. Order matters, because each later step overwrites the Surface set by
 * earlier ones on the fields they share.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Utilities;

namespace LevelDefs
{
    public class Level1
    {
        /// <summary>
        /// Returns a new configuration object on each call. All five boolean switches are false,
        /// but their thresholds are still filled in; minUnits is 20 here, against 30 in the
        /// tutorial.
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
                 minUnits = 20,
                 UnitMaster = false,
                 armageddonTime = 10000,
                 Armageddon = false
            };
        }

        /// <summary>
        /// Read through Player. The value 4 matches the four PlayerIndex values that CreateLevel
        /// gives resources and a Barracks.
        /// </summary>
        private static int player = 4;
        public static int Player { get { return player; } }
        
        /// <summary>
        /// These are public, writable static fields, so any code can change them at run time. Info
        /// breaks its text into display lines with \n.
        /// </summary>
        public static string Size = "Large";
        public static string Name = "The nice world";
        public static string Info = "This is the nice world, but\ndon't look for nice times!\nYour opponents will do\nanything to beat you.\nThis will not be nice...\nSo try to get the\nresources in the center!";
        // Constant definition

        static int levelSizeX = 106;
        /// <summary>
        /// Used for both the Playground and the InfluenceArea, and as the base for the centred
        /// obstacle coordinates: levelSizeX * 0.5f gives 53 and levelSizeY * 0.5f gives 33 once
        /// cast to int.
        /// </summary>
        static int levelSizeY = 66;

        #region playground action definitions for the level
        /// <summary>
        /// setMountainWall and setRockWall do the same thing and, unlike the tutorial actions,
        /// overwrite any field type without checking for Free first.
        /// </summary>
        private static GameState.Level.FieldAction setMountainWall =
            (int x, int y, GameState.Field f) =>
            {
                f.Type = GameState.Field.FieldType.Wall;
            };

        private static GameState.Level.FieldAction setNoGround =
            (int x, int y, GameState.Field f) =>
            {
                // Changes only Surface and leaves Type alone, so a field already set to Wall stays
                // a wall when a later NoGround circle covers it.
                f.Surface = RTSGameParameter.FieldSurfaceType.NoGround;
            };

        private static GameState.Level.FieldAction setRockWall =
            (int x, int y, GameState.Field f) =>
            {
                f.Type = GameState.Field.FieldType.Wall;
            };

        private static GameState.Level.FieldAction setSand =
            (int x, int y, GameState.Field f) =>
            {
                // Like setNoGround, this overwrites whatever Surface the field had before.
                f.Surface = RTSGameParameter.FieldSurfaceType.Sand;
            };

        #endregion

        #region creation of the level
        /// <summary>
        /// Creates the level.
        /// </summary>
        public static GameState.Level CreateLevel(GameState.EventDispatcher eventDispatcher)
        {
            GameState.Level level = new GameState.Level();

            // The maximum range is 48 here, against 32 on the 32 x 32 tutorial map.
            level.InfluenceMinRange = 4.0f;
            level.InfluenceMaxRange = 48.0f;
            level.EventDispatcher = eventDispatcher;

            #region level definition
            /*******************************************/
            /* CreateLevel() Method                    */
            /*                                         */
            /* "Level Area" Definition:                */
            /*                                         */
            /*    Size X: 106 fields                   */
            /*    Size Y: 66 fields                    */
            /*                                         */
            /*******************************************/

            #region definition of the map
            level.Playground = new GameState.Playground(levelSizeX, levelSizeY);

            // Every cell needs its own Field before any painting, because the field actions and
            // the direct Surface writes below work on Playground[x, y].
            for (int y = 0; y < levelSizeY; y++)
            {
                for (int x = 0; x < levelSizeX; x++)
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

            // Built with the same 106 x 66 size as the playground.
            level.InfluenceArea = new GameState.InfluenceArea(levelSizeX, levelSizeY);

            #endregion

            #region definition of the resource of the player

            // Every player starts with the same 8000.
            level.Resources.Add(PlayerIndex.One, 8000f);
            level.Resources.Add(PlayerIndex.Two, 8000f);
            level.Resources.Add(PlayerIndex.Three, 8000f);
            level.Resources.Add(PlayerIndex.Four, 8000f);

            #endregion

            #region objects in the level
            #region start buildings for the players
            // Both loops run exactly once (i = j = 0), so every player gets a single
            // Barracks. With 106 x 66 fields the buildings sit 5.5 fields in from each
            // corner, e.g. player Four at (100.5, 60.5). nextGroup finishes at 2.
            int nextGroup = 1;
            for (int i = 0; i < 1; i++)
            {
                for (int j = 0; j < 1; j++)
                {
                    level.AddNewBuilding(PlayerIndex.Three, new Vector2((5.5f + 6.0f * j), (level.Playground.YSize - 5.5f - 6.0f * i)), new GameTime(), (RTSGameParameter.EntityType)(i + (int)RTSGameParameter.EntityType.Barracks), false);
                    level.AddNewBuilding(PlayerIndex.Four, new Vector2((level.Playground.XSize - 5.5f - 6.0f * j), (level.Playground.YSize - 5.5f - 6.0f * i)), new GameTime(), (RTSGameParameter.EntityType)(i + (int)RTSGameParameter.EntityType.Barracks), false);
                    level.AddNewBuilding(PlayerIndex.Two, new Vector2((level.Playground.XSize - 5.5f - 6.0f * j), (5.5f + 6.0f * i)), new GameTime(), (RTSGameParameter.EntityType)(i + (int)RTSGameParameter.EntityType.Barracks), false);
                    level.AddNewBuilding(PlayerIndex.One, new Vector2((5.5f + 6.0f * j), (5.5f + 6.0f * i)), new GameTime(), (RTSGameParameter.EntityType)(i + (int)RTSGameParameter.EntityType.Barracks), false);

                    nextGroup++;
                }
            }
            #endregion
            #region start units for the players
            // The inner loop runs for j = 1 and j = 2, because nextGroup is 2 after the building
            // loop. That gives 20 * 2 = 40 AddNewUnit calls for each player.
            for (int i = 0; i < 20; i++)
            {
                for (int j = 1; j <= nextGroup; j++)
                {
                    level.AddNewUnit(PlayerIndex.Four, j);
                    level.AddNewUnit(PlayerIndex.Three, j);
                    level.AddNewUnit(PlayerIndex.One, j);
                    level.AddNewUnit(PlayerIndex.Two, j);
                }
            }
            #endregion
            #region obstacle on the map (e.g. mountains)
            // Top row of mountains. For i = -2..2 the centres are x = 29, 41, 53, 65, 77 at y = 8,
            // 2, 0, 2, 8, with wall radii 7, 4, 3, 4, 7.
            for (int i = -2; i <= 2; i++)
                level.ApplyOnCircle((int)(levelSizeX * 0.5f + i * 12), 2 * i * i, 3 + (float)i * i, setMountainWall);
            // This runs on the same centres with radii 12, 9, 8, 9, 12. It touches only Surface,
            // so the walls set just before keep their Type.
            for (int i = -2; i <= 2; i++)
                level.ApplyOnCircle((int)(levelSizeX * 0.5f + i * 12), 2 * i * i, 8 + (float)i * i, setNoGround);

            for (int i = -2; i <= 2; i++)
                level.ApplyOnCircle((int)(levelSizeX * 0.5f + i * 12), levelSizeY - 2 * i * i, 3 + (float)i * i, setMountainWall);
            for (int i = -2; i <= 2; i++)
                level.ApplyOnCircle((int)(levelSizeX * 0.5f + i * 12), levelSizeY - 2 * i * i, 8 + (float)i * i, setNoGround);

            // The sand circle is applied after the NoGround one on the same centre (53, 33), so
            // sand replaces NoGround on every field that both circles cover.
            level.ApplyOnCircle((int)(levelSizeX * 0.5f), (int)(levelSizeY * 0.5f), 18.0f, setNoGround);
            level.ApplyOnCircle((int)(levelSizeX * 0.5f), (int)(levelSizeY * 0.5f), 10.0f, setSand);

            for (int i = 0; i < 3; ++i)
            {
                // For i = 0..2 the left-edge centres are x = 3, 8, 13 and the right-edge ones x =
                // 103, 98, 93, all at y = 33, with radii 8, 7, 6.
                level.ApplyOnCircle(3 + (i * 5), (int)(levelSizeY * 0.5f), 8.0f - i, setNoGround);
                level.ApplyOnCircle(levelSizeX - 3 - (i * 5), (int)(levelSizeY * 0.5f), 8.0f - i, setNoGround);
            }

            // Rock wall discs at (20, 33) and (86, 33), one on each side, inside the edge NoGround
            // circles that reach x = 19 on the left.
            level.ApplyOnCircle(20, (int)(levelSizeY * 0.5f), 4.0f, setRockWall);
            level.ApplyOnCircle(levelSizeX - 20, (int)(levelSizeY * 0.5f), 4.0f, setRockWall);

            #endregion
            #region obstacle on the map (e.g. woods)
            for (int i = -1; i <= 1; ++i)
            {
                for (int j = -1; j <= 1; ++j)
                {
                    // 3x3 resource patches mirrored into all four quadrants. XSize - 5 + i reaches
                    // index 102 at most, which is still inside the 106 columns.
                    level.Playground[5 + i, 13 + j].Surface = RTSGameParameter.FieldSurfaceType.Resource;
                    level.Playground[level.Playground.XSize - 5 + i, level.Playground.YSize - 13 + j].Surface = RTSGameParameter.FieldSurfaceType.Resource;

                    level.Playground[5 + i, level.Playground.YSize - 13 + j].Surface = RTSGameParameter.FieldSurfaceType.Resource;
                    level.Playground[level.Playground.XSize - 5 + i, 13 + j].Surface = RTSGameParameter.FieldSurfaceType.Resource;
                }
            }

            for (int i = -1; i <= 1; ++i)
            {
                for (int j = -1; j <= 1; ++j)
                {
                    // A second set of 3x3 resource patches close to the centre: (50, 29) and its
                    // mirrors (56, 37), (50, 37) and (56, 29).
                    level.Playground[50 + i, 29 + j].Surface = RTSGameParameter.FieldSurfaceType.Resource;
                    level.Playground[level.Playground.XSize - 50 + i, level.Playground.YSize - 29 + j].Surface = RTSGameParameter.FieldSurfaceType.Resource;

                    level.Playground[50 + i, level.Playground.YSize - 29 + j].Surface = RTSGameParameter.FieldSurfaceType.Resource;
                    level.Playground[level.Playground.XSize - 50 + i, 29 + j].Surface = RTSGameParameter.FieldSurfaceType.Resource;
                }
            }
            #endregion
            #endregion
            #endregion

            // The finished level; the caller still gets a new Level object on every call.
            return level;
        }
        #endregion
    }
}
