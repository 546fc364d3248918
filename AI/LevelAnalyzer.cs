/*
 * Builds summaries of the level for the AI players: finished and pending entity counts, each
 * player's base center and radius, per-group statistics, and which units and groups stand in or
 * head for another player's influence area. One shared instance comes from GetInstance, which
 * binds it to the current game. Update recomputes everything for all four players, but only when
 * the game time has moved past the last recorded time. Group info must be rebuilt before
 * approaching groups are collected, because those are read from it. The query methods only read
 * the stored dictionaries, so their answers reflect the last Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using GameState;
using PathFinder;
using Utilities;

namespace AI
{
    /// <summary>
    /// Holds one shared analysis state for all four players; the constructor is private, so
    /// instances come only from GetInstance.
    /// </summary>
    class LevelAnalyzer
    {
        /// <summary>
        /// Created on the first GetInstance call and reused by every later call.
        /// </summary>
        private static LevelAnalyzer singleton;

        private GameState.Game game;
        /// <summary>
        /// Game time of the last computation; Update returns early while the current TotalGameTime
        /// is not later than this.
        /// </summary>
        private TimeSpan lastUpdated;

        /// <summary>
        /// Per player, the number of finished entities of each type: constructed buildings plus
        /// existing units.
        /// </summary>
        private Dictionary<PlayerIndex, Dictionary<RTSGameParameter.EntityType, int>> entityCount;
        /// <summary>
        /// Per player, the number of pending entities of each type: unfinished buildings, units
        /// requested at buildings where units can be built, and queued unit build orders.
        /// </summary>
        private Dictionary<PlayerIndex, Dictionary<RTSGameParameter.EntityType, int>> entityConstructionCount;
        /// <summary>
        /// Per player, statistics keyed by group number; each Update clears it and creates new
        /// GroupInformation objects, so entries taken earlier are not updated.
        /// </summary>
        private Dictionary<PlayerIndex,Dictionary<int,GroupInformation>> groupInfo;
        public Dictionary<PlayerIndex, Dictionary<int, GroupInformation>> GroupInfo
        {
            get { return groupInfo; }
        }
        
        /// <summary>
        /// Keyed by the player whose influence dominates the field, not by the unit's owner; the
        /// list holds the other players' units standing there.
        /// </summary>
        private Dictionary<PlayerIndex, List<Unit>> unitsInForeignInfluenceArea;
        /// <summary>
        /// Keyed by the player whose influence dominates a group's target; the list holds the other
        /// players' groups heading there.
        /// </summary>
        private Dictionary<PlayerIndex, List<PlayersGroup>> approchingEnemyGroups;

        private Dictionary<PlayerIndex, Vector2> baseCenter;
        private Dictionary<PlayerIndex, float> baseRadius;

        /// <summary>
        /// From the last Update; a player without buildings gets radius 0.
        /// </summary>
        public float BaseRadius(PlayerIndex playerIndex)
        {
            return baseRadius[playerIndex];
        }

        /// <summary>
        /// From the last Update; a player without buildings gets (0,0).
        /// </summary>
        public Vector2 BaseCenter(PlayerIndex playerIndex)
        {
            return baseCenter[playerIndex];
        }

        /// <summary>
        /// Read live from the influence area, not from the data stored by Update.
        /// </summary>
        public int InfluenceAreaCount(PlayerIndex playerIndex)
        {
            return game.Level.InfluenceArea.Count(playerIndex);
        }
        
        public List<Unit> UnitsInForeignInfluenceArea(PlayerIndex playerOfInfluenceArea)
        {
            return unitsInForeignInfluenceArea[playerOfInfluenceArea];
        }

        /// <summary>
        /// The lists are cleared first because the collect step only appends; without this, units
        /// would accumulate across updates.
        /// </summary>
        private void calculateUnitsInForeignInfluenceArea()
        {
            unitsInForeignInfluenceArea[PlayerIndex.One].Clear();
            unitsInForeignInfluenceArea[PlayerIndex.Two].Clear();
            unitsInForeignInfluenceArea[PlayerIndex.Three].Clear();
            unitsInForeignInfluenceArea[PlayerIndex.Four].Clear();

            collectUnitsInForeignInfluenceArea(PlayerIndex.One);
            collectUnitsInForeignInfluenceArea(PlayerIndex.Two);
            collectUnitsInForeignInfluenceArea(PlayerIndex.Three);
            collectUnitsInForeignInfluenceArea(PlayerIndex.Four);
        }
        
        /// <summary>
        /// Files each of this player's units under the player that dominates the unit's field.
        /// Units on fields dominated by their own player, or where MostInfluence is -1, are
        /// skipped. Example: a player One unit on a field dominated by player Three goes into the
        /// list for PlayerIndex.Three.
        /// </summary>
        private void collectUnitsInForeignInfluenceArea(PlayerIndex playerIndex)
        {
            int player = PlayerIndexHelper.PlayerIndexToPlayer[playerIndex];

            int mostInfluence;

            foreach (var unit in game.Level.Units[playerIndex])
            {
                mostInfluence = game.Level.InfluenceArea[unit.Position].MostInfluence;
                if (player != mostInfluence && mostInfluence != -1)
                {
                    unitsInForeignInfluenceArea[PlayerIndexHelper.PlayerToPlayerIndex[mostInfluence]].Add(unit);
                }
            }
        }

        /// <summary>
        /// Looks up each approaching group in GroupInfo and adds its UnitCount; both come from the
        /// same Update, so every group looked up is present.
        /// </summary>
        public int ApprochingEnemyUnitsCount(PlayerIndex playerOfInfluenceArea)
        {
            int count = 0;

            foreach (var group in ApprochingEnemyGroups(playerOfInfluenceArea))
            {
                count += GroupInfo[group.PlayerIndex][group.Group].UnitCount;
            }

            return count;
        }

        public List<PlayersGroup> ApprochingEnemyGroups(PlayerIndex playerOfInfluenceArea)
        {
            return approchingEnemyGroups[playerOfInfluenceArea];
        }

        /// <summary>
        /// Cleared first for the same reason as above: the collect step only appends.
        /// </summary>
        private void calculateApprochingEnemyGroups()
        {
            approchingEnemyGroups[PlayerIndex.One].Clear();
            approchingEnemyGroups[PlayerIndex.Two].Clear();
            approchingEnemyGroups[PlayerIndex.Three].Clear();
            approchingEnemyGroups[PlayerIndex.Four].Clear();

            collectApprochingEnemyGroups(PlayerIndex.One);
            collectApprochingEnemyGroups(PlayerIndex.Two);
            collectApprochingEnemyGroups(PlayerIndex.Three);
            collectApprochingEnemyGroups(PlayerIndex.Four);
        }
        
        /// <summary>
        /// A group counts as approaching when the target stored for it lies on a field dominated by
        /// another player. Groups without a target are skipped. This includes groups created only
        /// for a building, whose target is null.
        /// </summary>
        private void collectApprochingEnemyGroups(PlayerIndex playerIndex)
        {
            int player = PlayerIndexHelper.PlayerIndexToPlayer[playerIndex];

            int mostInfluence;
            // PlayersGroup is a value type, since its fields are set on an unassigned local. Each
            // Add therefore stores its own copy, and reusing the local does not change entries
            // already added.
            PlayersGroup group;

            foreach (var pair in groupInfo[playerIndex])
            {
                if(pair.Value.UnitTarget == null)
                {
                    continue;
                }

                mostInfluence = game.Level.InfluenceArea[pair.Value.UnitTarget].MostInfluence;

                if (player != mostInfluence && mostInfluence != -1)
                {
                    group.PlayerIndex = playerIndex;
                    group.Group = pair.Key;

                    approchingEnemyGroups[PlayerIndexHelper.PlayerToPlayerIndex[mostInfluence]].Add(group);
                }
            }
        }

        /// <summary>
        /// Rebuilds one player's group table in passes whose order matters. Units are accumulated
        /// first, then unit-producing buildings join or create groups, and queued build orders are
        /// added. Next, position sums become means and crowding is checked. Last, distances to
        /// those finished centers are summed and averaged.
        /// </summary>
        private void calculateGroupInfo(PlayerIndex playerIndex)
        {
            groupInfo[playerIndex].Clear();

            foreach (Unit unit in game.Level.Units[playerIndex])
            {
                if (groupInfo[playerIndex].ContainsKey(unit.Group))
                {
                    groupInfo[playerIndex][unit.Group].UnitCount++;
                    // GroupCenter holds a running sum of positions at this point; it becomes the
                    // mean only in a later pass.
                    groupInfo[playerIndex][unit.Group].GroupCenter += unit.Position;

                    // The group's activity is merged with each unit's, keeping whichever one
                    // GetActivityOfFirstPriority returns.
                    Activity activity = groupInfo[playerIndex][unit.Group].UnitsActivity;
                    activity = ActivityHelper.GetActivityOfFirstPriority(activity, ActivityHelper.ActivityOfUnit(unit));
                    groupInfo[playerIndex][unit.Group].UnitsActivity = activity;
                }
                else
                {
                    GroupInformation groupInformation = new GroupInformation();

                    groupInformation.PlayerIndex = unit.PlayerIndex;
                    groupInformation.GroupCenter = unit.Position;
                    groupInformation.AverageDistanceToCenter = 0;
                    groupInformation.GroupNumber = unit.Group;
                    groupInformation.Type = unit.Type;
                    groupInformation.UnitCount = 1;

                    // Target and type come only from the first unit found in the group; later
                    // units do not change them. Without a direct target, the goal of the unit's
                    // path is used, or null when the unit has no path.
                    if (unit.Target != null)
                    {
                        groupInformation.UnitTarget = unit.Target;
                    }
                    else
                    {
                        groupInformation.UnitTarget = (unit.TargetPath == null) ? null : unit.TargetPath.Goal;
                    }

                    groupInformation.UnitsActivity = ActivityHelper.ActivityOfUnit(unit);
                    groupInformation.UnitsQueued = 0;
                    groupInformation.IsThereABuilding = false;
                    groupInformation.IsCrowded = false;

                    groupInfo[playerIndex].Add(unit.Group, groupInformation);
                }
            }

            // Only buildings that produce units create or mark groups; such a group may hold no
            // units yet, hence UnitCount 0 and Resting.
            foreach (Building building in game.Level.Buildings[playerIndex])
            {
                if (RTSGameParameter.EntityTypeHelper.BuildsUnit(building.Type))
                {
                    if (!groupInfo[playerIndex].ContainsKey(building.Group))
                    {
                        GroupInformation groupInformation = new GroupInformation();

                        groupInformation.PlayerIndex = building.PlayerIndex;
                        groupInformation.GroupCenter = building.Position;
                        groupInformation.AverageDistanceToCenter = 0;
                        groupInformation.GroupNumber = building.Group;
                        groupInformation.Type = RTSGameParameter.EntityTypeHelper.TheUnitFromTheHouse(building.Type);
                        groupInformation.UnitCount = 0;
                        groupInformation.UnitTarget = null;
                        groupInformation.UnitsActivity = Activity.Resting;

                        groupInfo[playerIndex].Add(building.Group, groupInformation);
                    }

                    groupInfo[playerIndex][building.Group].IsThereABuilding = true;
                    // UnitsQueued is replaced by the building's requested units rather than added
                    // to, and matching build orders raise it afterwards.
                    groupInfo[playerIndex][building.Group].UnitsQueued = building.RequestedBuildUnits;
                    groupInfo[playerIndex][building.Group].Building = building;
                }
            }

            // Build orders whose group is not in the table are ignored.
            foreach (UnitBuildOrder unitBuildOrder in game.Level.UnitBuildOrders[playerIndex])
            {
                if (groupInfo[playerIndex].ContainsKey(unitBuildOrder.Group))
                {
                    groupInfo[playerIndex][unitBuildOrder.Group].UnitsQueued++;
                }
            }
            

            foreach (var pair in groupInfo[playerIndex])
            {
                bool isCrowded = true;

                // Groups without units keep their building position as center, which avoids
                // dividing by zero.
                if (pair.Value.UnitCount != 0)
                {
                    pair.Value.GroupCenter = pair.Value.GroupCenter / pair.Value.UnitCount;
                }

                // A group with a building is crowded unless some field visited around the building
                // is free or holds another player's unit. The visited area is the building
                // rectangle grown by one field on each side, and any such field clears the flag.
                // Groups without a building are never crowded.
                if (pair.Value.IsThereABuilding)
                {
                    game.Level.ApplyOnUnfilledRectangle(
                        pair.Value.Building.TopLeftCorner.X - 1,
                        pair.Value.Building.TopLeftCorner.Y - 1,
                        pair.Value.Building.BottomRightCorner.X + 1,
                        pair.Value.Building.BottomRightCorner.Y + 1,
                        delegate(int x, int y, GameState.Field f) { if (f.IsFree || (f.Unit != null && f.Unit.PlayerIndex != pair.Value.Building.PlayerIndex)) { isCrowded = false; } });
                }
                else
                {
                    isCrowded = false;
                }

                pair.Value.IsCrowded = isCrowded;
            }

            // Runs after the centers were divided, so offsets measure from the mean position;
            // every unit's group exists from the first pass.
            foreach (Unit unit in game.Level.Units[playerIndex])
            {
                GroupInformation groupInformation = groupInfo[playerIndex][unit.Group];

                Vector2 offset = groupInformation.GroupCenter - unit.Position;

                groupInformation.AverageDistanceToCenter = groupInformation.AverageDistanceToCenter + offset.Length();
            }

            // Example: units at (0,0) and (4,0) give center (2,0), distances 2 and 2, sum 4,
            // average 2.
            foreach (var pair in groupInfo[playerIndex])
            {
                if (pair.Value.UnitCount != 0)
                {
                    pair.Value.AverageDistanceToCenter /= pair.Value.UnitCount;
                }
                else
                {
                    pair.Value.AverageDistanceToCenter = 0f;
                }
            }
        }

        /// <summary>
        /// Counts are replaced by fresh zero-filled dictionaries each time rather than adjusted.
        /// </summary>
        private void calculateEntityCountAndBaseCenterAndBaseRadius(PlayerIndex playerIndex)
        {
            entityCount[playerIndex] = newEntityCountDictionary();
            entityConstructionCount[playerIndex] = newEntityCountDictionary();
            baseCenter[playerIndex] = new Vector2(0, 0);
            baseRadius[playerIndex] = 0;

            foreach (Building building in game.Level.Buildings[playerIndex])
            {
                if (building.IsConstructed)
                {
                    entityCount[playerIndex][building.Type]++;
                }
                else
                {
                    entityConstructionCount[playerIndex][building.Type]++;
                }

                // falls die Einheit in diesem Haus gebaut werden kann.
                if (building.IsUnitBuildableHere)
                {
                    // Requested units are counted under the unit type that this building type
                    // produces.
                    entityConstructionCount[playerIndex][RTSGameParameter.EntityTypeHelper.TheUnitFromTheHouse(building.Type)]
                        += building.RequestedBuildUnits;
                }

                // es muss nur der Mittelwert von den Mittelpunkten der Gebäude berechnet werden
                baseCenter[playerIndex] = baseCenter[playerIndex] + building.CenterPosition;
            }
            // The mean of the building centers; with no buildings, the center stays (0,0).
            // Example: centers at (0,0) and (10,0) give base center (5,0), and the loop below
            // gives radius 5.
            int buildingCount = game.Level.Buildings[playerIndex].Count;
            if (buildingCount != 0)
            {
                baseCenter[playerIndex] = baseCenter[playerIndex] / buildingCount;
            }
            
            float radius = 0;
            Vector2 offset;

            foreach (Building building in game.Level.Buildings[playerIndex])
            {
                offset = building.CenterPosition - baseCenter[playerIndex];

                if (offset.Length() > radius)
                {
                    radius = offset.Length();
                }
            }

            // es muss nur der größte Abstand vom Mittelpunkt bis zum weitesten Gebäude berechnet werden
            baseRadius[playerIndex] = radius;

            // Units are always counted as finished; pending units come only from requests and
            // build orders.
            foreach (Unit unit in game.Level.Units[playerIndex])
            {
                entityCount[playerIndex][unit.Type]++;
            }

            foreach (UnitBuildOrder unitBuildOrder in game.Level.UnitBuildOrders[playerIndex])
            {
                entityConstructionCount[playerIndex][unitBuildOrder.Type]++;
            }
        }

        /// <summary>
        /// Every type returned by GetEntitiesList starts at 0, so the counting passes can increment
        /// through the indexer directly; a type outside that list would throw KeyNotFoundException.
        /// </summary>
        private Dictionary<RTSGameParameter.EntityType, int> newEntityCountDictionary()
        {
            Dictionary<RTSGameParameter.EntityType, int> counts = new Dictionary<RTSGameParameter.EntityType, int>();
            foreach (var entityType in RTSGameParameter.EntityTypeHelper.GetEntitiesList())
            {
                counts.Add(entityType, 0);
            }
            return counts;
        }

        public int EntityCount(PlayerIndex playerIndex, RTSGameParameter.EntityType type)
        {
            return entityCount[playerIndex][type];
        }

        /// <summary>
        /// Only Archer, Cavalry and Warrior count toward this total.
        /// </summary>
        public int TotalUnitCount(PlayerIndex playerIndex)
        {
            return
                entityCount[playerIndex][RTSGameParameter.EntityType.Archer] +
                entityCount[playerIndex][RTSGameParameter.EntityType.Cavalry] +
                entityCount[playerIndex][RTSGameParameter.EntityType.Warrior];
        }
        
        /// <summary>
        /// Averages over enemies not marked GameOver. Example: active enemies with 10 and 4 units,
        /// and a third that is over, give (10+4)/2 = 7. With no active enemy, it returns 0 instead
        /// of dividing by zero.
        /// </summary>
        public float MeanEnemyUnitCount(PlayerIndex playerIndex)
        {
            float count = 0;
            float numberOfPlayersWithUnitsLeft = 0;

            foreach (var playerIndexEnemy in PlayerIndexHelper.AllEnemyPlayersList(playerIndex))
            {
                if (!game.Level.GameOver[playerIndexEnemy])
                {
                    count += TotalUnitCount(playerIndexEnemy);
                    numberOfPlayersWithUnitsLeft++;
                }
            }

            if (numberOfPlayersWithUnitsLeft == 0)
            {
                return 0;
            }

            return count / numberOfPlayersWithUnitsLeft;
        }

        /// <summary>
        /// Same averaging as MeanEnemyUnitCount, but for a single entity type, again skipping
        /// enemies marked GameOver.
        /// </summary>
        public float MeanEnemyEntityCount(PlayerIndex playerIndex, RTSGameParameter.EntityType type)
        {
            float count = 0;
            int numberOfPlayersWithBuildings = 0;

            foreach (var playerIndexEnemy in PlayerIndexHelper.AllEnemyPlayersList(playerIndex))
            {
                if (!game.Level.GameOver[playerIndexEnemy])
                {
                    count += entityCount[playerIndexEnemy][type];
                    numberOfPlayersWithBuildings++;
                }
            }

            if (numberOfPlayersWithBuildings == 0)
            {
                return 0;
            }

            return count / numberOfPlayersWithBuildings;
            
        }


        /// <summary>
        /// Takes the maximum over all enemies, including those marked GameOver; the result is 0
        /// when every enemy count is 0.
        /// </summary>
        public float MaximumEnemyEntityCount(PlayerIndex playerIndex, RTSGameParameter.EntityType type)
        {
            int count = 0;

            foreach (var playerIndexEnemy in PlayerIndexHelper.AllEnemyPlayersList(playerIndex))
            {
                count = Math.Max(entityCount[playerIndexEnemy][type], count);
            }

            return count;

        }

        public int EntityConstructionCount(PlayerIndex playerIndex, RTSGameParameter.EntityType type)
        {
            return entityConstructionCount[playerIndex][type];
        }

        /// <summary>
        /// Finished plus pending, both from the last Update.
        /// </summary>
        public int EntityTotalCount(PlayerIndex playerIndex, RTSGameParameter.EntityType type)
        {
            return EntityConstructionCount(playerIndex, type) + EntityCount(playerIndex, type);
        }


        /// <summary>
        /// Returns null when the player has no buildings; on equal distances, the first building
        /// found is kept because the comparison is strict.
        /// </summary>
        public Building NearestBuildingFormPlayerToPosition(PlayerIndex playerIndex, Vector2 position)
        {
            float distance = float.MaxValue;
            Building nearestBuilding = null;
            Vector2 offset;

            foreach (Building building in game.Level.Buildings[playerIndex])
            {
                offset = building.CenterPosition - position;

                if (offset.Length() < distance)
                {
                    nearestBuilding = building;
                    distance = offset.Length();
                }
            }

            return nearestBuilding;
        }

        /// <summary>
        /// Gathers the buildings of the three other players regardless of GameOver, then picks the
        /// closest center the same way as above.
        /// </summary>
        public Building NearestEnemyBuildingToPosition(PlayerIndex playerIndex, Vector2 position)
        {
            List<Building> allEnemyBuildings = new List<Building>();

            if (playerIndex != PlayerIndex.One)
                allEnemyBuildings.AddRange(game.Level.Buildings[PlayerIndex.One]);
            if (playerIndex != PlayerIndex.Two)
                allEnemyBuildings.AddRange(game.Level.Buildings[PlayerIndex.Two]);
            if (playerIndex != PlayerIndex.Three)
                allEnemyBuildings.AddRange(game.Level.Buildings[PlayerIndex.Three]);
            if (playerIndex != PlayerIndex.Four)
                allEnemyBuildings.AddRange(game.Level.Buildings[PlayerIndex.Four]);

            float distance = float.MaxValue;
            Building nearestBuilding = null;
            Vector2 offset;

            foreach (Building building in allEnemyBuildings)
            {
                offset = building.CenterPosition - position;

                if (offset.Length() < distance)
                {
                    nearestBuilding = building;
                    distance = offset.Length();
                }
            }

            return nearestBuilding;
        }

        /// <summary>
        /// Example: GetInstance at 10 s stores 10 s, so an Update in the same frame returns early
        /// and queries see the older data; a later frame's time triggers a full recompute.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (lastUpdated >= gameTime.TotalGameTime)
                // Keine Updates wenn die Informationen aktuell sind
                return;

            lastUpdated = gameTime.TotalGameTime;

            // Counts and base data first, then group tables, and then the influence-area lists,
            // since approaching groups are read from the rebuilt group tables.
            calculateEntityCountAndBaseCenterAndBaseRadius(PlayerIndex.One);
            calculateEntityCountAndBaseCenterAndBaseRadius(PlayerIndex.Two);
            calculateEntityCountAndBaseCenterAndBaseRadius(PlayerIndex.Three);
            calculateEntityCountAndBaseCenterAndBaseRadius(PlayerIndex.Four);

            calculateGroupInfo(PlayerIndex.One);
            calculateGroupInfo(PlayerIndex.Two);
            calculateGroupInfo(PlayerIndex.Three);
            calculateGroupInfo(PlayerIndex.Four);
            
            calculateUnitsInForeignInfluenceArea();
            calculateApprochingEnemyGroups();

        }

        /// <summary>
        /// Later calls rebind the game and store the current time without recomputing; the stored
        /// dictionaries keep their contents until an Update with a later time.
        /// </summary>
        public static LevelAnalyzer GetInstance(GameState.Game game, GameTime gameTime)
        {
            if (singleton == null)
            {
                singleton = new LevelAnalyzer(game,gameTime);
            }
            else
            {
                singleton.game = game;
                singleton.lastUpdated = gameTime.TotalGameTime;
            }
            return singleton;
        }

        /// <summary>
        /// Creates every per-player collection for all four players up front, so the Clear and
        /// indexer calls in the calculation methods always find their key.
        /// </summary>
        private LevelAnalyzer(GameState.Game game,GameTime gameTime)
        {
            this.game = game;
            lastUpdated = gameTime.TotalGameTime;

            entityCount = new Dictionary<PlayerIndex, Dictionary<RTSGameParameter.EntityType, int>>();
            entityCount.Add(PlayerIndex.One, newEntityCountDictionary());
            entityCount.Add(PlayerIndex.Two, newEntityCountDictionary());
            entityCount.Add(PlayerIndex.Three, newEntityCountDictionary());
            entityCount.Add(PlayerIndex.Four, newEntityCountDictionary());

            entityConstructionCount = new Dictionary<PlayerIndex, Dictionary<RTSGameParameter.EntityType, int>>();
            entityConstructionCount.Add(PlayerIndex.One, newEntityCountDictionary());
            entityConstructionCount.Add(PlayerIndex.Two, newEntityCountDictionary());
            entityConstructionCount.Add(PlayerIndex.Three, newEntityCountDictionary());
            entityConstructionCount.Add(PlayerIndex.Four, newEntityCountDictionary());

            groupInfo = new Dictionary<PlayerIndex, Dictionary<int, GroupInformation>>();
            groupInfo.Add(PlayerIndex.One, new Dictionary<int, GroupInformation>());
            groupInfo.Add(PlayerIndex.Two, new Dictionary<int, GroupInformation>());
            groupInfo.Add(PlayerIndex.Three, new Dictionary<int, GroupInformation>());
            groupInfo.Add(PlayerIndex.Four, new Dictionary<int, GroupInformation>());

            unitsInForeignInfluenceArea = new Dictionary<PlayerIndex, List<Unit>>();
            unitsInForeignInfluenceArea.Add(PlayerIndex.One, new List<Unit>());
            unitsInForeignInfluenceArea.Add(PlayerIndex.Two, new List<Unit>());
            unitsInForeignInfluenceArea.Add(PlayerIndex.Three, new List<Unit>());
            unitsInForeignInfluenceArea.Add(PlayerIndex.Four, new List<Unit>());

            approchingEnemyGroups = new Dictionary<PlayerIndex, List<PlayersGroup>>();
            approchingEnemyGroups.Add(PlayerIndex.One, new List<PlayersGroup>());
            approchingEnemyGroups.Add(PlayerIndex.Two, new List<PlayersGroup>());
            approchingEnemyGroups.Add(PlayerIndex.Three, new List<PlayersGroup>());
            approchingEnemyGroups.Add(PlayerIndex.Four, new List<PlayersGroup>());

            baseCenter = new Dictionary<PlayerIndex, Vector2>();
            baseCenter.Add(PlayerIndex.One, new Vector2(0, 0));
            baseCenter.Add(PlayerIndex.Two, new Vector2(0, 0));
            baseCenter.Add(PlayerIndex.Three, new Vector2(0, 0));
            baseCenter.Add(PlayerIndex.Four, new Vector2(0, 0));

            baseRadius = new Dictionary<PlayerIndex, float>();
            baseRadius.Add(PlayerIndex.One, 0);
            baseRadius.Add(PlayerIndex.Two, 0);
            baseRadius.Add(PlayerIndex.Three, 0);
            baseRadius.Add(PlayerIndex.Four, 0);
        }
    }
}
