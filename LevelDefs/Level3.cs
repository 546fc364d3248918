/*
 * Builds a two-player level and supplies its rules and display text. CreateLevel sizes a 90 by 70
 * grid from the static fields and fills it with water. It then carves land with circles and
 * rectangles, marks six 3 by 3 resource patches, gives starting resources, places one barracks per
 * player and adds units. The circle centres and the barracks positions must stay in step, or a
 * building lands outside its free area.
 */
using System;
using System.Collections.Generic;
using GameState;
using RTSGameParameter;
using Microsoft.Xna.Framework;

namespace LevelDefs
{
    /// <summary>
    /// Two-player map. The terrain is painted in layers over an all-water grid, so later calls
    /// overwrite earlier ones where they overlap.
    /// </summary>
    public class Level3
    {
        /// <summary>
        /// Every victory flag is false, so the min thresholds and armageddonTime are set but
        /// switched off.
        /// </summary>
        public static GameConfigurationInput Rules()
        {
            return new GameConfigurationInput()
            {
                Influence = false,
                minInfluence = 1000,
                minResource = 10000,
                Resource = false,
                Plunder = false,
                minPlunder = 10,
                minUnits = 30,
                UnitMaster = false,
                armageddonTime = 10000.0,
                Armageddon = false
            };
        }
        static int player = 2;
        static int levelSizeX = 90;
        static int levelSizeY = 70;
        public static String Size = "Small";
        public static String Name = "Find the right way";
        public static String Info = "There will never be peace.\nEarn resources, build\narmies and destroy the\nenemy!\nTip: it is difficult for\nthe enemy to defend many\nmines...";
        /// <summary>
        /// Reports the static count of 2, not the four PlayerIndex values that CreateLevel works
        /// with.
        /// </summary>
        public static int Player { get { return player; } }
        public static GameState.Level CreateLevel(EventDispatcher eventDispatcher)
        {
            GameState.Level level = new GameState.Level();
            // Influence ranges are set on the level before any terrain or building is added.
            level.InfluenceMinRange = 4;
            level.InfluenceMaxRange = 48;
            level.EventDispatcher = eventDispatcher;
            level.Playground = new Playground(levelSizeX, levelSizeY);
            // Every cell needs its own Field before ApplyOnCircle or ApplyOnRectangle can change
            // it. Water is the base, so anything not painted later stays water.
            for (int j = 0; j < levelSizeY; j++)
            {
                for (int i = 0; i < levelSizeX; i++)
                {
                    level.Playground[i, j] = new Field();
                    level.Playground[i, j].Type = Field.FieldType.Water;
                }
            }
            List<PlayerIndex> players = new List<PlayerIndex>();
            players.Add(PlayerIndex.One);
            players.Add(PlayerIndex.Two);
            players.Add(PlayerIndex.Three);
            players.Add(PlayerIndex.Four);
            level.InfluenceArea = new InfluenceArea(levelSizeX, levelSizeY);
            // Right base circle: the cast truncates 90 - 5.5 = 84.5 to column 84. The centre row
            // is 35 and the radius is 25.
            level.ApplyOnCircle((int)(level.Playground.XSize - 5.5f), level.Playground.YSize / 2, 25, (x, y, field) =>
            {
                field.Type = Field.FieldType.Free;
            });
            // Left base circle, mirrored at column 5 with the same radius.
            level.ApplyOnCircle(5, level.Playground.YSize / 2, 25, (x, y, field) =>
            {
                field.Type = Field.FieldType.Free;
            });
            // Three smaller open areas follow, each radius 12 or 15. They sit at the centre (45,
            // 35), the top edge (45, 5) and the bottom edge (45, 65).
            level.ApplyOnCircle(level.Playground.XSize / 2, level.Playground.YSize / 2, 12, (x, y, field) =>
            {
                field.Type = Field.FieldType.Free;
            });
            level.ApplyOnCircle(level.Playground.XSize / 2, 5, 15, (x, y, field) =>
            {
                field.Type = Field.FieldType.Free;
            });
            level.ApplyOnCircle(level.Playground.XSize / 2, level.Playground.YSize - 5, 15, (x, y, field) =>
            {
                field.Type = Field.FieldType.Free;
            });
            // Horizontal band through the middle, rows 28 to 42 with YSize 70. Only columns 16 to
            // 74 get street surface, which keeps the ends near the bases free of it.
            level.ApplyOnRectangle(0, -7 + level.Playground.YSize / 2, level.Playground.XSize, 7 + level.Playground.YSize / 2, (x, y, field) =>
            {
                field.Type = Field.FieldType.Free;
                if (x > 15 && x < level.Playground.XSize - 15)
                {
                    field.Surface = FieldSurfaceType.Street;
                }
            });
            // The top and bottom strips, rows 2 to 10 and 60 to 68, link the two side columns into
            // a ring around the map.
            level.ApplyOnRectangle(2, 2, level.Playground.XSize - 2, 10, (x, y, field) =>
            {
                field.Type = Field.FieldType.Free;
            });
            level.ApplyOnRectangle(2, level.Playground.YSize - 10, level.Playground.XSize - 2, level.Playground.YSize - 2, (x, y, field) =>
            {
                field.Type = Field.FieldType.Free;
            });
            level.ApplyOnRectangle(2, 2, 7, level.Playground.YSize - 2, (x, y, field) =>
            {
                field.Type = Field.FieldType.Free;
            });
            // The right column starts at row 5, not row 2; the top strip still reaches it.
            level.ApplyOnRectangle(level.Playground.XSize - 5, 5, level.Playground.XSize - 2, level.Playground.YSize - 2, (x, y, field) =>
            {
                field.Type = Field.FieldType.Free;
            });
            // This and the next patch sit on the middle row at columns 67 (3*90/4 = 67 in integer
            // division) and 22. Each covers the centre plus or minus one cell.
            level.ApplyOnRectangle(3 * level.Playground.XSize / 4 - 1, level.Playground.YSize / 2 - 1, 3 * level.Playground.XSize / 4 + 1, level.Playground.YSize / 2 + 1, (x, y, field) =>
            {
                field.Surface = FieldSurfaceType.Resource;
            });
            level.ApplyOnRectangle(level.Playground.XSize / 4 - 1, level.Playground.YSize / 2 - 1, level.Playground.XSize / 4 + 1, level.Playground.YSize / 2 + 1, (x, y, field) =>
            {
                field.Surface = FieldSurfaceType.Resource;
            });
            // The four corner patches are centred at (84, 5), (84, 65), (6, 5) and (6, 65). These
            // lie inside the outer corridors.
            level.ApplyOnRectangle(level.Playground.XSize - 6 - 1, 4, level.Playground.XSize - 6 + 1, 6, (x, y, field) =>
            {
                field.Surface = FieldSurfaceType.Resource;
            });
            level.ApplyOnRectangle(level.Playground.XSize - 6 - 1, level.Playground.YSize - 5 - 1, level.Playground.XSize - 6 + 1, level.Playground.YSize - 5 + 1, (x, y, field) =>
            {
                field.Surface = FieldSurfaceType.Resource;
            });
            level.ApplyOnRectangle(5, 4, 7, 6, (x, y, field) =>
            {
                field.Surface = FieldSurfaceType.Resource;
            });
            level.ApplyOnRectangle(5, level.Playground.YSize - 5 - 1, 7, level.Playground.YSize - 5 + 1, (x, y, field) =>
            {
                field.Surface = FieldSurfaceType.Resource;
            });


            // All four indices get an entry, but only players One and Two start with 5000.
            level.Resources.Add(PlayerIndex.One, 5000);
            level.Resources.Add(PlayerIndex.Two, 5000);
            level.Resources.Add(PlayerIndex.Three, 0);
            level.Resources.Add(PlayerIndex.Four, 0);
            EntityType etype = EntityType.Barracks;
            // Barracks positions use 5.5 and YSize / 2f, so they sit at (84.5, 35) and (5.5, 35),
            // inside the two base circles.
            level.AddNewBuilding(PlayerIndex.Two, new Vector2(level.Playground.XSize - 5.5f, level.Playground.YSize / 2f), new GameTime(), etype, false);
            level.AddNewBuilding(PlayerIndex.One, new Vector2(5.5f, level.Playground.YSize / 2f), new GameTime(), etype, false);
            // Each pass adds one unit for each player, so both sides end with 28.
            for (int n = 0; n < 28; n++)
            {

                level.AddNewUnit(PlayerIndex.One, 1);
                level.AddNewUnit(PlayerIndex.Two, 1);
            }
            return level;

        }
    }
}
