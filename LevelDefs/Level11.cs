using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GameState;
using RTSGameParameter;

namespace LevelDefs
{
    /// <summary>
    /// Level "The Islands": an 88x55 map for four players (14 px fields in the 1280x800 window).
    /// The sea covers the map; every player starts on an island in one corner. A ring of street
    /// bridges joins the neighbouring islands, and four more bridges lead from the ring to the
    /// round treasure island in the centre. The map is mirrored on both axes.
    /// </summary>
    public class Level11
    {
        private static int player = 4;
        private static int levelSizeX = 88;
        private static int levelSizeY = 55;

        public static string Size = "Medium";
        public static string Name = "The Islands";
        public static string Info = "Four islands, a ring of\n" +
                                    "bridges and a treasure\n" +
                                    "island in the middle.\n" +
                                    "70% influence wins.\n" +
                                    "After 15 minutes\n" +
                                    "Armageddon ends it all!";

        /// <summary>
        /// Influence race with a time limit: 70% of the fields win, and after armageddonTime
        /// (milliseconds) Armageddon destroys every building.
        /// </summary>
        public static GameConfigurationInput Rules()
        {
            return (new GameConfigurationInput
            {
                Influence = true,
                minInfluence = (uint)(levelSizeX * levelSizeY * 70 / 100),
                minResource = 10000,
                Resource = false,
                Plunder = false,
                minPlunder = 10,
                minUnits = 30,
                UnitMaster = false,
                armageddonTime = 15 * 60 * 1000,
                Armageddon = true
            });
        }

        public static int Player
        {
            get { return player; }
        }

        /// <summary>
        /// Applies the action to the rectangle and to its three mirror images (x becomes
        /// levelSizeX - 1 - x, y becomes levelSizeY - 1 - y).
        /// </summary>
        private static void ApplySym(Level level, int xMin, int yMin, int xMax, int yMax, Level.FieldAction action)
        {
            int mxMin = levelSizeX - 1 - xMax, mxMax = levelSizeX - 1 - xMin;
            int myMin = levelSizeY - 1 - yMax, myMax = levelSizeY - 1 - yMin;
            level.ApplyOnRectangle(xMin, yMin, xMax, yMax, action);
            level.ApplyOnRectangle(mxMin, yMin, mxMax, yMax, action);
            level.ApplyOnRectangle(xMin, myMin, xMax, myMax, action);
            level.ApplyOnRectangle(mxMin, myMin, mxMax, myMax, action);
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

            // Start with the sea; the islands and bridges below are carved out of it.
            for (int y = 0; y < levelSizeY; y++)
            {
                for (int x = 0; x < levelSizeX; x++)
                {
                    level.Playground[x, y] = new Field();
                    level.Playground[x, y].Type = Field.FieldType.Water;
                }
            }

            level.InfluenceArea = new InfluenceArea(levelSizeX, levelSizeY);

            Level.FieldAction land = (x, y, field) => field.Type = Field.FieldType.Free;
            Level.FieldAction bridge = (x, y, field) =>
            {
                field.Type = Field.FieldType.Free;
                field.Surface = FieldSurfaceType.Street;
            };

            #region map
            // Corner islands of 26x18 fields (x 2-27, rows 2-19 and their mirrors).
            ApplySym(level, 2, 2, 27, 19, land);

            // Treasure island: a disc of radius 9 around the map centre (43.5, 27).
            float midX = (levelSizeX - 1) / 2f;
            float midY = (levelSizeY - 1) / 2f;
            level.ApplyOnRectangle(0, 0, levelSizeX - 1, levelSizeY - 1, (x, y, field) =>
            {
                float d = (float)Math.Sqrt((x - midX) * (x - midX) + (y - midY) * (y - midY));
                if (d <= 9)
                {
                    field.Type = Field.FieldType.Free;
                    if (d > 6)
                        field.Surface = FieldSurfaceType.Sand;
                }
            });

            // The ring: three-field bridges between the islands, rows 9-11 (and 43-45) across and
            // columns 13-15 (and 72-74) down.
            ApplySym(level, 28, 9, 43, 11, bridge);
            ApplySym(level, 13, 20, 15, 27, bridge);

            // From the ring to the treasure island: columns 42-45 down from the north and south
            // bridges, rows 26-28 across from the west and east bridges.
            ApplySym(level, 42, 12, 43, 19, bridge);
            level.ApplyOnRectangle(16, 26, levelSizeX - 17, 28, (x, y, field) =>
            {
                if (field.Type == Field.FieldType.Water)
                {
                    field.Type = Field.FieldType.Free;
                    field.Surface = FieldSurfaceType.Street;
                }
            });

            // Ruins and a rock on every island.
            ApplySym(level, 18, 13, 23, 16, (x, y, field) => field.Surface = FieldSurfaceType.Ruins);
            ApplySym(level, 24, 4, 25, 5, (x, y, field) => field.Type = Field.FieldType.Wall);
            #endregion

            #region resources
            // Two 3x3 home fields on every island, and three contested ones in a row across the
            // treasure island (x 36-38, 42-45 and 49-51, rows 26-28).
            ApplySym(level, 20, 4, 22, 6, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            ApplySym(level, 4, 14, 6, 16, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            ApplySym(level, 36, 26, 38, 28, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            level.ApplyOnRectangle(42, 26, 45, 28, (x, y, field) => field.Surface = FieldSurfaceType.Resource);
            #endregion

            level.Resources.Add(PlayerIndex.One, 5000);
            level.Resources.Add(PlayerIndex.Two, 5000);
            level.Resources.Add(PlayerIndex.Three, 5000);
            level.Resources.Add(PlayerIndex.Four, 5000);

            // A Barracks is 4x3 and its top-left corner is centre - (1.5, 1): the centres put the
            // buildings on x 8-11 / 76-79 and rows 6-8 / 46-48, one on every island. The seats
            // go around like in Level1: One top left, Two top right, Three bottom left, Four
            // bottom right.
            EntityType castleKind = EntityType.Barracks;
            level.AddNewBuilding(PlayerIndex.One, new Vector2(10f, 7.5f), new GameTime(), castleKind, false);
            level.AddNewBuilding(PlayerIndex.Two, new Vector2(levelSizeX - 10f, 7.5f), new GameTime(), castleKind, false);
            level.AddNewBuilding(PlayerIndex.Three, new Vector2(10f, levelSizeY - 7.5f), new GameTime(), castleKind, false);
            level.AddNewBuilding(PlayerIndex.Four, new Vector2(levelSizeX - 10f, levelSizeY - 7.5f), new GameTime(), castleKind, false);

            // set the units: the first Barracks of each player gets group 1
            for (int count = 0; count < 8; count++)
            {
                level.AddNewUnit(PlayerIndex.One, 1);
                level.AddNewUnit(PlayerIndex.Two, 1);
                level.AddNewUnit(PlayerIndex.Three, 1);
                level.AddNewUnit(PlayerIndex.Four, 1);
            }

            return level;
        }
    }
}
