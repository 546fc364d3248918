/*
 * Builds the rules and the layout for a map that is symmetric in four ways. Rules() returns the
 * match settings. The Place*Sym helpers write a cell, a 3x3 resource patch or a rectangle into the
 * Level at a point and at its mirror images across the map's vertical and horizontal centre lines.
 * AddBuildingSym gives each of the four players the same building at mirrored positions. All
 * mirroring uses the class's sizeX and sizeY.
 */
using System;
using Microsoft.Xna.Framework;
using GameState;
using RTSGameParameter;

namespace LevelDefs
{
    public partial class Level12
    {
        private static int midX;
        private static int midY;

        public static GameState.GameConfigurationInput Rules()
        {
            // Only Influence is switched on; the other thresholds are still filled in.
            // minInfluence is 80% of the cell count in integer arithmetic, so a 100 by 50 map
            // needs 100*50*80/100 = 4000.
            return new GameState.GameConfigurationInput()
            {
                Influence = true,
                minInfluence = (uint)(sizeX * sizeY * 80 / 100),

                minResource = 10000,
                Resource = false,

                Plunder = false,
                minPlunder = 10,

                minUnits = 30,
                UnitMaster = false,

                armageddonTime = 10000,
                Armageddon = false,
            };
        }

        public static int Player
        {
            get { return Level12.player; }
        }

        public static void PlaceResources(int cx, int cy, GameState.Level level)
        {
            // The index [x, y] ends up as Playground[cx±1, cy±1], the same order
            // PlaceFieldTypeSym uses.
            for (int x = cx - 1; x <= cx + 1; x++)
            {
                for (int y = cy - 1; y <= cy + 1; y++)
                {
                    // cx-1 through cx+1 and cy-1 through cy+1 must all be valid Playground
                    // indices, so the centre must lie at least one cell inside the border.
                    level.Playground[x, y].Surface = FieldSurfaceType.Resource;
                }
            }
        }

        public static void PlaceResourcesSym(int cx, int cy, GameState.Level level)
        {
            PlaceResources(cx, cy, level);
            // Mirroring maps x to sizeX - x - 1; with sizeX 105, cx 5 mirrors to 99.
            PlaceResources(sizeX - cx - 1, cy, level);
            // If the centre sits on a middle row or column, two of the mirrored patches land on
            // the same cells and simply rewrite the same surface.
            PlaceResources(sizeX - cx - 1, sizeY - cy - 1, level);
            PlaceResources(cx, sizeY - cy - 1, level);
        }

        public static void PlaceFieldTypeSym(int cx, int cy, GameState.Field.FieldType type, GameState.Level level)
        {
            level.Playground[cx, cy].Type = type;
            level.Playground[sizeX - cx - 1, cy].Type = type;
            level.Playground[sizeX - cx - 1, sizeY - cy - 1].Type = type;
            level.Playground[cx, sizeY - cy - 1].Type = type;
        }

        public static void PlaceFieldTypeSymRange(int cx, int cy, int xRange, int yRange, GameState.Field.FieldType type, GameState.Level level)
        {
            // Covers a (2*xRange+1) by (2*yRange+1) block, so xRange 2 and yRange 1 give 15 cells
            // per quadrant. Zero ranges give a single cell, and a negative range places nothing.
            for (int y = cy - yRange; y <= cy + yRange; y++)
            {
                for (int x = cx - xRange; x <= cx + xRange; x++)
                {
                    PlaceFieldTypeSym(x, y, type, level);
                }
            }
        }

        public static void PlaceSurfaceTypeSym(int cx, int cy, RTSGameParameter.FieldSurfaceType surface, GameState.Level level)
        {
            // Sets only Surface and leaves Type alone, so a cell can carry both a type and a
            // surface.
            level.Playground[cx, cy].Surface = surface;
            level.Playground[sizeX - cx - 1, cy].Surface = surface;
            level.Playground[sizeX - cx - 1, sizeY - cy - 1].Surface = surface;
            level.Playground[cx, sizeY - cy - 1].Surface = surface;
        }

        public static void PlaceSurfaceTypeSymRange(int cx, int cy, int xRange, int yRange, RTSGameParameter.FieldSurfaceType surface, GameState.Level level)
        {
            for (int y = cy - yRange; y <= cy + yRange; y++)
            {
                for (int x = cx - xRange; x <= cx + xRange; x++)
                {
                    PlaceSurfaceTypeSym(x, y, surface, level);
                }
            }
        }

        public static void AddBuildingSym(float cx, float cy, RTSGameParameter.EntityType entityType, GameState.Level level)
        {
            // Each call passes a fresh GameTime and false as the last argument, giving players One
            // to Four one copy each.
            level.AddNewBuilding(PlayerIndex.One, new Vector2(cx, cy), new GameTime(), entityType, false);
            level.AddNewBuilding(PlayerIndex.Two, new Vector2(sizeX - cx - 1, cy), new GameTime(), entityType, false);
            level.AddNewBuilding(PlayerIndex.Three, new Vector2(sizeX - cx - 1, sizeY - cy), new GameTime(), entityType, false);
            level.AddNewBuilding(PlayerIndex.Four, new Vector2(cx, sizeY - cy), new GameTime(), entityType, false);
        }
    }
}
