using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GameState;
using RTSGameParameter;

namespace LevelDefs
{
    /// <summary>
    /// Level "The Corridor": an 80x50 map for two players (16 px fields in the 1280x800 window).
    /// The bases sit at the left and right ends; between them two walls split the middle into
    /// three lanes: a fast street lane in the centre and two slow sand lanes along the edges that
    /// hold the contested resources. The map is mirrored left to right.
    /// </summary>
    public class Level2
    {
        private static int player = 2;
        private static int levelSizeX = 80;
        private static int levelSizeY = 50;

        public static string Size = "Small";
        public static string Name = "The Corridor";
        public static string Info = "Two castles, three lanes.\n" +
                                    "The street in the middle\n" +
                                    "is fast, the sand lanes\n" +
                                    "hide the riches.\n" +
                                    "The first to own 20000\n" +
                                    "resources wins!";

        /// <summary>
        /// Resource race: the first player holding minResource wins.
        /// </summary>
        public static GameConfigurationInput Rules()
        {
            return (new GameConfigurationInput
            {
                Influence = false,
                minInfluence = 1000,
                minResource = 20000,
                Resource = true,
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
        /// Applies the action to the rectangle and to its mirror image across the vertical centre
        /// line (x becomes levelSizeX - 1 - x).
        /// </summary>
        private static void ApplyMirrored(Level level, int xMin, int yMin, int xMax, int yMax, Level.FieldAction action)
        {
            level.ApplyOnRectangle(xMin, yMin, xMax, yMax, action);
            level.ApplyOnRectangle(levelSizeX - 1 - xMax, yMin, levelSizeX - 1 - xMin, yMax, action);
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

            // Every field starts free with no surface.
            for (int y = 0; y < levelSizeY; y++)
            {
                for (int x = 0; x < levelSizeX; x++)
                {
                    level.Playground[x, y] = new Field();
                }
            }

            level.InfluenceArea = new InfluenceArea(levelSizeX, levelSizeY);

            #region map
            // The two outer lanes (rows 0-14 and 35-49) between the base zones are slow sand.
            level.ApplyOnRectangle(16, 0, levelSizeX - 17, 14, (x, y, field) => field.Surface = FieldSurfaceType.Sand);
            level.ApplyOnRectangle(16, 35, levelSizeX - 17, levelSizeY - 1, (x, y, field) => field.Surface = FieldSurfaceType.Sand);

            // Two walls, two fields thick, on rows 15-16 and 33-34 from x = 16 to 63. Each has two
            // three-field gates (x 26-28 and 51-53) where the lanes meet. The base zones (x < 16
            // and x > 63) stay open from top to bottom.
            level.ApplyOnRectangle(16, 15, levelSizeX - 17, 16, (x, y, field) =>
            {
                if (!(x >= 26 && x <= 28) && !(x >= levelSizeX - 29 && x <= levelSizeX - 27))
                    field.Type = Field.FieldType.Wall;
            });
            level.ApplyOnRectangle(16, 33, levelSizeX - 17, 34, (x, y, field) =>
            {
                if (!(x >= 26 && x <= 28) && !(x >= levelSizeX - 29 && x <= levelSizeX - 27))
                    field.Type = Field.FieldType.Wall;
            });

            // The street runs on rows 24-25 from base to base; a ruined square of 8x8 in the
            // middle of the centre lane slows the fight for the crossing.
            level.ApplyOnRectangle(36, 21, levelSizeX - 37, 28, (x, y, field) => field.Surface = FieldSurfaceType.Ruins);
            level.ApplyOnRectangle(9, 24, levelSizeX - 10, 25, (x, y, field) => field.Surface = FieldSurfaceType.Street);

            // Wooden stakes in the centre lane: 2x2 wall blocks above and below the street.
            for (int i = 0; i < 3; i++)
            {
                ApplyMirrored(level, 20 + 6 * i, 19 + 2 * (i % 2), 21 + 6 * i, 20 + 2 * (i % 2), (x, y, field) => field.Type = Field.FieldType.Wall);
                ApplyMirrored(level, 20 + 6 * i, 29 - 2 * (i % 2), 21 + 6 * i, 30 - 2 * (i % 2), (x, y, field) => field.Type = Field.FieldType.Wall);
            }
            #endregion

            #region resources
            // Two 3x3 home fields in each base zone, near the top and bottom corners.
            ApplyMirrored(level, 6, 6, 8, 8, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            ApplyMirrored(level, 6, levelSizeY - 9, 8, levelSizeY - 7, (x, y, field) => field.Surface = FieldSurfaceType.Resource);

            // Contested 4x3 fields in the middle of both sand lanes (x 38-41).
            level.ApplyOnRectangle(38, 6, 41, 8, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            level.ApplyOnRectangle(38, levelSizeY - 9, 41, levelSizeY - 7, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            #endregion

            // Every seat needs an entry; seats Three and Four are not played here.
            level.Resources.Add(PlayerIndex.One, 3000);
            level.Resources.Add(PlayerIndex.Two, 3000);
            level.Resources.Add(PlayerIndex.Three, 0);
            level.Resources.Add(PlayerIndex.Four, 0);

            // A Barracks is 4x3 and its top-left corner is centre - (1.5, 1), so the centres
            // (7, 25.5) and (73, 25.5) put the buildings on x 5-8 and 71-74, rows 24-26, at the
            // west and east end of the street.
            EntityType castleKind = EntityType.Barracks;
            level.AddNewBuilding(PlayerIndex.One, new Vector2(7f, 25.5f), new GameTime(), castleKind, false);
            level.AddNewBuilding(PlayerIndex.Two, new Vector2(levelSizeX - 7f, 25.5f), new GameTime(), castleKind, false);

            // set the units: the first Barracks of each player gets group 1
            for (int count = 0; count < 10; count++)
            {
                level.AddNewUnit(PlayerIndex.One, 1);
                level.AddNewUnit(PlayerIndex.Two, 1);
            }

            return level;
        }
    }
}
