/*
 * Advances a four-player real-time strategy match by one frame: units move along their paths, idle
 * units pick nearby enemies, units and towers trade hits, buildings are built, healed and
 * captured, unit production runs and resources flow. Update drives it all, calling each per-player
 * step for players One to Four in a fixed order. Movement, construction, production, income and
 * healing run on every call; combat, auto-targeting and influence run only once their own time
 * gate has passed. Damage for all players is gathered into UnhandledHits before any of it is
 * applied and the dead are removed. Kill rewards and income collect in a fractional per-player
 * bonus that is paid into Level.Resources in whole units, and units, buildings, the playground
 * grid, resources and the influence map are all shared through the Level.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

using Utilities;
using RTSGameParameter;
using PathFinder;
using Sound;

namespace GameState
{
    public class MainLogic
    {
        /// <summary>
        /// Radius in grid cells with two uses: the square search window of idle units in
        /// updateBattles and the radius passed to AddInfluence in updateInfluences, so changing it
        /// changes both.
        /// </summary>
        private const int BattleSenseRadius = 5;
        /// <summary>
        /// Game-time gates in milliseconds for the attack, auto-targeting and influence passes;
        /// Update runs a pass only once strictly more than this many milliseconds have passed since
        /// its timestamp, e.g. an attack pass at 1000 ms makes the next one wait until after 1080
        /// ms.
        /// </summary>
        private const int attackTimeThreshold = 80;
        private const int battleTimeThreshold = 50;
        private const int influenceTimeThreshold = 500;
        /// <summary>
        /// Receives destroy and create notifications from DeleteUnit, DeleteBuilding and the
        /// ownership change in updateBuildingsTerritorium.
        /// </summary>
        private EventDispatcher eventDispatcher;
        private int updateCounter;
        /// <summary>
        /// Path-finding work queue; Update commits it each frame and, once it reports Ready,
        /// initialises it again from the level and queues every player's units.
        /// </summary>
        private PathFinderWorkerQueue pathFinderWorker;
        private Level level;
        /// <summary>
        /// Pending resource change per player, kept as a float so fractions from per-millisecond
        /// income and kill rewards add up; payOutResourceBonus moves the whole-number part into
        /// Level.Resources and keeps the remainder. Only the four keys added in the constructor
        /// exist.
        /// </summary>
        private Dictionary<PlayerIndex, float> resourceBonus;
        /// <summary>
        /// Game times of the last influence, attack and auto-targeting passes; they start at zero
        /// and SetForContinue moves all three to the current time.
        /// </summary>
        private TimeSpan lastInfluenceUpdate;
        private TimeSpan lastAttackUpdate;
        private TimeSpan lastBattleUpdate;
        /// <summary>
        /// Built from the configuration input in the constructor and updated only inside the
        /// influence pass of Update.
        /// </summary>
        private GameConfiguration gameConfiguration;
        private Sound.Sound sound;

        /// <summary>
        /// Ties the logic to one level and seeds a zero entry for each of the four players in the
        /// pending bonus and in the level's ResourcePlunder table. Dictionary.Add throws on an
        /// existing key, so the level's ResourcePlunder must not already hold these players.
        /// </summary>
        public MainLogic(Level level, EventDispatcher eventDispatcher, Sound.Sound sound, GameTime gameTime, GameConfigurationInput gameConfigurationInput)
        {
            this.level = level;
            this.eventDispatcher = eventDispatcher;
            this.pathFinderWorker = new PathFinderWorkerQueue();
            // Initialised against this level at construction; Update calls Init again with the
            // same level whenever the worker reports Ready.
            this.pathFinderWorker.Init(level);
            this.resourceBonus = new Dictionary<PlayerIndex, float>();
            this.resourceBonus.Add(PlayerIndex.One, 0.0f);
            this.resourceBonus.Add(PlayerIndex.Two, 0.0f);
            this.resourceBonus.Add(PlayerIndex.Three, 0.0f);
            this.resourceBonus.Add(PlayerIndex.Four, 0.0f);
            this.sound = sound;
            this.level.ResourcePlunder.Add(PlayerIndex.One, 0.0f);
            this.level.ResourcePlunder.Add(PlayerIndex.Two, 0.0f);
            this.level.ResourcePlunder.Add(PlayerIndex.Three, 0.0f);
            this.level.ResourcePlunder.Add(PlayerIndex.Four, 0.0f);

            this.gameConfiguration = new GameConfiguration(gameConfigurationInput);
        }

        /// <summary>
        /// Adds to the pending bonus rather than to Level.Resources, so the amount reaches the
        /// player only at the next updateResource payout; a negative value works as a charge, e.g.
        /// -2.5 with no other income pays out -2 if the balance can cover it and leaves -0.5
        /// pending.
        /// </summary>
        public void GiveResource(PlayerIndex playerIndex, float value)
        {
            this.resourceBonus[playerIndex] += value;
        }

        public AStar AStar
        {
            get { return this.pathFinderWorker.AStar; }
        }

        /// <summary>
        /// When a tower or archer strikes a warrior or cavalry unit that is not walking a path, the
        /// victim's target becomes the attacker's cell, with both coordinates truncated. The change
        /// goes through setUnitTarget, so it is dropped if the victim changed target less than 500
        /// ms ago. Called once per strike from calculateEntityReceivedHits.
        /// </summary>
        public void Revenge(Entity attacker, Unit victim, GameTime gameTime)
        {
            if ((attacker.Type == EntityType.Tower ||
                attacker.Type == EntityType.Archer) &&
                (victim.Type == EntityType.Warrior ||
                victim.Type == EntityType.Cavalry))
            {
                // Victims already following a path keep their route.
                if (victim.TargetPath == null)
                {
                    this.setUnitTarget(victim, new Position((int) attacker.Position.X, (int) attacker.Position.Y), gameTime);
                }
            }
        }

        /// <summary>
        /// Empties LastAttacked on every unit and building of the player; Update runs it just
        /// before an attack pass, so LastAttacked ends up holding only the positions struck in the
        /// latest pass.
        /// </summary>
        private void resetLastAttacks(PlayerIndex playerIndex)
        {
            foreach (Building b in this.level.Buildings[playerIndex])
            {
                b.ClearLastAttack();
            }

            foreach (Unit u in this.level.Units[playerIndex])
            {
                u.ClearLastAttack();
            }
        }


        /// <summary>
        /// Throttles target changes: the new target is taken only when more than 500 ms of game
        /// time have passed since TargetChangedTime, otherwise the call does nothing; a change at
        /// 10.0 s blocks further changes until after 10.5 s. Clearing TargetPath drops the old
        /// route, and since updateEntities skips units without a path the unit stands still until a
        /// new path is set.
        /// </summary>
        private void setUnitTarget(Unit unit, Position target, GameTime gameTime)
        {
            if ((gameTime.TotalGameTime - unit.TargetChangedTime).TotalMilliseconds > 500)
            {
                unit.Target = target;
                unit.TargetChangedTime = gameTime.TotalGameTime;
                unit.TargetPath = null;
            }
        }

        /// <summary>
        /// Auto-targeting for one player's units. A unit with no Target, not standing on the goal
        /// cell of its path, whose FollowTargetTime lies more than 2500 ms back and whose type may
        /// attack while moving gets the nearest visible enemy unit, or failing that an enemy
        /// building corner, as its new target.
        /// </summary>
        private void updateBattles(PlayerIndex playerIndex, GameTime gameTime)
        {
            foreach (Unit unit in this.level.Units[playerIndex])
            {
                // E.g. FollowTargetTime 10.0 s at game time 12.0 s gives 2000 ms, so the unit is
                // skipped until more than 2500 ms have passed.
                TimeSpan waitTime = gameTime.TotalGameTime - unit.FollowTargetTime;

                // Any Target, whether given by the player or set here, blocks auto-targeting, so
                // after one pick the unit is left alone until Target is cleared again, as archers
                // do in calculateEntityReceivedHits.
                if (unit.Target != null)
                {
                    continue;
                }

                // The cast compares cells, so a unit already standing on its path's goal cell is
                // not retargeted.
                if (unit.TargetPath != null && unit.TargetPath.Goal == (Position) unit.Position)
                {
                    continue;
                }

                if (waitTime.TotalMilliseconds <= 2500)
                {
                    continue;
                }

                int xPos = (int) unit.Position.X;
                int yPos = (int) unit.Position.Y;

                if (!GameParameter.Get.UnitMayAttackAndMove(unit.Type))
                {
                    continue;
                }

                // Enemy units win over buildings; the building search reaches three cells further
                // than this unit search.
                Position nextTarget = checkForNextBattle(unit.PlayerIndex, xPos, yPos, BattleSenseRadius);
                if (nextTarget == null)
                {
                    nextTarget = checkForNextDestruction(unit.PlayerIndex, xPos, yPos, BattleSenseRadius);
                }
                
                if (nextTarget == null)
                {
                    continue;
                }

                this.setUnitTarget(unit, nextTarget, gameTime);
            }
        }

        /// <summary>
        /// For one player's units: first drains resources from whichever other player dominates the
        /// unit's cell, then moves the unit along TargetPath by a distance scaled by frame time,
        /// unit speed and ground. The unit's playground cell is cleared before the move and set
        /// again at the end position, and the frame's total drain is added to the player's
        /// ResourcePlunder.
        /// </summary>
        private void updateEntities(PlayerIndex playerIndex, GameTime gameTime)
        {
            float bonus = 0.0f;
            foreach (Unit unit in this.level.Units[playerIndex])
            {
                // Saved before any movement, so OldPosition is the frame's start position even for
                // units that do not move.
                unit.OldPosition = unit.Position;

                // MostInfluence gives -1 for an unowned cell; any other value is a player number
                // comparable with PlayerIndexToPlayer.
                int influencePlayer = this.level.InfluenceArea[(int) unit.Position.X, (int) unit.Position.Y].MostInfluence;

                if (influencePlayer != -1 && influencePlayer != PlayerIndexHelper.PlayerIndexToPlayer[unit.PlayerIndex])
                {
                    // The drain grows with frame time, e.g. ResourceConquer 0.01 over 16 ms moves
                    // 0.16 per unit. It happens only when the balance checked here stays above
                    // zero after the deduction; otherwise nothing moves this frame.
                    float resources = GameParameter.Get.ResourceConquer * gameTime.ElapsedGameTime.Milliseconds;
                    if (this.level.Resources[(PlayerIndex) influencePlayer] - resources > 0)
                    {
                        bonus += resources;
                        this.level.Resources[unit.PlayerIndex] += resources;
                        this.level.Resources[PlayerIndexHelper.PlayerToPlayerIndex[influencePlayer]] -= resources;
                    }
                }

                if (unit.TargetPath == null)
                {
                    continue;
                }

                // Base step in cells is the milliseconds part of the frame time over 100, e.g. 16
                // ms gives 0.16; with speed 2 and ground factor 0.5 the unit may then travel 0.16
                // cells.
                float movingDistance = gameTime.ElapsedGameTime.Milliseconds / 100.0f;

                Vector2 pos = unit.Position;
                Position roundedPosition = (Position) pos;

                // The unit leaves its cell before walking so its own occupancy does not fail the
                // free-cell test on waypoint 0, which is its start cell; it is registered again on
                // its final cell after the loop.
                this.level.Playground[roundedPosition].Unit = null;

                float unitSpeed = GameParameter.Get.UnitSpeed(unit.Type);
                // The ground factor comes from the start cell alone and applies to the whole step,
                // even if the step crosses onto another surface.
                float factor = GameParameter.Get.GroundSpeedFactor(this.level.Playground[roundedPosition].Surface);
                movingDistance = movingDistance * unitSpeed * factor;
                // Index equal to the waypoint count means every waypoint has been passed.
                bool pathCompleted = (unit.TargetPath.Index == unit.TargetPath.WayPoints.Count);
                Position nextWayPoint = unit.TargetPath.CurrentWayPoint;

                // Spends the distance budget waypoint by waypoint. The loop stops when the budget
                // is used up, the path is done, or the next waypoint cell holds a unit or is not
                // Free; when blocked, the unit waits where it is and the rest of the budget is
                // lost.
                while ((movingDistance != 0) &&
                       (!pathCompleted) &&
                       (this.level.Playground[nextWayPoint].Unit == null) &&
                       (this.level.Playground[nextWayPoint].Type == Field.FieldType.Free)
                       )
                {
                    // Waypoints are cell indices; adding 0.5 aims at the cell centre.
                    Vector2 nextVectorWayPoint = new Vector2(nextWayPoint.X + 0.5f, nextWayPoint.Y + 0.5f);
                    // On the first segment the aim point is the unit's projection onto the line
                    // from waypoint 0 to waypoint 1, so a unit already past the start centre joins
                    // the line instead of walking back. Example: start centre (2.5,3.5), direction
                    // (1,0), unit at (3.0,3.8) gives projection 0.5 and aim point (3.0,3.5);
                    // reaching it counts as passing waypoint 0.
                    if (unit.TargetPath.Index == 0 && unit.TargetPath.WayPoints.Count > 1)
                    {
                        Vector2 vektorCurrentStart = unit.TargetPath.WayPoints[1] - unit.TargetPath.WayPoints[0];
                        vektorCurrentStart.Normalize();

                        Vector2 startPunkt = new Vector2(unit.TargetPath.WayPoints[0].X + 0.5f, unit.TargetPath.WayPoints[0].Y + 0.5f);
                        Vector2 entityVecStart = pos - startPunkt;

                        float punktProj = Vector2.Dot(vektorCurrentStart, entityVecStart);

                        if (punktProj > 0)
                        {
                            nextVectorWayPoint = punktProj * vektorCurrentStart + startPunkt;
                        }
                    }

                    Vector2 vector = nextVectorWayPoint - pos;
                    float distance = vector.Length();
                    // Budget shorter than the rest of the leg: move part way along the unit
                    // direction and end the loop.
                    if (movingDistance < distance)
                    {
                        Vector2 direction = vector;
                        direction.Normalize();
                        pos = pos + movingDistance * direction;
                        movingDistance = 0;
                    }
                    else if (movingDistance >= distance)
                    {
                        // Budget covers the leg: land on the aim point, carry the remainder and
                        // advance, e.g. a budget of 0.7 on a leg of 0.4 leaves 0.3 for the next
                        // waypoint.
                        pos = nextVectorWayPoint;
                        movingDistance = movingDistance - distance;
                        unit.TargetPath.Index++;
                        pathCompleted = (unit.TargetPath.Index == unit.TargetPath.WayPoints.Count);
                        // nextWayPoint is refreshed only while waypoints remain, so after the last
                        // one it still names the final waypoint for the path check after the loop.
                        if (!pathCompleted)
                            nextWayPoint = unit.TargetPath.CurrentWayPoint;
                    }
                }
                // falls der Einheit noch bewegt Restdistanz im Buffer ist, dann pruefen ob sie mit naechsten Weg im nächsten Field agieren muss...
                roundedPosition = (Position) pos;

                // Cell the position is clamped into when the unit has drifted off the path, so
                // after cutting a corner the unit is registered on a path cell.
                Position snapCell = null;

                // Mid-path the unit belongs in the previous or current waypoint cell; anywhere
                // else it is pulled into whichever of the two centres is nearer.
                if (unit.TargetPath.Index > 0 && unit.TargetPath.Index < unit.TargetPath.WayPoints.Count)
                {
                    Position previousWayPoint = unit.TargetPath.WayPoints[unit.TargetPath.Index - 1];
                    Position currentWayPoint = unit.TargetPath.WayPoints[unit.TargetPath.Index];

                    if ((roundedPosition.X != previousWayPoint.X || roundedPosition.Y != previousWayPoint.Y)
                        && (roundedPosition.X != currentWayPoint.X || roundedPosition.Y != currentWayPoint.Y))
                    {
                        float distxOld = (previousWayPoint.X + 0.5f) - pos.X;
                        float distyOld = (previousWayPoint.Y + 0.5f) - pos.Y;

                        // Squared distances keep the order of the real distances, so no square
                        // root is needed.
                        float oldDist = distxOld * distxOld + distyOld * distyOld;

                        float distxNew = (currentWayPoint.X + 0.5f) - pos.X;
                        float distyNew = (currentWayPoint.Y + 0.5f) - pos.Y;

                        float newDist = distxNew * distxNew + distyNew * distyNew;

                        // Example: previous (4,4), current (5,5), position (5.2,4.7) in cell
                        // (5,4); squared distance to (4.5,4.5) is 0.53 and to (5.5,5.5) is 0.73,
                        // so the unit snaps into (4,4). A tie goes to the current waypoint.
                        if (oldDist < newDist)
                        {
                            snapCell = previousWayPoint;
                        }
                        else
                        {
                            snapCell = currentWayPoint;
                        }
                    }
                }
                else if (unit.TargetPath.Index == 0)
                {
                    // Before waypoint 0 is passed the unit belongs in the start cell, so a
                    // position outside it is pulled back in; once the path is complete no snapping
                    // is done.
                    Position startWayPoint = unit.TargetPath.WayPoints[unit.TargetPath.Index];
                    if (roundedPosition.X != startWayPoint.X || roundedPosition.Y != startWayPoint.Y)
                    {
                        snapCell = startWayPoint;
                    }
                }

                if (snapCell != null)
                {
                    // Clamps X and Y into [cell + 0.0001, cell + 0.9999] so the rounded position
                    // falls inside the snap cell and not on its edge, e.g. snap cell x 4 turns
                    // pos.X 5.2 into 4.9999.
                    if (pos.X < snapCell.X + 0.0001f)
                        pos.X = snapCell.X + 0.0001f;
                    if (pos.X >= snapCell.X + 0.9999f)
                        pos.X = snapCell.X + 0.9999f;

                    if (pos.Y < snapCell.Y + 0.0001f)
                        pos.Y = snapCell.Y + 0.0001f;
                    if (pos.Y >= snapCell.Y + 0.9999f)
                        pos.Y = snapCell.Y + 0.9999f;

                    roundedPosition = (Position) pos;
                }

                // The unit is registered on the cell under its new position, matching the clearing
                // before the loop.
                this.level.Playground[roundedPosition].Unit = unit;
                unit.Position = pos;

                // The path is dropped when every waypoint is used or the next waypoint cell is no
                // longer Free, such as a wall or building; a cell blocked only by another unit
                // keeps the path, so the unit waits.
                if (unit.TargetPath.Index == unit.TargetPath.WayPoints.Count || this.level.Playground[nextWayPoint].Type != Field.FieldType.Free)
                {
                    unit.TargetPath = null;
                }
            }

            // Written once per call with the sum over all of the player's units.
            this.level.ResourcePlunder[playerIndex] += bonus;
        }

        /// <summary>
        /// Returns the nearest cell holding an enemy unit inside the square window around (xPos,
        /// yPos), with truncated distance below radius and no wall on the line to it, or null if
        /// none qualifies. Cells are scanned row by row and only a strictly closer hit replaces the
        /// pick, so on ties the first found wins.
        /// </summary>
        private Position checkForNextBattle(PlayerIndex playerIndex, int xPos, int yPos, int radius)
        {
            float minDist = 0;
            Position nextTarget = null;

            int xMin = xPos - radius;
            int yMin = yPos - radius;
            int xMax = xPos + radius;
            int yMax = yPos + radius;

            // Clip adjusts the four bounds in place before they index Playground.
            this.level.Clip(ref xMin, ref yMin, ref xMax, ref yMax);

            for (int y = yMin; y <= yMax; y++)
            {
                for (int x = xMin; x <= xMax; x++)
                {
                    // potenzziel angreifbare einheit gefunden ?
                    if (this.level.Playground[x, y].Unit != null && this.level.Playground[x, y].Unit.PlayerIndex != playerIndex)
                    {
                        // ist diese näher ?
                        int deltaX = x - xPos;
                        int deltaY = y - yPos;
                        // With radius 5, offset (3,4) gives 5.0, truncated 5, rejected; offset
                        // (4,2) gives 4.47, truncated 4, kept.
                        float dist = (float) Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

                        if ((int) dist >= radius)
                        {
                            continue;
                        }

                        if (nextTarget == null || dist < minDist)
                        {
                            // The wall test runs only for candidates that would win, so a closer
                            // enemy behind a wall does not hide a farther visible one.
                            if (!this.IsThereWall(new Vector2(xPos, yPos), new Vector2(x, y)))
                            {
                                minDist = dist;
                                nextTarget = new Position(x, y);
                            }
                        }
                    }
                }
            }
            return nextTarget;
        }

        /// <summary>
        /// Picks an enemy building to head for: scans every other player's buildings whose
        /// truncated distance from their Position is below radius + 3, prefers towers, then the
        /// nearest, and needs a wall-free line to the building centre. Returns one of the pick's
        /// two stored corners at random, or null if none qualifies.
        /// </summary>
        private Position checkForNextDestruction(PlayerIndex playerIndex, int xPos, int yPos, int radius)
        {
            Position nextTarget = null;
            Building nextBuilding = null;
            float minDist = 0.0f;

            // Maps 1 to 4 onto PlayerIndex One to Four; the searching player's own buildings are
            // skipped.
            for (int i = 1; i <= 4; i++)
            {
                PlayerIndex opponentPlayerIndex = PlayerIndex.One;
                switch (i)
                {
                    case 1:
                        opponentPlayerIndex = PlayerIndex.One;
                        break;
                    case 2:
                        opponentPlayerIndex = PlayerIndex.Two;
                        break;
                    case 3:
                        opponentPlayerIndex = PlayerIndex.Three;
                        break;
                    case 4:
                        opponentPlayerIndex = PlayerIndex.Four;
                        break;
                }
                if (playerIndex == opponentPlayerIndex)
                {
                    continue;
                }
                foreach (Building b in this.level.Buildings[opponentPlayerIndex])
                {
                    int deltaX = (int) b.Position.X - xPos;
                    int deltaY = (int) b.Position.Y - yPos;

                    float dist = (float) Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

                    // With radius 5 a building qualifies when its truncated distance is at most 7.
                    if ((int) dist >= radius + 3)
                    {
                        continue;
                    }

                    // The first visible candidate becomes the pick, whatever its type.
                    if (nextBuilding == null)
                    {
                        if (!this.IsThereWall(new Vector2(xPos, yPos), b.CenterPosition))
                        {
                            nextBuilding = b;
                            minDist = dist;
                        }
                    }
                    else
                    {
                        // Once a tower has been chosen, only a closer tower replaces it.
                        if (nextBuilding.Type != EntityType.Tower && b.Type == EntityType.Tower)
                        {
                            // A visible tower replaces a non-tower pick even when it is farther
                            // away.
                            if (!this.IsThereWall(new Vector2(xPos, yPos), b.CenterPosition))
                            {
                                nextBuilding = b;
                                minDist = dist;
                            }
                        }
                        else if (nextBuilding.Type != EntityType.Tower || b.Type == EntityType.Tower)
                        {
                            // Here both are towers or both are not, so distance decides, with ties
                            // keeping the earlier pick; a tower pick is never replaced by a
                            // non-tower.
                            if (dist < minDist)
                            {
                                if (!this.IsThereWall(new Vector2(xPos, yPos), b.CenterPosition))
                                {
                                    nextBuilding = b;
                                    minDist = dist;
                                }
                            }
                        }
                    }
                }
            }

            // A draw below 0.5 picks BottomRightCorner and any other draw TopLeftCorner; the two
            // tests together cover every value NextDouble returns.
            if (nextBuilding != null)
            {
                Random random = new Random();
                double draw = random.NextDouble();
                if (draw < 0.5)
                {
                    nextTarget = nextBuilding.BottomRightCorner;
                }
                if (draw >= 0.5)
                {
                    nextTarget = nextBuilding.TopLeftCorner;
                }
            }

            return nextTarget;
        }

        /// <summary>
        /// Gathers one attack pass for this player without changing health: each unit and
        /// constructed tower whose cooldown has run out collects enemies in reach, picks targets,
        /// adds the damage to their UnhandledHits, sets their Opponent and records the position in
        /// LastAttacked. Health changes only in handleAllUnitHits and handleAllBuildingHits, after
        /// all four players have attacked.
        /// </summary>
        private void calculateEntityReceivedHits(PlayerIndex playerIndex, GameTime gameTime)
        {
            #region SoldierUnits
            foreach (Unit u in this.level.Units[playerIndex])
            {
                // double.MaxValue marks an entity with no cooldown yet, so a new entity waits one
                // full waiting time before its first strike; e.g. at 10000 ms with a wait of 1200
                // ms it can first strike at 11200 ms.
                if (u.NextAttackTime == double.MaxValue)
                {
                    u.NextAttackTime = gameTime.TotalGameTime.TotalMilliseconds + GameParameter.Get.EntityAttackWaitingTime(u.Type);
                }

                if (u.NextAttackTime > gameTime.TotalGameTime.TotalMilliseconds)
                {
                    continue;
                }

                // Fresh lists per attacker, so one unit's candidates do not carry over to the
                // next.
                List<Unit> toHitUnits = new List<Unit>();
                List<Building> toHitBuildings = new List<Building>();

                if (u.Type == EntityType.Warrior ||    // Nahkämpfer
                    u.Type == EntityType.Cavalry)      // schwere Einheit
                {
                    // Melee reach is the 3x3 block around the unit's cell; the unit itself is
                    // filtered out by the player check.
                    this.level.ApplyOnRectangle((int) u.Position.X - 1, (int) u.Position.Y - 1, (int) u.Position.X + 1, (int) u.Position.Y + 1,
                        delegate(int x, int y, Field f)
                        {
                            if (f.Unit != null && f.Unit.PlayerIndex != playerIndex && u.UnitMayAttack())
                            {
                                toHitUnits.Add(f.Unit);
                            }

                            if (f.Building != null && f.Building.PlayerIndex != playerIndex && u.UnitMayAttack())
                            {
                                // A building covers several cells; removing before adding keeps it
                                // in the list once.
                                toHitBuildings.Remove(f.Building);
                                toHitBuildings.Add(f.Building);
                            }
                        });
                }

                if (u.Type == EntityType.Archer)
                {
                    // Archer reach is a square of half-width ArcherArrowDistance, so its corners
                    // are reached too; both units and buildings need a wall-free line from the
                    // archer.
                    this.level.ApplyOnRectangle((int) u.Position.X - GameParameter.Get.ArcherArrowDistance, (int) u.Position.Y - GameParameter.Get.ArcherArrowDistance, (int) u.Position.X + GameParameter.Get.ArcherArrowDistance, (int) u.Position.Y + GameParameter.Get.ArcherArrowDistance,
                          delegate(int x, int y, Field f)
                          {
                              if (f.Unit != null && f.Unit.PlayerIndex != playerIndex
                                && u.UnitMayAttack()
                                && !this.IsThereWall(u.Position, f.Unit.Position))  // keine mauer dazwischen
                              {
                                  toHitUnits.Add(f.Unit);
                              }

                              // Any enemy unit or building in the square clears the archer's
                              // Target, even one behind a wall, which makes the archer eligible
                              // again for auto-targeting in updateBattles.
                              if (f.Unit != null && f.Unit.PlayerIndex != playerIndex && u.UnitMayAttack())
                              {
                                  u.Target = null;
                              }

                              if (f.Building != null && f.Building.PlayerIndex != playerIndex && u.UnitMayAttack())
                              {
                                  u.Target = null;
                              }

                              if (f.Building != null && f.Building.PlayerIndex != playerIndex && u.UnitMayAttack()
                                && !this.IsThereWall(u.Position, f.Building.CenterPosition))  // keine mauer dazwischen
                              {
                                  toHitBuildings.Remove(f.Building);
                                  toHitBuildings.Add(f.Building);
                              }
                          });
                }

                // The cooldown restarts only when something was in reach; an attacker with nothing
                // in reach stays ready and checks again in the next attack pass.
                if (toHitUnits.Count > 0 || toHitBuildings.Count > 0)
                {
                    u.NextAttackTime = gameTime.TotalGameTime.TotalMilliseconds + GameParameter.Get.EntityAttackWaitingTime(u.Type);
                }

                if (toHitUnits.Count > 0)
                {
                    Unit unitTarget = null;
                    // strikes is AttackLeft at the start, and each strike lowers AttackLeft, so
                    // strikes spent on units come out of the budget left for buildings below.
                    for (int strikes = u.AttackLeft, count = 0; count < strikes; count++)
                    {
                        // Each strike picks the candidate whose health after this hit would be the
                        // smallest share of its HealthMax.
                        foreach (Unit possibleTarget in toHitUnits)
                        {
                            // unitTarget may still hold the previous strike's target, which has
                            // been removed from the list; resetting it restarts the comparison
                            // from the first remaining candidate.
                            if (!toHitUnits.Contains(unitTarget))
                                unitTarget = null;

                            if (unitTarget == null)
                            {
                                unitTarget = possibleTarget;
                            }
                            else
                            {
                                if ((unitTarget.Health - GameParameter.Get.HowManyDamageMakes(u.Type, unitTarget.Type, this.surfaceUnder(u), this.surfaceUnder(unitTarget))) / unitTarget.HealthMax 
                                    >
                                    (possibleTarget.Health - GameParameter.Get.HowManyDamageMakes(u.Type, possibleTarget.Type, this.surfaceUnder(u), this.surfaceUnder(possibleTarget))) / possibleTarget.HealthMax)
                                {
                                    unitTarget = possibleTarget;
                                }
                            }
                        }
                        // The target leaves the candidate list so the next strike picks among the
                        // rest; Opponent records the attacker's player for the kill reward in
                        // handleAllUnitHits.
                        toHitUnits.Remove(unitTarget);
                        unitTarget.UnhandledHits += GameParameter.Get.HowManyDamageMakes(u.Type, unitTarget.Type, this.surfaceUnder(u), this.surfaceUnder(unitTarget));
                        unitTarget.Opponent = playerIndex;
                        u.LastAttacked.Add(unitTarget.Position);
                        u.AttackLeft--;

                        // Revenge acts here only when this unit is an archer and the target is a
                        // warrior or cavalry.
                        this.Revenge(u, unitTarget, gameTime);

                        // One sound per strike: the melee sound for warriors and cavalry, the
                        // ranged sound for archers.
                        switch (u.Type)
                        {
                            case EntityType.Warrior:
                            case EntityType.Cavalry:
                                this.sound.NearAttack();
                                break;
                            case EntityType.Archer:
                                this.sound.DistanceAttack();
                                break;
                        }
                    }
                }

                if (toHitBuildings.Count > 0)
                {
                    // Building targets: towers first, then the building with the smallest share of
                    // health left after the hit.
                    Building buildingTarget = null;
                    for (int strikes = u.AttackLeft, count = 0; count < strikes; count++)
                    {
                        foreach (Building possibleTarget in toHitBuildings)
                        {
                            if (!toHitBuildings.Contains(buildingTarget))
                                buildingTarget = null;
                            if (buildingTarget == null)
                            {
                                buildingTarget = possibleTarget;
                            }
                            else
                            {
                                // A non-tower pick is replaced by a tower; a tower pick is never
                                // replaced by a non-tower, because neither branch matches that
                                // case.
                                if (buildingTarget.Type != EntityType.Tower && possibleTarget.Type == EntityType.Tower)
                                {
                                    buildingTarget = possibleTarget;
                                }
                                else if (buildingTarget.Type == EntityType.Tower && possibleTarget.Type == EntityType.Tower
                                        || buildingTarget.Type != EntityType.Tower && possibleTarget.Type != EntityType.Tower
                                    )
                                {
                                    if ((buildingTarget.Health - GameParameter.Get.HowManyDamageMakes(u.Type, buildingTarget.Type, this.surfaceUnder(u), this.surfaceUnder(buildingTarget))) / buildingTarget.HealthMax
                                        >
                                        (possibleTarget.Health - GameParameter.Get.HowManyDamageMakes(u.Type, possibleTarget.Type, this.surfaceUnder(u), this.surfaceUnder(possibleTarget))) / possibleTarget.HealthMax)
                                    {
                                        buildingTarget = possibleTarget;
                                    }
                                }
                            }
                        }
                        toHitBuildings.Remove(buildingTarget);
                        buildingTarget.UnhandledHits += GameParameter.Get.HowManyDamageMakes(u.Type, buildingTarget.Type, this.surfaceUnder(u), this.surfaceUnder(buildingTarget));
                        buildingTarget.Opponent = playerIndex;
                        // Units record a struck building's GetRealCenterPosition, while towers
                        // record its CenterPosition.
                        u.LastAttacked.Add(buildingTarget.GetRealCenterPosition);
                        u.AttackLeft--;

                        switch (u.Type)
                        {
                            case EntityType.Warrior:
                            case EntityType.Cavalry:
                                this.sound.NearAttack();
                                break;
                            case EntityType.Archer:
                                this.sound.DistanceAttack();
                                break;
                        }
                    }
                }
            }
            #endregion

            #region BuildingUnits
            // Buildings attack the same way, but only constructed towers collect targets; other
            // buildings still get their first cooldown set and then find nothing.
            foreach (Building b in this.level.Buildings[playerIndex])
            {
                List<Unit> toHitUnits = new List<Unit>();
                List<Building> toHitBuildings = new List<Building>();

                if (b.NextAttackTime == double.MaxValue)
                {
                    b.NextAttackTime = gameTime.TotalGameTime.TotalMilliseconds + GameParameter.Get.EntityAttackWaitingTime(b.Type);
                }

                if (b.NextAttackTime > gameTime.TotalGameTime.TotalMilliseconds)
                {
                    continue;
                }

                // Tower reach is a square of half-width TowerArrowDistance around the centre cell,
                // with the wall test measured from Position.
                if (b.Type == EntityType.Tower && b.IsConstructed)
                {
                    this.level.ApplyOnRectangle((int) b.CenterPosition.X - GameParameter.Get.TowerArrowDistance, (int) b.CenterPosition.Y - GameParameter.Get.TowerArrowDistance, (int) b.CenterPosition.X + GameParameter.Get.TowerArrowDistance, (int) b.CenterPosition.Y + GameParameter.Get.TowerArrowDistance,
                    delegate(int x, int y, Field f)
                    {
                        if (f.Unit != null && f.Unit.PlayerIndex != playerIndex
                            && !this.IsThereWall(b.Position, f.Unit.Position))  // keine mauer dazwischen
                        {
                            toHitUnits.Add(f.Unit);
                        }

                        if (f.Building != null && f.Building.PlayerIndex != playerIndex
                            && !this.IsThereWall(b.Position, f.Building.CenterPosition))  // keine mauer dazwischen
                        {
                            // Remove followed by Add keeps each building in the list once, as in
                            // the unit branch.
                            toHitBuildings.Remove(f.Building);
                            toHitBuildings.Add(f.Building);
                        }
                    });
                }

                if (toHitUnits.Count > 0 || toHitBuildings.Count > 0)
                {
                    b.NextAttackTime = gameTime.TotalGameTime.TotalMilliseconds + GameParameter.Get.EntityAttackWaitingTime(b.Type);
                }

                if (toHitUnits.Count > 0)
                {
                    Unit unitTarget = null;
                    // b.AttackLeft is read each round but not lowered, so a tower strikes
                    // AttackLeft times at units and again AttackLeft times at buildings in the
                    // same pass.
                    for (int i = 0; i < b.AttackLeft; i++)
                    {
                        foreach (Unit possibleTarget in toHitUnits)
                        {
                            if (!toHitUnits.Contains(unitTarget))
                                unitTarget = null;

                            if (unitTarget == null)
                            {
                                unitTarget = possibleTarget;
                            }
                            else
                            {
                                if ((unitTarget.Health - GameParameter.Get.HowManyDamageMakes(b.Type, unitTarget.Type, this.surfaceUnder(b), this.surfaceUnder(unitTarget))) / unitTarget.HealthMax
                                    >
                                    (possibleTarget.Health - GameParameter.Get.HowManyDamageMakes(b.Type, possibleTarget.Type, this.surfaceUnder(b), this.surfaceUnder(possibleTarget))) / possibleTarget.HealthMax)
                                {
                                    unitTarget = possibleTarget;
                                }
                            }
                        }
                        toHitUnits.Remove(unitTarget);
                        unitTarget.UnhandledHits += GameParameter.Get.HowManyDamageMakes(b.Type, unitTarget.Type, this.surfaceUnder(b), this.surfaceUnder(unitTarget));
                        unitTarget.Opponent = playerIndex;
                        b.LastAttacked.Add(unitTarget.Position);

                        // Revenge here sends struck warriors and cavalry toward the tower.
                        this.Revenge(b, unitTarget, gameTime);

                        this.sound.DistanceAttack();
                    }
                }

                if (toHitBuildings.Count > 0)
                {
                    Building buildingTarget = null;
                    for (int i = 0; i < b.AttackLeft; i++)
                    {
                        // No preference among buildings: the first remaining entry of the list
                        // becomes the target.
                        foreach (Building possibleTarget in toHitBuildings)
                        {
                            if (!toHitBuildings.Contains(buildingTarget))
                                buildingTarget = null;
                            if (buildingTarget == null)
                            {
                                buildingTarget = possibleTarget;
                            }
                        }
                        toHitBuildings.Remove(buildingTarget);
                        buildingTarget.UnhandledHits += GameParameter.Get.HowManyDamageMakes(b.Type, buildingTarget.Type, this.surfaceUnder(b), this.surfaceUnder(buildingTarget));
                        buildingTarget.Opponent = playerIndex;
                        b.LastAttacked.Add(buildingTarget.CenterPosition);

                        this.sound.DistanceAttack();
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Applies the damage gathered for this player's units, sets JustHasReceivedHits for those
        /// hit this pass, then removes units at zero health or below. For each death the owner's
        /// pending bonus grows by the unit's cost times ResourceDestroyPassive and the Opponent's
        /// by the cost times ResourceDestroyAktive.
        /// </summary>
        private void handleAllUnitHits(PlayerIndex playerIndex)
        {
            foreach (Unit u in this.level.Units[playerIndex])
            {
                u.JustHasReceivedHits = u.UnhandledHits > 0;
                u.Health -= u.UnhandledHits;
                u.UnhandledHits = 0;
            }

            // FindAll returns a separate list, so DeleteUnit can remove from the level's list
            // while this loop runs.
            List<Unit> units = this.level.Units[playerIndex].FindAll(delegate(Unit u) { return u.Health <= 0; });

            foreach (Unit u in units)
            {
                this.DeleteUnit(u);
                this.resourceBonus[u.PlayerIndex] = this.resourceBonus[u.PlayerIndex] + GameParameter.Get.EntityCost(u.Type) * GameParameter.Get.ResourceDestroyPassive;
                this.resourceBonus[u.Opponent] = this.resourceBonus[u.Opponent] + GameParameter.Get.EntityCost(u.Type) * GameParameter.Get.ResourceDestroyAktive;
            }
        }

        /// <summary>
        /// Removes the unit from its owner's list, plays the death sound, raises the destroy event,
        /// frees the playground cell under its position and marks blood there.
        /// </summary>
        public void DeleteUnit(Unit u)
        {
            this.level.Units[u.PlayerIndex].Remove(u);
            this.sound.Die();
            this.eventDispatcher.UnitDestroyed(u);
            this.level.Playground[u.Position].Unit = null;
            this.level.Playground[u.Position].Blood = true;
        }

        /// <summary>
        /// Does for this player's buildings what handleAllUnitHits does for units: apply damage,
        /// flag hits, remove the destroyed and pay destroy rewards into the pending bonus.
        /// </summary>
        private void handleAllBuildingHits(PlayerIndex playerIndex)
        {
            foreach (Building b in this.level.Buildings[playerIndex])
            {
                b.JustHasReceivedHits = b.UnhandledHits > 0;
                b.Health -= b.UnhandledHits;
                b.UnhandledHits = 0;
            }

            List<Building> buildings = this.level.Buildings[playerIndex].FindAll(delegate(Building b) { return b.Health <= 0; });

            foreach (Building b in buildings)
            {
                this.DeleteBuilding(b);
                this.resourceBonus[b.PlayerIndex] = this.resourceBonus[b.PlayerIndex] + GameParameter.Get.EntityCost(b.Type) * GameParameter.Get.ResourceDestroyPassive;
                this.resourceBonus[b.Opponent] = this.resourceBonus[b.Opponent] + GameParameter.Get.EntityCost(b.Type) * GameParameter.Get.ResourceDestroyAktive;
            }
        }

        /// <summary>
        /// Frees every cell of the building's footprint. The surface becomes ruins, except where it
        /// is a resource field, which stays as it is.
        /// </summary>
        public void DeleteBuilding(Building b)
        {
            this.sound.Destruction();
            this.level.Buildings[b.PlayerIndex].Remove(b);
            int sizeX = GameParameter.Get.SizeX(b.Type);
            int sizeY = GameParameter.Get.SizeY(b.Type);

            // The footprint runs SizeX by SizeY cells from Position with inclusive ends, e.g. a
            // 3x2 building at (10,4) covers x 10 to 12 and y 4 to 5.
            this.level.ApplyOnRectangle((int) b.Position.X, (int) b.Position.Y, (int) b.Position.X + sizeX - 1, (int) b.Position.Y + sizeY - 1,
               delegate(int x, int y, Field f)
               {
                   f.Type = Field.FieldType.Free;
                   f.Building = null;
                   if (f.Surface != FieldSurfaceType.Resource)
                   {
                       f.Surface = FieldSurfaceType.Ruins;
                   }
               });

            // The event is raised after the cells are freed.
            this.eventDispatcher.BuildingDestroyed(b);
        }

        /// <summary>
        /// Buildings under construction move health from their AddHealth pool into Health at
        /// BuildTimeFactor times HealthPerSecond per second, truncated to int and capped by what is
        /// left; e.g. factor 1, 50 per second and 40 ms gives 2. When the pool reaches zero
        /// BuildTime is stamped, which starts the influence ramp in updateInfluences.
        /// </summary>
        private void updateConstruction(PlayerIndex playerIndex, GameTime gameTime)
        {
            foreach (Building b in this.level.Buildings[playerIndex])
            {
                if (!b.IsConstructed)
                {
                    int healthGain = (int) (GameParameter.Get.BuildTimeFactor(b.Type) * b.HealthPerSecond * gameTime.ElapsedGameTime.TotalMilliseconds / 1000.0f);
                    if (healthGain > b.AddHealth)
                    {
                        healthGain = b.AddHealth;
                    }
                    b.Health += healthGain;
                    b.AddHealth -= healthGain;
                    if (b.AddHealth == 0)
                    {
                        b.BuildTime = gameTime.TotalGameTime;
                    }
                }
            }
        }

        /// <summary>
        /// Advances each production order of the player together with the building of the same
        /// Group, which may be null. When Update reports completion and the building exists, one
        /// request is taken off its RequestedBuildUnits, never below zero, and a sound plays.
        /// </summary>
        private void updateBuildOrders(PlayerIndex playerIndex, GameTime gameTime)
        {
            foreach (UnitBuildOrder order in this.level.UnitBuildOrders[playerIndex])
            {
                Building building = this.level.Buildings[playerIndex].Find((b) => b.Group == order.Group);

                if (order.Update(gameTime, building))
                {
                    if (building != null)
                    {
                        building.RequestedBuildUnits = Math.Max(0, building.RequestedBuildUnits - 1);
                        this.sound.AddUnit();
                    }
                }
            }
            // Finished orders are dropped after the loop, since removing inside the foreach would
            // break the enumeration.
            this.level.UnitBuildOrders[playerIndex].RemoveAll((o) => o.PleaseKillMe);
        }

        /// <summary>
        /// Moves the whole-number part of a pending bonus into Level.Resources and returns what
        /// stays pending; e.g. 3.7 adds 3 and returns 0.7, -2.4 takes 2 and returns -0.4, and 0.6
        /// stays pending untouched. During Armageddon, or when the payout would leave the balance
        /// below zero, it returns 0 and the whole pending amount is dropped.
        /// </summary>
        private float payOutResourceBonus(PlayerIndex playerIndex, float resourceBonus)
        {
            if (this.level.Armageddon)
            {
                return 0;
            }

            Dictionary<PlayerIndex, float> resources = this.level.Resources;
            int bonus = (int) resourceBonus;
            if (bonus >= 1 || bonus <= -1)
            {
                resourceBonus = resourceBonus - bonus;
                if ((resources[playerIndex] + bonus) < 0)
                {
                    return 0;
                }
                resources[playerIndex] = resources[playerIndex] + bonus;
            }
            this.level.Resources = resources;

            return resourceBonus;
        }

        /// <summary>
        /// Adds mine income and base income, both per millisecond of frame time, to the pending
        /// bonus and pays it out; e.g. 2 mines at ResourcePerMine 0.001 and RessoureRatio 0.002
        /// over 20 ms add 0.04 + 0.04 = 0.08.
        /// </summary>
        private void updateResource(PlayerIndex playerIndex, GameTime gameTime)
        {
            int mineCount = level.Buildings[playerIndex].FindAll(b => b.PlayerIndex == playerIndex && b.Type == EntityType.Mine).Count;

            resourceBonus[playerIndex] = resourceBonus[playerIndex] + GameParameter.Get.ResourcePerMine * mineCount * gameTime.ElapsedGameTime.Milliseconds;
            resourceBonus[playerIndex] = resourceBonus[playerIndex] + GameParameter.Get.RessoureRatio * gameTime.ElapsedGameTime.Milliseconds;

            resourceBonus[playerIndex] = payOutResourceBonus(playerIndex, resourceBonus[playerIndex]);
        }

        /// <summary>
        /// Starts production for buildings with open requests where units can be built: at most one
        /// order per Group, with the unit's full cost taken from Level.Resources when the order is
        /// created. If the player cannot pay, nothing happens and the request waits for a later
        /// frame.
        /// </summary>
        private void handleUnitBuild(PlayerIndex playerIndex)
        {
            foreach (Building b in this.level.Buildings[playerIndex])
            {
                if (b.RequestedBuildUnits > 0 && b.IsUnitBuildableHere)
                {
                    int group = b.Group;
                    UnitBuildOrder order = this.level.UnitBuildOrders[playerIndex].Find((o) => o.Group == group);

                    if (order == null)
                    {
                        EntityType type = EntityTypeHelper.TheUnitFromTheHouse(b.Type);
                        int cost = GameParameter.Get.EntityCost(type);
                        if (this.level.Resources[playerIndex] >= cost)
                        {
                            order = new UnitBuildOrder(playerIndex, group, type, GameParameter.Get.UnitBuildPercentPerSecond, this.level.AddNewUnit);
                            this.level.UnitBuildOrders[playerIndex].Add(order);
                            this.level.Resources[playerIndex] = this.level.Resources[playerIndex] - cost;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds each constructed building's influence to the map. Strength grows with health share
        /// and unit count, ramps up over the first 10 s after completion and is capped at
        /// InfluenceMaxRange; e.g. range 2 to 10, health 50 of 100, 15 units and 5 s since
        /// completion give healthRatio 4, unitCountRatio 4, buildRatio 0.5 and (1.2 + 2.8) * 0.5 +
        /// 2 = 4.
        /// </summary>
        public void updateInfluences(PlayerIndex playerIndex, GameTime gameTime)
        {
            int playerNumber = PlayerIndexHelper.PlayerIndexToPlayer[playerIndex];
            foreach (Building building in this.level.Buildings[playerIndex])
            {
                if (!building.IsConstructed)
                {
                    continue;
                }
                TimeSpan deltaBuildTime = gameTime.TotalGameTime - building.BuildTime;

                // angaben in dB

                float dbInfluenceRange = this.level.InfluenceMaxRange - this.level.InfluenceMinRange;

                float healthRatio = dbInfluenceRange * building.Health / building.HealthMax;

                // Unit count is scaled against 30, so a large garrison can push the raw value past
                // InfluenceMaxRange, which the cap below catches.
                float unitCountRatio = dbInfluenceRange * building.NumberUnits / 30.0f;

                // 0 at completion, reaching 1 after 10000 ms; SetForContinue shifts BuildTime so
                // paused time does not count.
                float buildRatio = (float) deltaBuildTime.TotalMilliseconds / 10000.0f;
                if (buildRatio > 1.0f)
                {
                    buildRatio = 1.0f;
                }

                float rawValue = ((0.3f * healthRatio + 0.7f * unitCountRatio) * buildRatio + this.level.InfluenceMinRange);

                if (rawValue > this.level.InfluenceMaxRange)
                {
                    rawValue = this.level.InfluenceMaxRange;
                }

                // Spread from GetRealCenterPosition with BattleSenseRadius.
                this.level.InfluenceArea.AddInfluence(playerNumber, building.GetRealCenterPosition, BattleSenseRadius, rawValue);
            }
        }

        /// <summary>
        /// Handles capture: a building whose footprint cells are all dominated by other players is
        /// flagged as on enemy territory with a timestamp, the player dominating most of those
        /// cells becomes its Opponent, and once more than TimeToGainEnemyBuilding ms have passed
        /// the building is replaced by a copy owned by that player. Update runs it right after the
        /// influence map is rebuilt.
        /// </summary>
        public void updateBuildingsTerritorium(PlayerIndex playerIndex, GameTime gameTime)
        {
            int playerNumber = PlayerIndexHelper.PlayerIndexToPlayer[playerIndex];

            // Footprint cell counts per dominating player number 0 to 3, reset for each building.
            int[] otherInfluences = new int[4];

            List<Building> territoriumChangedBuildings = new List<Building>();

            foreach (Building building in this.level.Buildings[playerIndex])
            {
                otherInfluences[0] = 0;
                otherInfluences[1] = 0;
                otherInfluences[2] = 0;
                otherInfluences[3] = 0;

                int xStart = (int) building.Position.X;
                int yStart = (int) building.Position.Y;
                int xEnd = xStart + GameParameter.Get.SizeX(building.Type);
                int yEnd = yStart + GameParameter.Get.SizeY(building.Type);

                // Any cell that is the owner's or unowned clears this, so a building is lost only
                // when every footprint cell is held by others.
                bool territoriumGainByEnemy = true;

                // calculate the influence
                for (int x = xStart; x < xEnd; x++)
                {
                    for (int y = yStart; y < yEnd; y++)
                    {
                        int otherPlayerNumber = this.level.InfluenceArea[x, y].MostInfluence;

                        // ist das Feld Teil meines Territoriums
                        if (otherPlayerNumber == playerNumber || otherPlayerNumber == -1)
                        {
                            territoriumGainByEnemy = false;
                            continue;
                        }
                        // ein anderer darf das Gebaeude erobern ....
                        if (otherPlayerNumber != -1)
                        {
                            otherInfluences[otherPlayerNumber]++;
                        }
                    }
                }

                if (territoriumGainByEnemy) //  der Ort des Gebaeudes gehoert den anderen... :-(
                {
                    // markieren die Zeit!
                    if (!building.EnemyTerritorium)
                    {
                        // The timestamp is set only on entering enemy territory, so the capture
                        // timer keeps running across passes while the building stays surrounded
                        // and starts over once the flag is cleared.
                        building.EnemyTerritorium = true;
                        building.EnemyTerritoriumTimeStamp = gameTime.TotalGameTime;
                    }

                    int maxNumber = 0;
                    int maxIndex = -1;

                    // The strict comparison gives ties to the lower player number.
                    for (int i = 0; i < 4; i++)
                    {
                        if (otherInfluences[i] > maxNumber)
                        {
                            maxNumber = otherInfluences[i];
                            maxIndex = i;
                        }
                    }

                    PlayerIndex otherPlayer = PlayerIndexHelper.PlayerToPlayerIndex[maxIndex];

                    if (maxNumber != 0)
                    {
                        building.Opponent = otherPlayer;

                        if ((gameTime.TotalGameTime - building.EnemyTerritoriumTimeStamp).TotalMilliseconds > GameParameter.Get.TimeToGainEnemyBuilding)  // immer hintereinander wenn mehrere im territorium siehts komisch aus :-(
                        {
                            territoriumChangedBuildings.Add(building);
                        }
                    }
                }
                else
                {
                    building.EnemyTerritorium = false;
                }
            }

            // Captures are applied after the scan because they remove buildings from the list the
            // scan enumerates.
            foreach (Building building in territoriumChangedBuildings)
            {
                int xStart = (int) building.Position.X;
                int yStart = (int) building.Position.Y;
                int xEnd = xStart + GameParameter.Get.SizeX(building.Type);
                int yEnd = yStart + GameParameter.Get.SizeY(building.Type);
                Building newBuilding = new Building(building.Position, building.Opponent, GameParameter.Get.EntityHealth(building.Type), -1, GameParameter.Get.BuildingHealthPerSecond, GameParameter.Get.BuildingHealingSpeed, building.Type, gameTime);

                // Moves the old building's health minus one from the new building's AddHealth pool
                // into its Health, so the captured building keeps its current health and
                // updateConstruction refills only the rest.
                newBuilding.Health += (building.Health - 1);
                newBuilding.AddHealth -= (building.Health - 1);

                // Order: remove the old building, free its cells, raise the destroy event, add the
                // new one, raise the create event and mark the cells with it. Unlike
                // DeleteBuilding the surface does not turn into ruins and no sound plays.
                this.level.Buildings[building.PlayerIndex].Remove(building);
                this.level.ApplyOnRectangle(xStart, yStart, xEnd - 1, yEnd - 1,
                    delegate(int x, int y, Field f)
                    {
                        f.Type = Field.FieldType.Free;
                        f.Building = null;
                    });
                this.eventDispatcher.BuildingDestroyed(building);

                this.level.Buildings[building.Opponent].Add(newBuilding);

                this.eventDispatcher.BuildingCreated(newBuilding);
                this.level.ApplyOnRectangle(xStart, yStart, xEnd - 1, yEnd - 1,
                    delegate(int x, int y, Field f)
                    {
                        f.Type = Field.FieldType.Building;
                        f.Building = newBuilding;
                    });
            }
        }

        /// <summary>
        /// Surface of the cell under the entity, found by truncating both coordinates; damage
        /// lookups use it for attacker and target alike.
        /// </summary>
        private FieldSurfaceType surfaceUnder(Entity e)
        {
            int posx = (int) e.Position.X;
            int posy = (int) e.Position.Y;
            return this.level.Playground[posx, posy].Surface;
        }

        /// <summary>
        /// True once at most one player is not game over, e.g. three players out; also true when
        /// all four are out.
        /// </summary>
        public bool toRankingScreen()
        {
            int playerCount = 4;
            if (this.level.GameOver[PlayerIndex.One]) --playerCount;
            if (this.level.GameOver[PlayerIndex.Two]) --playerCount;
            if (this.level.GameOver[PlayerIndex.Three]) --playerCount;
            if (this.level.GameOver[PlayerIndex.Four]) --playerCount;
            if (playerCount <= 1) return true; else return false;
        }

        /// <summary>
        /// Refills the per-pass strike budgets of the player's units and buildings; Update runs it
        /// with resetLastAttacks before each attack pass.
        /// </summary>
        private void resetUnitAttack(PlayerIndex playerIndex)
        {
            foreach (Unit unit in this.level.Units[playerIndex])
            {
                unit.resetAttack();
            }

            foreach (Building building in this.level.Buildings[playerIndex])
            {
                building.resetAttack();
            }
        }

        /// <summary>
        /// Constructed, damaged buildings regain HealingSpeed health per second and pay for it: the
        /// cost is the healed amount times the price of the unit the building produces, over
        /// HealthMax, and a tenth of it is charged. Example: HealingSpeed 10 over 100 ms heals 1;
        /// price 50 and HealthMax 500 give cost 0.1 and a charge of 0.01.
        /// </summary>
        public void healBuildings(PlayerIndex playerIndex, GameTime gameTime)
        {
            foreach (Building building in this.level.Buildings[playerIndex])
            {
                if (!building.IsConstructed)
                {
                    continue;
                }

                if (building.Health >= building.HealthMax)
                {
                    continue;
                }

                float addHealth = (building.HealingSpeed * (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000.0f);

                float resourceNeededForHealing = GameParameter.Get.EntityCost(EntityTypeHelper.TheUnitFromTheHouse(building.Type));
                float healingCost = (addHealth * resourceNeededForHealing) / building.HealthMax;
                // Checked against the full cost, though only a tenth of it is charged below.
                if (healingCost >= level.Resources[playerIndex])
                {
                    // nicht genug Geld um zu heilen! :-(
                    continue;
                }

                // gehilt wird :-)
                level.Resources[playerIndex] = level.Resources[playerIndex] - (healingCost / 10.0f);
                building.Health = (int)(building.Health + addHealth);
            }
        }

        /// <summary>
        /// Prepares for resuming after a pause: each building's BuildTime moves forward by the time
        /// since the last influence pass, so the pause does not advance the influence ramp, and the
        /// three gate timestamps move to now. Example: last influence pass at 60 s, resume at 90 s,
        /// so every BuildTime gains 30 s.
        /// </summary>
        public void SetForContinue(GameTime gameTime)
        {
            foreach (PlayerIndex player in PlayerIndexHelper.AllPlayersList())
            {
                foreach (Building building in this.level.Buildings[player])
                {
                    building.BuildTime = building.BuildTime + (gameTime.TotalGameTime - lastInfluenceUpdate);    // Zeit dazurechnen
                }
            }
            lastInfluenceUpdate = gameTime.TotalGameTime;
            lastAttackUpdate = gameTime.TotalGameTime;
            lastBattleUpdate = gameTime.TotalGameTime;
        }

        /// <summary>
        /// Tests the straight line between two positions for wall cells. Both ends become cell
        /// indices by subtracting 0.5 and truncating; the loop steps along the longer axis from the
        /// column or row after the start to the end one, sampling the line at the cell border and
        /// half a cell before it, and stops at the first wall. Equal positions return false.
        /// Example: (2.5,2.5) to (6.5,4.5) becomes (2,2) to (6,4), runs horizontally and tests
        /// columns 3 to 6.
        /// </summary>
        public bool IsThereWall(Vector2 start, Vector2 end)
        {
            bool wallDetected = false;
            double diffx = Math.Abs(end.X - start.X);
            double diffy = Math.Abs(end.Y - start.Y);

            Position startGitter = new Position((int) (start.X - 0.5f), (int) (start.Y - 0.5f));
            Position endGitter = new Position((int) (end.X - 0.5f), (int) (end.Y - 0.5f));

            // The differences are absolute, so this holds only when both ends are the same point.
            if (diffx <= 0 && diffy <= 0)  // set to zero is okay
            {
                return wallDetected;
            }

            // Longer x extent: step over columns and read the line's y from
            // interpolateStraightLineX.
            if (diffx > diffy)  // horizonal orientation
            {
                if (startGitter.X < endGitter.X)
                {
                    for (int posx = startGitter.X + 1; posx <= endGitter.X; posx++)
                    {
                        Vector2 onBorderY = MyMath.interpolateStraightLineX(startGitter, endGitter, posx);
                        Vector2 onInnerY = MyMath.interpolateStraightLineX(startGitter, endGitter, posx - 0.5f);

                        if (level.Playground[posx, (int) onBorderY.Y].Type == Field.FieldType.Wall || level.Playground[posx, (int) onInnerY.Y].Type == Field.FieldType.Wall)
                        {
                            wallDetected = true;
                            break;
                        }
                    }
                }
                else
                {
                    // End left of start: the endpoints are swapped so the column loop still counts
                    // upward.
                    for (int posx = endGitter.X + 1; posx <= startGitter.X; posx++)
                    {
                        Vector2 onBorderY = MyMath.interpolateStraightLineX(endGitter, startGitter, posx);
                        Vector2 onInnerY = MyMath.interpolateStraightLineX(endGitter, startGitter, posx - 0.5f);

                        if (level.Playground[posx, (int) onBorderY.Y].Type == Field.FieldType.Wall || level.Playground[posx, (int) onInnerY.Y].Type == Field.FieldType.Wall)
                        {
                            wallDetected = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Longer or equal y extent steps over rows instead, reading x from
                // interpolateStraightLineY.
                if (startGitter.Y < endGitter.Y)
                {
                    for (int posy = startGitter.Y + 1; posy <= endGitter.Y; posy++)
                    {
                        Vector2 onBorderX = MyMath.interpolateStraightLineY(startGitter, endGitter, posy);
                        Vector2 onInnerX = MyMath.interpolateStraightLineY(startGitter, endGitter, posy - 0.5f);

                        if (level.Playground[(int) onBorderX.X, posy].Type == Field.FieldType.Wall || level.Playground[(int) onInnerX.X, posy].Type == Field.FieldType.Wall)
                        {
                            wallDetected = true;
                            break;
                        }
                    }
                }
                else
                {
                    for (int posy = endGitter.Y + 1; posy <= startGitter.Y; posy++)
                    {
                        Vector2 onBorderX = MyMath.interpolateStraightLineY(endGitter, startGitter, posy);
                        Vector2 onInnerX = MyMath.interpolateStraightLineY(endGitter, startGitter, posy - 0.5f);

                        if (level.Playground[(int) onBorderX.X, posy].Type == Field.FieldType.Wall || level.Playground[(int) onInnerX.X, posy].Type == Field.FieldType.Wall)
                        {
                            wallDetected = true;
                            break;
                        }
                    }
                }
            }

            return wallDetected;
        }

        /// <summary>
        /// One frame of game logic in a fixed order: reset strike budgets and LastAttacked,
        /// auto-target idle units, move everyone, service the path finder, gather and then apply
        /// hits for all four players, then construction, finished orders, new orders, income, the
        /// influence pass with captures, and healing.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // attackPeriod is computed once and tested twice, so the reset block and the hit block
            // run in the same frame; lastAttackUpdate moves only after the hits.
            TimeSpan attackPeriod = gameTime.TotalGameTime - this.lastAttackUpdate;
            if (attackPeriod.TotalMilliseconds > attackTimeThreshold)
            {
                this.resetUnitAttack(PlayerIndex.One);
                this.resetUnitAttack(PlayerIndex.Two);
                this.resetUnitAttack(PlayerIndex.Three);
                this.resetUnitAttack(PlayerIndex.Four);
                this.resetLastAttacks(PlayerIndex.One);
                this.resetLastAttacks(PlayerIndex.Two);
                this.resetLastAttacks(PlayerIndex.Three);
                this.resetLastAttacks(PlayerIndex.Four);
            }

            TimeSpan battlePeriod = gameTime.TotalGameTime - this.lastBattleUpdate;
            if (battlePeriod.TotalMilliseconds > battleTimeThreshold)
            {
                updateBattles(PlayerIndex.One, gameTime);
                updateBattles(PlayerIndex.Two, gameTime);
                this.updateBattles(PlayerIndex.Three, gameTime);
                this.updateBattles(PlayerIndex.Four, gameTime);

                this.lastBattleUpdate = gameTime.TotalGameTime;
            }

            // Movement runs every frame, after any targets set just above.
            updateEntities(PlayerIndex.One, gameTime);
            updateEntities(PlayerIndex.Two, gameTime);
            updateEntities(PlayerIndex.Three, gameTime);
            updateEntities(PlayerIndex.Four, gameTime);

            // Commit runs every frame; only when the worker reports Ready is it initialised again
            // from the level and given every unit of all four players before processing.
            this.pathFinderWorker.Commit();

            if (this.pathFinderWorker.Ready)
            {
                pathFinderWorker.Init(level);

                pathFinderWorker.AddJobs(level.Units[PlayerIndex.One]);
                pathFinderWorker.AddJobs(level.Units[PlayerIndex.Two]);
                pathFinderWorker.AddJobs(level.Units[PlayerIndex.Three]);
                pathFinderWorker.AddJobs(level.Units[PlayerIndex.Four]);

                this.pathFinderWorker.ProcessJobs();
            }

            // Hits for all four players are gathered before any are applied, so a unit killed in
            // this pass still deals its own strikes.
            if (attackPeriod.TotalMilliseconds > attackTimeThreshold)
            {
                this.calculateEntityReceivedHits(PlayerIndex.One, gameTime);
                this.calculateEntityReceivedHits(PlayerIndex.Two, gameTime);
                this.calculateEntityReceivedHits(PlayerIndex.Three, gameTime);
                this.calculateEntityReceivedHits(PlayerIndex.Four, gameTime);
                this.handleAllUnitHits(PlayerIndex.One);
                this.handleAllUnitHits(PlayerIndex.Two);
                this.handleAllUnitHits(PlayerIndex.Three);
                this.handleAllUnitHits(PlayerIndex.Four);
                this.handleAllBuildingHits(PlayerIndex.One);
                this.handleAllBuildingHits(PlayerIndex.Two);
                this.handleAllBuildingHits(PlayerIndex.Three);
                this.handleAllBuildingHits(PlayerIndex.Four);

                this.lastAttackUpdate = gameTime.TotalGameTime;
            }
            this.updateConstruction(PlayerIndex.One, gameTime);
            this.updateConstruction(PlayerIndex.Two, gameTime);
            this.updateConstruction(PlayerIndex.Three, gameTime);
            this.updateConstruction(PlayerIndex.Four, gameTime);

            this.updateBuildOrders(PlayerIndex.One, gameTime);
            this.updateBuildOrders(PlayerIndex.Two, gameTime);
            this.updateBuildOrders(PlayerIndex.Three, gameTime);
            this.updateBuildOrders(PlayerIndex.Four, gameTime);

            this.handleUnitBuild(PlayerIndex.One);
            this.handleUnitBuild(PlayerIndex.Two);
            this.handleUnitBuild(PlayerIndex.Three);
            this.handleUnitBuild(PlayerIndex.Four);
            this.updateResource(PlayerIndex.One, gameTime);
            this.updateResource(PlayerIndex.Two, gameTime);
            this.updateResource(PlayerIndex.Three, gameTime);
            this.updateResource(PlayerIndex.Four, gameTime);

            // Influence pass: the map is cleared, rebuilt from all four players' buildings and
            // recounted before captures read it; the configuration update also runs only here.
            if ((gameTime.TotalGameTime - lastInfluenceUpdate).TotalMilliseconds > influenceTimeThreshold)
            {
                this.level.InfluenceArea.Clear();
                this.updateInfluences(PlayerIndex.One, gameTime);
                this.updateInfluences(PlayerIndex.Two, gameTime);
                this.updateInfluences(PlayerIndex.Three, gameTime);
                this.updateInfluences(PlayerIndex.Four, gameTime);
                this.level.InfluenceArea.UpdateCount();
                this.lastInfluenceUpdate = gameTime.TotalGameTime;

                this.updateBuildingsTerritorium(PlayerIndex.One, gameTime);
                this.updateBuildingsTerritorium(PlayerIndex.Two, gameTime);
                this.updateBuildingsTerritorium(PlayerIndex.Three, gameTime);
                this.updateBuildingsTerritorium(PlayerIndex.Four, gameTime);

                this.gameConfiguration.update(gameTime, level);
            }

            // Healing runs every frame, after income has been paid out.
            this.healBuildings(PlayerIndex.One, gameTime);
            this.healBuildings(PlayerIndex.Two, gameTime);
            this.healBuildings(PlayerIndex.Three, gameTime);
            this.healBuildings(PlayerIndex.Four, gameTime);

            this.updateCounter++;
        }
    }
}
