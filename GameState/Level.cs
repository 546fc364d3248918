/*
 * Holds the state of one map: the field grid, the influence area, and per-player units, buildings,
 * build orders, resources, cursors and game-over flags, all keyed by PlayerIndex. Placement checks
 * a building's footprint field by field for free space, resource surface and, optionally, player
 * influence. Creation writes the new entity into the player's list and into the grid before
 * raising the created event. Area work runs through ApplyOnRectangle, which clips to the map and
 * calls a FieldAction on each field; the circle, fog-of-war and placement code all build on it.
 * Armageddon zeroes every building and all resources and then blocks further building.
 */
using System;
using System.Collections.Generic;
using RTSGameParameter;
using Microsoft.Xna.Framework;
using Utilities;
namespace GameState
{
    public class Level
    {
        #region Fields
        private Playground playground;

        private InfluenceArea influenceArea;

        /// <summary>
        /// Starts as a private dispatcher, so events reach the game's handlers only after the
        /// EventDispatcher setter has replaced it.
        /// </summary>
        private EventDispatcher eventDispatcher = new EventDispatcher();
        
        /// <summary>
        /// Cursors, resources and resourcePlunder start empty, unlike the lists the constructor
        /// fills, so reading a player's entry before it has been added throws KeyNotFoundException.
        /// </summary>
        private Dictionary<PlayerIndex, Cursor> cursors = new Dictionary<PlayerIndex, Cursor>();
        private Dictionary<PlayerIndex, List<Unit>> units = new Dictionary<PlayerIndex, List<Unit>>();
        private Dictionary<PlayerIndex, List<Building>> buildings = new Dictionary<PlayerIndex, List<Building>>();
        private Dictionary<PlayerIndex, List<UnitBuildOrder>> unitBuildOrders = new Dictionary<PlayerIndex, List<UnitBuildOrder>>();
        private Dictionary<PlayerIndex, float> resources = new Dictionary<PlayerIndex, float>();
        private Dictionary<PlayerIndex, float> resourcePlunder = new Dictionary<PlayerIndex, float>();
        /// <summary>
        /// The constructor starts all four flags at false, and KillPlayer sets them per player.
        /// </summary>
        private Dictionary<PlayerIndex, bool> gameOver = new Dictionary<PlayerIndex, bool>();

        /// <summary>
        /// Nothing in this class clears the flag once StartArmageddon has set it; from then on
        /// AddNewBuilding refuses every request.
        /// </summary>
        private bool armageddon = false;

        private PlayerIndex? aiFirstTarget = null;
        /// <summary>
        /// Both ranges default to 0 and are only stored and returned here.
        /// </summary>
        private float influenceMinRange = 0;
        private float influenceMaxRange = 0;
        #endregion

        #region Properties
        public PlayerIndex? AIFirstTarget
        {
            get { return aiFirstTarget; }
            set { aiFirstTarget = value; }
        }

        public float InfluenceMinRange
         {
             get { return influenceMinRange; }
             set { influenceMinRange = value; }
         }

        public float InfluenceMaxRange 
      {
          get { return influenceMaxRange; }
          set { influenceMaxRange = value; }
      } 


        #endregion

        #region Building
        /// <summary>
        /// Spawns a unit for the first of the player's buildings whose Group equals the given
        /// group. Returns false if there is no such building or no free field around it.
        /// </summary>
        public bool AddNewUnit(PlayerIndex playerIndex, int group)
        {
            Building building = buildings[playerIndex].Find(b => b.Group == group);
            if(building == null)
            return false;

            Position freePosition = null;
            int buildingWidth = GameParameter.Get.SizeX(building.Type);
            int buildingHeight = GameParameter.Get.SizeY(building.Type);

            // Scans the footprint plus a one-field margin, clipped to the map. Each free field
            // overwrites the previous one, so the last free field in row order wins. For Position
            // (10,10) and size 3 by 2, the scan covers x 9 to 13 and y 9 to 12.
            ApplyOnRectangle((int)building.Position.X - 1, (int)building.Position.Y - 1, (int)(building.Position.X + buildingWidth), (int)(building.Position.Y + buildingHeight), delegate (int x, int y, Field f)
            {
                if (f.IsFree)
                    freePosition = new Position(x, y);
            });

            if (!ReferenceEquals(freePosition, null))
            {
                // The unit stands at the centre of its field, takes the unit type the building
                // produces and copies the building's selection. It goes into the grid and the
                // player's list before the created event is raised.
                Unit unit = new Unit(new Vector2(freePosition.X + 0.5f, freePosition.Y + 0.5f), playerIndex, 0, group, EntityTypeHelper.TheUnitFromTheHouse(building.Type));
                unit.IsSelected = building.IsSelected;
                Playground[freePosition].Unit = unit;
                Units[playerIndex].Add(unit);
                eventDispatcher.UnitCreated(unit);
                return true;
            }
            else
                return false;
        }

        public bool IsPlaceable(PlayerIndex playerIndex, Vector2 position, EntityType entityType, bool checkInfluence)
        {
            Position topleft = Building.TopLeftCornerFromCenterPosition(entityType, position);
            return IsPlaceableAtTopLeft(playerIndex, topleft, entityType, checkInfluence);
        }

        /// <summary>
        /// Every field of the footprint must be free. A mine needs resource surface on all of its
        /// fields, and any other building needs it on none. The scan does not stop at the first
        /// failure.
        /// </summary>
        public bool IsPlaceableAtTopLeft(PlayerIndex playerIndex, Position topleft, EntityType entityType, bool checkInfluence)
        {
            if (!EntityTypeHelper.IsBuilding(entityType))
                return false;

            // The bottom-right corner is inclusive: top-left (4,6) with size 3 by 2 gives (6,7).
            Position bottomright = topleft + GameParameter.Get.Size(entityType) - new Position(1, 1);
            bool placeable = Playground.IsOnMap(topleft) && Playground.IsOnMap(bottomright);
            if (placeable == false)
                return false;

            int player = PlayerIndexHelper.PlayerIndexToPlayer[playerIndex];
            ApplyOnRectangle(topleft.X, topleft.Y, bottomright.X, bottomright.Y, delegate(int x, int y, Field f)
            {
                if (!f.IsFree)
                {
                    placeable = false;
                }

                if (entityType == EntityType.Mine && f.Surface != FieldSurfaceType.Resource)
                {
                    placeable = false;
                }

                if (entityType != EntityType.Mine && f.Surface == FieldSurfaceType.Resource)
                {
                    placeable = false;
                }

                if(checkInfluence == true)
                {
                    // With checkInfluence set, every field must be dominated by this player's
                    // number from PlayerIndexHelper.
                    if (influenceArea[x, y].MostInfluence != player)
                    {
                        placeable = false;
                    }
                }
            });

            return placeable;
        }

        /// <summary>
        /// Scales the base build rate by the average surface factor over the footprint and
        /// truncates the result to int. For example, factors 1, 1, 0.5 and 0.5 on a 2 by 2
        /// footprint average 0.75, so a base of 40 gives 30. The divisor is always the full area,
        /// so fields clipped off the map add nothing to the sum.
        /// </summary>
        public int ActualBuildingHealthPerSecond(Vector2 position, EntityType entityType)
        {
            Position topleft = Building.TopLeftCornerFromCenterPosition(entityType, position);
            Position bottomright = Building.BottomRightCornerFromTopLeftCorner(entityType, topleft);
            float sum = 0;

            ApplyOnRectangle(topleft.X, topleft.Y, bottomright.X, bottomright.Y, delegate(int x, int y, Field f)
            {
                sum += GameParameter.Get.BuildTimeFactor(f.Surface);
            });

            float area = GameParameter.Get.SizeX(entityType) * GameParameter.Get.SizeY(entityType);
            return (int)(GameParameter.Get.BuildingHealthPerSecond * (sum / area));
        }

        /// <summary>
        /// Refused during armageddon. Any building type is placed at the given centre or not at
        /// all, except that a mine which does not fit there is tried at up to 25 nearby centres.
        /// Resources are neither checked nor deducted here.
        /// </summary>
        public bool AddNewBuilding(PlayerIndex playerIndex, Vector2 position, GameTime gameTime, EntityType entityType, bool checkInfluence)
        {
            if (armageddon == true)
                return false;

            bool isPlaceable = IsPlaceable(playerIndex, position, entityType, checkInfluence);
            if (entityType == EntityType.Mine && !isPlaceable)
            {
                Vector2 placePosition = new Vector2();
                // Offsets run from -2 to 2, x outer and y inner, starting at (-2,-2); the first
                // placeable offset is taken.
                for (int i = -2; i <= 2; i++)
                {
                    for (int j = -2; j <= 2; j++)
                    {
                        placePosition = position + new Vector2(i, j);
                        isPlaceable = IsPlaceable(playerIndex, placePosition, entityType, checkInfluence);
                        if (isPlaceable)
                            break;
                    }
                    if (isPlaceable)
                        break;
                }

                if (isPlaceable)
                {
                    position = placePosition;
                }
            };
            if (!isPlaceable)
                return false;

            Position topLeft = Building.TopLeftCornerFromCenterPosition(entityType, position);
            Position bottomRight = Building.BottomRightCornerFromTopLeftCorner(entityType, topLeft);
            int actualBPS = ActualBuildingHealthPerSecond(position, entityType);

            Building building = new Building(
                Building.TopLeftCornerFromCenterPosition(entityType, position),
                playerIndex, 
                GameParameter.Get.EntityHealth(entityType), 
                -1, 
                actualBPS, 
                GameParameter.Get.BuildingHealingSpeed, 
                entityType,
                gameTime);

            // The building enters the player's list and every footprint field before the created
            // event is raised, so handlers see it fully placed.
            Buildings[playerIndex].Add(building);

            ApplyOnRectangle(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y, delegate(int x, int y, Field f)
            {
                f.Type = Field.FieldType.Building;
                f.Building = building;
            });

            eventDispatcher.BuildingCreated(building);

            return true;
        }

        /// <summary>
        /// Runs the same search as the mine fallback in AddNewBuilding but only reports whether the
        /// centre or one of the 25 offsets fits, not where.
        /// </summary>
        public bool CheckMinePlacable(PlayerIndex playerIndex, Vector2 position, bool checkInfluence)
        {
            Boolean placable = IsPlaceable(playerIndex, position, EntityType.Mine, checkInfluence);
            if (!placable)
            {
                Vector2 placePosition = new Vector2();
                for (int i = -2; i <= 2; i++)
                {
                    for (int j = -2; j <= 2; j++)
                    {
                        placePosition = position + new Vector2(i, j);
                        placable = IsPlaceable(playerIndex, placePosition, EntityType.Mine, checkInfluence);
                        if (placable)
                            break;
                    }
                    if (placable)
                        break;
                }
            }
            if(!placable)
            return false;

            return true;
        }

        /// <summary>
        /// Setzt alle Einheiten und Gebäude des Spielers auf Gesundheit = 0
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <returns>True, wenn Vernichtung erfolgreich</returns>
        public bool KillPlayer(PlayerIndex playerIndex)
        {
            // Always returns true; the units and buildings stay in their lists with health 0.
            gameOver[playerIndex] = true;

            foreach (var unit in units[playerIndex])
                unit.Health = 0;

            foreach (var building in buildings[playerIndex])
                building.Health = 0;

            return true;
        }
        #endregion

        #region Get/Set
        /// <summary>
        /// Callback for the ApplyOn helpers, given the field's coordinates and the field itself.
        /// </summary>
        public delegate void FieldAction(int x, int y, Field f);

        public Playground Playground
        {
            get { return playground; }
            set { playground = value; }
        }

        public InfluenceArea InfluenceArea
        {
            get { return influenceArea; }
            set { influenceArea = value; }
        }

        public Dictionary<PlayerIndex, List<Unit>> Units
        {
            get { return units; }
        }

        public Dictionary<PlayerIndex, List<Building>> Buildings
        {
            get { return buildings; }
        }

        public Dictionary<PlayerIndex, Cursor> Cursors
        {
            get { return cursors; }
        }

        public EventDispatcher EventDispatcher
        {
            set { eventDispatcher = value; }
        }

        public Dictionary<PlayerIndex, List<UnitBuildOrder>> UnitBuildOrders
        {
            get { return unitBuildOrders; }
        }

        public Dictionary<PlayerIndex, float> Resources
        {
            get { return resources; }
            set { resources = value; }
        }

        public Dictionary<PlayerIndex, float> ResourcePlunder
        {
            get { return resourcePlunder; }
            set { resourcePlunder = value; }
        }

        public Dictionary<PlayerIndex, bool> GameOver
        {
            get { return gameOver; }
        }

        /// <summary>
        /// Only units, buildings, build orders and game-over flags get an entry for each of the
        /// four players here.
        /// </summary>
        public Level()
        {
            units.Add(PlayerIndex.One, new List<Unit>());
            units.Add(PlayerIndex.Two, new List<Unit>());
            units.Add(PlayerIndex.Three, new List<Unit>());
            units.Add(PlayerIndex.Four, new List<Unit>());
            gameOver[PlayerIndex.One] = false;
            gameOver[PlayerIndex.Two] = false;
            gameOver[PlayerIndex.Three] = false;
            gameOver[PlayerIndex.Four] = false;
            buildings.Add(PlayerIndex.One, new List<Building>());
            buildings.Add(PlayerIndex.Two, new List<Building>());
            buildings.Add(PlayerIndex.Three, new List<Building>());
            buildings.Add(PlayerIndex.Four, new List<Building>());

            unitBuildOrders.Add(PlayerIndex.One, new List<UnitBuildOrder>());
            unitBuildOrders.Add(PlayerIndex.Two, new List<UnitBuildOrder>());
            unitBuildOrders.Add(PlayerIndex.Three, new List<UnitBuildOrder>());
            unitBuildOrders.Add(PlayerIndex.Four, new List<UnitBuildOrder>());
        }
        #endregion

        #region Fog Of War
        /// <summary>
        /// Fog is one flag per field, shared by all players. Everything is fogged first, then the
        /// fields around every selected unit or building of any player are cleared.
        /// </summary>
        public void calculateFogOfWar()
        {
            //Alle Felder im Wolkennebel
            ApplyOnAllFields(delegate(int x, int y, Field f)
            {
                f.FogOfWar = true;
            });

            //Für alle ausgewählten Einheiten
            foreach (KeyValuePair<PlayerIndex, List<Unit>> pair in Units)
            {
                foreach (Unit unit in pair.Value)
                {
                    if (unit.IsSelected)
                    {
                        //Nun werden alle Felder im Sichtbereich der aktuellen ausgewählten Einheiten sichtbar gemacht
                        int unitX = (int)unit.Position.X;
                        int unitY = (int)unit.Position.Y;
                        float range = GameParameter.Get.VisibilityRange;
                        // Each unit clears a circle of VisibilityRange around its truncated field.
                        ApplyOnCircle(unitX, unitY, range, delegate(int xx, int yy, Field f)
                        {
                            f.FogOfWar = false;
                        });
                    }
                }
            }

            foreach (KeyValuePair<PlayerIndex, List<Building>> pair in Buildings)
            {
                foreach (Building building in pair.Value)
                {
                    if (building.IsSelected)
                    {
                        int buildingX = (int)building.Position.X;
                        int buildingY = (int)building.Position.Y;
                        int buildingRange = GameParameter.Get.VisibilityRange;
                        // Each building clears a rectangle reaching VisibilityRange beyond a fixed
                        // block from Position to Position plus (3,2), regardless of the building's
                        // actual size.
                        ApplyOnRectangle(buildingX - buildingRange, buildingY - buildingRange, buildingX + 3 + buildingRange, buildingY + 2 + buildingRange, delegate(int xx, int yy, Field f)
                        {
                            f.FogOfWar = false;
                        });
                    }
                }
            }
        }
        #endregion

        #region ApplyOn
        public void ApplyOnAllFields(FieldAction action)
        {
            // Runs row by row, y outer and x inner, over the whole grid.
            for (int y = 0; y < Playground.YSize; y++)
            {
                for (int x = 0; x < Playground.XSize; x++)
                {
                    action(x, y, Playground[x, y]);
                }
            }
        }

        public void ApplyOnCircle(int x, int y, float radius, FieldAction action)
        {
            // The bounding square uses the radius rounded half up, and a field is kept if its
            // Euclidean distance is at most the radius. With radius 2.5 the square spans 3 fields
            // each way; (x+2, y+1) at about 2.24 is included and (x+2, y+2) at about 2.83 is not.
            ApplyOnRectangle(x - (int)(radius + 0.5f), y - (int)(radius + 0.5f), x + (int)(radius + 0.5f), y + (int)(radius + 0.5f), delegate(int xx, int yy, Field f)
            {
                if (Math.Sqrt(Math.Pow(xx - x, 2) + Math.Pow(yy - y, 2)) <= radius)
                    action(xx, yy, f);
            });
        }

        public void ApplyOnRectangle(int xMin, int yMin, int xMax, int yMax, FieldAction action)
        {
            // Bounds are inclusive. Clipping can leave min above max, for example xMin -3 and xMax
            // -1 become 0 and -1, and then the loops run zero times.
            Clip(ref xMin, ref yMin, ref xMax, ref yMax);

            for (int y = yMin; y <= yMax; y++)
            {
                for (int x = xMin; x <= xMax; x++)
                {
                    action(x, y, Playground[x, y]);
                }
            }
        }

        /// <summary>
        /// Visits only the border, each field once: the full top and bottom rows, then the side
        /// columns without their corners. For x 2 to 5 and y 1 to 3, that is four fields at y 1,
        /// four at y 3, plus (2,2) and (5,2). The checks skip the second row or column when the
        /// rectangle is one field tall or wide.
        /// </summary>
        public void ApplyOnUnfilledRectangle(int xMin, int yMin, int xMax, int yMax, FieldAction action)
        {
            ApplyOnLine(xMin, yMin, xMax - xMin + 1, true, action);
            if(yMax != yMin)
                ApplyOnLine(xMin, yMax, xMax - xMin + 1, true, action);

            ApplyOnLine(xMin, yMin + 1, yMax - yMin - 1, false, action);
            if (xMax != xMin)
                ApplyOnLine(xMax, yMin + 1, yMax - yMin - 1, false, action);
        }

        /// <summary>
        /// The range itself is not clipped; each field is tested against the map and skipped if
        /// outside, so a line that leaves the map is simply cut short.
        /// </summary>
        public void ApplyOnLine(int xStart, int yStart, int length, bool isHorizontal, FieldAction action)
        {
            // Zero or negative lengths, such as the side columns of a two-row rectangle, do
            // nothing.
            if (length < 1)
                return;

            int xStop = xStart + (isHorizontal ? (length - 1) : 0);
            int yStop = yStart + (isHorizontal ? 0 : (length - 1));

            for (int y = yStart; y <= yStop; y++)
            {
                for (int x = xStart; x <= xStop; x++)
                {
                    if (0 <= x && x < Playground.XSize && 0 <= y && y < Playground.YSize)
                        action(x, y, Playground[x, y]);
                }
            }
        }

        /// <summary>
        /// Only pulls bounds in to the map edges. It neither reorders them nor moves a min past the
        /// far edge, so a rectangle lying outside the map yields an empty range.
        /// </summary>
        public void Clip(ref int xMin, ref int yMin, ref int xMax, ref int yMax)
        {
            if (xMin < 0)
                xMin = 0;

            if (yMin < 0)
                yMin = 0;

            if (xMax >= Playground.XSize)
                xMax = Playground.XSize - 1;

            if (yMax >= Playground.YSize)
                yMax = Playground.YSize - 1;
        }
        #endregion

        /// <summary>
        /// Sets the flag first, then zeroes the health of every building and the resources of all
        /// four players; writing resources by indexer adds any entry that is missing.
        /// </summary>
        public void StartArmageddon()
        {
            armageddon = true;

            foreach (var building in buildings[PlayerIndex.One])
                building.Health = 0;

            foreach (var building in buildings[PlayerIndex.Two])
                building.Health = 0;

            foreach (var building in buildings[PlayerIndex.Three])
                building.Health = 0;

            foreach (var building in buildings[PlayerIndex.Four])
                building.Health = 0;

            resources[PlayerIndex.One] = 0;
            resources[PlayerIndex.Two] = 0;
            resources[PlayerIndex.Three] = 0;
            resources[PlayerIndex.Four] = 0;
        }

        public bool Armageddon
        {
            get { return armageddon; }
        }

        public int EntityCount(PlayerIndex playerIndex, EntityType type)
        {
            // Unit types are counted in the units list and building types in the buildings list;
            // any other type counts 0.
            if (EntityTypeHelper.IsUnit(type))
                return units[playerIndex].FindAll(u => (u.Type == type)).Count;

            if (EntityTypeHelper.IsBuilding(type))
                return buildings[playerIndex].FindAll(b => (b.Type == type)).Count;

            return 0;
        }

        /// <summary>
        /// Finishes every building of all four players at once: full health, no pending health, and
        /// build time set to the current game time. Game.Configure calls this after the level has
        /// been created.
        /// </summary>
        public void MakeBuildingsReady(GameTime gameTime)
        {
            foreach (Building b in buildings[PlayerIndex.One])
            {
                b.Health = b.HealthMax;
                b.AddHealth = 0;
                b.BuildTime = gameTime.TotalGameTime;
            }

            foreach (Building b in buildings[PlayerIndex.Two])
            {
                b.Health = b.HealthMax;
                b.AddHealth = 0;
                b.BuildTime = gameTime.TotalGameTime;
            }

            foreach (Building b in buildings[PlayerIndex.Three])
            {
                b.Health = b.HealthMax;
                b.AddHealth = 0;
                b.BuildTime = gameTime.TotalGameTime;
            }

            foreach (Building b in buildings[PlayerIndex.Four])
            {
                b.Health = b.HealthMax;
                b.AddHealth = 0;
                b.BuildTime = gameTime.TotalGameTime;
            }
        }

        /// <summary>
        /// Checkt ob der Spieler genug Geld hat um das Gebäude zu setzen
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <param name="buildingType"></param>
        /// <returns>True, wenn Spieler genug Geld hat</returns>
        public bool EnoughMoney(PlayerIndex playerIndex, EntityType buildingType)
        {
            float gebaeudeKosten = GameParameter.Get.EntityCost(buildingType);
            Boolean enoughMoney = true;
            // A player holding exactly the cost still has enough; for example, 100 resources and a
            // cost of 100 leave 0, which passes.
            if (Resources[playerIndex]-gebaeudeKosten < 0)
            {
                enoughMoney = false;
            }
            return enoughMoney;
        }
    }
}
