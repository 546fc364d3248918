using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GameState;
using RTSGameParameter;

namespace LevelDefs
{
    /// <summary>
    /// Level "Three rivers": a 96x60 map for three players (13 px fields in the 1280x800 window).
    /// Three rivers run from a dry plaza in the centre to the top edge and to the two bottom
    /// corners, cutting the land into three realms: top left, top right and bottom. Each river
    /// has one bridge; the plaza in the middle joins all three realms and holds the contested
    /// resources. The map is mirrored left to right.
    /// </summary>
    public class Level10
    {
        private static int player = 3;
        private static int levelSizeX = 96;
        private static int levelSizeY = 60;

        public static string Size = "Medium";
        public static string Name = "Three rivers";
        public static string Info = "Three rivers, three\n" +
                                    "realms and a bridge\n" +
                                    "over each river.\n" +
                                    "Meet in the middle or\n" +
                                    "sneak across!\n" +
                                    "40 units of one kind win.";

        /// <summary>
        /// Unit master: the first player with minUnits units of one type wins.
        /// </summary>
        public static GameConfigurationInput Rules()
        {
            return (new GameConfigurationInput
            {
                Influence = false,
                minInfluence = 1000,
                minResource = 10000,
                Resource = false,
                Plunder = false,
                minPlunder = 10,
                minUnits = 40,
                UnitMaster = true,
                armageddonTime = 10000,
                Armageddon = false
            });
        }

        public static int Player
        {
            get { return player; }
        }

        /// <summary>
        /// Paints a river of Water, three fields wide, along the straight line from (x0, y0) to
        /// (x1, y1) in half-field steps.
        /// </summary>
        private static void PaintRiver(Level level, float x0, float y0, float x1, float y1)
        {
            int steps = (int)(2 * Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0))) + 1;
            for (int i = 0; i <= steps; i++)
            {
                float t = (float)i / steps;
                level.ApplyOnCircle((int)Math.Round(x0 + t * (x1 - x0)), (int)Math.Round(y0 + t * (y1 - y0)), 1.5f,
                    (x, y, field) => field.Type = Field.FieldType.Water);
            }
        }

        /// <summary>
        /// Lays a bridge: a free street disc of radius 2 across a river.
        /// </summary>
        private static void PaintBridge(Level level, int x, int y)
        {
            level.ApplyOnCircle(x, y, 2f, (xx, yy, field) =>
            {
                field.Type = Field.FieldType.Free;
                field.Surface = FieldSurfaceType.Street;
            });
        }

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
                }
            }

            level.InfluenceArea = new InfluenceArea(levelSizeX, levelSizeY);

            // The centre of the plaza; the mirror of column x is levelSizeX - 1 - x.
            float midX = (levelSizeX - 1) / 2f;
            int midY = 30;

            #region map
            // Sandy ring around the plaza and a street cross on it.
            level.ApplyOnRectangle(0, 0, levelSizeX - 1, levelSizeY - 1, (x, y, field) =>
            {
                float d = (float)Math.Sqrt((x - midX) * (x - midX) + (y - midY) * (y - midY));
                if (d <= 10 && d > 6)
                    field.Surface = FieldSurfaceType.Sand;
            });

            // The rivers start 9 fields away from the plaza centre, so the plaza stays dry and
            // joins all three realms. North: columns 47-48 up to the top edge. South-west and
            // south-east: to the bottom corners.
            level.ApplyOnRectangle(47, 0, 48, midY - 9, (x, y, field) => field.Type = Field.FieldType.Water);
            float dx = midX;
            float dy = levelSizeY - 1 - midY;
            float len = (float)Math.Sqrt(dx * dx + dy * dy);
            PaintRiver(level, midX - 9 * dx / len, midY + 9 * dy / len, 0, levelSizeY - 1);
            PaintRiver(level, midX + 9 * dx / len, midY + 9 * dy / len, levelSizeX - 1, levelSizeY - 1);

            // One bridge on every river, half way along.
            PaintBridge(level, 47, 11);
            PaintBridge(level, 48, 11);
            PaintBridge(level, (int)Math.Round(midX - 0.55f * dx), (int)Math.Round(midY + 0.55f * dy));
            PaintBridge(level, (int)Math.Round(midX + 0.55f * dx), (int)Math.Round(midY + 0.55f * dy));

            // Rocks (walls of radius 2) in every realm, on the way from the base to the plaza.
            level.ApplyOnCircle(24, 20, 2f, (x, y, field) => field.Type = Field.FieldType.Wall);
            level.ApplyOnCircle(levelSizeX - 1 - 24, 20, 2f, (x, y, field) => field.Type = Field.FieldType.Wall);
            level.ApplyOnCircle(41, 45, 2f, (x, y, field) => field.Type = Field.FieldType.Wall);
            level.ApplyOnCircle(levelSizeX - 1 - 41, 45, 2f, (x, y, field) => field.Type = Field.FieldType.Wall);

            // Mud banks along the north river make its bridge the only quick way over.
            level.ApplyOnRectangle(44, 0, 51, 3, (x, y, field) =>
            {
                if (field.Type == Field.FieldType.Free)
                    field.Surface = FieldSurfaceType.Mud;
            });
            #endregion

            #region resources
            // Two 3x3 home fields in each realm.
            // Top left realm (player One) and its mirror, top right (player Two).
            level.ApplyOnRectangle(4, 19, 6, 21, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            level.ApplyOnRectangle(levelSizeX - 7, 19, levelSizeX - 5, 21, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            level.ApplyOnRectangle(29, 4, 31, 6, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            level.ApplyOnRectangle(levelSizeX - 32, 4, levelSizeX - 30, 6, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            // Bottom realm (player Three).
            level.ApplyOnRectangle(29, 53, 31, 55, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            level.ApplyOnRectangle(levelSizeX - 32, 53, levelSizeX - 30, 55, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            // Contested 4x3 field in the middle of the plaza.
            level.ApplyOnRectangle(46, midY - 1, 49, midY + 1, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            #endregion

            // Every seat needs an entry; seat Four is not played here.
            level.Resources.Add(PlayerIndex.One, 4000);
            level.Resources.Add(PlayerIndex.Two, 4000);
            level.Resources.Add(PlayerIndex.Three, 4000);
            level.Resources.Add(PlayerIndex.Four, 0);

            // A Barracks is 4x3 and its top-left corner is centre - (1.5, 1): the centres put the
            // buildings on x 10-13 / 82-85, rows 8-10 (top realms) and x 46-49, rows 50-52 (bottom
            // realm).
            EntityType castleKind = EntityType.Barracks;
            level.AddNewBuilding(PlayerIndex.One, new Vector2(12f, 9.5f), new GameTime(), castleKind, false);
            level.AddNewBuilding(PlayerIndex.Two, new Vector2(levelSizeX - 12f, 9.5f), new GameTime(), castleKind, false);
            level.AddNewBuilding(PlayerIndex.Three, new Vector2(48f, 51.5f), new GameTime(), castleKind, false);

            // set the units: the first Barracks of each player gets group 1
            for (int count = 0; count < 10; count++)
            {
                level.AddNewUnit(PlayerIndex.One, 1);
                level.AddNewUnit(PlayerIndex.Two, 1);
                level.AddNewUnit(PlayerIndex.Three, 1);
            }

            return level;
        }
    }
}
