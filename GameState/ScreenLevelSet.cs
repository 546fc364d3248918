/*
 * Runs the level-setup screen as a small state machine in toSet: confirming moves from level
 * choice to player count, then to the AI step if AI players remain, and the last step hands
 * control back to the main menu. Each Update reads the keyboard first and then the gamepad. Both
 * paths change the same level, maxPlayers and humanPlayers fields. Confirm and back actions are
 * skipped once screenLogic.Accepted is true, and every such action sets it, so within one Update a
 * press already handled by the keyboard path is not acted on again by the gamepad path. Leaving
 * the screen always resets toSet to chooseLevel, so the next visit starts at level choice.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

#region Eigene Usings
using RTSGameParameter;
#endregion

namespace GameState
{
    /// <summary>
    /// Levelset Screen wird gesetzt wenn man im Hautpmenu auf
    /// Einstellungen gedrückt hat
    /// </summary>
    public class ScreenLevelSet : Screen
    {
        #region Member
        #region Finale Auswahl
        /// <summary>
        /// Setup steps run chooseLevel, choosePlayer, then chooseAI when AI players remain; a
        /// finished pass returns to the main menu and back to chooseLevel for the next visit.
        /// </summary>
        private SettingNow toSet;
        /// <summary>
        /// Level welches vom Spieler ausgewählt wurde
        /// </summary>
        private Levels level;
        /// <summary>
        /// Anzahl der Spieler im aktuell ausgewählten Level
        /// </summary>
        private int maxPlayers;
        /// <summary>
        /// Anzahl der vom Spieler ausgewählten Spieler welche gegeneinander
        /// spielen sollen
        /// </summary>
        private int humanPlayers = 4;
        #endregion

        #endregion

        #region Methoden

        #region Public
        #region Properties

        /// <summary>
        /// Das Level
        /// </summary>
        public Levels Level
        {
            get { return level; }
        }

        /// <summary>
        /// Human players
        /// </summary>
        public int HumanPlayers
        {
            get { return humanPlayers; }
        }

        /// <summary>
        /// Welche Eingabe wurde vom Spieler aktuell gemacht
        /// </summary>
        public SettingNow SettingWhat
        {
            get { return toSet; }
        }

        /// <summary>
        /// MaxPlayers des aktuell ausgewählten Levels
        /// </summary>
        public int MaxPlayers
        {
            get { return maxPlayers; }
        }

        /// <summary>
        /// AI players
        /// </summary>
        public int AIPlayers
        {
            // Derived from the current level's slot count. For example, maxPlayers 4 with
            // humanPlayers 3 gives 1, so confirming the player count goes on to chooseAI; with 4
            // humans it gives 0 and the screen closes instead.
            get { return maxPlayers - humanPlayers; }
        }
        #endregion
        #endregion

        #region Private
        /// <summary>
        /// Updatet den Screen
        /// </summary>
        /// <param name="gameTime"> </param>
        public override void Update(GameTime gameTime)
        {
            // The keyboard runs before the gamepad so that the Accepted flag it may set already
            // blocks the gamepad confirm and back branches in the same frame.
            updateKeyboardInput();
            updateGamepadInput(gameTime);
        }

        /// <summary>
        /// Updatet für den KeyboardInput das Setup-Menü
        /// </summary>
        private void updateKeyboardInput()
        {
            KeyboardState newKeyboardState = screenLogic.GetKeyboardState;
            KeyboardState oldKeyboardState = screenLogic.GetOldKeyboardState;

            #region Navigation im Setup Menu
            // A confirm counts only on the frame Enter goes from up to down, so holding Enter does
            // not step through several stages. The else-if chain also keeps a stage change made
            // here from being read by the next branch in the same call.
            if (!screenLogic.Accepted && newKeyboardState.IsKeyDown(Keys.Enter) &&
                oldKeyboardState.IsKeyUp(Keys.Enter) && toSet == SettingNow.chooseLevel)
            {
                toSet = SettingNow.choosePlayer;
                screenLogic.Accepted = true;
                screenLogic.GetSound.Select();
            }
            else if (!screenLogic.Accepted && newKeyboardState.IsKeyDown(Keys.Enter) &&
                oldKeyboardState.IsKeyUp(Keys.Enter) && toSet == SettingNow.choosePlayer)
            {
                // With no AI slots there is nothing to set in the AI step, so confirming the
                // player count ends setup at once.
                if (AIPlayers == 0)
                {
                    toSet = SettingNow.chooseLevel;
                    this.active = false;
                    this.visible = false;
                    // Only the main menu's Active flag is set here. This screen hides itself by
                    // clearing its own active and visible fields.
                    screenLogic.FindScreen(ScreenName.MainMenu).Active = true;

                }
                else
                {
                    toSet = SettingNow.chooseAI;
                }
                screenLogic.Accepted = true;
                screenLogic.GetSound.Select();
            }
            else if (!screenLogic.Accepted && newKeyboardState.IsKeyDown(Keys.Enter) &&
                oldKeyboardState.IsKeyUp(Keys.Enter) && toSet == SettingNow.chooseAI)
            {
                toSet = SettingNow.chooseLevel;
                active = false;
                visible = false;
                screenLogic.FindScreen(ScreenName.MainMenu).Active = true;
                screenLogic.Accepted = true;
                screenLogic.GetSound.Select();
            }

            // The arrow keys change the level or the player count depending on the step. They have
            // no effect in chooseAI, and they are not gated by Accepted. The two checks cannot
            // both fire, because neither helper changes toSet.
            if (newKeyboardState.IsKeyDown(Keys.Down) && oldKeyboardState.IsKeyUp(Keys.Down))
            {
                if (toSet == SettingNow.chooseLevel)
                {
                    levelDown();
                }

                if (toSet == SettingNow.choosePlayer)
                {
                    playerDown();
                }
            }

            if (newKeyboardState.IsKeyDown(Keys.Up) && oldKeyboardState.IsKeyUp(Keys.Up))
            {
                if (toSet == SettingNow.chooseLevel)
                {
                    levelUp();
                }
                if (toSet == SettingNow.choosePlayer)
                {
                    playerUp();
                }
            }

            // Escape steps back one stage through goBack, using the same edge check and Accepted
            // guard as the confirm keys.
            if (!screenLogic.Accepted && newKeyboardState.IsKeyDown(Keys.Escape) &&
                 oldKeyboardState.IsKeyUp(Keys.Escape))
            {
                //Rückgängig
                goBack();
            }
            #endregion
        }

        private void goBack()
        {
            // Each case moves one stage back toward chooseLevel and marks the input as accepted,
            // so the same press cannot also trigger a confirm.
            switch (toSet)
            {
                case SettingNow.choosePlayer:
                    {
                        screenLogic.Accepted = true;
                        toSet = SettingNow.chooseLevel;
                        screenLogic.GetSound.Select();
                    } break;
                // chooseLevel is the first step, so going back from it leaves the screen.
                case SettingNow.chooseLevel:
                    {
                        screenLogic.Accepted = true;
                        visible = false;
                        active = false;
                        screenLogic.FindScreen(ScreenName.MainMenu).Active = true;
                        screenLogic.GetSound.Select();
                    } break;
                // Going back from the AI step returns to player count and keeps the chosen level
                // and humanPlayers.
                case SettingNow.chooseAI:
                    {
                        screenLogic.Accepted = true;
                        toSet = SettingNow.choosePlayer;
                        screenLogic.GetSound.Select();
                    } break;
            }
        }

        /// <summary>
        /// "Down" raises the human count and wraps past the level's maximum back to 1. For example,
        /// with maxPlayers 3 the count goes 3, then 4, which is too high, so it becomes 1.
        /// </summary>
        private void playerDown()
        {
            screenLogic.GetSound.Select();
            humanPlayers++;
            if (humanPlayers > maxPlayers)
            {
                humanPlayers = 1;
            }
        }

        /// <summary>
        /// "Up" lowers the human count and wraps 0 to maxPlayers. For example, 1 goes to 0 and then
        /// to maxPlayers, so the count stays between 1 and maxPlayers.
        /// </summary>
        private void playerUp()
        {
            screenLogic.GetSound.Select();
            humanPlayers--;
            if (humanPlayers == 0)
            {
                humanPlayers = maxPlayers;
            }
        }
        private void levelUp()
        {
            screenLogic.GetSound.Select();
            // Steps backwards through the twelve levels, and level1 wraps around to level12.
            switch (level)
            {
                case Levels.level1: level = Levels.level12;
                    break;
                case Levels.level2: level = Levels.level1;
                    break;
                case Levels.level3: level = Levels.level2;
                    break;
                case Levels.level4: level = Levels.level3;
                    break;
                case Levels.level5: level = Levels.level4;
                    break;
                case Levels.level6: level = Levels.level5;
                    break;
                case Levels.level7: level = Levels.level6;
                    break;
                case Levels.level8: level = Levels.level7;
                    break;
                case Levels.level9: level = Levels.level8;
                    break;
                case Levels.level10: level = Levels.level9;
                    break;
                case Levels.level11: level = Levels.level10;
                    break;
                case Levels.level12: level = Levels.level11;
                    break;
            }

            // The new level's slot count is looked up, and humanPlayers is clamped to it. For
            // example, 4 humans on a level with 2 slots become 2, so AIPlayers does not go
            // negative after a level change.
            maxPlayers = screenLogic.MaxPlayerPerLevel[level];

            if (humanPlayers > maxPlayers)
            {
                humanPlayers = maxPlayers;
            }
        }
        private void levelDown()
        {
            screenLogic.GetSound.Select();
            // Steps forwards through the levels, and level12 wraps around to level1.
            switch (level)
            {
                case Levels.level1: level = Levels.level2;
                    break;
                case Levels.level2: level = Levels.level3;
                    break;
                case Levels.level3: level = Levels.level4;
                    break;
                case Levels.level4: level = Levels.level5;
                    break;
                case Levels.level5: level = Levels.level6;
                    break;
                case Levels.level6: level = Levels.level7;
                    break;
                case Levels.level7: level = Levels.level8;
                    break;
                case Levels.level8: level = Levels.level9;
                    break;
                case Levels.level9: level = Levels.level10;
                    break;
                case Levels.level10: level = Levels.level11;
                    break;
                case Levels.level11: level = Levels.level12;
                    break;
                case Levels.level12: level = Levels.level1;
                    break;
            }

            // Same refresh and clamp as in levelUp.
            maxPlayers = screenLogic.MaxPlayerPerLevel[level];

            if (humanPlayers > maxPlayers)
            {
                humanPlayers = maxPlayers;
            }
        }

        /// <summary>
        /// Updatet für den GamepadInput das Setup-Menü
        /// </summary>
        /// <param name="gameTime"> </param>
        private void updateGamepadInput(GameTime gameTime)
        {
            GamePadState newGamepadState = screenLogic.GetGamePadState;
            GamePadState oldGamepadState = screenLogic.GetOldGamePadState;

            #region Navigation im Setup Menu
            // Start or X confirms. Because && binds tighter than ||, each side of the || is a
            // complete condition with its own Accepted, edge and stage checks. Unlike the keyboard
            // path, this confirm plays no select sound.
            if (!screenLogic.Accepted && newGamepadState.IsButtonDown(Buttons.Start) &&
                oldGamepadState.IsButtonUp(Buttons.Start) && toSet == SettingNow.chooseLevel ||
                !screenLogic.Accepted && newGamepadState.IsButtonDown(Buttons.X) &&
                oldGamepadState.IsButtonUp(Buttons.X) && toSet == SettingNow.chooseLevel)
            {
                toSet = SettingNow.choosePlayer;
                screenLogic.Accepted = true;
            }
            else if (!screenLogic.Accepted && newGamepadState.IsButtonDown(Buttons.Start) &&
                oldGamepadState.IsButtonUp(Buttons.Start) && toSet == SettingNow.choosePlayer ||
                !screenLogic.Accepted && newGamepadState.IsButtonDown(Buttons.X) &&
                oldGamepadState.IsButtonUp(Buttons.X) && toSet == SettingNow.choosePlayer)
            {
                // As with the keyboard, zero AI slots close setup straight away. Only this closing
                // case plays the sound here; moving into chooseAI is silent.
                if (AIPlayers == 0)
                {
                    toSet = SettingNow.chooseLevel;
                    active = false;
                    visible = false;
                    screenLogic.FindScreen(ScreenName.MainMenu).Active = true;
                    screenLogic.GetSound.Select();
                }
                else
                {
                    toSet = SettingNow.chooseAI;
                }
                screenLogic.Accepted = true;
            }
            else if (!screenLogic.Accepted && newGamepadState.IsButtonDown(Buttons.Start) &&
                oldGamepadState.IsButtonUp(Buttons.Start) && toSet == SettingNow.chooseAI ||
                !screenLogic.Accepted && newGamepadState.IsButtonDown(Buttons.X) &&
                oldGamepadState.IsButtonUp(Buttons.X) && toSet == SettingNow.chooseAI)
            {
                toSet = SettingNow.chooseLevel;
                active = false;
                visible = false;
                screenLogic.FindScreen(ScreenName.MainMenu).Active = true;
                screenLogic.Accepted = true;
                screenLogic.GetSound.Select();
            }

            // The gamepad Back button maps to the same goBack step as Escape, under the same edge
            // and Accepted guard.
            if (!screenLogic.Accepted && newGamepadState.IsButtonDown(Buttons.Back) &&
                 oldGamepadState.IsButtonUp(Buttons.Back))
            {
                goBack();
            }

            //Während des SetUps dürfen auch durch GamePadInput Eingaben getroffen werden
            if ((gameTime.TotalGameTime - screenLogic.GamePadUpdateTime).TotalMilliseconds > screenLogic.InputWait)
            {
                // Stick and D-pad are read as held states, not edges, so repeats are throttled. A
                // change happens only when more than InputWait milliseconds have passed since
                // screenLogic.GamePadUpdateTime, and that shared timestamp is renewed only when a
                // value actually changes. A stick Y below minus ThumAccept counts as down.
                if (newGamepadState.ThumbSticks.Left.Y < -screenLogic.ThumAccept ||
                    newGamepadState.IsButtonDown(Buttons.DPadDown))
                {
                    if (toSet == SettingNow.chooseLevel)
                    {
                        levelDown();
                        screenLogic.GamePadUpdateTime = gameTime.TotalGameTime;
                    }

                    if (toSet == SettingNow.choosePlayer)
                    {
                        playerDown();
                        screenLogic.GamePadUpdateTime = gameTime.TotalGameTime;
                    }
                }
                // A stick Y above ThumAccept or a D-pad up press moves the selection up, under the
                // same throttle.
                if (newGamepadState.ThumbSticks.Left.Y > screenLogic.ThumAccept ||
                    newGamepadState.IsButtonDown(Buttons.DPadUp))
                {
                    if (toSet == SettingNow.chooseLevel)
                    {
                        levelUp();
                        screenLogic.GamePadUpdateTime = gameTime.TotalGameTime;
                    }
                    if (toSet == SettingNow.choosePlayer)
                    {
                        playerUp();
                        screenLogic.GamePadUpdateTime = gameTime.TotalGameTime;
                    }
                }
            }
            #endregion
        }
        #endregion
        #endregion

        #region Konstruktor
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="sL">Referenz auf den ScreenLogic</param>
        public ScreenLevelSet(ScreenLogic sL)
            : base(ScreenName.LevelSetup, sL)
        {
            //Koordinaten setzen
            position.X = 300;
            position.Y = 300;

            // Setup starts on level1 and takes its slot count from the same lookup the level
            // helpers use. humanPlayers keeps its field default until a level or player change
            // clamps or wraps it.
            level = Levels.level1;
            maxPlayers = screenLogic.MaxPlayerPerLevel[Levels.level1];
        }
        #endregion
    }
}
