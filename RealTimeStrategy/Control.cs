/*
 * Turns one player's input and AI actions into changes to the shared game state. It moves that
 * player's cursor, steers the build menu, places buildings, queues units, sacrifices entities and
 * sends selected units to a target. Each instance is bound to one PlayerIndex and reads and writes
 * the Level, Player and ScreenLogic state of the game object. BeforeEvents, or UpdateAI for
 * computer players, must store the current GameTime first, because movement, building and
 * targeting all read it. While the build menu is popped up, directional input moves the menu
 * selection instead of the cursor. The tutorial state decides which actions may run, and several
 * actions move it on.
 */
using System;
using Microsoft.Xna.Framework;
using Sound;
using GameState;
using AI;
using PathFinder;
using Utilities;

namespace RealTimeStrategy
{
    /// <summary>
    /// Holds no per-frame state except the stored GameTime, the one-shot speedup flag, the AI menu
    /// flag and the SetTarget throttle timestamp.
    /// </summary>
    public class Control
    {
        /// <summary>
        /// Cursor units moved per millisecond of elapsed game time by a directional key. At 16 ms a
        /// frame that is 0.32 units, or 0.64 after Speedup.
        /// </summary>
        private const float keyMoveFactor = 0.02f;
        /// <summary>
        /// Scale for analog Move deltas. A delta of (1, 1) moves the cursor by (0.5, -0.5), because
        /// Move negates Y.
        /// </summary>
        private const float moveFactor = 0.5f;
        private PlayerIndex playerIndex;
        private GameState.Game game;
        private GameTime gameTime;
        /// <summary>
        /// One-shot flag set by Speedup. The next cursor move from Left, Right, Up, Down or Move
        /// doubles its step and clears the flag. Menu-steering branches leave it set.
        /// </summary>
        private bool moveSpeedup;
        /// <summary>
        /// Set by SelectBuilding. This class never clears it, so afterwards Left, Right, Up and
        /// Down return early whenever the menu is popped up.
        /// </summary>
        private bool aiPopup;

        /// <summary>
        /// Total game time of the last SetTarget call that passed the 50 ms throttle. It starts at
        /// zero, so the first call passes once more than 50 ms of game time has run.
        /// </summary>
        private TimeSpan setTargetTimeSpan = new TimeSpan(0);

        private Sound.Sound sound;

        public Control(PlayerIndex playerIndex, GameState.Game game, Sound.Sound sound)
        {
            this.playerIndex = playerIndex;
            this.game = game;
            this.sound = sound;
        }

        /// <summary>
        /// Looks up this player's build menu screen with a fresh FindScreen call on every use.
        /// Indices outside One to Four give null.
        /// </summary>
        private ScreenBuildMenu buildMenu(PlayerIndex playerindex)
        {
            switch (playerindex)
            {
                case PlayerIndex.One: return (ScreenBuildMenu)game.ScreenLogic.FindScreen(ScreenName.BuildScreenOne);
                case PlayerIndex.Two: return (ScreenBuildMenu)game.ScreenLogic.FindScreen(ScreenName.BuildScreenTwo);
                case PlayerIndex.Three: return (ScreenBuildMenu)game.ScreenLogic.FindScreen(ScreenName.BuildScreenThree);
                case PlayerIndex.Four: return (ScreenBuildMenu)game.ScreenLogic.FindScreen(ScreenName.BuildScreenFour);
                default: return null;
            }
        }

        /// <summary>
        /// Must run before the input handlers each frame. Cursor steps use ElapsedGameTime,
        /// SetTarget uses TotalGameTime, and AddSpecialBuilding passes the time to AddNewBuilding.
        /// </summary>
        public void BeforeEvents(GameTime gameTime)
        {
            this.gameTime = gameTime;
        }

        public void AfterEvents(GameTime gameTime) { }

        /// <summary>
        /// Releasing a horizontal direction zeroes only the menu's X component. A vertical
        /// component set by Up or Down survives.
        /// </summary>
        public void LeftUp() 
        {
            buildMenu(playerIndex).MenuPos = new Vector2(0, buildMenu(playerIndex).MenuPos.Y);
        }
        public void RightUp() 
        {
            buildMenu(playerIndex).MenuPos = new Vector2(0, buildMenu(playerIndex).MenuPos.Y);
         }
        /// <summary>
        /// Releasing a vertical direction zeroes only the menu's Y component and keeps X.
        /// </summary>
        public void UpUp() 
        {
            buildMenu(playerIndex).MenuPos = new Vector2(buildMenu(playerIndex).MenuPos.X, 0);
        }
        public void DownUp() 
        {
            buildMenu(playerIndex).MenuPos = new Vector2(buildMenu(playerIndex).MenuPos.X, 0);
        }

        /// <summary>
        /// When the tutorial allows control, moves the cursor left by keyMoveFactor times the
        /// elapsed milliseconds if the menu is closed. If the menu is open, it points the menu left
        /// instead. Either way it then checks the tutorial cursor goal.
        /// </summary>
        public void Left() 
        {
            if (GoOnControl())
            {
                // Once the AI has steered the menu, an open menu ignores key directions. This
                // keeps the MenuPos written by SelectBuilding and also skips TutorialUpdate.
                if (aiPopup && buildMenu(playerIndex).PopUp) return;
                if(!buildMenu(playerIndex).PopUp)
                {
                    // Screen left is negative X. With speedup at 16 ms the step is -0.64 units,
                    // otherwise -0.32.
                    if(moveSpeedup) game.Level.Cursors[playerIndex].Position += new Vector2(-2.0f * keyMoveFactor * (float)gameTime.ElapsedGameTime.TotalMilliseconds, 0);
                    else game.Level.Cursors[playerIndex].Position += new Vector2(-keyMoveFactor * (float)gameTime.ElapsedGameTime.TotalMilliseconds, 0);    
                    moveSpeedup = false;
                }
                else
                {
                    buildMenu(playerIndex).MenuPos = new Vector2(-1, buildMenu(playerIndex).MenuPos.Y);
                }
                TutorialUpdate();
            }
        }
        public void Right() 
        {
            if (GoOnControl())
            {
                if (aiPopup && buildMenu(playerIndex).PopUp) return;
                if (!buildMenu(playerIndex).PopUp)
                {
                    if(moveSpeedup) game.Level.Cursors[playerIndex].Position += new Vector2(2.0f * keyMoveFactor * (float)gameTime.ElapsedGameTime.TotalMilliseconds, 0);
                    else game.Level.Cursors[playerIndex].Position += new Vector2(keyMoveFactor * (float)gameTime.ElapsedGameTime.TotalMilliseconds, 0);
                    moveSpeedup = false;
                }
                else
                {
                    // Points the menu right with X = 0.7, not the mirror of Left's -1, and keeps
                    // Y.
                    buildMenu(playerIndex).MenuPos = new Vector2(0.7f, buildMenu(playerIndex).MenuPos.Y);
                }
                TutorialUpdate();
            }
        }
        public void Up()
        {
            if (GoOnControl())
            {
                if (aiPopup && buildMenu(playerIndex).PopUp) return;
                // For the cursor, up is negative Y. In the open menu, up is positive Y.
                if (!buildMenu(playerIndex).PopUp)
                {
                    if(moveSpeedup) game.Level.Cursors[playerIndex].Position += new Vector2(0, -2.0f * keyMoveFactor * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                    else game.Level.Cursors[playerIndex].Position += new Vector2(0, -keyMoveFactor * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                    moveSpeedup = false;
                }
                else
                {
                    // Replaces the whole menu vector with (0, 1), which drops any X set by Left or
                    // Right.
                    buildMenu(playerIndex).MenuPos = new Vector2(0, 1);
                }
                TutorialUpdate();
            }
        }
        public void Down() 
        {
            if (GoOnControl())
            {
                if (aiPopup && buildMenu(playerIndex).PopUp) return;
                if (!buildMenu(playerIndex).PopUp)
                {
                    if(moveSpeedup) game.Level.Cursors[playerIndex].Position += new Vector2(0, 2.0f * keyMoveFactor * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                    else game.Level.Cursors[playerIndex].Position += new Vector2(0, keyMoveFactor * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                    moveSpeedup = false;
                }
                else
                {
                    // Replaces the whole menu vector with (0, -1). Down is negative Y in menu
                    // coordinates.
                    buildMenu(playerIndex).MenuPos = new Vector2(0, -1);
                }
                TutorialUpdate();
            }
        }
        /// <summary>
        /// The flag stays set until a cursor move uses it, so it has to come before the direction
        /// call it should double.
        /// </summary>
        public void Speedup() 
        {
            moveSpeedup = true;
        }
        /// <summary>
        /// Analog counterpart of the direction keys. Unlike them, it does not check aiPopup.
        /// </summary>
        public void Move(Vector2 delta) 
        {
            if (GoOnControl())
            {
                if (!buildMenu(playerIndex).PopUp)
                {
                    // Stick Y is negated for the cursor, where Y grows downward, but passed
                    // unchanged to the menu. Example: delta (0.4, 1) without speedup moves the
                    // cursor by (0.2, -0.5).
                    Vector2 cursorDelta = new Vector2(delta.X, -delta.Y);
                    game.Level.Cursors[playerIndex].Position += (moveSpeedup ? 2.0f : 1.0f) * moveFactor * cursorDelta;
                    moveSpeedup = false;
                }
                else
                {
                    buildMenu(playerIndex).MenuPos = delta;
                }
                TutorialUpdate();
            }
        }

        /// <summary>
        /// Moves the cursor one unit toward target per call, whatever the elapsed time. It returns
        /// true only on arrival, and UpdateAI keeps a MoveCursor action queued until then. Example:
        /// from (0,0) to (3,4), four calls step the distance from 5 down to 1 and return false. The
        /// fifth call snaps to the target and returns true.
        /// </summary>
        public bool MoveTo(Vector2 target)
        {
            Vector2 toTarget = target - game.Level.Cursors[playerIndex].Position;
            // Checking the distance first means Normalize below never sees a zero-length vector.
            if (toTarget.Length() <= 1.0f)
            {
                game.Level.Cursors[playerIndex].Position = target;

                return true;
            }

            toTarget.Normalize();
            game.Level.Cursors[playerIndex].Position += 1.0f * toTarget;

            return false;
        }

        /// <summary>
        /// Turns the playground field under the cursor into a Wall. There is no tutorial check and
        /// no resource cost.
        /// </summary>
        public void PlaceWood() 
        {
            if (game.Level.GameOver[playerIndex]) return;
            game.Level.Playground[game.Level.Cursors[playerIndex].Position].Type = GameState.Field.FieldType.Wall;
        }

        /// <summary>
        /// Returns the first of the player's buildings whose Group equals the given group number.
        /// </summary>
        private Building getBuildingByGroup(PlayerIndex playerIndex, int group)
        {
            return game.Level.Buildings[playerIndex].Find(
                delegate(Building b) { return b.Group == group; });
        }

        /// <summary>
        /// Among the player's buildings that produce the given unit type, picks the one with the
        /// fewest requested units, so repeated orders spread over several houses. Example: two
        /// producers with queues 3 and 1 give the second. The strict comparison keeps the earlier
        /// building on a tie. Null means no building produces that unit.
        /// </summary>
        private Building getBuildingByQueue(PlayerIndex playerIndex, RTSGameParameter.EntityType unit)
        {
            Building foundBuilding = null;
            foreach (Building building in game.Level.Buildings[playerIndex])
            {
                if (RTSGameParameter.EntityTypeHelper.TheUnitFromTheHouse(building.Type) == unit)
                {
                    if (foundBuilding == null || building.RequestedBuildUnits < foundBuilding.RequestedBuildUnits)
                    {
                        foundBuilding = building;
                    }
                }
            }
            return foundBuilding;
        }
        
        /// <summary>
        /// Queues one more unit at the building linked to the selected group. It runs in free play
        /// or after tutorial step 14. It needs the player not game over, a selected group with a
        /// building, and enough resources. The cost is only compared here, and no resources are
        /// changed.
        /// </summary>
        public void AddUnit()
        {
            if (GoOnControl())
            {
                if (game.ScreenLogic.TutorialState > 14 || game.ScreenLogic.TutorialState == 0)
                {
                    if (game.Level.GameOver[playerIndex]) return;
                    if (!game.Player[playerIndex].GroupManager.HasGroups) return;
                    int selectedGroup = game.Player[playerIndex].GroupManager.Selector.Current;
                    if (selectedGroup == -1) return;

                    Building foundBuilding = getBuildingByGroup(playerIndex, selectedGroup);
                    if (foundBuilding == null) return;

                    int entityCost = RTSGameParameter.GameParameter.Get.EntityCost(RTSGameParameter.EntityTypeHelper.TheUnitFromTheHouse(foundBuilding.Type));
                    if (game.Level.Resources[playerIndex] < entityCost) return;

                    int maxElements = RTSGameParameter.GameParameter.Get.MaxUnitOrder(foundBuilding.Type);
                    // The queue stops one below MaxUnitOrder. With a maximum of 5,
                    // RequestedBuildUnits grows to at most 4.
                    if (foundBuilding.RequestedBuildUnits < maxElements - 1)
                    {
                        foundBuilding.RequestedBuildUnits += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the whole unit queue of the building linked to the selected group. Unlike
        /// AddUnit, it has no tutorial check.
        /// </summary>
        public void EmptyBuilding()
        {
            if (game.Level.GameOver[playerIndex]) return;
            if (!game.Player[playerIndex].GroupManager.HasGroups) return;
            int selectedGroup = game.Player[playerIndex].GroupManager.Selector.Current;
            if (selectedGroup == -1) return;

            Building foundBuilding = getBuildingByGroup(playerIndex, selectedGroup);
            if (foundBuilding == null) return;
            foundBuilding.RequestedBuildUnits = 0;
        }

        /// <summary>
        /// Builds the type highlighted in the build menu. When SelectedTyp is null, nothing
        /// happens.
        /// </summary>
        public void AddBuilding()
        {
            if (buildMenu(playerIndex).SelectedTyp != null)
            {
                AddSpecialBuilding((RTSGameParameter.EntityType)buildMenu(playerIndex).SelectedTyp);
            }                        
        }

        /// <summary>
        /// The same action button builds in BuildMode and queues a unit in ArmyMode. Other modes do
        /// nothing.
        /// </summary>
        public void AddEntity()
        {
            switch (game.Player[playerIndex].PlayMode)
            {
                case PlayModeType.BuildMode:
                    AddBuilding();
                    break;
                case PlayModeType.ArmyMode:
                    AddUnit();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This and the next four shortcuts skip the menu and call AddSpecialBuilding with a fixed
        /// type.
        /// </summary>
        public void AddBuildingBarracks()
        {
            AddSpecialBuilding(RTSGameParameter.EntityType.Barracks);
        }

        public void AddBuildingArchery() 
        {
            AddSpecialBuilding(RTSGameParameter.EntityType.Archery);
        }

        public void AddBuildingStable() 
        {
            AddSpecialBuilding(RTSGameParameter.EntityType.Stable);
        }

        public void AddBuildingTower() 
        {
            AddSpecialBuilding(RTSGameParameter.EntityType.Tower);
        }

        public void AddBuildingMine() 
        {
            AddSpecialBuilding(RTSGameParameter.EntityType.Mine);
        }

        /// <summary>
        /// Places a building of the given type at the cursor, deducts its cost when placement
        /// succeeds, and moves the tutorial on.
        /// </summary>
        private void AddSpecialBuilding(RTSGameParameter.EntityType buildingType)
        {
            // Allowed in free play (0 or above 14), or at the one tutorial step that asks for this
            // type: 8 for Tower, 10 for Mine, 12 for Archery or Stable.
            if (game.ScreenLogic.TutorialState == 0 || game.ScreenLogic.TutorialState > 14 || (game.ScreenLogic.TutorialState == 8 && buildingType == RTSGameParameter.EntityType.Tower ||
                (game.ScreenLogic.TutorialState == 10 && buildingType == RTSGameParameter.EntityType.Mine) ||
                (game.ScreenLogic.TutorialState == 12 && (buildingType == RTSGameParameter.EntityType.Archery || buildingType == RTSGameParameter.EntityType.Stable))))
            {
                if (game.Level.GameOver[playerIndex]) return;
                if (game.Level.Resources[playerIndex] < RTSGameParameter.GameParameter.Get.EntityCost(buildingType)) return;

                // Resources are deducted and the sound played only when AddNewBuilding reports
                // that the building was placed.
                if (game.Level.AddNewBuilding(playerIndex, game.Level.Cursors[playerIndex].Position
                    , gameTime, buildingType, true))
                {
                    game.Level.Resources[playerIndex] -= RTSGameParameter.GameParameter.Get.EntityCost(buildingType);
                    sound.AddBuilding();
                }
                // These step changes sit outside the success branch. Once the game-over and cost
                // checks pass, the tutorial advances whether or not the building was placed.
                if (buildingType == RTSGameParameter.EntityType.Tower && game.ScreenLogic.TutorialState == 8)
                {
                    game.ScreenLogic.TutorialState = 9;
                }
                if (buildingType == RTSGameParameter.EntityType.Mine && game.ScreenLogic.TutorialState == 10)
                {
                    game.ScreenLogic.TutorialState = 11;
                }
                if (buildingType == RTSGameParameter.EntityType.Archery || buildingType == RTSGameParameter.EntityType.Stable)
                {
                    if (game.ScreenLogic.TutorialState == 12)
                    {
                        // Step 12 moves to 121, not 13. SetTarget later walks 121 to 13 to 131,
                        // and so on up to 14.
                        game.ScreenLogic.TutorialState = 121;
                    }
                }
            }
        }
        
        /// <summary>
        /// Used with an explicit unit type, it picks the least-loaded producing building rather
        /// than the selected group's building. It requires that building to be constructed and has
        /// no tutorial check. The queue cap is the same as in AddUnit.
        /// </summary>
        public void AddSpecialUnit(RTSGameParameter.EntityType unitType)
        {
            if (game.Level.GameOver[playerIndex]) return;            
            Building foundBuilding = getBuildingByQueue(playerIndex, unitType);
            if (foundBuilding == null || !foundBuilding.IsConstructed) return;

            int entityCost = RTSGameParameter.GameParameter.Get.EntityCost(RTSGameParameter.EntityTypeHelper.TheUnitFromTheHouse(foundBuilding.Type));
            if (game.Level.Resources[playerIndex] < entityCost) return;

            int maxElements = RTSGameParameter.GameParameter.Get.MaxUnitOrder(foundBuilding.Type);
            if (foundBuilding.RequestedBuildUnits < maxElements - 1)
            {
                foundBuilding.RequestedBuildUnits += 1;
            }
        }

        /// <summary>
        /// Removes the player's own building and unit on the cursor field, refunding each one's
        /// cost scaled by remaining health. Example: cost 100 at 30 of 60 health refunds 50. A
        /// building and a unit on the same field are both handled in one call.
        /// </summary>
        public void SacrificeEntityAtCursor()
        {
            if (game.Level.GameOver[playerIndex]) return;
            Position crossAt = game.Level.Cursors[playerIndex].Position;
            if (crossAt.X >= game.Level.Playground.XSize ||  crossAt.Y >= game.Level.Playground.YSize) return;
            Building building = game.Level.Playground[crossAt].Building;
            // A building flagged EnemyTerritorium is kept and not refunded.
            if (building != null && building.PlayerIndex == playerIndex && !building.EnemyTerritorium)
            {
                float healthFraction = (float)building.Health / building.HealthMax;
                game.MainLogic.GiveResource(building.PlayerIndex, healthFraction * RTSGameParameter.GameParameter.Get.EntityCost(building.Type));
                game.MainLogic.DeleteBuilding(building);
            }
            Unit unit = game.Level.Playground[crossAt].Unit;
            if (unit != null && unit.PlayerIndex == playerIndex)
            {
                float healthFraction = (float)unit.Health / unit.HealthMax;
                game.MainLogic.GiveResource(unit.PlayerIndex,
                    healthFraction * RTSGameParameter.GameParameter.Get.EntityCost(unit.Type));

                game.MainLogic.DeleteUnit(unit);
            }
        }

        /// <summary>
        /// Sends every selected unit to the free field nearest the cursor. Calls within 50 ms of
        /// the last accepted one only try the tutorial steps below.
        /// </summary>
        public void SetTarget() 
        {
            if (game.Level.GameOver[playerIndex]) return;
            TimeSpan timeSinceLastSetTarget = gameTime.TotalGameTime - setTargetTimeSpan;
            if (timeSinceLastSetTarget.TotalMilliseconds > 50)
            {
                setTargetTimeSpan = gameTime.TotalGameTime;
                foreach (Unit unit in game.Level.Units[playerIndex])
                {
                    if (unit.IsSelected)
                    {
                        // AStar returns a Vector2 field, which is truncated to integer field
                        // coordinates.
                        Vector2 free = game.MainLogic.AStar.GetNearestFreeField(unit.Position,
                            game.Level.Cursors[playerIndex].Position);

                        Position freeP = new Position((int)free.X, (int)free.Y);

                        // The unit's previous goal comes from its path if it has one, otherwise
                        // from its plain Target.
                        Position oldTarget = null;
                        if(unit.TargetPath != null)
                        {
                            oldTarget = unit.TargetPath.Goal;
                        }
                        else if(unit.Target != null)
                        {
                            oldTarget = unit.Target;
                        }
                                         
                        // Closeness is 1 when the new field is within one field of the old goal
                        // and falls to 0 at six or more fields. Example: old (10,10), new (13,14)
                        // gives distance 5, length 4, 4/5 = 0.8, so closeness 0.2.
                        float closeness = 0;
                        if(oldTarget != null)
                        {
                            float deltaX = oldTarget.X - freeP.X;
                            float deltaY = oldTarget.Y - freeP.Y;

                            float length = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY) - 1.0f;
                            if (length < 0) length = 0;
                            
                            closeness = length / 5;
                            if (closeness > 1.0f) closeness = 1.0f;
                            closeness = 1.0f - closeness;
                        }
                        else
                        {
                            closeness = 0;
                        }
                        
                        
                        // A unit that already has a path keeps it if its last user target was set
                        // within 1000 × closeness ms. With closeness 0.2 that is 200 ms, so
                        // repeated clicks near the same goal do not reset it. Units without a path
                        // are always retargeted.
                        if(unit.TargetPath != null)
                            if (gameTime.TotalGameTime.TotalMilliseconds - unit.TargetByUserTime.TotalMilliseconds <= 1000 * closeness)
                                continue;
                        unit.TargetByUserTime = gameTime.TotalGameTime;
                        unit.TargetChangedTime = gameTime.TotalGameTime;
                        unit.Target = freeP;
                        unit.FollowTargetTime = gameTime.TotalGameTime;
                        // Clearing TargetPath means the next call takes oldTarget from Target, and
                        // the skip test above does not apply until a path is set again.
                        unit.TargetPath = null;
                    }
                }
            }
            // The gap is measured from the accepted call before this one, because it was computed
            // before setTargetTimeSpan was updated. The checks run from the highest step down, so
            // each step's target is tested before that step, and one call advances at most one
            // step. Steps 3, 8, 10 and 12 are advanced by TutorialUpdate and AddSpecialBuilding
            // instead.
            if (timeSinceLastSetTarget.TotalMilliseconds > 100)
            {               
                if (game.ScreenLogic.TutorialState == 17) game.ScreenLogic.TutorialState = 18;

                if (game.ScreenLogic.TutorialState == 14) game.ScreenLogic.TutorialState = 15;
                if (game.ScreenLogic.TutorialState == 134) game.ScreenLogic.TutorialState = 14;
                if (game.ScreenLogic.TutorialState == 133) game.ScreenLogic.TutorialState = 134;
                if (game.ScreenLogic.TutorialState == 132) game.ScreenLogic.TutorialState = 133;
                if (game.ScreenLogic.TutorialState == 131) game.ScreenLogic.TutorialState = 132;
                if (game.ScreenLogic.TutorialState == 13) game.ScreenLogic.TutorialState = 131;
                if (game.ScreenLogic.TutorialState == 121) game.ScreenLogic.TutorialState = 13;
                if (game.ScreenLogic.TutorialState == 11) game.ScreenLogic.TutorialState = 12;
                if (game.ScreenLogic.TutorialState == 9) game.ScreenLogic.TutorialState = 10;
                if (game.ScreenLogic.TutorialState == 7) game.ScreenLogic.TutorialState = 8;
                if (game.ScreenLogic.TutorialState == 6) game.ScreenLogic.TutorialState = 7;
                if(game.ScreenLogic.TutorialState == 5) game.ScreenLogic.TutorialState = 6;
                if (game.ScreenLogic.TutorialState == 4) game.ScreenLogic.TutorialState = 5;
                if (game.ScreenLogic.TutorialState == 2) game.ScreenLogic.TutorialState = 3;
                if (game.ScreenLogic.TutorialState == 1) game.ScreenLogic.TutorialState = 2;
            }
        }

        /// <summary>
        /// Plays the selection sound, then GroupManager moves the selection to the next group.
        /// </summary>
        public void SelectNextGroup() 
        {
            sound.Select();
            game.Player[playerIndex].GroupManager.SelectNextGroup();
        }

        public void SelectPreviousGroup() 
        {
            sound.Select();
            game.Player[playerIndex].GroupManager.SelectPreviousGroup();
        }
        
        /// <summary>
        /// The pop-up sound plays only when coming from ArmyMode. Opening the menu makes
        /// directional input steer the menu instead of the cursor.
        /// </summary>
        public void SetBuildMode()
        {
            if (game.Player[playerIndex].PlayMode == PlayModeType.ArmyMode) sound.PopUp(); 
            game.Player[playerIndex].PlayMode = PlayModeType.BuildMode;
            buildMenu(playerIndex).PopUp = true;
            buildMenu(playerIndex).Visible = true;
            buildMenu(playerIndex).Active = true;
        }
        
        /// <summary>
        /// Closes and deactivates the build menu, so directions move the cursor again. No sound is
        /// played.
        /// </summary>
        public void SetArmyMode() 
        {
            game.Player[playerIndex].PlayMode = PlayModeType.ArmyMode;
            buildMenu(playerIndex).PopUp = false;
            buildMenu(playerIndex).Visible = false;
            buildMenu(playerIndex).Active = false;
        }
        
        /// <summary>
        /// Toggles only the mode value. Unlike SetBuildMode and SetArmyMode, it leaves the build
        /// menu's PopUp, Visible and Active flags unchanged.
        /// </summary>
        public void ChangePlayMode() 
        {
            switch (game.Player[playerIndex].PlayMode)
            {
                case PlayModeType.BuildMode:
                    game.Player[playerIndex].PlayMode = PlayModeType.ArmyMode;
                    break;
                case PlayModeType.ArmyMode:
                    game.Player[playerIndex].PlayMode = PlayModeType.BuildMode;
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Cycling the building to build works only in BuildMode. Other modes ignore it.
        /// </summary>
        public void PreviousBuildingToBuild() 
        {
            if (game.Player[playerIndex].PlayMode != PlayModeType.BuildMode) return;
            game.Player[playerIndex].BuildingToBuild.Decrement();
        }
        
        public void NextBuildingToBuild() 
        {
            if (game.Player[playerIndex].PlayMode != PlayModeType.BuildMode) return;
            game.Player[playerIndex].BuildingToBuild.Increment();
        }

        /// <summary>
        /// Runs one AI step per frame. It stores gameTime, asks the AI to fill its queue when
        /// empty, adds elapsed time to the head action and executes it once waitTime is reached.
        /// Most actions are removed after one run. MoveCursor stays until MoveTo arrives, and
        /// ChangeGroup stays while it cycles.
        /// </summary>
        public void UpdateAI(AIPlayer aiPlayer, GameTime gameTime)
        {
            this.gameTime = gameTime;
            if (game.Level.GameOver[playerIndex]) return;
            if (!aiPlayer.ActionQueue.AreThereActions)
            {
                aiPlayer.Update(gameTime);
            }
            AI.Action action = aiPlayer.ActionQueue.FirstAction;
            // Adds the Milliseconds component of the elapsed time, which equals the total for
            // frames shorter than one second.
            action.waitedTime += gameTime.ElapsedGameTime.Milliseconds;
            if (action.waitTime <= action.waitedTime)
            {
                switch (action.type)
                {
                    case ActionType.MoveCursor:
                        if (MoveTo(new Vector2(action.x, action.y)))
                        {
                            aiPlayer.ActionQueue.RemoveFirstAction();
                        }
                        break;
                    case ActionType.SetTarget:
                        SetTarget();
                        aiPlayer.ActionQueue.RemoveFirstAction();
                        break;
                    case ActionType.Build:
                        AddEntity();
                        // Build always returns to army mode and closes the menu, whether or not
                        // the entity was added.
                        SetArmyMode();
                        aiPlayer.ActionQueue.RemoveFirstAction();
                        break;
                    case ActionType.ArmyMode:
                        SetArmyMode();
                        aiPlayer.ActionQueue.RemoveFirstAction();
                        break;
                    case ActionType.BuildMode:
                        SetBuildMode();
                        aiPlayer.ActionQueue.RemoveFirstAction();
                        break;
                    case ActionType.ChangeBuilding:
                        SelectBuilding(action.targetBuilding);
                        aiPlayer.ActionQueue.RemoveFirstAction();
                        break;
                    // Cycles forward one group per wait period until the current group number
                    // matches. Example: waitTime 200, groups 1 to 3, current 1, target 3. It
                    // selects 2, resets waitedTime, selects 3 at least 200 ms later, and is then
                    // removed. It also stops when the target group does not exist or no group is
                    // current.
                    case ActionType.ChangeGroup:
                        Group currentGroup = game.Player[playerIndex].GroupManager.CurrentGroup;
                        bool targetGroupExists = game.Player[playerIndex].GroupManager.GroupEntries.ContainsKey(action.targetGroup);
                        if(currentGroup != null)
                        {
                            if (targetGroupExists && currentGroup.Number != action.targetGroup)
                            {
                                SelectNextGroup();
                                action.waitedTime = 0;
                            }
                            else
                            {
                                aiPlayer.ActionQueue.RemoveFirstAction();
                            }
                        }
                        else
                        {
                            aiPlayer.ActionQueue.RemoveFirstAction();
                        }
                        break;
                    case ActionType.SacrificeEntity:
                        SacrificeEntityAtCursor();
                        aiPlayer.ActionQueue.RemoveFirstAction();
                        break;
                    default:
                        aiPlayer.ActionQueue.RemoveFirstAction();
                        break;
                }
            }
        }

        /// <summary>
        /// The AI's way to point the build menu at a building type. It sets aiPopup, reads that
        /// type's direction vector and flips Y before writing MenuPos. Null writes (0,0).
        /// </summary>
        public void SelectBuilding(RTSGameParameter.EntityType? building)
        {
            aiPopup = true;
            Vector2 direction;
            if (building == null) direction = new Vector2(0, 0);
            else
            {
                direction = buildMenu(playerIndex).DirectionVectors[(RTSGameParameter.EntityType)building];
                direction.Y = -1 * direction.Y;
            }
            buildMenu(playerIndex).MenuPos = direction;
        }

        /// <summary>
        /// Tutorial step 3 ends once the cursor is strictly inside X 14..18 and Y 2..6. Every
        /// handler that changes cursor or menu position calls this.
        /// </summary>
        private void TutorialUpdate()
        {
            if (game.ScreenLogic.TutorialState == 3 && game.Level.Cursors[playerIndex].Position.X < 18
                && game.Level.Cursors[playerIndex].Position.X > 14 && game.Level.Cursors[playerIndex].Position.Y > 2
                && game.Level.Cursors[playerIndex].Position.Y < 6)
            {
                game.ScreenLogic.TutorialState = 4;
            }
        }

        /// <summary>
        /// Allows cursor, menu and unit-queue input in free play (0), at steps 3, 8, 10, 12, 15 and
        /// 16, and at any value not listed. It blocks every listed step. The allowed steps 3, 8, 10
        /// and 12 are the ones advanced by TutorialUpdate and AddSpecialBuilding.
        /// </summary>
        private bool GoOnControl()
        {
            if (game.ScreenLogic.TutorialState == 0) return true;
            if (game.ScreenLogic.TutorialState == 1) return false;
            if (game.ScreenLogic.TutorialState == 2) return false;
            if (game.ScreenLogic.TutorialState == 4) return false;
            if (game.ScreenLogic.TutorialState == 5) return false;
            if (game.ScreenLogic.TutorialState == 6) return false;
            if (game.ScreenLogic.TutorialState == 7) return false;
            if (game.ScreenLogic.TutorialState == 9) return false;
            if (game.ScreenLogic.TutorialState == 11) return false;
            if (game.ScreenLogic.TutorialState == 121) return false;
            if (game.ScreenLogic.TutorialState == 13) return false;
            if (game.ScreenLogic.TutorialState == 131) return false;
            if (game.ScreenLogic.TutorialState == 132) return false;
            if (game.ScreenLogic.TutorialState == 133) return false;
            if (game.ScreenLogic.TutorialState == 134) return false;
            if (game.ScreenLogic.TutorialState == 14) return false;
            if (game.ScreenLogic.TutorialState == 17) return false;
            return true;
        }
    }
}
