/*
 * Builds a fixed 105 by 65 two-player map and its match rules. CreateLevel sizes a new Level's
 * grids from the static sizeX and sizeY, fills every cell with a new Free Field, seeds resources
 * for four player indices, then applies one hand-written list to Type and four lists to Surface in
 * a fixed order, so a later list overwrites an earlier one on a shared cell. Last, it adds a
 * Barracks for each of the two players, mirrored through the grid centre. Rules and the public
 * mirror helpers read the same two sizes, and the helpers write into a Level whose Playground must
 * already hold Field objects.
 */
using System;
using System.Collections.Generic;
using RTSGameParameter;
using Microsoft.Xna.Framework;
using GameState;
using Utilities;

namespace LevelDefs
{
    /// <summary>
    /// Every member that carries map data is static, so all levels built in one process share
    /// sizeX, sizeY, midX and midY. The helpers are public and take the target Level as a
    /// parameter, so other code can stamp this map's mirrored patterns onto any Level whose
    /// Playground is at least sizeX by sizeY and already filled with Field objects. None of the
    /// helpers checks bounds, so callers must keep every coordinate they produce within columns 0
    /// to 104 and rows 0 to 64.
    /// </summary>
    public class Level9
    {
        /// <summary>
        /// Player count reported for this map. It returns 2 and agrees with the two headquarters
        /// CreateLevel places, even though the resource table and AddBuildingSym also cover indices
        /// Three and Four.
        /// </summary>
        private static int player = 2;
        /// <summary>
        /// Only a getter is exposed, so outside code can read the count but cannot change it. The
        /// backing field is not readonly, so code inside this class could still reassign it.
        /// </summary>
        public static int Player
        {
            // Reads the static field on every access, so any later change to player inside the
            // class is seen by every later caller.
            get { return player; }
        }
        /// <summary>
        /// Grid width and height in cells. Every mirror helper computes its partner cells from
        /// these two values, so changing them moves every mirrored placement. Both are odd (105 and
        /// 65), so column 52 and row 32 are their own mirror images.
        /// </summary>
        private static int sizeX = 105;
        /// <summary>
        /// Neither size is readonly. If code in this class reassigned them before CreateLevel, the
        /// Playground, the InfluenceArea, the midpoints, the influence threshold in Rules and every
        /// mirror coordinate would follow the new values, but the hand-written coordinate lists in
        /// CreateLevel would still assume a 105 by 65 grid.
        /// </summary>
        private static int sizeY = 65;
        /// <summary>
        /// Display strings for the map picker. Info holds explicit line breaks, so the text is
        /// shown as four lines.
        /// </summary>
        public static string Size = "Large";
        /// <summary>
        /// Size, Name and Info are public static fields rather than get-only properties like
        /// Player, so any code can reassign them at run time.
        /// </summary>
        public static string Name = "No pain";
        /// <summary>
        /// The percentage in this text is typed in by hand, while Rules computes its threshold
        /// separately with the literal 80, so the two have to be edited together to stay in
        /// agreement.
        /// </summary>
        public static string Info = "No pain is relative.\nNo pain for you or no pain\nfor the enemy.\n80% influence will win.";

        /// <summary>
        /// Integer midpoints of the grid, set on every CreateLevel call. 105 / 2 is 52 and 65 / 2
        /// is 32 after integer division. They are static, so all levels built from this class share
        /// them.
        /// </summary>
        static int midX;
        static int midY;

        /// <summary>
        /// All map data lives in static members, so creating an instance sets nothing up.
        /// CreateLevel and Rules are the entry points.
        /// </summary>
        public Level9()
        {

        }

        /// <summary>
        /// Builds a fresh rules object on each call, so callers can change it without affecting
        /// later matches. Only the Influence condition is switched on. The other thresholds are
        /// filled in but sit behind flags that are false here.
        /// </summary>
        public static GameState.GameConfigurationInput Rules()
        {
            // The influence threshold is counted in grid cells and recomputed from sizeX and sizeY
            // on every call: 105 * 65 = 6825, times 80 gives 546000, divided by 100 gives 5460.
            // Multiplying before dividing keeps the result exact; dividing first would give 6825 /
            // 100 = 68 and then 68 * 80 = 5440, twenty cells fewer. The cast to uint happens after
            // all the integer arithmetic, and the intermediate product stays far below the int
            // limit. The other thresholds are plain literals that do not scale with the grid.
            return new GameState.GameConfigurationInput()
            {
                Influence = true,
                minInfluence = (uint)((sizeX * sizeY) * 80 / 100),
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
        /// Marks a 3x3 block centred on (cx, cy) as Resource surface. cx must be between 1 and
        /// sizeX - 2, and cy between 1 and sizeY - 2, or the block reaches past the grid edge. The
        /// field type is left as it is; only Surface changes.
        /// </summary>
        public static void PlaceResources(int cx, int cy, Level level)
        {
            // Both bounds are inclusive, so the loop covers cy - 1 through cy + 1, which is three
            // rows.
            for (int y = cy - 1; y <= cy + 1; y++)
            {
                // Columns vary fastest inside each row. For cx = 15 and cy = 12 the loops visit
                // columns 14 to 16 on rows 11 to 13, which are exactly the nine cells of the first
                // block in the surface_resource list in CreateLevel. A centre of cx = 0 would
                // start at column -1, outside the grid.
                for (int x = cx - 1; x <= cx + 1; x++)
                {
                    // The write replaces whatever surface the cell had, including one set by an
                    // earlier call, so overlapping blocks simply end as Resource. The cell's Field
                    // object must already exist, because only its Surface property is assigned
                    // here and no Field is created.
                    level.Playground[x, y].Surface = FieldSurfaceType.Resource;
                }
            }
        }

        /// <summary>
        /// Places the same 3x3 resource block at four spots that mirror each other across both
        /// centre lines. Example: with cx = 5 and cy = 5 the centres are (5,5), (99,5), (99,59) and
        /// (5,59). A block on a centre column or row lands on its mirror image and is simply
        /// written again with the same value.
        /// </summary>
        public static void PlaceResourcesSym(int cx, int cy, Level level)
        {
            // The unmirrored block is written first and the three mirrors follow; every write
            // stores the same value, so the order of the four calls does not change the result.
            // The valid range 1 to 103 for cx maps onto itself under 104 - cx, and 1 to 63 for cy
            // maps onto itself under 64 - cy, so if the original block fits in the grid, all three
            // mirrored blocks fit as well.
            PlaceResources(cx, cy, level);

            // The "- 1" keeps the mirror inside the zero-based grid. cx = 0 maps to 104, the last
            // column, not to 105.
            PlaceResources((Level9.sizeX - cx - 1), cy, level);
            // Mirrored across both centre lines, which is a half-turn about the grid centre. For
            // cx = 10 and cy = 20 this block is centred on (105 - 10 - 1, 65 - 20 - 1) = (94, 44).
            PlaceResources((Level9.sizeX - cx - 1), (Level9.sizeY - cy - 1), level);
            // Mirrored across the horizontal line only. With the same cx = 10 and cy = 20 the
            // centre is (10, 44), which completes the four centres (10, 20), (94, 20), (94, 44)
            // and (10, 44).
            PlaceResources(cx, (Level9.sizeY - cy - 1), level);
        }

        /// <summary>
        /// Sets one field type at (cx, cy) and at its three mirror images across the vertical and
        /// horizontal centre lines. Only Type is written; Surface is not touched. The cell must lie
        /// inside the grid, and so do its mirrors, which they do once the cell itself does.
        /// </summary>
        public static void PlaceFieldTypeSym(int cx, int cy, Field.FieldType type, Level level)
        {
            // Assigns Type on the Field already stored in the cell, so the cell must have been
            // filled first, as the loop at the start of CreateLevel does. Surface and any other
            // state of that Field stay as they were.
            level.Playground[cx, cy].Type = type;

            // Vertical-line mirror: column cx maps to 104 - cx, so cx = 3 becomes 101 and cx = 52
            // stays 52. On the centre column this write and the one above hit the same cell, which
            // only repeats the same value.
            level.Playground[(Level9.sizeX - cx - 1), cy].Type = type;
            // Both coordinates are reflected, so (3, 3) maps to (101, 61), the cell diagonally
            // across the map.
            level.Playground[(Level9.sizeX - cx - 1), (Level9.sizeY - cy - 1)].Type = type;
            // Horizontal-line mirror: row cy maps to 64 - cy, so cy = 32 stays 32. For the exact
            // centre cell (52, 32) all four writes land on the same Field.
            level.Playground[cx, (Level9.sizeY - cy - 1)].Type = type;
        }

        /// <summary>
        /// Fills a (2 * xRange + 1) by (2 * yRange + 1) rectangle centred on (cx, cy), and each
        /// cell is mirrored four ways. Example: xRange = 1 and yRange = 2 give a 3x5 rectangle,
        /// which is 15 cells written four times each, 60 writes. Rectangles that cross a centre
        /// line overlap their own mirrors; the repeated writes set the same value. A zero range
        /// touches just the centre cell and its mirrors.
        /// </summary>
        public static void PlaceFieldTypeSymRange(int cx, int cy, int xRange, int yRange, Field.FieldType type, Level level)
        {
            // Rows run from cy - yRange to cy + yRange inclusive. The unmirrored rectangle must
            // stay within columns 0 to 104 and rows 0 to 64; once it does, each mirrored cell
            // stays inside too. A negative range makes the start greater than the end, for example
            // yRange = -1 gives start cy + 1 and end cy - 1, so the loop body never runs and
            // nothing is written.
            for (int y = cy - yRange; y <= cy + yRange; y++)
            {
                // Columns vary inside each row. With cx = 20 and xRange = 3 the loop covers
                // columns 17 to 23, which is seven cells, matching 2 * 3 + 1.
                for (int x = cx - xRange; x <= cx + xRange; x++)
                {
                    // Each cell goes through the single-cell mirror, so a rectangle that straddles
                    // column 52 or row 32 reaches some cells both directly and as a mirror of
                    // another cell. The repeated write stores the same type, so the outcome
                    // matches a single pass over the union of the four rectangles.
                    PlaceFieldTypeSym(x, y, type, level);
                }
            }
        }

        /// <summary>
        /// Does the same as PlaceFieldTypeSym, but writes the Surface property instead of Type. The
        /// two properties are independent, so a cell can carry a street type and a forest surface
        /// at the same time.
        /// </summary>
        public static void PlaceSurfaceTypeSym(int cx, int cy, FieldSurfaceType surface, Level level)
        {
            // Changes only Surface on the stored Field; Type is left alone. Like the Type version,
            // it relies on the Playground already holding Field objects at all four positions.
            level.Playground[cx, cy].Surface = surface;

            // Same reflection as the Type version: column cx becomes 104 - cx, so cx = 0 maps to
            // the last column, 104.
            level.Playground[(Level9.sizeX - cx - 1), cy].Surface = surface;
            // Reflected on both axes, so (0, 0) maps to (104, 64), the opposite corner of the
            // grid.
            level.Playground[(Level9.sizeX - cx - 1), (Level9.sizeY - cy - 1)].Surface = surface;
            // Row cy becomes 64 - cy while the column stays, so (0, 0) maps to (0, 64). With that
            // example the four writes cover all four corners of the map.
            level.Playground[cx, (Level9.sizeY - cy - 1)].Surface = surface;
        }

        /// <summary>
        /// Rectangle version of PlaceSurfaceTypeSym, with the same size rule: (2 * range + 1) cells
        /// along each axis, and each cell mirrored four ways.
        /// </summary>
        public static void PlaceSurfaceTypeSymRange(int cx, int cy, int xRange, int yRange, FieldSurfaceType surface, Level level)
        {
            // A range of 0 on both axes writes only the centre cell and its three mirrors. A range
            // of 2 on both axes covers 5 by 5 = 25 cells, each written at four positions, so up to
            // 100 writes, fewer distinct cells where the rectangle crosses a centre line.
            for (int y = cy - yRange; y <= cy + yRange; y++)
            {
                // Every column of the current row is visited before the next row. For xRange = 1
                // and yRange = 2 centred on (20, 10) the order is (19, 8), (20, 8), (21, 8), then
                // (19, 9) and so on up to (21, 12).
                for (int x = cx - xRange; x <= cx + xRange; x++)
                {
                    // Each write replaces the surface the cell had, so calling this after another
                    // surface helper or list on overlapping cells leaves this call's surface on
                    // those cells.
                    PlaceSurfaceTypeSym(x, y, surface, level);
                }
            }
        }

        /// <summary>
        /// Adds one building for each of the four player indices. Player One gets (cx, cy); the
        /// others get the mirror images across the vertical line, both lines, and the horizontal
        /// line, in that order. The positions are floats, but they are mirrored with the same "size
        /// - c - 1" rule as the cell helpers. Each call passes a fresh GameTime and false for the
        /// last argument, as the direct headquarters calls in CreateLevel do.
        /// </summary>
        public static void AddBuildingSym(float cx, float cy, EntityType entityType, Level level)
        {
            // Player One gets the position exactly as given. Because cx and cy are floats and
            // sizeX and sizeY are ints, the mirror arithmetic in the following calls is done in
            // float, so fractional positions such as 10.5 keep their fraction after mirroring.
            level.AddNewBuilding(PlayerIndex.One, new Vector2(cx, cy), new GameTime(), entityType, false);
            // Vertical mirror in float: with cx = 10.5 the x is 105 - 10.5 - 1 = 93.5. CreateLevel
            // places Player Two's Barracks with 105 - 10.5 = 94.5, so a building placed through
            // this helper at the same input would sit one unit away from it.
            level.AddNewBuilding(PlayerIndex.Two, new Vector2((Level9.sizeX - cx - 1), cy), new GameTime(), entityType, false);
            // Mirrored on both axes; with cx = 10.5 and cy = 10.5 Player Three lands at (93.5,
            // 53.5).
            level.AddNewBuilding(PlayerIndex.Three, new Vector2((Level9.sizeX - cx - 1), (Level9.sizeY - cy - 1)), new GameTime(), entityType, false);
            // Horizontal mirror; the same input puts Player Four at (10.5, 53.5). All four calls
            // pass the same entityType, so every player index receives the same kind of building.
            level.AddNewBuilding(PlayerIndex.Four, new Vector2(cx, (Level9.sizeY - cy - 1)), new GameTime(), entityType, false);
        }

        /// <summary>
        /// Builds the complete map. The steps are: grid and influence area, a Free field in every
        /// cell, starting resources, street types, surfaces, and then the two headquarters. Field
        /// objects must exist before any list indexes into the Playground, so the fill loop has to
        /// run first.
        /// </summary>
        public static Level CreateLevel(EventDispatcher eventDispatcher)
        {
            // Recomputed from the current sizes on every call instead of in a field initializer,
            // so the midpoints always match sizeX and sizeY as they stand when the level is built.
            midX = Level9.sizeX / 2;
            midY = Level9.sizeY / 2;

            // A new Level is made on each call, and the only state shared with earlier calls is
            // this class's statics. level.Resources is never assigned in this method, so it must
            // already exist on the new Level when the Add calls below run.
            Level level = new Level();

            // Influence reach settings for this map, given in the level's own units. They are set
            // before the grid exists and do not depend on the map size.
            level.InfluenceMinRange = 4;
            // Both ranges are literal numbers stored on this Level only. Rules does not read them,
            // and they play no part in the minInfluence threshold computed there.
            level.InfluenceMaxRange = 48;
            // Assigned before any building is added, so the dispatcher is already on the level
            // when AddNewBuilding runs at the end of this method.
            level.EventDispatcher = eventDispatcher;
            // The playground and the influence area are both sized from sizeX and sizeY. Every
            // coordinate list below assumes x runs from 0 to 104 and y from 0 to 64.
            level.Playground = new Playground(Level9.sizeX, Level9.sizeY);
            // Given the same width and height as the Playground, so a cell (x, y) in one lines up
            // with (x, y) in the other.
            level.InfluenceArea = new InfluenceArea(Level9.sizeX, Level9.sizeY);

            // Every cell gets its own new Field with type Free. Later steps change Type or
            // Surface on these same objects, so skipping this loop would leave cells with no Field
            // for the lists to modify.
            for (int y = 0; y < Level9.sizeY; y++)
            {
                // x runs fastest inside each row; together the two loops create 105 * 65 = 6825
                // Field objects.
                for (int x = 0; x < Level9.sizeX; x++)
                {
                    // A separate Field per cell matters: if one object were stored in several
                    // cells, a Type or Surface write to one of them would show up in all of them,
                    // and the layered surface lists would no longer paint individual cells.
                    level.Playground[x, y] = new Field();
                    // Surface is not set here, so any cell named on none of the four surface lists
                    // keeps whatever surface a new Field starts with.
                    level.Playground[x, y].Type = Field.FieldType.Free;
                }
            }

            // Every player index starts with 9000 resources, including the two that have no
            // headquarters on this map. This is below the 10000 minResource in Rules, but that
            // condition is switched off there.
            level.Resources.Add(PlayerIndex.One, 9000);
            // Each player index is added once with the same amount, so the two players that
            // receive a Barracks start with equal resources.
            level.Resources.Add(PlayerIndex.Two, 9000);
            level.Resources.Add(PlayerIndex.Three, 9000);
            level.Resources.Add(PlayerIndex.Four, 9000);

            // These cells become Free. The list only changes Type, so each cell keeps the
            // surface later assigned by the surface lists. Coordinates are (x, y) pairs, and each
            // must lie inside the 105x65 grid.
            List<Position> positions = new List<Position>
            {
                new Position(28, 33), new Position(28, 34), new Position(28, 35), 
                new Position(29, 33), new Position(29, 34), new Position(29, 35), new Position(29, 36), new Position(29, 37), 
                new Position(30, 32), new Position(30, 33), new Position(30, 34), new Position(30, 35), new Position(30, 36), new Position(30, 37), 
                new Position(31, 32), new Position(31, 33), new Position(31, 34), new Position(31, 35), new Position(31, 36), new Position(31, 37), new Position(31, 38), 
                new Position(32, 32), new Position(32, 33), new Position(32, 34), new Position(32, 35), new Position(32, 36), new Position(32, 37), new Position(32, 38), 
                new Position(33, 33), new Position(33, 34), new Position(33, 35), new Position(33, 36), new Position(33, 37), 
                new Position(34, 33), new Position(34, 34), new Position(34, 35), new Position(34, 36), new Position(34, 37), 
                new Position(35, 34), new Position(35, 35), 
                new Position(49, 33), new Position(49, 34), new Position(49, 35), new Position(49, 36), new Position(49, 37), new Position(49, 38), 
                new Position(50, 24), new Position(50, 25), new Position(50, 26), new Position(50, 27), new Position(50, 28), new Position(50, 29), new Position(50, 30), new Position(50, 31), new Position(50, 32), new Position(50, 33), new Position(50, 34), new Position(50, 35), new Position(50, 36), new Position(50, 37), new Position(50, 38), new Position(50, 39), new Position(50, 40), new Position(50, 41), new Position(50, 42), 
                new Position(51, 23), new Position(51, 24), new Position(51, 25), new Position(51, 26), new Position(51, 27), new Position(51, 28), new Position(51, 29), new Position(51, 30), new Position(51, 31), new Position(51, 32), new Position(51, 33), new Position(51, 34), new Position(51, 35), new Position(51, 36), new Position(51, 37), new Position(51, 38), new Position(51, 39), new Position(51, 40), new Position(51, 41), new Position(51, 42), 
                new Position(52, 21), new Position(52, 22), new Position(52, 23), new Position(52, 24), new Position(52, 25), new Position(52, 26), new Position(52, 27), new Position(52, 28), new Position(52, 29), new Position(52, 30), new Position(52, 31), new Position(52, 32), new Position(52, 33), new Position(52, 34), new Position(52, 35), new Position(52, 36), new Position(52, 37), new Position(52, 38), new Position(52, 39), new Position(52, 40), new Position(52, 41), new Position(52, 42), 
                new Position(53, 22), new Position(53, 23), new Position(53, 24), new Position(53, 25), new Position(53, 26), new Position(53, 27), new Position(53, 28), new Position(53, 29), new Position(53, 30), new Position(53, 31), new Position(53, 32), new Position(53, 33), new Position(53, 34), new Position(53, 35), new Position(53, 36), new Position(53, 37), new Position(53, 38), new Position(53, 39), new Position(53, 40), new Position(53, 41), 
                new Position(54, 22), new Position(54, 23), new Position(54, 24), new Position(54, 25), new Position(54, 26), new Position(54, 27), new Position(54, 28), new Position(54, 29), new Position(54, 30), new Position(54, 31), new Position(54, 32), new Position(54, 33), new Position(54, 34), new Position(54, 35), new Position(54, 36), new Position(54, 37), new Position(54, 38), new Position(54, 39), new Position(54, 40), 
                new Position(55, 26), new Position(55, 27), new Position(55, 28), new Position(55, 29), new Position(55, 30), new Position(55, 31), 
                new Position(69, 29), new Position(69, 30), 
                new Position(70, 27), new Position(70, 28), new Position(70, 29), new Position(70, 30), new Position(70, 31), 
                new Position(71, 27), new Position(71, 28), new Position(71, 29), new Position(71, 30), new Position(71, 31), 
                new Position(72, 26), new Position(72, 27), new Position(72, 28), new Position(72, 29), new Position(72, 30), new Position(72, 31), new Position(72, 32), 
                new Position(73, 26), new Position(73, 27), new Position(73, 28), new Position(73, 29), new Position(73, 30), new Position(73, 31), new Position(73, 32), 
                new Position(74, 27), new Position(74, 28), new Position(74, 29), new Position(74, 30), new Position(74, 31), new Position(74, 32), 
                new Position(75, 27), new Position(75, 28), new Position(75, 29), new Position(75, 30), new Position(75, 31), 
                new Position(76, 29), new Position(76, 30), new Position(76, 31), 
            };

            // Forest cells, written first among the surfaces. A cell that also appears in the
            // sand, water or resource list ends up with the surface of whichever of those lists
            // runs last. The layout is listed cell by cell for the whole map rather than produced
            // by the mirror helpers.
            List<Position> surface_forest = new List<Position>
            {
                new Position(0, 26), new Position(0, 27), new Position(0, 28), new Position(0, 29), new Position(0, 37), new Position(0, 38), new Position(0, 39), new Position(0, 40), 
                new Position(1, 26), new Position(1, 27), new Position(1, 28), new Position(1, 29), new Position(1, 38), new Position(1, 39), new Position(1, 40), 
                new Position(2, 26), new Position(2, 27), new Position(2, 28), new Position(2, 29), new Position(2, 38), new Position(2, 39), new Position(2, 40), 
                new Position(3, 26), new Position(3, 27), new Position(3, 28), new Position(3, 29), new Position(3, 38), new Position(3, 39), new Position(3, 40), 
                new Position(4, 26), new Position(4, 27), new Position(4, 28), new Position(4, 29), new Position(4, 38), new Position(4, 39), new Position(4, 40), new Position(4, 41), 
                new Position(5, 26), new Position(5, 27), new Position(5, 28), new Position(5, 29), new Position(5, 39), new Position(5, 40), new Position(5, 41), 
                new Position(6, 26), new Position(6, 27), new Position(6, 28), new Position(6, 39), new Position(6, 40), new Position(6, 41), 
                new Position(7, 26), new Position(7, 27), new Position(7, 28), new Position(7, 39), new Position(7, 40), new Position(7, 41), 
                new Position(8, 25), new Position(8, 26), new Position(8, 27), new Position(8, 28), new Position(8, 39), new Position(8, 40), new Position(8, 41), 
                new Position(9, 24), new Position(9, 25), new Position(9, 26), new Position(9, 27), new Position(9, 39), new Position(9, 40), new Position(9, 41), 
                new Position(10, 24), new Position(10, 25), new Position(10, 26), new Position(10, 27), new Position(10, 39), new Position(10, 40), new Position(10, 41), 
                new Position(11, 24), new Position(11, 25), new Position(11, 26), new Position(11, 39), new Position(11, 40), new Position(11, 41), 
                new Position(12, 9), new Position(12, 10), new Position(12, 11), new Position(12, 12), new Position(12, 13), new Position(12, 14), new Position(12, 15), new Position(12, 24), new Position(12, 25), new Position(12, 39), new Position(12, 40), new Position(12, 41), 
                new Position(13, 9), new Position(13, 15), new Position(13, 23), new Position(13, 24), new Position(13, 25), new Position(13, 40), new Position(13, 41), new Position(13, 42), new Position(13, 43), 
                new Position(14, 9), new Position(14, 15), new Position(14, 22), new Position(14, 23), new Position(14, 24), 
                new Position(15, 9), new Position(15, 15), 
                new Position(16, 9), new Position(16, 15), 
                new Position(17, 9), new Position(17, 15), 
                new Position(18, 9), new Position(18, 10), new Position(18, 11), new Position(18, 12), new Position(18, 13), new Position(18, 14), new Position(18, 15), 
                new Position(22, 42), new Position(22, 43), 
                new Position(23, 22), new Position(23, 42), new Position(23, 43), 
                new Position(24, 22), new Position(24, 23), new Position(24, 42), new Position(24, 43), new Position(24, 44), 
                new Position(25, 21), new Position(25, 22), new Position(25, 23), new Position(25, 43), new Position(25, 44), new Position(25, 45), 
                new Position(26, 10), new Position(26, 11), new Position(26, 12), new Position(26, 13), new Position(26, 14), new Position(26, 15), new Position(26, 16), new Position(26, 17), new Position(26, 18), new Position(26, 19), new Position(26, 20), new Position(26, 21), new Position(26, 22), new Position(26, 44), new Position(26, 45), new Position(26, 46), new Position(26, 47), 
                new Position(27, 0), new Position(27, 1), new Position(27, 2), new Position(27, 3), new Position(27, 4), new Position(27, 5), new Position(27, 6), new Position(27, 7), new Position(27, 8), new Position(27, 9), new Position(27, 10), new Position(27, 11), new Position(27, 12), new Position(27, 13), new Position(27, 14), new Position(27, 15), new Position(27, 16), new Position(27, 17), new Position(27, 18), new Position(27, 19), new Position(27, 20), new Position(27, 21), new Position(27, 22), new Position(27, 45), new Position(27, 46), new Position(27, 47), new Position(27, 48), 
                new Position(28, 0), new Position(28, 1), new Position(28, 2), new Position(28, 3), new Position(28, 4), new Position(28, 5), new Position(28, 6), new Position(28, 7), new Position(28, 8), new Position(28, 9), new Position(28, 10), new Position(28, 11), new Position(28, 12), new Position(28, 13), new Position(28, 14), new Position(28, 15), new Position(28, 16), new Position(28, 17), new Position(28, 18), new Position(28, 19), new Position(28, 20), new Position(28, 21), new Position(28, 46), new Position(28, 47), new Position(28, 48), new Position(28, 49), 
                new Position(29, 0), new Position(29, 1), new Position(29, 2), new Position(29, 3), new Position(29, 4), new Position(29, 5), new Position(29, 6), new Position(29, 7), new Position(29, 8), new Position(29, 9), new Position(29, 10), new Position(29, 11), new Position(29, 12), new Position(29, 13), new Position(29, 14), new Position(29, 15), new Position(29, 16), new Position(29, 17), new Position(29, 18), new Position(29, 19), new Position(29, 20), new Position(29, 48), new Position(29, 49), new Position(29, 50), 
                new Position(30, 0), new Position(30, 1), new Position(30, 2), new Position(30, 3), new Position(30, 4), new Position(30, 5), new Position(30, 6), new Position(30, 7), new Position(30, 8), new Position(30, 9), new Position(30, 10), new Position(30, 11), new Position(30, 12), new Position(30, 13), new Position(30, 14), new Position(30, 15), new Position(30, 16), new Position(30, 17), new Position(30, 18), new Position(30, 19), new Position(30, 20), new Position(30, 49), new Position(30, 50), new Position(30, 51), 
                new Position(31, 4), new Position(31, 5), new Position(31, 6), new Position(31, 7), new Position(31, 8), new Position(31, 9), new Position(31, 10), new Position(31, 11), new Position(31, 12), new Position(31, 13), new Position(31, 14), new Position(31, 15), new Position(31, 16), new Position(31, 17), new Position(31, 18), new Position(31, 19), new Position(31, 50), new Position(31, 51), new Position(31, 52), new Position(31, 53), 
                new Position(32, 4), new Position(32, 5), new Position(32, 6), new Position(32, 7), new Position(32, 8), new Position(32, 9), new Position(32, 10), new Position(32, 11), new Position(32, 12), new Position(32, 13), new Position(32, 14), new Position(32, 15), new Position(32, 16), new Position(32, 17), new Position(32, 18), new Position(32, 19), new Position(32, 51), new Position(32, 52), new Position(32, 53), new Position(32, 54), 
                new Position(33, 4), new Position(33, 5), new Position(33, 6), new Position(33, 7), new Position(33, 15), new Position(33, 16), new Position(33, 17), new Position(33, 18), new Position(33, 19), new Position(33, 52), new Position(33, 53), new Position(33, 54), new Position(33, 55), 
                new Position(34, 4), new Position(34, 5), new Position(34, 6), new Position(34, 7), new Position(34, 15), new Position(34, 16), new Position(34, 17), new Position(34, 18), new Position(34, 19), new Position(34, 53), new Position(34, 54), new Position(34, 55), new Position(34, 56), 
                new Position(35, 5), new Position(35, 6), new Position(35, 7), new Position(35, 15), new Position(35, 16), new Position(35, 17), new Position(35, 18), new Position(35, 55), new Position(35, 56), new Position(35, 57), new Position(35, 58), 
                new Position(36, 5), new Position(36, 6), new Position(36, 7), new Position(36, 15), new Position(36, 16), new Position(36, 17), new Position(36, 56), new Position(36, 57), new Position(36, 58), new Position(36, 59), new Position(36, 60), 
                new Position(37, 5), new Position(37, 6), new Position(37, 7), new Position(37, 15), new Position(37, 16), new Position(37, 17), new Position(37, 57), new Position(37, 58), new Position(37, 59), new Position(37, 60), new Position(37, 61), 
                new Position(38, 5), new Position(38, 6), new Position(38, 7), new Position(38, 15), new Position(38, 16), new Position(38, 17), new Position(38, 59), new Position(38, 60), new Position(38, 61), new Position(38, 62), new Position(38, 63), new Position(38, 64), 
                new Position(39, 5), new Position(39, 6), new Position(39, 7), new Position(39, 15), new Position(39, 16), new Position(39, 17), new Position(39, 31), new Position(39, 32), new Position(39, 33), new Position(39, 34), new Position(39, 35), new Position(39, 36), new Position(39, 37), new Position(39, 60), new Position(39, 61), new Position(39, 62), new Position(39, 63), new Position(39, 64), 
                new Position(40, 5), new Position(40, 6), new Position(40, 7), new Position(40, 8), new Position(40, 9), new Position(40, 10), new Position(40, 11), new Position(40, 12), new Position(40, 13), new Position(40, 14), new Position(40, 15), new Position(40, 16), new Position(40, 31), new Position(40, 37), 
                new Position(41, 5), new Position(41, 6), new Position(41, 7), new Position(41, 8), new Position(41, 9), new Position(41, 10), new Position(41, 11), new Position(41, 12), new Position(41, 13), new Position(41, 14), new Position(41, 15), new Position(41, 16), new Position(41, 31), new Position(41, 37), 
                new Position(42, 5), new Position(42, 6), new Position(42, 7), new Position(42, 8), new Position(42, 9), new Position(42, 10), new Position(42, 11), new Position(42, 12), new Position(42, 13), new Position(42, 14), new Position(42, 15), new Position(42, 31), new Position(42, 37), 
                new Position(43, 10), new Position(43, 11), new Position(43, 12), new Position(43, 13), new Position(43, 31), new Position(43, 37), 
                new Position(44, 31), new Position(44, 37), 
                new Position(45, 31), new Position(45, 32), new Position(45, 33), new Position(45, 34), new Position(45, 35), new Position(45, 36), new Position(45, 37), 
                new Position(59, 27), new Position(59, 28), new Position(59, 29), new Position(59, 30), new Position(59, 31), new Position(59, 32), new Position(59, 33), 
                new Position(60, 27), new Position(60, 33), 
                new Position(61, 27), new Position(61, 33), new Position(61, 51), new Position(61, 52), new Position(61, 53), new Position(61, 54), 
                new Position(62, 27), new Position(62, 33), new Position(62, 49), new Position(62, 50), new Position(62, 51), new Position(62, 52), new Position(62, 53), new Position(62, 54), new Position(62, 55), new Position(62, 56), new Position(62, 57), new Position(62, 58), new Position(62, 59), 
                new Position(63, 27), new Position(63, 33), new Position(63, 48), new Position(63, 49), new Position(63, 50), new Position(63, 51), new Position(63, 52), new Position(63, 53), new Position(63, 54), new Position(63, 55), new Position(63, 56), new Position(63, 57), new Position(63, 58), new Position(63, 59), 
                new Position(64, 27), new Position(64, 33), new Position(64, 48), new Position(64, 49), new Position(64, 50), new Position(64, 51), new Position(64, 52), new Position(64, 53), new Position(64, 54), new Position(64, 55), new Position(64, 56), new Position(64, 57), new Position(64, 58), new Position(64, 59), 
                new Position(65, 0), new Position(65, 1), new Position(65, 2), new Position(65, 3), new Position(65, 4), new Position(65, 27), new Position(65, 28), new Position(65, 29), new Position(65, 30), new Position(65, 31), new Position(65, 32), new Position(65, 33), new Position(65, 47), new Position(65, 48), new Position(65, 49), new Position(65, 57), new Position(65, 58), new Position(65, 59), 
                new Position(66, 0), new Position(66, 1), new Position(66, 2), new Position(66, 3), new Position(66, 4), new Position(66, 5), new Position(66, 47), new Position(66, 48), new Position(66, 49), new Position(66, 57), new Position(66, 58), new Position(66, 59), 
                new Position(67, 3), new Position(67, 4), new Position(67, 5), new Position(67, 6), new Position(67, 7), new Position(67, 47), new Position(67, 48), new Position(67, 49), new Position(67, 57), new Position(67, 58), new Position(67, 59), 
                new Position(68, 4), new Position(68, 5), new Position(68, 6), new Position(68, 7), new Position(68, 8), new Position(68, 47), new Position(68, 48), new Position(68, 49), new Position(68, 57), new Position(68, 58), new Position(68, 59), 
                new Position(69, 6), new Position(69, 7), new Position(69, 8), new Position(69, 9), new Position(69, 46), new Position(69, 47), new Position(69, 48), new Position(69, 49), new Position(69, 57), new Position(69, 58), new Position(69, 59), 
                new Position(70, 8), new Position(70, 9), new Position(70, 10), new Position(70, 11), new Position(70, 45), new Position(70, 46), new Position(70, 47), new Position(70, 48), new Position(70, 49), new Position(70, 57), new Position(70, 58), new Position(70, 59), new Position(70, 60), 
                new Position(71, 9), new Position(71, 10), new Position(71, 11), new Position(71, 12), new Position(71, 45), new Position(71, 46), new Position(71, 47), new Position(71, 48), new Position(71, 49), new Position(71, 57), new Position(71, 58), new Position(71, 59), new Position(71, 60), 
                new Position(72, 10), new Position(72, 11), new Position(72, 12), new Position(72, 13), new Position(72, 45), new Position(72, 46), new Position(72, 47), new Position(72, 48), new Position(72, 49), new Position(72, 50), new Position(72, 51), new Position(72, 52), new Position(72, 53), new Position(72, 54), new Position(72, 55), new Position(72, 56), new Position(72, 57), new Position(72, 58), new Position(72, 59), new Position(72, 60), 
                new Position(73, 11), new Position(73, 12), new Position(73, 13), new Position(73, 14), new Position(73, 45), new Position(73, 46), new Position(73, 47), new Position(73, 48), new Position(73, 49), new Position(73, 50), new Position(73, 51), new Position(73, 52), new Position(73, 53), new Position(73, 54), new Position(73, 55), new Position(73, 56), new Position(73, 57), new Position(73, 58), new Position(73, 59), new Position(73, 60), 
                new Position(74, 13), new Position(74, 14), new Position(74, 15), new Position(74, 44), new Position(74, 45), new Position(74, 46), new Position(74, 47), new Position(74, 48), new Position(74, 49), new Position(74, 50), new Position(74, 51), new Position(74, 52), new Position(74, 53), new Position(74, 54), new Position(74, 55), new Position(74, 56), new Position(74, 57), new Position(74, 58), new Position(74, 59), new Position(74, 60), new Position(74, 61), new Position(74, 62), new Position(74, 63), new Position(74, 64), 
                new Position(75, 14), new Position(75, 15), new Position(75, 16), new Position(75, 44), new Position(75, 45), new Position(75, 46), new Position(75, 47), new Position(75, 48), new Position(75, 49), new Position(75, 50), new Position(75, 51), new Position(75, 52), new Position(75, 53), new Position(75, 54), new Position(75, 55), new Position(75, 56), new Position(75, 57), new Position(75, 58), new Position(75, 59), new Position(75, 60), new Position(75, 61), new Position(75, 62), new Position(75, 63), new Position(75, 64), 
                new Position(76, 15), new Position(76, 16), new Position(76, 17), new Position(76, 18), new Position(76, 43), new Position(76, 44), new Position(76, 45), new Position(76, 46), new Position(76, 47), new Position(76, 48), new Position(76, 49), new Position(76, 50), new Position(76, 51), new Position(76, 52), new Position(76, 53), new Position(76, 54), new Position(76, 55), new Position(76, 56), new Position(76, 57), new Position(76, 58), new Position(76, 59), new Position(76, 60), new Position(76, 61), new Position(76, 62), new Position(76, 63), new Position(76, 64), 
                new Position(77, 16), new Position(77, 17), new Position(77, 18), new Position(77, 19), new Position(77, 42), new Position(77, 43), new Position(77, 44), new Position(77, 45), new Position(77, 46), new Position(77, 47), new Position(77, 48), new Position(77, 49), new Position(77, 50), new Position(77, 51), new Position(77, 52), new Position(77, 53), new Position(77, 54), new Position(77, 55), new Position(77, 56), new Position(77, 57), new Position(77, 58), new Position(77, 59), new Position(77, 60), new Position(77, 61), new Position(77, 62), new Position(77, 63), new Position(77, 64), 
                new Position(78, 17), new Position(78, 18), new Position(78, 19), new Position(78, 20), new Position(78, 42), new Position(78, 43), new Position(78, 44), new Position(78, 45), new Position(78, 46), new Position(78, 47), new Position(78, 48), new Position(78, 49), new Position(78, 50), new Position(78, 51), new Position(78, 52), new Position(78, 53), new Position(78, 54), 
                new Position(79, 19), new Position(79, 20), new Position(79, 21), new Position(79, 41), new Position(79, 42), new Position(79, 43), 
                new Position(80, 20), new Position(80, 21), new Position(80, 22), new Position(80, 41), new Position(80, 42), 
                new Position(81, 21), new Position(81, 22), new Position(81, 42), 
                new Position(82, 21), new Position(82, 22), 
                new Position(86, 49), new Position(86, 50), new Position(86, 51), new Position(86, 52), new Position(86, 53), new Position(86, 54), new Position(86, 55), 
                new Position(87, 49), new Position(87, 55), 
                new Position(88, 49), new Position(88, 55), 
                new Position(89, 49), new Position(89, 55), 
                new Position(90, 40), new Position(90, 41), new Position(90, 42), new Position(90, 49), new Position(90, 55), 
                new Position(91, 21), new Position(91, 22), new Position(91, 23), new Position(91, 24), new Position(91, 39), new Position(91, 40), new Position(91, 41), new Position(91, 49), new Position(91, 55), 
                new Position(92, 23), new Position(92, 24), new Position(92, 25), new Position(92, 39), new Position(92, 40), new Position(92, 49), new Position(92, 50), new Position(92, 51), new Position(92, 52), new Position(92, 53), new Position(92, 54), new Position(92, 55), 
                new Position(93, 23), new Position(93, 24), new Position(93, 25), new Position(93, 38), new Position(93, 39), new Position(93, 40), 
                new Position(94, 23), new Position(94, 24), new Position(94, 25), new Position(94, 37), new Position(94, 38), new Position(94, 39), new Position(94, 40), 
                new Position(95, 23), new Position(95, 24), new Position(95, 25), new Position(95, 37), new Position(95, 38), new Position(95, 39), new Position(95, 40), 
                new Position(96, 23), new Position(96, 24), new Position(96, 25), new Position(96, 36), new Position(96, 37), new Position(96, 38), new Position(96, 39), 
                new Position(97, 23), new Position(97, 24), new Position(97, 25), new Position(97, 36), new Position(97, 37), new Position(97, 38), 
                new Position(98, 23), new Position(98, 24), new Position(98, 25), new Position(98, 36), new Position(98, 37), new Position(98, 38), 
                new Position(99, 23), new Position(99, 24), new Position(99, 25), new Position(99, 35), new Position(99, 36), new Position(99, 37), new Position(99, 38), 
                new Position(100, 23), new Position(100, 24), new Position(100, 25), new Position(100, 26), new Position(100, 35), new Position(100, 36), new Position(100, 37), new Position(100, 38), 
                new Position(101, 24), new Position(101, 25), new Position(101, 26), new Position(101, 35), new Position(101, 36), new Position(101, 37), new Position(101, 38), 
                new Position(102, 24), new Position(102, 25), new Position(102, 26), new Position(102, 35), new Position(102, 36), new Position(102, 37), new Position(102, 38), 
                new Position(103, 24), new Position(103, 25), new Position(103, 26), new Position(103, 35), new Position(103, 36), new Position(103, 37), new Position(103, 38), 
                new Position(104, 24), new Position(104, 25), new Position(104, 26), new Position(104, 27), new Position(104, 35), new Position(104, 36), new Position(104, 37), new Position(104, 38), 
            };

            // Sand cells. They are applied after forest and before water and resource, so any
            // overlap with those later lists loses to them.
            List<Position> surface_sand = new List<Position>
            {
                new Position(0, 23), new Position(0, 24), new Position(0, 25), new Position(0, 41), new Position(0, 42), new Position(0, 43), 
                new Position(1, 23), new Position(1, 24), new Position(1, 25), new Position(1, 41), new Position(1, 42), new Position(1, 43), 
                new Position(2, 23), new Position(2, 24), new Position(2, 25), new Position(2, 41), new Position(2, 42), new Position(2, 43), 
                new Position(3, 23), new Position(3, 24), new Position(3, 25), new Position(3, 41), new Position(3, 42), new Position(3, 43), 
                new Position(4, 23), new Position(4, 24), new Position(4, 25), new Position(4, 42), new Position(4, 43), 
                new Position(5, 23), new Position(5, 24), new Position(5, 25), new Position(5, 42), new Position(5, 43), 
                new Position(6, 23), new Position(6, 24), new Position(6, 25), new Position(6, 42), new Position(6, 43), 
                new Position(7, 22), new Position(7, 23), new Position(7, 24), new Position(7, 25), new Position(7, 42), new Position(7, 43), 
                new Position(8, 22), new Position(8, 23), new Position(8, 24), new Position(8, 42), new Position(8, 43), 
                new Position(9, 22), new Position(9, 23), new Position(9, 42), new Position(9, 43), 
                new Position(10, 22), new Position(10, 23), new Position(10, 42), new Position(10, 43), 
                new Position(11, 22), new Position(11, 23), new Position(11, 42), new Position(11, 43), 
                new Position(12, 22), new Position(12, 23), new Position(12, 42), new Position(12, 43), 
                new Position(13, 10), new Position(13, 11), new Position(13, 12), new Position(13, 13), new Position(13, 14), new Position(13, 22), 
                new Position(14, 10), new Position(14, 14), 
                new Position(15, 10), new Position(15, 14), 
                new Position(16, 10), new Position(16, 14), 
                new Position(17, 10), new Position(17, 11), new Position(17, 12), new Position(17, 13), new Position(17, 14), 
                new Position(22, 44), new Position(22, 45), 
                new Position(23, 44), new Position(23, 45), new Position(23, 46), 
                new Position(24, 0), new Position(24, 1), new Position(24, 2), new Position(24, 3), new Position(24, 4), new Position(24, 5), new Position(24, 6), new Position(24, 7), new Position(24, 8), new Position(24, 9), new Position(24, 10), new Position(24, 11), new Position(24, 12), new Position(24, 13), new Position(24, 14), new Position(24, 15), new Position(24, 16), new Position(24, 17), new Position(24, 18), new Position(24, 19), new Position(24, 20), new Position(24, 21), new Position(24, 45), new Position(24, 46), new Position(24, 47), new Position(24, 48), 
                new Position(25, 0), new Position(25, 1), new Position(25, 2), new Position(25, 3), new Position(25, 4), new Position(25, 5), new Position(25, 6), new Position(25, 7), new Position(25, 8), new Position(25, 9), new Position(25, 10), new Position(25, 11), new Position(25, 12), new Position(25, 13), new Position(25, 14), new Position(25, 15), new Position(25, 16), new Position(25, 17), new Position(25, 18), new Position(25, 19), new Position(25, 20), new Position(25, 46), new Position(25, 47), new Position(25, 48), new Position(25, 49), 
                new Position(26, 0), new Position(26, 1), new Position(26, 2), new Position(26, 3), new Position(26, 4), new Position(26, 5), new Position(26, 6), new Position(26, 7), new Position(26, 8), new Position(26, 9), new Position(26, 48), new Position(26, 49), new Position(26, 50), 
                new Position(27, 49), new Position(27, 50), new Position(27, 51), 
                new Position(28, 50), new Position(28, 51), new Position(28, 52), 
                new Position(29, 51), new Position(29, 52), new Position(29, 53), new Position(29, 54), 
                new Position(30, 52), new Position(30, 53), new Position(30, 54), new Position(30, 55), new Position(30, 56), 
                new Position(31, 54), new Position(31, 55), new Position(31, 56), new Position(31, 57), 
                new Position(32, 55), new Position(32, 56), new Position(32, 57), new Position(32, 58), 
                new Position(33, 8), new Position(33, 9), new Position(33, 10), new Position(33, 11), new Position(33, 12), new Position(33, 13), new Position(33, 14), new Position(33, 56), new Position(33, 57), new Position(33, 58), new Position(33, 59), new Position(33, 60), 
                new Position(34, 8), new Position(34, 9), new Position(34, 10), new Position(34, 11), new Position(34, 12), new Position(34, 13), new Position(34, 14), new Position(34, 57), new Position(34, 58), new Position(34, 59), new Position(34, 60), new Position(34, 61), 
                new Position(35, 8), new Position(35, 9), new Position(35, 13), new Position(35, 14), new Position(35, 59), new Position(35, 60), new Position(35, 61), new Position(35, 62), new Position(35, 63), 
                new Position(36, 8), new Position(36, 9), new Position(36, 13), new Position(36, 14), new Position(36, 61), new Position(36, 62), new Position(36, 63), new Position(36, 64), 
                new Position(37, 8), new Position(37, 9), new Position(37, 13), new Position(37, 14), new Position(37, 62), new Position(37, 63), new Position(37, 64), 
                new Position(38, 8), new Position(38, 9), new Position(38, 10), new Position(38, 11), new Position(38, 12), new Position(38, 13), new Position(38, 14), 
                new Position(39, 8), new Position(39, 9), new Position(39, 10), new Position(39, 11), new Position(39, 12), new Position(39, 13), new Position(39, 14), 
                new Position(40, 32), new Position(40, 33), new Position(40, 34), new Position(40, 35), new Position(40, 36), 
                new Position(41, 32), new Position(41, 36), 
                new Position(42, 32), new Position(42, 36), 
                new Position(43, 32), new Position(43, 36), 
                new Position(44, 32), new Position(44, 33), new Position(44, 34), new Position(44, 35), new Position(44, 36), 
                new Position(60, 28), new Position(60, 29), new Position(60, 30), new Position(60, 31), new Position(60, 32), 
                new Position(61, 28), new Position(61, 32), 
                new Position(62, 28), new Position(62, 32), 
                new Position(63, 28), new Position(63, 32), 
                new Position(64, 28), new Position(64, 29), new Position(64, 30), new Position(64, 31), new Position(64, 32), 
                new Position(65, 50), new Position(65, 51), new Position(65, 52), new Position(65, 53), new Position(65, 54), new Position(65, 55), new Position(65, 56), 
                new Position(66, 50), new Position(66, 51), new Position(66, 52), new Position(66, 53), new Position(66, 54), new Position(66, 55), new Position(66, 56), 
                new Position(67, 0), new Position(67, 1), new Position(67, 2), new Position(67, 50), new Position(67, 51), new Position(67, 55), new Position(67, 56), 
                new Position(68, 0), new Position(68, 1), new Position(68, 2), new Position(68, 3), new Position(68, 50), new Position(68, 51), new Position(68, 55), new Position(68, 56), 
                new Position(69, 1), new Position(69, 2), new Position(69, 3), new Position(69, 4), new Position(69, 5), new Position(69, 50), new Position(69, 51), new Position(69, 55), new Position(69, 56), 
                new Position(70, 3), new Position(70, 4), new Position(70, 5), new Position(70, 6), new Position(70, 7), new Position(70, 50), new Position(70, 51), new Position(70, 52), new Position(70, 53), new Position(70, 54), new Position(70, 55), new Position(70, 56), 
                new Position(71, 4), new Position(71, 5), new Position(71, 6), new Position(71, 7), new Position(71, 8), new Position(71, 50), new Position(71, 51), new Position(71, 52), new Position(71, 53), new Position(71, 54), new Position(71, 55), new Position(71, 56), 
                new Position(72, 6), new Position(72, 7), new Position(72, 8), new Position(72, 9), 
                new Position(73, 7), new Position(73, 8), new Position(73, 9), new Position(73, 10), 
                new Position(74, 8), new Position(74, 9), new Position(74, 10), new Position(74, 11), new Position(74, 12), 
                new Position(75, 10), new Position(75, 11), new Position(75, 12), new Position(75, 13), 
                new Position(76, 12), new Position(76, 13), new Position(76, 14), 
                new Position(77, 13), new Position(77, 14), new Position(77, 15), 
                new Position(78, 14), new Position(78, 15), new Position(78, 16), new Position(78, 55), new Position(78, 56), new Position(78, 57), new Position(78, 58), new Position(78, 59), new Position(78, 60), new Position(78, 61), new Position(78, 62), new Position(78, 63), new Position(78, 64), 
                new Position(79, 15), new Position(79, 16), new Position(79, 17), new Position(79, 18), new Position(79, 44), new Position(79, 45), new Position(79, 46), new Position(79, 47), new Position(79, 48), new Position(79, 49), new Position(79, 50), new Position(79, 51), new Position(79, 52), new Position(79, 53), new Position(79, 54), new Position(79, 55), new Position(79, 56), new Position(79, 57), new Position(79, 58), new Position(79, 59), new Position(79, 60), new Position(79, 61), new Position(79, 62), new Position(79, 63), new Position(79, 64), 
                new Position(80, 16), new Position(80, 17), new Position(80, 18), new Position(80, 19), new Position(80, 43), new Position(80, 44), new Position(80, 45), new Position(80, 46), new Position(80, 47), new Position(80, 48), new Position(80, 49), new Position(80, 50), new Position(80, 51), new Position(80, 52), new Position(80, 53), new Position(80, 54), new Position(80, 55), new Position(80, 56), new Position(80, 57), new Position(80, 58), new Position(80, 59), new Position(80, 60), new Position(80, 61), new Position(80, 62), new Position(80, 63), new Position(80, 64), 
                new Position(81, 18), new Position(81, 19), new Position(81, 20), 
                new Position(82, 19), new Position(82, 20), 
                new Position(87, 50), new Position(87, 51), new Position(87, 52), new Position(87, 53), new Position(87, 54), 
                new Position(88, 50), new Position(88, 54), 
                new Position(89, 50), new Position(89, 54), 
                new Position(90, 50), new Position(90, 54), 
                new Position(91, 42), new Position(91, 50), new Position(91, 51), new Position(91, 52), new Position(91, 53), new Position(91, 54), 
                new Position(92, 21), new Position(92, 22), new Position(92, 41), new Position(92, 42), 
                new Position(93, 21), new Position(93, 22), new Position(93, 41), new Position(93, 42), 
                new Position(94, 21), new Position(94, 22), new Position(94, 41), new Position(94, 42), 
                new Position(95, 21), new Position(95, 22), new Position(95, 41), new Position(95, 42), 
                new Position(96, 21), new Position(96, 22), new Position(96, 40), new Position(96, 41), new Position(96, 42), 
                new Position(97, 21), new Position(97, 22), new Position(97, 39), new Position(97, 40), new Position(97, 41), new Position(97, 42), 
                new Position(98, 21), new Position(98, 22), new Position(98, 39), new Position(98, 40), new Position(98, 41), 
                new Position(99, 21), new Position(99, 22), new Position(99, 39), new Position(99, 40), new Position(99, 41), 
                new Position(100, 21), new Position(100, 22), new Position(100, 39), new Position(100, 40), new Position(100, 41), 
                new Position(101, 21), new Position(101, 22), new Position(101, 23), new Position(101, 39), new Position(101, 40), new Position(101, 41), 
                new Position(102, 21), new Position(102, 22), new Position(102, 23), new Position(102, 39), new Position(102, 40), new Position(102, 41), 
                new Position(103, 21), new Position(103, 22), new Position(103, 23), new Position(103, 39), new Position(103, 40), new Position(103, 41), 
                new Position(104, 21), new Position(104, 22), new Position(104, 23), new Position(104, 39), new Position(104, 40), new Position(104, 41), 
            };

            // Water cells, applied after forest and sand. They override those two lists on any
            // shared cell, and only the resource list comes after them.
            List<Position> surface_water = new List<Position>
            {
                new Position(16, 36), new Position(16, 37), new Position(16, 38), new Position(16, 39), new Position(16, 40), new Position(16, 41), new Position(16, 42), new Position(16, 43), 
                new Position(17, 22), new Position(17, 23), new Position(17, 24), new Position(17, 25), new Position(17, 26), new Position(17, 27), new Position(17, 28), new Position(17, 29), new Position(17, 30), new Position(17, 31), new Position(17, 32), new Position(17, 33), new Position(17, 34), new Position(17, 35), new Position(17, 36), new Position(17, 37), new Position(17, 38), new Position(17, 39), new Position(17, 40), new Position(17, 41), new Position(17, 42), new Position(17, 43), 
                new Position(18, 22), new Position(18, 23), new Position(18, 24), new Position(18, 25), new Position(18, 26), new Position(18, 27), new Position(18, 28), new Position(18, 29), new Position(18, 30), new Position(18, 31), new Position(18, 32), new Position(18, 33), new Position(18, 34), new Position(18, 35), new Position(18, 36), new Position(18, 37), new Position(18, 38), new Position(18, 39), new Position(18, 40), new Position(18, 41), new Position(18, 42), new Position(18, 43), 
                new Position(19, 22), new Position(19, 23), new Position(19, 24), new Position(19, 25), new Position(19, 26), new Position(19, 27), new Position(19, 28), new Position(19, 29), new Position(19, 30), new Position(19, 31), new Position(19, 32), new Position(19, 33), new Position(19, 34), new Position(19, 35), new Position(19, 36), new Position(19, 37), new Position(19, 38), new Position(19, 39), new Position(19, 40), new Position(19, 41), new Position(19, 42), new Position(19, 43), 
                new Position(20, 22), new Position(20, 23), new Position(20, 24), new Position(20, 25), new Position(20, 26), new Position(20, 27), new Position(20, 28), new Position(20, 29), new Position(20, 30), new Position(20, 31), new Position(20, 32), new Position(20, 33), new Position(20, 34), new Position(20, 35), 
                new Position(36, 22), new Position(36, 23), new Position(36, 24), 
                new Position(37, 22), new Position(37, 23), 
                new Position(38, 21), new Position(38, 22), new Position(38, 23), new Position(38, 45), new Position(38, 46), 
                new Position(39, 21), new Position(39, 22), new Position(39, 45), new Position(39, 46), 
                new Position(40, 20), new Position(40, 21), new Position(40, 22), new Position(40, 45), new Position(40, 46), 
                new Position(41, 20), new Position(41, 21), new Position(41, 22), new Position(41, 45), new Position(41, 46), new Position(41, 47), 
                new Position(42, 20), new Position(42, 21), new Position(42, 46), new Position(42, 47), 
                new Position(43, 20), new Position(43, 21), new Position(43, 46), new Position(43, 47), 
                new Position(44, 20), new Position(44, 21), new Position(44, 47), new Position(44, 48), 
                new Position(45, 20), new Position(45, 21), new Position(45, 47), new Position(45, 48), 
                new Position(46, 19), new Position(46, 20), new Position(46, 21), new Position(46, 47), new Position(46, 48), 
                new Position(47, 19), new Position(47, 20), new Position(47, 47), new Position(47, 48), new Position(47, 49), 
                new Position(48, 18), new Position(48, 19), new Position(48, 20), new Position(48, 48), new Position(48, 49), 
                new Position(49, 17), new Position(49, 18), new Position(49, 19), new Position(49, 48), new Position(49, 49), 
                new Position(50, 16), new Position(50, 17), new Position(50, 18), new Position(50, 19), new Position(50, 48), new Position(50, 49), 
                new Position(51, 15), new Position(51, 16), new Position(51, 17), new Position(51, 48), new Position(51, 49), new Position(51, 50), 
                new Position(52, 14), new Position(52, 15), new Position(52, 16), new Position(52, 47), new Position(52, 48), new Position(52, 49), 
                new Position(53, 14), new Position(53, 15), new Position(53, 16), new Position(53, 47), new Position(53, 48), new Position(53, 49), 
                new Position(54, 15), new Position(54, 16), new Position(54, 45), new Position(54, 46), new Position(54, 47), new Position(54, 48), 
                new Position(55, 15), new Position(55, 16), new Position(55, 45), new Position(55, 46), new Position(55, 47), 
                new Position(56, 15), new Position(56, 16), new Position(56, 44), new Position(56, 45), new Position(56, 46), 
                new Position(57, 15), new Position(57, 16), new Position(57, 17), new Position(57, 44), new Position(57, 45), 
                new Position(58, 16), new Position(58, 17), new Position(58, 43), new Position(58, 44), new Position(58, 45), 
                new Position(59, 16), new Position(59, 17), new Position(59, 43), new Position(59, 44), 
                new Position(60, 16), new Position(60, 17), new Position(60, 43), new Position(60, 44), 
                new Position(61, 17), new Position(61, 18), new Position(61, 43), new Position(61, 44), 
                new Position(62, 17), new Position(62, 18), new Position(62, 43), new Position(62, 44), 
                new Position(63, 17), new Position(63, 18), new Position(63, 19), new Position(63, 42), new Position(63, 43), new Position(63, 44), 
                new Position(64, 18), new Position(64, 19), new Position(64, 42), new Position(64, 43), new Position(64, 44), 
                new Position(65, 18), new Position(65, 19), new Position(65, 42), new Position(65, 43), 
                new Position(66, 18), new Position(66, 19), new Position(66, 41), new Position(66, 42), new Position(66, 43), 
                new Position(67, 41), new Position(67, 42), 
                new Position(68, 40), new Position(68, 41), new Position(68, 42), 
                new Position(84, 29), new Position(84, 30), new Position(84, 31), new Position(84, 32), new Position(84, 33), new Position(84, 34), new Position(84, 35), new Position(84, 36), new Position(84, 37), new Position(84, 38), new Position(84, 39), new Position(84, 40), new Position(84, 41), new Position(84, 42), 
                new Position(85, 21), new Position(85, 22), new Position(85, 23), new Position(85, 24), new Position(85, 25), new Position(85, 26), new Position(85, 27), new Position(85, 28), new Position(85, 29), new Position(85, 30), new Position(85, 31), new Position(85, 32), new Position(85, 33), new Position(85, 34), new Position(85, 35), new Position(85, 36), new Position(85, 37), new Position(85, 38), new Position(85, 39), new Position(85, 40), new Position(85, 41), new Position(85, 42), 
                new Position(86, 21), new Position(86, 22), new Position(86, 23), new Position(86, 24), new Position(86, 25), new Position(86, 26), new Position(86, 27), new Position(86, 28), new Position(86, 29), new Position(86, 30), new Position(86, 31), new Position(86, 32), new Position(86, 33), new Position(86, 34), new Position(86, 35), new Position(86, 36), new Position(86, 37), new Position(86, 38), new Position(86, 39), new Position(86, 40), new Position(86, 41), new Position(86, 42), 
                new Position(87, 21), new Position(87, 22), new Position(87, 23), new Position(87, 24), new Position(87, 25), new Position(87, 26), new Position(87, 27), new Position(87, 28), new Position(87, 29), new Position(87, 30), new Position(87, 31), new Position(87, 32), new Position(87, 33), new Position(87, 34), new Position(87, 35), new Position(87, 36), new Position(87, 37), new Position(87, 38), new Position(87, 39), new Position(87, 40), new Position(87, 41), new Position(87, 42), 
                new Position(88, 21), new Position(88, 22), new Position(88, 23), new Position(88, 24), new Position(88, 25), new Position(88, 26), new Position(88, 27), new Position(88, 28), 
            };

            // Resource cells, applied last, so they take priority over every other surface list.
            // They come in 3x3 blocks, the same shape PlaceResources makes, but they are listed
            // one cell at a time.
            List<Position> surface_resource = new List<Position>
            {
                new Position(14, 11), new Position(14, 12), new Position(14, 13), 
                new Position(15, 11), new Position(15, 12), new Position(15, 13), 
                new Position(16, 11), new Position(16, 12), new Position(16, 13), new Position(16, 52), new Position(16, 53), new Position(16, 54), 
                new Position(17, 52), new Position(17, 53), new Position(17, 54), 
                new Position(18, 52), new Position(18, 53), new Position(18, 54), 
                new Position(35, 10), new Position(35, 11), new Position(35, 12), 
                new Position(36, 10), new Position(36, 11), new Position(36, 12), 
                new Position(37, 10), new Position(37, 11), new Position(37, 12), 
                new Position(41, 33), new Position(41, 34), new Position(41, 35), 
                new Position(42, 33), new Position(42, 34), new Position(42, 35), 
                new Position(43, 33), new Position(43, 34), new Position(43, 35), 
                new Position(45, 55), new Position(45, 56), new Position(45, 57), 
                new Position(46, 55), new Position(46, 56), new Position(46, 57), 
                new Position(47, 55), new Position(47, 56), new Position(47, 57), 
                new Position(57, 7), new Position(57, 8), new Position(57, 9), 
                new Position(58, 7), new Position(58, 8), new Position(58, 9), 
                new Position(59, 7), new Position(59, 8), new Position(59, 9), 
                new Position(61, 29), new Position(61, 30), new Position(61, 31), 
                new Position(62, 29), new Position(62, 30), new Position(62, 31), 
                new Position(63, 29), new Position(63, 30), new Position(63, 31), 
                new Position(67, 52), new Position(67, 53), new Position(67, 54), 
                new Position(68, 52), new Position(68, 53), new Position(68, 54), 
                new Position(69, 52), new Position(69, 53), new Position(69, 54), 
                new Position(86, 10), new Position(86, 11), new Position(86, 12), 
                new Position(87, 10), new Position(87, 11), new Position(87, 12), 
                new Position(88, 10), new Position(88, 11), new Position(88, 12), new Position(88, 51), new Position(88, 52), new Position(88, 53), 
                new Position(89, 51), new Position(89, 52), new Position(89, 53), 
                new Position(90, 51), new Position(90, 52), new Position(90, 53), 
            };

            // Sets Type only. Running this before the surface loops does not affect them, because
            // Type and Surface are separate properties.
            List<Position>.Enumerator positionEnum = positions.GetEnumerator();
            // MoveNext returns false once the list is used up, so an empty list runs zero
            // iterations. The list must not be changed while this enumerator is in use.
            while (positionEnum.MoveNext())
            {
                // Current is read only after MoveNext has returned true, which is when it holds a
                // valid element of the list.
                Position position = positionEnum.Current;
                // The Playground is indexed here by a Position rather than by separate x and y,
                // using the same (x, y) pairs written in the list. A cell listed twice is simply
                // written twice with the same value.
                level.Playground[position].Type = Field.FieldType.Free;
            }

            // The surface loops run in a fixed order: forest, sand, water, then resource. Changing
            // that order changes which surface wins on any cell listed more than once.
            List<Position>.Enumerator forestEnum = surface_forest.GetEnumerator();
            // Each surface loop uses its own enumerator over its own list, so the length or
            // contents of one list has no effect on how another is walked.
            while (forestEnum.MoveNext())
            {
                // Positions may repeat inside one list without harm, because every write in this
                // loop stores the same surface.
                Position position = forestEnum.Current;
                // Each cell named in surface_forest receives FieldSurfaceType.Ruins.
                level.Playground[position].Surface = FieldSurfaceType.Ruins;
            }

            List<Position>.Enumerator sandEnum = surface_sand.GetEnumerator();
            while (sandEnum.MoveNext())
            {
                Position position = sandEnum.Current;
                // Cells named in surface_sand receive FieldSurfaceType.Sand, replacing Ruins on
                // any cell that both lists name.
                level.Playground[position].Surface = FieldSurfaceType.Sand;
            }

            List<Position>.Enumerator waterEnum = surface_water.GetEnumerator();
            while (waterEnum.MoveNext())
            {
                Position position = waterEnum.Current;
                // Cells named in surface_water receive FieldSurfaceType.Mud. On a cell also named
                // by the forest or sand list, Mud is what remains unless the resource list names
                // that cell too.
                level.Playground[position].Surface = FieldSurfaceType.Mud;
            }

            // The resource loop has to stay last among the surface loops: any surface list walked
            // after it would overwrite Resource cells that it shares with this list.
            List<Position>.Enumerator resourceEnum = surface_resource.GetEnumerator();
            while (resourceEnum.MoveNext())
            {
                Position position = resourceEnum.Current;
                // This is the last surface write, so every listed resource cell ends as Resource
                // whatever it was before.
                level.Playground[position].Surface = FieldSurfaceType.Resource;
            }

            // The headquarters are point-mirrored through the map centre. Player One is at (10.5,
            // 54.5) near the bottom-left, and Player Two is at (94.5, 10.5) near the top-right.
            // The offset here is size - 10.5, not the size - c - 1 rule that AddBuildingSym uses.
            // They are added after all terrain is set, so the terrain is already finished when
            // they are placed.
            level.AddNewBuilding(PlayerIndex.One, new Vector2(10.5f, Level9.sizeY - 10.5f), new GameTime(), EntityType.Barracks, false);
            // Checking the symmetry: 10.5 + 94.5 = 105 = sizeX and 54.5 + 10.5 = 65 = sizeY, so
            // the two Barracks mirror each other through (52.5, 32.5), the float centre of the
            // grid, which is half a cell away from the integer midX and midY of (52, 32). Both
            // players receive EntityType.Barracks, so their starting building is the same.
            level.AddNewBuilding(PlayerIndex.Two, new Vector2(Level9.sizeX - 10.5f, 10.5f), new GameTime(), EntityType.Barracks, false);

            // The rules for this map are not attached to the returned level; code that needs them
            // calls Rules separately.
            return level;
        }
    }
}
