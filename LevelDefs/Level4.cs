/*
 * Defines the three-player map "The Triangle". Rules returns its game configuration, the static
 * fields describe the map, and CreateLevel builds the playable level. CreateLevel fills a 144 by
 * 90 playground with Wall, carves Free space with circles and inequality-bounded rectangles, walls
 * in the center again, then paints Ruins and Resource surfaces. Last, it sets starting resources
 * and places one barracks per player. Later carving calls overwrite fields set by earlier ones, so
 * their order decides the final shape.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace LevelDefs
{
    /// <summary>
    /// Three-player map of 144 by 90 fields: three bases at the corners of a triangle, joined by
    /// diagonal corridors around a ruined, contested center.
    /// </summary>
    public class Level4
    {   
        /// <summary>
        /// Returns a fresh configuration each call. All four condition flags are set to false,
        /// while their minimum values and armageddonTime are still filled in.
        /// </summary>
        public static GameState.GameConfigurationInput Rules()
        {
            GameState.GameConfigurationInput rules = new GameState.GameConfigurationInput();
            rules.Influence = false;
            rules.minInfluence = 1000;
            rules.minResource = 10000;
            rules.Resource = false;
            rules.Plunder = false;
            rules.minPlunder = 10;
            rules.minUnits = 30;
            rules.UnitMaster = false;
            rules.armageddonTime = 10000;
            rules.Armageddon = false;
            
            return rules;
        }

        private static int player = 3;

        /// <summary>
        /// Gets the player count of this level.
        /// </summary>
        /// <value>The player.</value>
        public static int Player
        {
            get { return player; }
        }

        /// <summary>
        /// These two sizes are used for both the Playground and the InfluenceArea, so the two grids
        /// share one coordinate range.
        /// </summary>
        private static int levelSizeX = 144;
        private static int levelSizeY = 90;

        public static string Size = "Medium";
        public static string Name = "The Triangle";
        public static string Info = "Kill the enemies! \n- Of course. -\nThe center resources\nare hard to attack.\nThere should be your mine!";

        /// <summary>
        /// Creates the level.
        /// </summary>
        public static GameState.Level CreateLevel(GameState.EventDispatcher eventDispatcher)
        {
            GameState.Level level = new GameState.Level();
            level.InfluenceMinRange = 4;
            level.InfluenceMaxRange = 48;
            
            level.EventDispatcher = eventDispatcher;
            level.Playground = new GameState.Playground(levelSizeX, levelSizeY);

            // Every field starts as Wall, and the steps below only carve Free space out of it, so
            // anything left untouched stays impassable.
            for (int y = 0; y < levelSizeY; y++)
            {
                for (int x = 0; x < levelSizeX; x++)
                {
                    level.Playground[x, y] = new GameState.Field();
                    level.Playground[x, y].Type = GameState.Field.FieldType.Wall;
                }
            }
            int xOffset = 27;
            // The circles free the three base areas, centered at (47,20), (97,20) and (72,64),
            // each with radius 10.
            level.ApplyOnCircle(20 + xOffset, 20, 10, (x, y, field) => field.Type = GameState.Field.FieldType.Free);
            level.ApplyOnCircle(97, 20, 10, (x, y, field) => field.Type = GameState.Field.FieldType.Free);
            level.ApplyOnCircle(20 + xOffset, 20, 10, (x, y, field) => field.Type = GameState.Field.FieldType.Free);
            level.ApplyOnCircle(72, 64, 10, (x, y, field) => field.Type = GameState.Field.FieldType.Free);

            // This frees a V whose tip is at x=37, y=0, with sides that move one column per two
            // rows. For example, at x=27 and at x=47 only y>=20 qualifies.
            level.ApplyOnRectangle(xOffset, 0, 20 + xOffset, 20, (x, y, field) =>
            {
                if (2 * x - 74 <= y &&
                    -2 * x + 74 <= y)
                {
                    field.Type = GameState.Field.FieldType.Free;
                }
            });

            level.ApplyOnRectangle(xOffset + 70, 0, 20 + xOffset + 70, 20, (x, y, field) =>
            {
                // This changes only the lambda's own copy of x, so the same inequalities apply
                // here with the V's tip shifted to x=107.
                x -= 70;
                if (2 * x - 74 <= y &&
                    -2 * x + 74 <= y)
                {
                    field.Type = GameState.Field.FieldType.Free;
                }
            });

            // Solving the inequalities gives (213-y)/2 <= x <= (y+74)/2. At y=70 only x=72 passes,
            // and at y=90 columns 62 to 82 pass, so the V widens toward the bottom edge.
            level.ApplyOnRectangle(xOffset + 20, 70, 20 + xOffset + 50, 90, (x, y, field) =>
            {
                if (2 * x - 74 <= y &&
                    -2 * x + 213 <= y)
                {
                    field.Type = GameState.Field.FieldType.Free;
                }
            });
            // Here the inequalities are reversed to (y+74)/2 <= x <= (216-y)/2. Row 20 spans x 47
            // to 97, and row 70 narrows to x 72 to 73, giving the triangle that joins the three
            // bases.
            level.ApplyOnRectangle(xOffset + 20, 20, 97, 70, (x, y, field) =>
            {
                if (2 * x - 74 >= y &&
                    -2 * x + 216 >= y)
                {
                    field.Type = GameState.Field.FieldType.Free;
                }
            });
            // These overlapping circles wall in the central zone, where nothing can walk or be built.
            level.ApplyOnCircle(72, 40, 8, (x, y, field) => field.Type = GameState.Field.FieldType.Wall);
            level.ApplyOnCircle(72, 35, 8, (x, y, field) => field.Type = GameState.Field.FieldType.Wall);
            // Ruins changes only the Surface, so the Free corridor fields inside this radius-16
            // ring stay walkable.
            level.ApplyOnCircle(72, 35, 16, (x, y, field) => field.Surface = RTSGameParameter.FieldSurfaceType.Ruins);
            // With the 144 by 90 playground this is x 71 to 73, y 78 to 80, which lies in the V
            // below the lower base.
            level.ApplyOnRectangle(level.Playground.XSize / 2 - 1, level.Playground.YSize - 11 - 1, level.Playground.XSize / 2 + 1, level.Playground.YSize - 11 + 1, (x, y, field) => field.Surface = RTSGameParameter.FieldSurfaceType.Resource);
            level.ApplyOnRectangle(36, 13, 38, 15, (x, y, field) => field.Surface = RTSGameParameter.FieldSurfaceType.Resource);
            level.ApplyOnRectangle(106, 13, 108, 15, (x, y, field) => field.Surface = RTSGameParameter.FieldSurfaceType.Resource);
            // This must come after the wall circles above, which it partly overwrites by
            // setting the center patch back to Free.
            level.ApplyOnRectangle(71, 34, 73, 36, (x, y, field) => { field.Type = GameState.Field.FieldType.Free; field.Surface = RTSGameParameter.FieldSurfaceType.Resource; });
            
            List<PlayerIndex> players = new List<PlayerIndex>();
            players.Add(PlayerIndex.One);
            players.Add(PlayerIndex.Two);
            players.Add(PlayerIndex.Three);
            players.Add(PlayerIndex.Four);
            level.InfluenceArea = new GameState.InfluenceArea(levelSizeX, levelSizeY);
            // Each of the three players starts with 5000, and PlayerIndex.Four gets an entry of 0.
            level.Resources.Add(PlayerIndex.One, 5000);
            level.Resources.Add(PlayerIndex.Two, 5000);
            level.Resources.Add(PlayerIndex.Three, 5000);
            level.Resources.Add(PlayerIndex.Four, 0);
            
            RTSGameParameter.EntityType type = RTSGameParameter.EntityType.Barracks;
            // Adding 0.5 puts each barracks at the center of its field. One goes to the lower
            // base, Two to (97,20) and Three to (47,20).
            level.AddNewBuilding(PlayerIndex.One, new Vector2(72+0.5f, 64+0.5f), new GameTime(), type, false);
            level.AddNewBuilding(PlayerIndex.Two, new Vector2(97+0.5f, 20+0.5f), new GameTime(), type, false);
            level.AddNewBuilding(PlayerIndex.Three, new Vector2(xOffset + 20+0.5f, 20+0.5f), new GameTime(), type, false);

            return level;
        }
    }
}
