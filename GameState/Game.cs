/*
 * Runs one match as a screen. Configure builds a shared event dispatcher, four players, the group
 * and score handlers that listen to the dispatcher, the level from a caller-supplied factory, and
 * the main logic. Update then advances the logic and sound each frame and switches either to the
 * ranking screen or back to the main menu. The constructor has to run before Configure, because
 * Configure passes the sound given to the constructor on to MainLogic. CalculateBattleChance and
 * SelectedType read a player's selected group together with the level's units and cursors, so they
 * need Configure to have run.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using RTSGameParameter;

namespace GameState
{
    public class Game : Screen
    {
        #region Member Variables

        private Level level;
        /// <summary>
        /// One entry for each PlayerIndex One to Four, filled in Configure and shared with the
        /// group and score handlers.
        /// </summary>
        private Dictionary<PlayerIndex, Player> players;
        private MainLogic mainLogic;
        private EventDispatcher eventDispatcher;
        private ScoreHandler scoreHandler;
        private GroupHandler groupHandler;
        /// <summary>
        /// Comes from the constructor; Configure hands it to MainLogic and Update ticks it every
        /// frame.
        /// </summary>
        private Sound.Sound sound;
     
        #endregion

        #region Properties
           
        public Dictionary<PlayerIndex, Player> Player
        {
            get
            {
                return players;
            }
        }

        public Level Level
        {
            get
            {
                return level;
            }
            set { level = value; }
        }

        public MainLogic MainLogic { get { return mainLogic; } }

        public EventDispatcher EventDispatcher { get { return eventDispatcher; } }

        #endregion

        #region Configuration

        /// <summary>
        /// Builds the level and receives the dispatcher that Configure has just created.
        /// </summary>
        public delegate Level CreateLevelDelegate(EventDispatcher eventDispatcher);

        /// <summary>
        /// Both handlers subscribe before createLevel runs, so any created events the factory
        /// raises through this dispatcher already reach them, and they are called in subscription
        /// order, group handler first. MakeBuildingsReady runs last, so every building the factory
        /// placed starts at full health with its build time set to now.
        /// </summary>
        public void Configure(CreateLevelDelegate createLevel, GameTime gameTime, GameConfigurationInput gameConfigurationInput)
        {
            eventDispatcher = new EventDispatcher();

            players = new Dictionary<PlayerIndex, Player>();
            players.Add(PlayerIndex.One, new Player());
            players.Add(PlayerIndex.Two, new Player());
            players.Add(PlayerIndex.Three, new Player());
            players.Add(PlayerIndex.Four, new Player());

            groupHandler = new GroupHandler(players);
            eventDispatcher.BuildingCreatedEvent += new BuildingDelegate(groupHandler.BuildingCreated);
            eventDispatcher.BuildingDestroyedEvent += new BuildingDelegate(groupHandler.BuildingDestroyed);
            eventDispatcher.UnitCreatedEvent += new UnitDelegate(groupHandler.UnitCreated);
            eventDispatcher.UnitDestroyedEvent += new UnitDelegate(groupHandler.UnitDestroyed);

            scoreHandler = new ScoreHandler(players);
            eventDispatcher.BuildingCreatedEvent += new BuildingDelegate(scoreHandler.BuildingCreated);
            eventDispatcher.BuildingDestroyedEvent += new BuildingDelegate(scoreHandler.BuildingDestroyed);
            eventDispatcher.UnitCreatedEvent += new UnitDelegate(scoreHandler.UnitCreated);
            eventDispatcher.UnitDestroyedEvent += new UnitDelegate(scoreHandler.UnitDestroyed);

            
           level = createLevel(eventDispatcher);
           mainLogic = new MainLogic(level, eventDispatcher, sound, gameTime, gameConfigurationInput);
           level.MakeBuildingsReady(gameTime);
        }
 
        #endregion

        #region Update

        public override void Update(GameTime gameTime)
        { 
            MainLogic.Update(gameTime);
            sound.Update(gameTime);

            // When the logic reports the match is over, this screen stops updating but its
            // visibility is left as it is, under the ranking screen.
            if (mainLogic.toRankingScreen())
            {
                this.active = false;
                screenLogic.FindScreen(ScreenName.RankingScreen).Visible = true;
                screenLogic.FindScreen(ScreenName.RankingScreen).Active = true;
            }

            //Zurück ins Menü
            if ((screenLogic.GetGamePadState.IsButtonDown(Buttons.Back) && screenLogic.GetOldGamePadState.IsButtonUp(Buttons.Back))
                || GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Pressed || GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Pressed
                || GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                // The screen logic's own pad state counts only on a fresh press, meaning down now
                // and up in the previous frame, while pads Two to Four and Escape count whenever
                // they are held. Leaving hides this screen, shows the main menu, closes the four
                // build menus and their pop-ups, and sets the state to Off.
                screenLogic.Accepted = true;
                this.active = false;
                this.visible = false;
                screenLogic.FindScreen(ScreenName.MainMenu).Visible = true;
                screenLogic.FindScreen(ScreenName.MainMenu).Active = true;
                ((ScreenBuildMenu)screenLogic.FindScreen(ScreenName.BuildScreenOne)).PopUp = false;
                ((ScreenBuildMenu)screenLogic.FindScreen(ScreenName.BuildScreenTwo)).PopUp = false;
                ((ScreenBuildMenu)screenLogic.FindScreen(ScreenName.BuildScreenThree)).PopUp = false;
                ((ScreenBuildMenu)screenLogic.FindScreen(ScreenName.BuildScreenFour)).PopUp = false;
                screenLogic.FindScreen(ScreenName.BuildScreenOne).Visible = false;
                screenLogic.FindScreen(ScreenName.BuildScreenOne).Active = false;
                screenLogic.FindScreen(ScreenName.BuildScreenTwo).Visible = false;
                screenLogic.FindScreen(ScreenName.BuildScreenTwo).Active = false;
                screenLogic.FindScreen(ScreenName.BuildScreenThree).Visible = false;
                screenLogic.FindScreen(ScreenName.BuildScreenThree).Active = false;
                screenLogic.FindScreen(ScreenName.BuildScreenFour).Visible = false;
                screenLogic.FindScreen(ScreenName.BuildScreenFour).Active = false;
                screenLogic.State = GameStateType.Off;
            }
        }

        #endregion

        public Game(ScreenLogic sL, Sound.Sound sound)
            : base(ScreenName.Game, sL)
        {
         
            this.sound = sound;
            
        }

        /// <summary>
        /// Returns 0 when there is no current group or the group has no units; otherwise returns
        /// the group's unit count divided by a weighted count of nearby enemies.
        /// </summary>
        public float CalculateBattleChance(PlayerIndex playerIndex)
        {
            if (this.Player[playerIndex].GroupManager.CurrentGroup == null)
            {
                return 0;
            }

            int group = players[playerIndex].GroupManager.CurrentGroup.Number;
            List<Unit> units = this.Level.Units[playerIndex].FindAll(u => u.Group == group);

            int countUnits = units.Count;

            float countEnemeys = 0;
            if (countUnits == 0)
            {
                return 0;
            }

            // The first unit's type stands for the whole group in every comparison.
            EntityType entityType = units[0].Type;

            // The search square grows with the group: 10 units give 1 + 3 = 4, so a 9 by 9 square
            // of fields around the cursor is scanned, clipped to the map.
            int halfWidth = 1 + (int)Math.Sqrt(countUnits);

            // Subtracting 0.5 before truncating maps a cursor at a field centre, such as 5.5, to
            // field 5.
            level.ApplyOnRectangle((int)(level.Cursors[playerIndex].Position.X - 0.5f) - halfWidth, (int)(level.Cursors[playerIndex].Position.Y - 0.5f) - halfWidth,
                (int)(level.Cursors[playerIndex].Position.X - 0.5f) + halfWidth, (int)(level.Cursors[playerIndex].Position.Y - 0.5f) + halfWidth, delegate(int x, int y, Field f)
                {
                    if (f.Unit != null && f.Unit.PlayerIndex != playerIndex)
                    {
                        // An enemy that this type beats weighs 0.5, one that beats it weighs 2,
                        // and an even match weighs 1. For example, 10 units against one stronger
                        // and two even enemies give 10 / 4 = 2.5.
                        int comparison = EntityTypeHelper.CompareUnits(entityType, f.Unit.Type);
                        switch (comparison)
                        {
                            case 1:
                                countEnemeys += 0.5f;
                                break;
                            case -1:
                                countEnemeys += 2;
                                break;
                            case 0:
                                countEnemeys++;
                                break;
                        }
                    }
                    if (f.Building != null && f.Building.PlayerIndex != playerIndex)
                    {
                        // Of enemy buildings, only mines count, each weighing 1.
                        if (f.Building.Type == EntityType.Mine)
                            countEnemeys += 1;
                    }
                });

            // If no weighted enemy was found, the float division yields positive infinity.
            return countUnits / countEnemeys;
        }

        public EntityType? SelectedType(PlayerIndex playerIndex)
        {
            Group group = Player[playerIndex].GroupManager.CurrentGroup;
            if (group != null)
                return group.Type;
            else
                return null;
        }

        public void SetContinue(GameTime gameTime)
        {
            mainLogic.SetForContinue(gameTime);
        }
    }
}
