/*
 * Hosts the XNA game loop. It builds the menu screens, starts a match from the level and player
 * choices held by the screen logic, and routes keyboard, gamepad and AI input into per-player
 * Control objects. The constructor fills the per-level player limits and hooks device setup.
 * Initialize creates the render device before the framework loads content, and LoadContent creates
 * the screens. Each Update first honors an exit request, then rebuilds the match when the screen
 * logic asks for a reset, and otherwise pumps the input emitters and AI while play is on. Reset
 * either resumes the existing game or replaces the game, its bindings and the renderer's event
 * binding.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input; 
using GameState;
using RTSGameParameter;
using AI;
using View2D;
using Utilities;
using InputDevices;
using Sound;
using Buttons = InputDevices.Buttons;

namespace RealTimeStrategy
{
    /// <summary>
    /// Game subclass that owns the domain model, screen logic, sound and per-player input bindings.
    /// The game, emitters, controls and AI players are all reassigned in Reset, not in the
    /// constructor.
    /// </summary>
    public class MyGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// This is it: the game state or, more precisely, the entire domain model
        /// </summary>
        private GameState.Game game;
        /// <summary>
        /// Shared with every screen and with the game. Its State, Tutorial flag and screen list
        /// decide what Update does each frame.
        /// </summary>
        private ScreenLogic screenLogic;
        /// <summary>
        /// Holds emitters only for human-controlled players, so Update polls no gamepad for AI or
        /// idle slots.
        /// </summary>
        private Dictionary<PlayerIndex, GamePadEventEmitter> gamePads = new Dictionary<PlayerIndex, GamePadEventEmitter>();
        /// <summary>
        /// Holds one Control per bound player, whether human, AI or idle. AI players are driven
        /// through their entry here in Update.
        /// </summary>
        private Dictionary<PlayerIndex, Control> controls = new Dictionary<PlayerIndex, Control>();
        /// <summary>
        /// Keyed like controls. Every key here also exists in controls, because BindPlayer adds the
        /// control before it creates the AI player.
        /// </summary>
        private Dictionary<PlayerIndex, AIPlayer> aiPlayers = new Dictionary<PlayerIndex, AIPlayer>();
        /// <summary>
        /// A single emitter shared by players One and Two, each bound to a separate key set. It
        /// stays null until the first Reset.
        /// </summary>
        private KeyboardEventEmitter keyboardEventEmitter;
        private GraphicsDeviceManager graphics;
        private ContentManager content;
        private RenderDevice renderDevice;
        private Sound.Sound sound;
        /// <summary>
        /// Set by the caller and read when the device settings are prepared.
        /// </summary>
        private bool windowed;

        /// <summary>
        /// Maximum number of players per level. Reset reads this limit through ScreenLogic to
        /// decide which slots become bots.
        /// </summary>
        private Dictionary<Levels, int> maxPlayerInLevel = new Dictionary<Levels, int>();

        public MyGame(bool windowed)
        {
            this.windowed = windowed;
            this.graphics = new GraphicsDeviceManager(this);
            // Content paths load relative to the Content folder. LoadContent and UnloadContent use
            // this manager rather than the framework's default Content property.
            this.content = new ContentManager(Services, "Content");

            // Hooked in the constructor, so the full-screen flag and back-buffer size apply when
            // the device is created.
            graphics.PreparingDeviceSettings += 
                new EventHandler<PreparingDeviceSettingsEventArgs>(prepareGraphicsDeviceSettings);

            Window.Title = "SmallWarz";

            this.sound = new Sound.Sound();
            // Adds one entry per level, taken from each level definition. Dictionary.Add throws if
            // a level is added twice.
            this.maxPlayerInLevel.Add(Levels.level1, LevelDefs.Level1.Player);
            this.maxPlayerInLevel.Add(Levels.level2, LevelDefs.Level2.Player);
            this.maxPlayerInLevel.Add(Levels.level3, LevelDefs.Level3.Player);
            this.maxPlayerInLevel.Add(Levels.level4, LevelDefs.Level4.Player);
            this.maxPlayerInLevel.Add(Levels.level5, LevelDefs.Level5.Player);
            this.maxPlayerInLevel.Add(Levels.level6, LevelDefs.Level6.Player);
            this.maxPlayerInLevel.Add(Levels.level7, LevelDefs.Level7.Player);
            this.maxPlayerInLevel.Add(Levels.level8, LevelDefs.Level8.Player);
            this.maxPlayerInLevel.Add(Levels.level9, LevelDefs.Level9.Player);
            this.maxPlayerInLevel.Add(Levels.level10, LevelDefs.Level10.Player);
            this.maxPlayerInLevel.Add(Levels.level11, LevelDefs.Level11.Player);
            this.maxPlayerInLevel.Add(Levels.level12, LevelDefs.Level12.Player);
            
            // Built after the table is filled, so ScreenLogic receives the complete set of
            // per-level limits.
            this.screenLogic = new ScreenLogic(this.maxPlayerInLevel,sound);
        }

        /// <summary>
        /// Configuration of the rendering device at startup.
        /// </summary>
        private void prepareGraphicsDeviceSettings(
            Object sender, PreparingDeviceSettingsEventArgs e)
        {
            // Full screen applies only when not windowed; the 1280x800 back buffer applies in
            // both modes.
            if (!this.windowed)
            {
                e.GraphicsDeviceInformation.PresentationParameters.IsFullScreen = true; 
            }
            e.GraphicsDeviceInformation.PresentationParameters.BackBufferHeight = 
                800;
            e.GraphicsDeviceInformation.PresentationParameters.BackBufferWidth = 
                1280;
        }

        /// <summary>
        /// This method is seemingly pointless, but it can be valuable 
        /// when we require configurations in this very point of execution.
        /// </summary>
        protected override void Initialize()
        {
            // This must be the first call in order to call the
            // PlayerIndexHelper class without an error
            PlayerIndexHelper.Init();

            // Created before base.Initialize, because the framework calls LoadContent from there
            // and LoadContent loads graphics data through this render device.
            renderDevice = new RenderDevice(graphics.GraphicsDevice); 

            base.Initialize();

            // Sound starts after the framework's initialization and content loading, and the menu
            // music begins at that point.
            sound.Initialize();
            sound.BackgroundMenuPlay();
        }

        /// <summary>
        /// Wires one player slot into the current game: buildable types, a cursor, a Control, and
        /// then either input handlers (human), an AIPlayer, or nothing more (idle). game.Level must
        /// already be configured, since the cursor's start position and the playground size come
        /// from it. Cursors, controls, gamePads and aiPlayers all use Add, so binding the same slot
        /// twice in one game throws.
        /// </summary>
        private void BindPlayer(PlayerIndex playerIndex, Color color,string colorName, 
            bool aiControlled, bool playerControlled, GameTime gameTime)
        {
            // The loop body is only the next line, which offers every building type to this
            // player. The braces that follow form a plain scope block that runs once.
            foreach (EntityType type in EntityTypeHelper.GetBuildingsList())
                game.Player[playerIndex].BuildingToBuild.Add(type);
            {
                // The cursor starts on the player's first building, or at the origin when the
                // level gives the player no buildings.
                Vector2 position = new Vector2(0,0);
                if (game.Level.Buildings[playerIndex].Count > 0)
                    position = game.Level.Buildings[playerIndex][0].Position;
                // Cursors is keyed by player, so each slot gets exactly one cursor per game.
                game.Level.Cursors.Add(playerIndex, 
                    new Cursor(position,
                        color, colorName, game.Level.Playground.XSize, game.Level.Playground.YSize)); 
                {
                    // Created for every slot, but kept in gamePads only when the player is human.
                    // Otherwise it is discarded without bindings.
                    GamePadEventEmitter gamePadEventEmitter = 
                        new GamePadEventEmitter(playerIndex);
                    {
                        // Created and stored even for AI and idle slots, because Update drives
                        // each AI through this Control via UpdateAI.
                        Control control = new Control(playerIndex, game, sound);
                        controls.Add(playerIndex, control);

                        if (playerControlled)
                        {
                            // Create all event bindings that 
                            // apply when the players' controls are used to interact with the game
                            gamePadEventEmitter.BeforeGamePad += control.BeforeEvents;
                            // The Control is subscribed to the emitter's before and after events
                            // around the button handlers.
                            gamePadEventEmitter.AfterGamePad += control.AfterEvents;
                            // Tutorial step check after each gamepad pass. When player One has
                            // more than five units while the tutorial is at step 15, the step
                            // jumps to 17; for example, six units at step 15 gives step 17. It
                            // checks player One whichever slot this emitter belongs to, and
                            // keyboard input has no such hook.
                            gamePadEventEmitter.AfterGamePad += (GameTime time) =>
                                {
                                    if (game.Level.Units[PlayerIndex.One].Count > 5
                                    && game.ScreenLogic.TutorialState == 15 )
                                        game.ScreenLogic.TutorialState = 17;
                                    
                                };
                            gamePadEventEmitter.LeftStick += control.Move;
                            gamePadEventEmitter.RegisterButtonDownHandler(
                                Buttons.Start, control.Speedup);
                            // Button A triggers both SetTarget and SetArmyMode. Y and B likewise
                            // pair their action with SetArmyMode.
                            gamePadEventEmitter.RegisterButtonDownHandler(
                                Buttons.A, control.SetTarget);
                            gamePadEventEmitter.RegisterButtonDownHandler(
                                Buttons.A,control.SetArmyMode);
                            gamePadEventEmitter.RegisterButtonDownHandler(
                                Buttons.Y, control.SacrificeEntityAtCursor);
                            gamePadEventEmitter.RegisterButtonDownHandler(
                                Buttons.Y,control.SetArmyMode);
                            gamePadEventEmitter.RegisterButtonDownHandler(
                                Buttons.B, control.SacrificeEntityAtCursor);
                            gamePadEventEmitter.RegisterButtonDownHandler(
                                Buttons.B, control.SetArmyMode);
                            // The triggers use the pressed registration rather than button-down,
                            // unlike the face buttons.
                            gamePadEventEmitter.RegisterButtonPressedHandler(
                                Buttons.LeftTrigger, control.SelectPreviousGroup);
                            gamePadEventEmitter.RegisterButtonPressedHandler(
                                Buttons.RightTrigger, control.SelectNextGroup);
                            // Holding X calls SetBuildMode. Releasing it calls SetArmyMode and
                            // AddBuilding, so AddBuilding runs on release, not on press.
                            gamePadEventEmitter.RegisterButtonDownHandler(
                                Buttons.X, control.SetBuildMode);
                            gamePadEventEmitter.RegisterButtonReleasedHandler(
                                Buttons.X, control.SetArmyMode);
                            gamePadEventEmitter.RegisterButtonReleasedHandler(
                                Buttons.X, control.AddBuilding); 

                            //Create all action for the cursor buildmode
                            gamePadEventEmitter.RegisterButtonDownHandler(
                                Buttons.LeftShoulder, control.AddEntity);  
                            gamePadEventEmitter.RegisterButtonDownHandler(
                                Buttons.RightShoulder, control.EmptyBuilding);  

                            // Only human players reach this Add, which is why Update polls
                            // gamePads for humans alone.
                            gamePads.Add(playerIndex, gamePadEventEmitter);

                            // Player One's keyboard layout uses WASD for movement and letter keys
                            // for actions. Each movement key has both a down handler and a release
                            // handler.
                            if (playerIndex == PlayerIndex.One)
                            {
                                keyboardEventEmitter.BeforeKeys += control.BeforeEvents;
                                keyboardEventEmitter.AfterKeys += control.AfterEvents;
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.W, control.Up); 
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.S, control.Down); 
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.A, control.Left);
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.D, control.Right); 
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.Q, control.SelectPreviousGroup);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.E, control.SelectNextGroup);
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.Space ,control.SetTarget);
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.F, control.AddUnit);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.R, control.EmptyBuilding);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.C, control.SacrificeEntityAtCursor);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.A, control.LeftUp);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.D, control.RightUp);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.S, control.DownUp);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.W, control.UpUp);
                                //Create all action for the cursor buildmode
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.B, control.SetBuildMode);  
                                // B mirrors the gamepad X button: key down calls SetBuildMode, and
                                // release calls SetArmyMode and AddBuilding.
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.B, control.SetArmyMode);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.B, control.AddBuilding);  
                            }
                            // Player Two uses the same keyboard emitter with the arrows,
                            // navigation keys, Enter and Right Shift. Both players' Controls
                            // therefore subscribe to the same BeforeKeys and AfterKeys.
                            if (playerIndex == PlayerIndex.Two)
                            {
                                keyboardEventEmitter.BeforeKeys += control.BeforeEvents;
                                keyboardEventEmitter.AfterKeys += control.AfterEvents;
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.Up, control.Up); 
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.Down, control.Down); 
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.Left, control.Left);
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.Right, control.Right); 
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.Home, control.SelectPreviousGroup);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.PageUp, control.SelectNextGroup);
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.Enter,control.SetTarget);
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.PageDown, control.AddUnit);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.End, control.EmptyBuilding);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.Insert, control.SacrificeEntityAtCursor);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.Left, control.LeftUp);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.Right, control.RightUp);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.Down, control.DownUp);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.Up, control.UpUp);
                                keyboardEventEmitter.RegisterKeyDownHandler(
                                    Keys.RightShift, control.SetBuildMode);  
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.RightShift, control.SetArmyMode);
                                keyboardEventEmitter.RegisterKeyReleasedHandler(
                                    Keys.RightShift, control.AddBuilding);  
                            }                                                      
                        }
                        // An AI slot gets an AIPlayer built with the current game time. Reset
                        // never passes both flags as true, so no slot is both human and AI.
                        if (aiControlled)
                        {
                            AIPlayer aiPlayer = new AIPlayer(playerIndex,game,gameTime);
                            aiPlayers.Add(playerIndex,aiPlayer);
                        } 
                    }
                }
            }
        }

        /// <summary>
        /// Creates every menu screen against the shared screen logic and assigns layers: main menu
        /// 3, ranking 2, level setup 1, the four build menus 0, credits and the keyboard screen -1.
        /// The game screen gets layer 4 in Reset.
        /// </summary>
        protected override void LoadContent()
        {
            /// ScreenLogic must be controlled by all players and game configurations

            //adding main screen 
            ScreenMain mainScreen = new ScreenMain(screenLogic);
            mainScreen.Layer = 3;
            //adding ranking screen 
            ScreenRanking ranking = new ScreenRanking(screenLogic);
            ranking.Layer = 2;
            //adding setting screen to select players etc
            ScreenLevelSet level = new ScreenLevelSet(screenLogic);
            level.Layer = 1;

            ScreenBuildMenu buildMenuOne = new ScreenBuildMenu(screenLogic, ScreenName.BuildScreenOne);
            buildMenuOne.Layer = 0;
            ScreenBuildMenu buildMenuTwo = new ScreenBuildMenu(screenLogic, ScreenName.BuildScreenTwo);
            buildMenuTwo.Layer = 0;
            ScreenBuildMenu buildMenuThree = new ScreenBuildMenu(screenLogic, ScreenName.BuildScreenThree);
            buildMenuThree.Layer = 0;
            ScreenBuildMenu buildMenuFour = new ScreenBuildMenu(screenLogic, ScreenName.BuildScreenFour);
            buildMenuFour.Layer = 0;

            CreditsScreen credits = new CreditsScreen(screenLogic, ScreenName.InfoScreen);
            credits.Layer = -1;

            ScreenKeyboard keyboards = new ScreenKeyboard(screenLogic);
            keyboards.Layer = -1;

            //Sort the list
            screenLogic.ScreenList.Sort();
            // Graphics data loads through the content manager created in the constructor. The
            // render device exists because Initialize built it before calling base.Initialize.
            renderDevice.GraphicsData.Load(content);
        }

        protected override void UnloadContent()
        {
            // Releases everything loaded through this content manager.
            content.Unload();
        }

        /// <summary>
        /// The order of steps each frame matters: the exit check comes first, a pending reset
        /// consumes the whole frame, and input and AI run only while play is on, before the screen
        /// logic updates.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // The main-menu screen is cast to ScreenMain. Exit is requested when it reports
            // WantExit, and the rest of this frame still runs.
            if (((ScreenMain)screenLogic.FindScreen(ScreenName.MainMenu)).WantExit == true)
            {
                base.Exit();
            }

            // After Reset, the state becomes On and the tutorial flag is cleared. Returning early
            // skips screenLogic.Update and base.Update for this frame, so input first runs on the
            // next frame against the fresh bindings.
            if (screenLogic.State == GameStateType.NeedReset)
            {
                Reset(gameTime, screenLogic.Tutorial);
                screenLogic.State = GameStateType.On;
                screenLogic.Tutorial = false;
                return;
            }
            if (screenLogic.State == GameStateType.On)
            {
                this.sound.SetGameMode(true);

                // Keyboard first, then each human gamepad, then AI. The keyboard emitter is the
                // one Reset created.
                keyboardEventEmitter.Update(gameTime);
                foreach (GamePadEventEmitter gamePadEventEmitter in gamePads.Values)
                    gamePadEventEmitter.Update(gameTime);

                // Each AI player acts through the Control stored under the same player index.
                foreach (var aiPlayer in aiPlayers)
                    this.controls[aiPlayer.Key].UpdateAI(aiPlayer.Value, gameTime);
            }
            // Leaving play takes the sound out of game mode. States other than On and Off leave
            // the sound mode unchanged.
            if (screenLogic.State == GameStateType.Off)
            {
                this.sound.SetGameMode(false);
            }
            // Screen logic updates on every frame except a reset frame, in the menus as well as
            // during play.
            screenLogic.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // The back buffer is cleared to black before the render device draws the game and the
            // screens.
            GraphicsDevice.Clear(Color.Black);
            // game is passed as it stands, so before the first Reset the render device receives
            // null.
            renderDevice.Draw(game, gameTime, screenLogic);
            base.Draw(gameTime);
        }

        /// <summary>
        /// Resets the game engine and creates a new game from scratch
        /// </summary>
        /// <param name="gameTime"></param>
        public void Reset(GameTime gameTime, bool tutorial)
        {
            // Resumes the game only when the main-menu selection is Continue and a game exists.
            // This path keeps the existing game, controls and emitters, calls SetContinue with the
            // current time, and only swaps screen visibility back to the game.
            if (((ScreenMain)screenLogic.FindScreen(ScreenName.MainMenu)).MenuSelection == MenuMain.Continue
                && game != null)
            {
                game.SetContinue(gameTime);
                screenLogic.FindScreen(ScreenName.Game).Active = true;
                screenLogic.FindScreen(ScreenName.Game).Visible = true;
                screenLogic.FindScreen(ScreenName.MainMenu).Active = false;
                screenLogic.FindScreen(ScreenName.MainMenu).Visible = false;
                return;
            }

            // The old game screen leaves the list, and the renderer's Unbind is given the old
            // game's dispatcher before a new game replaces it.
            screenLogic.ScreenList.Remove(screenLogic.FindScreen(ScreenName.Game));
            if (game != null) renderDevice.Unbind(game.EventDispatcher);
            game = new GameState.Game(screenLogic, this.sound);
            // The new game takes layer 4, above the main menu's 3, and the list is re-sorted after
            // the layer is set.
            game.Layer = 4;
            screenLogic.ScreenList.Sort();
            // Fresh collections and a fresh keyboard emitter drop every handler bound to the
            // previous game's controls. Without them, BindPlayer's Add calls would throw on the
            // existing keys.
            this.gamePads = new Dictionary<PlayerIndex, GamePadEventEmitter>();
            this.controls = new Dictionary<PlayerIndex, Control>();
            this.aiPlayers = new Dictionary<PlayerIndex, AIPlayer>();
            keyboardEventEmitter = new KeyboardEventEmitter();

            // The level setup screen supplies the chosen level and the number of human players.
            ScreenLevelSet levelset = (ScreenLevelSet)screenLogic.FindScreen(ScreenName.LevelSetup);

            // In the tutorial only player One is human. The other three slots get a cursor and a
            // Control but neither input nor AI, and TutorialState starts at 1.
            if (tutorial == true)
            {
                game.Configure(LevelDefs.TutorialLevel.CreateLevel, gameTime,
                LevelDefs.TutorialLevel.Rules());
                
                BindPlayer(PlayerIndex.One, new Color(255, 127, 127), "red", false, true, gameTime);
                BindPlayer(PlayerIndex.Two, new Color(0, 255, 255), "blue", false, false, gameTime);
                BindPlayer(PlayerIndex.Three, new Color(127, 255, 127), "green", false, false, gameTime);
                BindPlayer(PlayerIndex.Four, new Color(255, 255, 0), "yellow", false, false, gameTime);
                game.ScreenLogic.TutorialState = 1;
            }
            else
            {
                // Configure must run before BindPlayer, which reads the level's buildings and
                // playground. The switch has no default, so a level outside level1 to level12
                // leaves the game unconfigured.
                game.ScreenLogic.TutorialState = 0;
                switch (levelset.Level)
                {
                    case Levels.level1:
                        game.Configure(LevelDefs.Level1.CreateLevel, gameTime,
                        LevelDefs.Level1.Rules());
                        break;
                    case Levels.level2:
                        game.Configure(LevelDefs.Level2.CreateLevel, gameTime,
                        LevelDefs.Level2.Rules());
                        break;
                    case Levels.level3:
                        game.Configure(LevelDefs.Level3.CreateLevel, gameTime,
                        LevelDefs.Level3.Rules());
                        break;
                    case Levels.level4:
                        game.Configure(LevelDefs.Level4.CreateLevel, gameTime,
                        LevelDefs.Level4.Rules());
                        break;
                    case Levels.level5:
                        game.Configure(LevelDefs.Level5.CreateLevel, gameTime,
                        LevelDefs.Level5.Rules());
                        break;
                    case Levels.level6:
                        game.Configure(LevelDefs.Level6.CreateLevel, gameTime,
                        LevelDefs.Level6.Rules());
                        break;
                    case Levels.level7:
                        game.Configure(LevelDefs.Level7.CreateLevel, gameTime,
                        LevelDefs.Level7.Rules());
                        break;
                    case Levels.level8:
                        game.Configure(LevelDefs.Level8.CreateLevel, gameTime,
                        LevelDefs.Level8.Rules());
                        break;
                    case Levels.level9:
                        game.Configure(LevelDefs.Level9.CreateLevel, gameTime,
                        LevelDefs.Level9.Rules());
                        break;
                    case Levels.level10:
                        game.Configure(LevelDefs.Level10.CreateLevel, gameTime,
                        LevelDefs.Level10.Rules());
                        break;
                    case Levels.level11:
                        game.Configure(LevelDefs.Level11.CreateLevel, gameTime,
                        LevelDefs.Level11.Rules());
                        break;
                    case Levels.level12:
                        game.Configure(LevelDefs.Level12.CreateLevel, gameTime,
                        LevelDefs.Level12.Rules());
                        break;
                }

                // Slot n is human when n is at most numberOfHuman, a bot when n is above that but
                // within the level's maximum, and idle otherwise. For example, one human on a
                // three-player level gives slot 1 human, slots 2 and 3 bots, and slot 4 idle.
                int numberOfHuman = levelset.HumanPlayers;
                int maxPlayer = screenLogic.MaxPlayerPerLevel[levelset.Level];
                int playerIndex = 1;
                bool IsBot = false;


                //Player 1
                if (playerIndex > numberOfHuman && playerIndex <= maxPlayer)
                    IsBot = true;
                else
                    IsBot = false;
                // The expression playerIndex <= numberOfHuman is the human flag, and IsBot is
                // recomputed before each slot, so the two never hold true together.
                BindPlayer(PlayerIndex.One, new Color(255, 127, 127), "red", IsBot, playerIndex <= numberOfHuman, gameTime);
                playerIndex++;
                //Player 2
                if (playerIndex > numberOfHuman && playerIndex <= maxPlayer)
                    IsBot = true;
                else
                    IsBot = false;
                BindPlayer(PlayerIndex.Two, new Color(0, 255, 255), "blue", IsBot, playerIndex <= numberOfHuman, gameTime);
                playerIndex++;
                //Player 3
                if (playerIndex > numberOfHuman && playerIndex <= maxPlayer)
                    IsBot = true;
                else
                    IsBot = false;
                BindPlayer(PlayerIndex.Three, new Color(127, 255, 127), "green", IsBot, playerIndex <= numberOfHuman, gameTime);
                playerIndex++;
                //Player 4
                if (playerIndex > numberOfHuman && playerIndex <= maxPlayer)
                    IsBot = true;
                else
                    IsBot = false;
                BindPlayer(PlayerIndex.Four, new Color(255, 255, 0), "yellow", IsBot, playerIndex <= numberOfHuman, gameTime);
            }
            // A new game ends with the game screen active and visible and the main menu hidden.
            // The continue path makes the same swap but returns earlier.
            screenLogic.FindScreen(ScreenName.Game).Active = true;
            screenLogic.FindScreen(ScreenName.Game).Visible = true;
            screenLogic.FindScreen(ScreenName.MainMenu).Active = false;
            screenLogic.FindScreen(ScreenName.MainMenu).Visible = false;
            // Binds the renderer to the new game's dispatcher, matching the Unbind applied to the
            // previous game.
            renderDevice.Bind(game.EventDispatcher);
        }
    }
}
