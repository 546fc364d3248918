using System;
using System.Collections.Generic;
using System.Linq;
using GameState;
using Microsoft.Xna.Framework;
using RTSGameParameter;
using Utilities;

namespace AI
{
    /// <summary>
    /// Provides different heuristics for making decisions for
    /// one player based on a specific game state characterized by
    /// a level and a sibling LevelAnalyzer
    /// </summary>
    public class Heuristics
    {
        // Private constants
        
        // How much does a tower count against cavalry?
        private const int cavalryEquivalentsOfTower = 5;

        // We think we have a chance if this is true
        // who * 100 / whom >= 150
        private const float superiorityFactor = 1.5f;
        
        // How much do we count for the ability to defend affected by a
        // tower in distance this value
        private const float defenderValueOfBuildingRadius = 7.0f;

        // Private members
        private Microsoft.Xna.Framework.PlayerIndex playerIndex;
        private GameState.Game game;
        private LevelAnalyzer analyzer;
        private Random random;


        // Properties

        /// <summary>
        /// a source of RNG
        /// </summary>
        public Random Random { get { return random; } }


        // Public methods

        /// <summary>
        /// If the Target of a group is okay, then we leave it there. If
        /// not we delete it.
        /// </summary>
        public void RecalculateTargets(ref Dictionary<int, Target> targets)
        {
            // The old dictionary is replaced whole, so groups of ours that have been wiped out, or
            // that no longer have units, lose their entry instead of keeping a stale one.
            Dictionary<int, Target> newTargets = new Dictionary<int, Target>();

            foreach (KeyValuePair<int, GroupInformation> kv in analyzer.GroupInfo[playerIndex])
            {
                // Only groups that still have units get an entry at all, so an empty group has no
                // key in the returned dictionary.
                if (kv.Value.UnitCount > 0)
                {
                    // A group with no entry, or with an explicit no-target, is given
                    // Target.NoTarget() rather than being left out, so callers can index every
                    // living group.
                    if (targets.ContainsKey(kv.Key) && !targets[kv.Key].IsNoTarget)
                    {
                        Target target = targets[kv.Key];
                        if (target.BuildingToAttack != null)
                        {
                            // A destroyed building is detected only through its health reaching
                            // zero; the target is then replaced, not removed.
                            if (target.BuildingToAttack.Health > 0)
                            {
                                newTargets.Add(kv.Key, target);
                            }
                            else
                            {
                                newTargets.Add(kv.Key, Target.NoTarget());
                            }
                        }
                        
                        else if (
                            analyzer.GroupInfo[target.PlayerIndex.Value].ContainsKey(target.Group) &&
                            analyzer.GroupInfo[target.PlayerIndex.Value][target.Group].UnitCount > 0
                            )
                        {
                            // A unit target stays valid only while the enemy group still exists in
                            // the analyzer and has at least one unit.
                            newTargets.Add(kv.Key, target);
                        }
                        else 
                        {
                            newTargets.Add(kv.Key, Target.NoTarget());
                        }
                       
                    }
                    else
                    {
                        newTargets.Add(kv.Key, Target.NoTarget());
                    }
                }
            }

            // now we don't need the old Target-Dictionary
            targets = newTargets;
        }

        /// <summary>
        /// Tries to find a combination of attacking troops which actually has a chance on the given target.
        /// The chosen group is the one with the least total unit count out of all combinations which have a chance.
        /// If there is no such combination, null is returned.
        /// </summary>
        public List<int> FindAttackForce(List<int> troops, Target target)
        {
            // An empty list gives null, the same as "no combination has a chance".
            if (troops.Count == 0)
                return null;
                   
            // Sizes are tried from one group upward and the first size with any winning
            // combination returns, so fewer groups always beats fewer units. Among combinations of
            // that size, the one with the smallest total unit count wins.
            for (int r = 1; r <= troops.Count; r++)
            {
                List<int> bestTroops = null;
                int bestTroopsCount = Int32.MaxValue;

                // The options are index lists into troops, not group ids; for 4 troops and r = 2
                // this gives 6 combinations.
                List<List<int>> options = MyMath.NOutOfMUnsortedAndWithoutRepeatings(r, troops.Count);
                
                for (int i = 0; i < options.Count; i++)
                {
                    List<int> attackingTroops = new List<int>();

                    for (int j = 0; j < r; j++)
                    {
                        attackingTroops.Add(troops[options[i][j]]);
                    }

                    if (HasChanceAgainst(attackingTroops, target))
                    {
                        int unitCount = 0;

                        foreach (int group in attackingTroops)
                        {
                            unitCount += analyzer.GroupInfo[playerIndex][group].UnitCount;
                        }

                        // The strict comparison keeps the first combination found when unit totals
                        // tie.
                        if (unitCount < bestTroopsCount)
                        {
                            bestTroops = attackingTroops;
                            bestTroopsCount = unitCount;
                        }
                    }   
                }

                // If bestTroopsCount is still MaxValue, nothing of size r had a chance, so the
                // next larger size is tried.
                if (bestTroopsCount < Int32.MaxValue)
                {
                    return bestTroops;
                }
            }

            return null;
        }


        /// <summary>
        /// computes the value of the ability to defend affected by the given building.
        /// Enemy units and constructed enemy towers around the building count,
        /// owned ones do not.
        /// </summary>
        public float defenderValueOfBuilding(Building building)
        {
            float value = 0;
            // Every field a tower covers is visited by the circle, so each field adds
            // cavalryEquivalentsOfTower / towerArea. A fully covered tower then adds about
            // cavalryEquivalentsOfTower in total; with a 2x2 tower that is 5 / 4 = 1.25 per field.
            float towerArea = GameParameter.Get.SizeX(EntityType.Tower) * GameParameter.Get.SizeY(EntityType.Tower);
            
            game.Level.ApplyOnCircle((int)building.CenterPosition.X, (int)building.CenterPosition.Y, defenderValueOfBuildingRadius,
                delegate(int x, int y, Field f)
                {
                    if (f.Unit != null)
                        value += (f.Unit.PlayerIndex == playerIndex) ? 0 : 1;

                    // The attacked building itself is excluded, so a tower target is not counted
                    // twice. HasChanceAgainst adds it separately as cavalryEquivalentsOfTower.
                    if (f.Building != null && f.Building != building && f.Building.Type == EntityType.Tower && f.Building.IsConstructed)
                    {
                        float factor = cavalryEquivalentsOfTower / towerArea;
                        value += (f.Building.PlayerIndex != playerIndex) ? factor : 0;
                    }
                }
            );

            return value;
        }


        /// <summary>
        /// Determines whether we have a chance against a specific player.
        /// </summary>
        public bool HasChanceAgainst(List<int> groups, Target target)
        {
            // Only a no-target is rejected here. A unit target needs Group != -1 and a valid
            // PlayerIndex, otherwise enemy stays null and is dereferenced below.
            if (target.IsNoTarget)
                return false;

            GroupInformation enemy = null;

            if (target.Group != -1)
            {
                enemy = analyzer.GroupInfo[target.PlayerIndex.Value][target.Group];
            }

            EntityType opponentsType = (target.BuildingToAttack != null) ? target.BuildingToAttack.Type : enemy.Type;

            float weAttack = 0;

            foreach (int group in groups)
                weAttack += analyzer.GroupInfo[playerIndex][group].UnitCount * EntityTypeHelper.AttackStrength(analyzer.GroupInfo[playerIndex][group].Type, opponentsType);
            
            if (target.BuildingToAttack == null)
            {
                return weAttack > superiorityFactor * enemy.UnitCount;
            }
            else
            {
                if (target.BuildingToAttack.Type == EntityType.Tower)
                {
                    // A tower is counted as its own cavalryEquivalentsOfTower defenders plus
                    // whatever stands around it. Other buildings count only their surroundings, so
                    // an undefended one needs weAttack > 0.
                    return weAttack > superiorityFactor * (cavalryEquivalentsOfTower + defenderValueOfBuilding(target.BuildingToAttack));
                }
                else
                {
                    return weAttack > superiorityFactor * (defenderValueOfBuilding(target.BuildingToAttack));
                }
            }
        }


        /// <summary>
        /// counts how many of our own buildings and units are near to an unit target
        /// </summary>
        public int threatLevelOfApproach(Position pos)
        {
            // The score is positive for things of ours worth protecting. An enemy headed near our
            // HQ weighs most, and a finished tower lowers the need to defend.
            float radius = 5.0f;
            int value = 0;

            game.Level.ApplyOnCircle(pos.X, pos.Y, radius,
                delegate(int x, int y, Field f)
                {
                    if (f.Unit != null && f.Unit.PlayerIndex == playerIndex)
                        value += 1;

                    if (f.Building != null && f.Building.PlayerIndex == playerIndex)
                    {
                        switch (f.Building.Type)
                        {
                            case EntityType.Barracks:
                                value += 50;
                                break;

                            case EntityType.Tower:
                                // A constructed tower defends itself (-10), while one under
                                // construction is vulnerable (+20) and also gets the +5 below.
                                value += f.Building.IsConstructed ? -10 : 20;
                                break;

                            default:
                                value += 3;
                                break;
                        }

                        if (!f.Building.IsConstructed)
                            value += 5;
                    }
                }
            );          

            return value;
        }


        /// <summary>
        /// Sorts the targets after their worth for this players chance.
        /// This is used for figuring out where to attack first and what enemy
        /// is the most dangerous of many and so on
        /// </summary>
        public List<Target> calculateAllTargetsAgainst(Microsoft.Xna.Framework.PlayerIndex opponent, bool attack, out Target mostUrgentDefenceTarget)
        {
            // We list all possible targets
            List<int> targets = new List<int>();
            // Start from every group of the opponent; groups already approaching us are dropped
            // next, so they are listed only once, as defence targets.
            foreach (KeyValuePair<int, GroupInformation> kv in analyzer.GroupInfo[opponent])
            {
                targets.Add(kv.Key);
            }

            // Left only not targest which are not already targets
            // of our units
            foreach (PlayersGroup pGroup in analyzer.ApprochingEnemyGroups(playerIndex))
            {
                if (pGroup.PlayerIndex == opponent)
                {
                    targets.Remove(pGroup.Group);
                }
            }

            List<Target> targetList = new List<Target>();
            List<int> scoreList = new List<int>();

            // add all targets(buildings) and their score
            if (attack)
            {
                // The building nearest our base centre gets +100, and each defender near a
                // building costs 10 points.
                Building nearestBuilding = analyzer.NearestBuildingFormPlayerToPosition(opponent,
                                                                                        analyzer.BaseCenter(playerIndex));
                foreach (Building building in game.Level.Buildings[opponent])
                {
                    Target target = new Target(opponent, building.Group, building);
                    targetList.Add(target);
                    scoreList.Add(calculateScoreOfOpponentsBuilding(building) +
                                    ((building == nearestBuilding) ? 100 : 0) -
                                    (int)(10 * defenderValueOfBuilding(building)));
                }
            }

            // add all target approaches only with them which
            // need defending

            mostUrgentDefenceTarget = null;
            int maxThreat = Int32.MinValue;
            foreach (PlayersGroup pGroup in analyzer.ApprochingEnemyGroups(playerIndex))
            {
                GroupInformation group = analyzer.GroupInfo[pGroup.PlayerIndex][pGroup.Group];
                // Threat is tripled so that approaching groups usually outrank plain attack
                // targets, which score 0.
                int value = 3 * threatLevelOfApproach(group.UnitTarget);

                Target target = new Target(pGroup.PlayerIndex, pGroup.Group, null);

                targetList.Add(target);
                scoreList.Add(value);

                // Ties keep the first approach found. mostUrgentDefenceTarget stays null when
                // nothing is approaching, even when attack is false.
                if (value > maxThreat)
                {
                    maxThreat = value;
                    mostUrgentDefenceTarget = target;
                }
            }

            // from this group we are allowed to attack most groups
            if (attack)
            {
                foreach (int id in targets)
                {
                    if (analyzer.GroupInfo[opponent][id].UnitCount > 0)
                    {
                        Target target = new Target(opponent, id, null);

                        targetList.Add(target);
                        scoreList.Add(0);
                    }
                }
            }

            // Sort the attack scores

            List<Target> sortedTargets = new List<Target>();

            // Selection sort by descending score. Equal scores keep their insertion order:
            // buildings, then approaches, then groups.
            while (targetList.Count > 0)
            {
                // find maximum
                int maxElement = 0;
                for (int i = 1; i < targetList.Count; i++)
                {
                    if (scoreList[i] > scoreList[maxElement])
                    {
                        maxElement = i;
                    }
                }

               
                sortedTargets.Add(targetList[maxElement]);
                targetList.RemoveAt(maxElement);
                scoreList.RemoveAt(maxElement);
            }

            // Now the different approaches are sorted
            return sortedTargets;
        }


        /// <summary>
        /// how good is attacking a other players building at this moment ?
        /// </summary>
        private int calculateScoreOfOpponentsBuilding(Building building)
        {
            // Every building starts at 10, so a plain finished building still ranks above a group
            // target, which scores 0.
            int score = 10;

            // The feared enemy is dangerous
            if (building.Type == EntityType.Barracks)
            {
                score += 200;
            }

            // What is not finished yet, will cause no trouble.
            if (!building.IsConstructed)
            {
                score += 20;
            }

            if (building.Type == EntityType.Tower)
            {
                score += 20;

                // An unfinished enemy tower gets 20 + 20 + 50 = 90 on top of the base 10.
                if (!building.IsConstructed)
                {
                    score += 50;
                }
                else
                {
                    // Towers which are in combat are urgent
                    foreach (Vector2 pos in building.LastAttacked)
                    {
                        Field field = game.Level.Playground[(Position)pos];
                        if (field.Building != null && field.Building.PlayerIndex == playerIndex)
                        {
                            if (field.Building.Type == EntityType.Tower)
                            {
                                if (field.Building.IsConstructed)
                                {
                                    score += 20;
                                }
                                else
                                {
                                    score += 60;
                                }
                            }
                            else if (field.Building.Type == EntityType.Barracks)
                            {
                                score += 100;
                            }
                            else
                            {
                                score += 40;
                            }
                        }
                    }
                }
            }

            // do not kill unfinished builings in our teritorium
            if (building.EnemyTerritorium && building.Opponent == playerIndex)
            {
                // This overrides every bonus above, pushing such buildings to the end of the
                // sorted list.
                score = -1000;
            }

            return score;
        }


        /// <summary>
        /// determines the best group to build a specific unittype.
        /// This is calculated via the queue length.
        /// </summary>
        public int? BestGroupForNewUnit(EntityType unitType)
        {
            int? bestGroup = null;

            int bestQueueLength = Int32.MaxValue;
            foreach (KeyValuePair<int, GroupInformation> group in analyzer.GroupInfo[playerIndex])
            {
                // The strict less-than means the first group with the shortest queue wins ties.
                // The result is null when no group of ours of that type has a building.
                if (group.Value.IsThereABuilding &&
                    group.Value.Type == unitType && 
                    group.Value.UnitsQueued < bestQueueLength)
                {
                        bestQueueLength = group.Value.UnitsQueued;
                        bestGroup = group.Key;
                }
            }

            return bestGroup;
        }


        /// <summary>
        /// calculates the best new type for a unit in view of everything (terrain, resources, counter types...)
        /// </summary>
        public EntityType BestNextUnit()
        {
            // count enemy units
            Dictionary<EntityType, int> enemyUnitCount = new Dictionary<EntityType, int>();
            foreach (EntityType unitType in EntityTypeHelper.GetEntitiesList())
            {
                enemyUnitCount.Add(unitType, 0);
                foreach (PlayerIndex opponent in PlayerIndexHelper.AllEnemyPlayersList(playerIndex))
                {
                    enemyUnitCount[unitType] += analyzer.EntityCount(opponent, unitType);
                }
            }

            // calculate our needs
           
            int totalCavalry = enemyUnitCount[EntityType.Cavalry] + 
                               cavalryEquivalentsOfTower * enemyUnitCount[EntityType.Tower];

           
            int totalArchers = enemyUnitCount[EntityType.Archer];
            int totalInfantry = enemyUnitCount[EntityType.Warrior];

            totalCavalry -= analyzer.EntityCount(playerIndex, EntityTypeHelper.StrongUnitAgainst(EntityType.Cavalry));
            totalArchers -= analyzer.EntityCount(playerIndex, EntityTypeHelper.StrongUnitAgainst(EntityType.Archer));
            totalInfantry -= analyzer.EntityCount(playerIndex, EntityTypeHelper.StrongUnitAgainst(EntityType.Warrior));

            // Needs already covered by our counter units are clamped at zero so they cannot cancel
            // other needs.
            if (totalCavalry < 0)
                totalCavalry = 0;
            if (totalArchers < 0)
                totalArchers = 0;
            if (totalInfantry < 0)
                totalInfantry = 0;

            // Use a random value to generate our decission
            int totalOverall = totalCavalry + totalArchers + totalInfantry;
            // With no unmet need, Infantry is the fixed default. random.Next would also return 0
            // for an empty range.
            if (totalOverall == 0)
            {
                return EntityType.Warrior;
            }

            // A weighted draw: with cavalry 3, infantry 1 and archers 2, values 0-2 pick the
            // counter to cavalry, 3 picks the counter to infantry, and 4-5 pick the counter to
            // archers.
            int draw = random.Next(0, totalOverall);

            // bound the value back to 
            if (draw < totalCavalry)
                return EntityTypeHelper.StrongUnitAgainst(EntityType.Cavalry);
            if (draw < totalCavalry + totalInfantry)
                return EntityTypeHelper.StrongUnitAgainst(EntityType.Warrior);
            return EntityTypeHelper.StrongUnitAgainst(EntityType.Archer);
        }


        /// <summary>
        /// number of different types of attack units for the given player
        /// </summary>
        public int TotalAttackValue(PlayerIndex playerIndex)
        {
            return analyzer.EntityCount(playerIndex, EntityType.Archer) +
                analyzer.EntityCount(playerIndex, EntityType.Cavalry) +
                analyzer.EntityCount(playerIndex, EntityType.Warrior);
        }


        /// <summary>
        /// number of different types of defence units for the given player
        /// </summary>
        public int TotalDefenseValue(PlayerIndex playerIndex)
        {
            int towers = 0;

            foreach (Building building in game.Level.Buildings[playerIndex])
            {
                if (building.Type == EntityType.Tower && building.IsConstructed)
                {
                    towers++;
                }
            }

            return 
                analyzer.EntityCount(playerIndex, EntityType.Archer) +
                analyzer.EntityCount(playerIndex, EntityType.Cavalry) +
                analyzer.EntityCount(playerIndex, EntityType.Warrior) +
                cavalryEquivalentsOfTower * towers;
        }


        /// <summary>
        /// calculates a value of danger for the requested player
        /// </summary>
        public int DangernessOfPlayer(PlayerIndex player)
        {
            if (game.Level.GameOver[player])
                return 0;

            int value = 0;

            value += 20 * analyzer.EntityTotalCount(player, EntityType.Archery);
            value += 20 * analyzer.EntityTotalCount(player, EntityType.Stable);
            value += 20 * analyzer.EntityTotalCount(player, EntityType.Mine);

            value += 4 * analyzer.EntityTotalCount(player, EntityType.Archer);
            value += 4 * analyzer.EntityTotalCount(player, EntityType.Cavalry);
            value += 4 * analyzer.EntityTotalCount(player, EntityType.Warrior);
            
            value += 35 * analyzer.EntityTotalCount(player, EntityType.Tower);
            value += 100 * analyzer.EntityTotalCount(player, EntityType.Barracks);

            //for exploitation, make players with much money look dangerous
            value += (int)(0.6f * game.Level.Resources[player] / 50.0f);

            return value;
        }


        /// <summary>
        /// The player which is the most dangerous one in this level
        /// </summary>
        public PlayerIndex MostDangerousEnemyPlayer()
        {
            return MostDangerousPlayerFromList(PlayerIndexHelper.AllEnemyPlayersList(playerIndex));
        }

        /// <summary>
        /// Most dangerous player out of a list
        /// </summary>
        public PlayerIndex MostDangerousPlayerFromList(List<PlayerIndex> playerList)
        {
            // If the list is empty, the result is our own player index.
            PlayerIndex mostDangerous = playerIndex;
            int maxDanger = 0;

            foreach (PlayerIndex player in playerList)
            {
                int danger = DangernessOfPlayer(player);

                // Because the comparison is >=, the last of equally dangerous players wins, and a
                // player scoring 0 can still be chosen.
                if (danger >= maxDanger)
                {
                    maxDanger = danger;
                    mostDangerous = player;
                }
            }

            return mostDangerous;
        }


        /// <summary>
        /// where shoud be a mine build?, 
        /// null if no find any place
        /// </summary>
        public Vector2? BestPlaceForMine()
        {
            Position best = new Position(0, 0);
            bool foundAny = false;

            // The loop stops at the first spot a mine can be placed, scanning column by column
            // from x = 0. best always holds the last spot tried, which is the placeable one when
            // foundAny is true.
            for (int x = 0; x <= game.Level.Playground.XSize - GameParameter.Get.SizeX(EntityType.Mine) && !foundAny; x++)
            {
                for (int y = 0; y <= game.Level.Playground.YSize - GameParameter.Get.SizeY(EntityType.Mine) && !foundAny; y++)
                {
                    Position topLeft = new Position(x, y);

                    foundAny = game.Level.IsPlaceableAtTopLeft(playerIndex, topLeft, EntityType.Mine, true);
                    best = topLeft;
                }
            }

            if (foundAny)
            {
                // The top-left corner is converted into the mine's centre, unlike
                // BestPlaceForBuilding, which returns a top-left corner.
                return Building.CenterPositionFromTopLeftCorner(EntityType.Mine, best);
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// A random place in our own base. May return null if we have no base
        /// </summary>
        public Vector2? RandomPlaceInMyBase()
        {
            Vector2 randomTarget = new Vector2(0, 0);
            bool foundRandom = false;

            // At least 100 influenced fields are required. This makes it likely that the rejection
            // sampling below ends soon, but the loop has no upper bound.
            if (analyzer.InfluenceAreaCount(playerIndex) < 100)
                return null;

            while (!foundRandom)
            {
                randomTarget = new Vector2(random.Next(0, game.Level.Playground.XSize), random.Next(0, game.Level.Playground.YSize));
                // Influence is stored by player, not by PlayerIndex, so the index is mapped first.
                foundRandom = (game.Level.InfluenceArea[(int)randomTarget.X, (int)randomTarget.Y].MostInfluence ==
                                PlayerIndexHelper.PlayerIndexToPlayer[playerIndex]);
            }

            return randomTarget;
        }


        /// <summary>
        /// calculates a score for a position and a building type:
        /// higher value is better
        /// </summary>
        private int calculateHeuristicForBuilding(EntityType type, Position buildingTopLeft, bool explore)
        {
            int score = 0;

            // looking at the outer border
            Position topLeft = buildingTopLeft - new Position(1, 1);
            Position bottomRight = buildingTopLeft + GameParameter.Get.Size(type);

            game.Level.ApplyOnUnfilledRectangle(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y,
                delegate(int x, int y, Field f)
                {
                    if (game.Level.InfluenceArea.IsBorder(x, y))
                    {
                        if (explore)
                        {
                            score += 100;
                        }
                        else
                        {
                            // When not exploring, the influence border draws towers and repels
                            // other buildings. When exploring, it draws every type.
                            score += (type == EntityType.Tower) ? (30) : (-30);
                        }
                    }

                    // constructions of tower next to our hq are good (for a good 'circle of towers')
                    // but never near a tower
                    if (f.Building != null)
                    {
                        if (f.Building.Type == EntityType.Barracks && type == EntityType.Tower)
                        {
                            score += 20;
                        }
                        else if (f.Building.Type == EntityType.Tower)
                        {
                            score += -45;
                        }
                        else
                        {
                            score += -100;
                        }
                    }

                    // towers on forests are nice, especially in the middle of our area
                    if (type == EntityType.Tower && f.Surface == FieldSurfaceType.Ruins)
                        score += 40;
                }
            );

            // acros the first we have no influence
            topLeft -= new Position(1, 1);
            bottomRight += new Position(1, 1);

            game.Level.ApplyOnUnfilledRectangle(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y,
                delegate(int x, int y, Field f)
                {
                    if (game.Level.InfluenceArea.IsBorder(x, y))
                    {
                        score += (type == EntityType.Tower) ? 5 : -15;
                    }

                    // on the second border bonus fort towers next to hqs
                    if (f.Building != null)
                    {
                        if (f.Building.Type == EntityType.Barracks && type == EntityType.Tower)
                        {
                            score += 40;
                        }
                        else if (f.Building.Type == EntityType.Tower)
                        {
                            score += 30;
                        }
                        else
                        {
                            score -= 30;
                        }
                    }
                }
            );

            // and acros the second we have no influence
            topLeft -= new Position(1, 1);
            bottomRight += new Position(1, 1);

            game.Level.ApplyOnUnfilledRectangle(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y,
                delegate(int x, int y, Field f)
                {
                    if (f.Building != null)
                    {
                        // Any building in the third ring adds points, which pulls new buildings
                        // towards existing ones without touching them.
                        score += 15;
                    }
                }
            );

            return score;
        }


        /// <summary>
        /// calculates the best playground position to place a building of a specific type
        /// null if there is no valid place
        /// </summary>
        public Vector2? BestPlaceForBuilding(EntityType type, bool explore)
        {
            Vector2? ret = null;

            int bestScore = Int32.MinValue;

            // iterate over all fields (except those out of playground) and look,
            // if the building with its topleft corner there is placeable and give
            // each pair a score.
            for (int x = 0; x <= game.Level.Playground.XSize - GameParameter.Get.SizeX(type); x++)
            {
                for (int y = 0; y <= game.Level.Playground.YSize - GameParameter.Get.SizeY(type); y++)
                {

                    if (game.Level.IsPlaceable(playerIndex, new Vector2(x, y), type, true))
                    {
                        // end of the algorithm for a single position calculation

                        int score = calculateHeuristicForBuilding(type, new Position(x, y), explore);

                        // add some randomness
                        score = (int)(score * (0.001f * random.Next(-400, 401) + 1.0f));

                        // at what goes this position to comparison ?
                        if (score > bestScore)
                        {
                            bestScore = score;
                            // The returned vector is the top-left corner that was tested, not the
                            // centre.
                            ret = new Vector2(x, y);
                        }
                    }
                }
            }
            return ret;

        }


        /// <summary>
        /// Finds the best place for the toewr, or null if there is no (known) possiblity
        /// </summary>
        public Vector2? BestPlaceForTower(PlayerIndex opponent)
        {
            // return null if there is no point building towers cause we havn't
            // got any information about the playground
            if (game.Level.GameOver[opponent])
            {
                return null;
            }

            Vector2? betterPlaceForTower = null;

            // for placing a good tower try to find a a point
            // which is as near as possible to the line between
            // the players on the center of his fields
            Vector2 myCenter = analyzer.BaseCenter(playerIndex);
            Vector2 oppCenter = analyzer.BaseCenter(opponent);

            // now try to place towers in the line between the bases. however
            // do not hit any other players buldings
            float lineCoordinate = 0.0f;

            
            float distanceX = Math.Abs(myCenter.X - oppCenter.X);
            float distanceY = Math.Abs(myCenter.Y - oppCenter.Y);

            bool isMaxX;
            bool isHigherAfter;

            // The line is walked along its longer axis, so each step moves at most one field on
            // the other axis.
            if (distanceX > distanceY)
            {
                // we use interpolation on the x axis
                isMaxX = true;
                isHigherAfter = oppCenter.X < myCenter.X;
                // The walk starts at the opponent's centre and steps towards ours, so the first
                // placeable spot closest to the enemy wins.
                lineCoordinate = oppCenter.X;
            }
            else
            {
                // we use interpolation on the y axis
                isMaxX = false;
                isHigherAfter = oppCenter.Y < myCenter.Y;
                lineCoordinate = oppCenter.Y;
            }


            // iterate hwile we find a point
            bool foundBetterPlaceForTower = false;

            while (!foundBetterPlaceForTower)
            {
                if (isMaxX)
                {
                    betterPlaceForTower = MyMath.interpolateStraightLineX(myCenter, oppCenter, lineCoordinate);
                }
                else
                {
                    betterPlaceForTower = MyMath.interpolateStraightLineY(myCenter, oppCenter, lineCoordinate);
                }

                if (betterPlaceForTower.HasValue)
                {
                    // A jitter of -5 to 5 fields on each axis spreads repeated towers. A spot with
                    // no interpolated point is tested at (-1, -1), so it should never count as
                    // placeable.
                    betterPlaceForTower += new Vector2(random.Next(-5, 6), random.Next(-5, 6));
                }

                foundBetterPlaceForTower = game.Level.IsPlaceable(playerIndex,
                                                                  betterPlaceForTower.HasValue
                                                                      ? betterPlaceForTower.Value
                                                                      : new Vector2(-1, -1),
                                                                  EntityType.Tower, true);

                if (isHigherAfter)
                    lineCoordinate++;
                else
                    lineCoordinate--;

                // if we look outside the level no better place is found
                if (lineCoordinate > Math.Max(game.Level.Playground.XSize, game.Level.Playground.YSize) ||
                    lineCoordinate < 0)
                {
                    betterPlaceForTower = null;
                    foundBetterPlaceForTower = true;
                }
            }

            return betterPlaceForTower;
        }

        public override string ToString()
        {
            return "Heuristics for PlayerIndex." + playerIndex;
        }

        /// <summary>
        /// Creates an instance of heuristics.
        /// </summary>
        /// <param name="playerIndex">id of the player the methods are proposed for</param>
        public Heuristics(PlayerIndex playerIndex, GameState.Game game, GameTime gameTime)
        {
            this.playerIndex = playerIndex;
            this.game = game;
            analyzer = LevelAnalyzer.GetInstance(game, gameTime);
            // The seed is only the current millisecond, 0 to 999, so instances created close
            // together may share random sequences.
            random = new Random(DateTime.Now.Millisecond);
        }
    }
}
