/*
 * Builds a 70 by 70 map on which four players start around the centre, and whose rules turn the
 * influence switch on. CreateLevel walls every cell, opens a disc, then splits the disc with a
 * wall cross whose arms stop short of its rim. Barracks go one per quarter, right next to the
 * cross. Resource patches and 18 units per player are added after them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GameState;
using Utilities;
using RTSGameParameter;

namespace LevelDefs
{
    public class Level7
    {
        private static int player = 4;
        /// <summary>
        /// A square of 70 by 70; levelSizeX / 2 = 35 is both the centre of the disc and the line of
        /// the cross.
        /// </summary>
        private static int levelSizeX = 70;
        private static int levelSizeY = 70;

        public static string Size = "Small";
        public static string Name = "No breath";
        public static string Info = "Stressed? Here you can\n" +
                                    "get some! You are next to\n" +
                                    "the enemies. Watch the\n" +
                                    "influence, otherwise you\n" +
                                    "lose buildings. And 80%\n" +
                                    "influence wins.";

        /// <summary>
        /// Influence is the one switch set to true here. minInfluence multiplies before it divides,
        /// so integer division cannot truncate early: 70 * 70 * 80 / 100 = 3920 cells.
        /// </summary>
        public static GameConfigurationInput Rules()
        {
            return (new GameConfigurationInput
            {
                Influence = true,
                minInfluence = (uint)(levelSizeX * levelSizeY * 80 / 100),
                minResource = 10000,
                Resource = false,
                Plunder = false,
                minPlunder = 10,
                minUnits = 30,
                UnitMaster = false,
                armageddonTime = 10000,
                Armageddon = false
            });
        }

        public static int Player
        {
            get { return player; }
        }

        /// <summary>
        /// Builds a new Level on each call. The order matters: walls first, then the opening disc,
        /// then the cross drawn back over the disc.
        /// </summary>
        public static Level CreateLevel(EventDispatcher eventDispatcher)
        {
            Level level = new Level()
            {
                // Level Options
                InfluenceMinRange = 4,
                InfluenceMaxRange = 48,
                EventDispatcher = eventDispatcher,

                // Level layer
                Playground = new Playground(levelSizeX, levelSizeY)
            };

            for (int y = 0; y < levelSizeY; y++)
            {
                for (int x = 0; x < levelSizeX; x++)
                {
                    level.Playground[x, y] = new Field();
                    // Start fully walled so that only what the circle below opens is playable.
                    level.Playground[x, y].Type = Field.FieldType.Wall;
                }
            }

            // Radius 35 around (35, 35) opens a disc that touches the map edges; corners stay
            // walled.
            level.ApplyOnCircle(levelSizeX/2, levelSizeY/2, levelSizeX/2f,
                delegate(int x, int y, GameState.Field field)
                {
                    field.Type = GameState.Field.FieldType.Free;
                });

            List<PlayerIndex> players = new List<PlayerIndex>();
            players.Add(PlayerIndex.One);
            players.Add(PlayerIndex.Two);
            players.Add(PlayerIndex.Three);
            players.Add(PlayerIndex.Four);

            level.InfluenceArea = new InfluenceArea(levelSizeX, levelSizeY);

            // Each arm runs 55 cells, from 8 to 62, through (35, 35), which is written twice. The
            // arms end 8 cells short of the map edge, which leaves openings between the quarters
            // near the rim of the disc.
            for (int n = -27; n <= 27; ++n)
            {
                level.Playground[levelSizeX / 2, levelSizeY / 2 + n].Type = Field.FieldType.Wall;
                level.Playground[levelSizeX / 2 + n, levelSizeY / 2].Type = Field.FieldType.Wall;
            }

            // Every player starts with 5000.
            level.Resources.Add(PlayerIndex.One, 5000);
            level.Resources.Add(PlayerIndex.Two, 5000);
            level.Resources.Add(PlayerIndex.Three, 5000);
            level.Resources.Add(PlayerIndex.Four, 5000);

            RTSGameParameter.EntityType castleKind =
                RTSGameParameter.EntityType.Barracks;
            // XSize / 2 is the integer 35, so the Barracks land at (31.5, 38.5) for One, (38.5,
            // 38.5) for Two, (38.5, 31.5) for Three and (31.5, 31.5) for Four. Each sits 3.5 cells
            // diagonally from the crossing, one per quarter.
            level.AddNewBuilding(PlayerIndex.One, new Vector2(
                    level.Playground.XSize / 2 - 3.5f,
                    level.Playground.YSize / 2 + 3.5f),
                    new GameTime(), castleKind, false);
            level.AddNewBuilding(PlayerIndex.Two, new Vector2(
                    level.Playground.XSize / 2 + 3.5f,
                    level.Playground.YSize / 2 + 3.5f),
                    new GameTime(), castleKind, false);
            level.AddNewBuilding(PlayerIndex.Three, new Vector2(
                    level.Playground.XSize / 2 + 3.5f,
                    level.Playground.YSize / 2 - 3.5f),
                    new GameTime(), castleKind, false);
            level.AddNewBuilding(PlayerIndex.Four, new Vector2(
                    level.Playground.XSize / 2 - 3.5f,
                    level.Playground.YSize / 2 - 3.5f),
                    new GameTime(), castleKind, false);

            // Resource patches are 3x3 around (23, 23), (46, 23), (23, 46) and (46, 46), one per
            // quarter; 70 / 3 = 23 by integer division.
            level.ApplyOnRectangle(
                level.Playground.XSize / 3 - 1, level.Playground.YSize / 3 - 1,
                level.Playground.XSize / 3 + 1, level.Playground.YSize / 3 + 1,
                delegate(int x, int y, GameState.Field field)
                {
                    field.Surface = RTSGameParameter.FieldSurfaceType.Resource;
                });
            // 2 * XSize / 3 multiplies first, giving 140 / 3 = 46, so the far patches span 45 to
            // 47.
            level.ApplyOnRectangle(
                2 * level.Playground.XSize / 3 - 1, level.Playground.YSize / 3 - 1,
                2 * level.Playground.XSize / 3 + 1, level.Playground.YSize / 3 + 1,
                delegate(int x, int y, GameState.Field field)
                {
                    field.Surface = RTSGameParameter.FieldSurfaceType.Resource;
                });
            level.ApplyOnRectangle(
                level.Playground.XSize / 3 - 1, 2 * level.Playground.YSize / 3 - 1,
                level.Playground.XSize / 3 + 1, 2 * level.Playground.YSize / 3 + 1,
                delegate(int x, int y, GameState.Field field)
                {
                    field.Surface = RTSGameParameter.FieldSurfaceType.Resource;
                });
            level.ApplyOnRectangle(
                2 * level.Playground.XSize / 3 - 1, 2 * level.Playground.YSize / 3 - 1,
                2 * level.Playground.XSize / 3 + 1, 2 * level.Playground.YSize / 3 + 1,
                delegate(int x, int y, GameState.Field field)
                {
                    field.Surface = RTSGameParameter.FieldSurfaceType.Resource;
                });

            // set the units
            for (int count = 0; count < 6 * 3; count ++)
            {
                // 6 * 3 = 18 passes add 18 units per player, all with second argument 1.
                level.AddNewUnit(PlayerIndex.One, 1);
                level.AddNewUnit(PlayerIndex.Two, 1);
                level.AddNewUnit(PlayerIndex.Three, 1);
                level.AddNewUnit(PlayerIndex.Four, 1);
            }

            return level;
        }
    }
}
