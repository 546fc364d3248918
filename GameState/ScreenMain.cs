/*
 * Runs the main menu: each Update reads the current and previous keyboard and gamepad states from
 * the shared ScreenLogic, moves a selection over the seven MenuMain entries, and acts when an
 * entry is confirmed. Confirming Start, Continue or Tutorial sets the ScreenLogic state to
 * NeedReset, and confirming Exit raises WantExit for the owner to read. Confirming Levelsettings,
 * Credits or Keyboard deactivates this screen and activates and shows the screen of that name. A
 * press counts only on the frame where it goes from up to down. Stick and D-pad movement is
 * throttled by a timestamp kept on ScreenLogic, so a held input repeats at a limited rate.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GameState
{
    /// <summary>
    /// Menüzustand
    /// </summary>
    public enum MenuMain { Levelsettings, Start, Continue, Tutorial, Keyboard, Credits, Exit };
  

    /// <summary>
    /// ScreenMain beschreibt die Properties des Main Menu
    /// </summary>
    public class ScreenMain : Screen
    {
        #region Attribute

        /// <summary>
        /// Highlighted entry. Only menuUp and menuDown change it, and it is read from outside
        /// through MenuSelection.
        /// </summary>
        private MenuMain menu;
        /// <summary>
        /// Nothing in this class clears it once set, so an exit request stays raised until the
        /// owner acts on WantExit.
        /// </summary>
        private bool wantExit;

        #endregion Attribute

        #region Properties

        /// <summary>
        /// Bedingung für zu beendentes Spiel
        /// </summary>
        public bool WantExit
        {
            get { return wantExit; }
        }

        /// <summary>
        /// Menüauswahl
        /// </summary>
        public MenuMain MenuSelection 
        {
            get { return menu; }
        }

        #endregion Properties

        /// <summary>
        /// Konstruktor für das Main Menu
        /// </summary>
        /// <param name="sL"> ScreenLogic sL </param>
        public ScreenMain(ScreenLogic sL)
            : base(ScreenName.MainMenu, sL)
        {
            // Selection starts on the first entry.
            menu = MenuMain.Levelsettings;
        }

        #region Update: Berücksichtigung von Tastatur- oder Gamepadeingabe

        public override void Update(GameTime gameTime)
        {
            // Keyboard is handled before gamepad, so a keyboard Escape that sets wantExit does not
            // stop gamepad handling.
            updateKeyboardInput();
            updateGamepadInput(gameTime);
        }

        /// <summary>
        /// Each confirm check is its own if, not an else-if chain, so the order of the checks
        /// decides what one frame can do.
        /// </summary>
        private void updateKeyboardInput()
        {
            // The old state belongs to the previous frame: down now and up before marks the single
            // frame of a new press, so holding Enter confirms only once.
            KeyboardState keybState = screenLogic.GetKeyboardState;
            KeyboardState oldKeybState = screenLogic.GetOldKeyboardState;

            // Escape exits straight away and skips all other keyboard handling this frame.
            if (!screenLogic.Accepted
                && keybState.IsKeyDown(Keys.Escape)
                && oldKeybState.IsKeyUp(Keys.Escape))
            {
                wantExit = true;
                return;
            }

            // Start and Continue both request a reset; they are not told apart here.
            if (!screenLogic.Accepted
                && keybState.IsKeyDown(Keys.Enter)
                && oldKeybState.IsKeyUp(Keys.Enter)
                && (this.menu == MenuMain.Start
                    || this.menu == MenuMain.Continue))
            {
                // Only the state changes here. This screen stays active, and Accepted is not set.
                screenLogic.State = GameStateType.NeedReset;
            }

            if (!screenLogic.Accepted
                && keybState.IsKeyDown(Keys.Enter)
                && oldKeybState.IsKeyUp(Keys.Enter)
                && this.menu == MenuMain.Tutorial)
            {
                // The Tutorial flag is raised on ScreenLogic together with the same reset request
                // that Start uses.
                screenLogic.Tutorial = true;
                screenLogic.State = GameStateType.NeedReset;
            }

            if (!screenLogic.Accepted
                && keybState.IsKeyDown(Keys.Enter)
                && oldKeybState.IsKeyUp(Keys.Enter)
                && this.menu == MenuMain.Exit)
            {
                // Unlike Escape there is no return, so the rest of the keyboard checks still run
                // in this frame.
                wantExit = true;
            }

            // Sets Accepted so later checks in this frame and the opened screen ignore the same
            // press.
            if (!screenLogic.Accepted && keybState.IsKeyDown(Keys.Enter) && oldKeybState.IsKeyUp(Keys.Enter) && this.menu == MenuMain.Levelsettings)
            {
                // Hands control to LevelSetup. This screen is deactivated but its Visible flag is
                // left unchanged, and the select sound plays.
                this.active = false;
                screenLogic.GetSound.Select();
                screenLogic.FindScreen(ScreenName.LevelSetup).Active = true;
                screenLogic.FindScreen(ScreenName.LevelSetup).Visible = true;
                screenLogic.Accepted = true;
            }
            
            // Arrow keys move only on a fresh press, one step per press.
            if (keybState.IsKeyDown(Keys.Down) 
                && oldKeybState.IsKeyUp(Keys.Down))
            {
                // The arrow checks run between the confirm checks. If Down and Enter both arrive
                // in one frame on Keyboard, the selection moves to Credits first, and the later
                // Credits check then sees it and fires.
                menuDown();
            }

            if (keybState.IsKeyDown(Keys.Up)
                && oldKeybState.IsKeyUp(Keys.Up))
            {
                menuUp();
            }

            // Before this runs, the arrow keys may already have changed the selection in the same
            // frame.
            if (!screenLogic.Accepted && keybState.IsKeyDown(Keys.Enter) && oldKeybState.IsKeyUp(Keys.Enter) && this.menu == MenuMain.Credits)
            {
                this.active = false;
                screenLogic.GetSound.Select();
                screenLogic.FindScreen(ScreenName.InfoScreen).Active = true;
                screenLogic.FindScreen(ScreenName.InfoScreen).Visible = true;
                screenLogic.Accepted = true;
            }

            if (!screenLogic.Accepted && keybState.IsKeyDown(Keys.Enter) && oldKeybState.IsKeyUp(Keys.Enter) && this.menu == MenuMain.Keyboard)
            {
                this.active = false;
                screenLogic.GetSound.Select();
                screenLogic.FindScreen(ScreenName.Keyboard).Active = true;
                screenLogic.FindScreen(ScreenName.Keyboard).Visible = true;
                screenLogic.Accepted = true;
            }
        }

        /// <summary>
        /// Mirrors the keyboard handling, but either Start or X confirms, and movement repeats
        /// while held instead of needing a fresh press.
        /// </summary>
        private void updateGamepadInput(GameTime gameTime)
        {
            GamePadState gpState = screenLogic.GetGamePadState;
            GamePadState oldGPState = screenLogic.GetOldGamePadState;

            // Back exits and skips the rest of the gamepad handling.
            if (!screenLogic.Accepted
                && gpState.IsButtonDown(Buttons.Back)
                && oldGPState.IsButtonUp(Buttons.Back))
            {
                wantExit = true;
                return;
            }

            // && binds tighter than ||, so each half carries its own Accepted check, and a fresh
            // press of either Start or X is enough.
            if (!screenLogic.Accepted
                && gpState.IsButtonDown(Buttons.Start)
                && oldGPState.IsButtonUp(Buttons.Start)
                && (this.menu == MenuMain.Start || this.menu == MenuMain.Continue) 
                || !screenLogic.Accepted
                && gpState.IsButtonDown(Buttons.X)
                && oldGPState.IsButtonUp(Buttons.X)
                && (this.menu == MenuMain.Start || this.menu == MenuMain.Continue))
            {
                screenLogic.State = GameStateType.NeedReset;                
            }

            if (!screenLogic.Accepted
                && gpState.IsButtonDown(Buttons.Start)
                && oldGPState.IsButtonUp(Buttons.Start)
                && this.menu == MenuMain.Tutorial
                || !screenLogic.Accepted
                && gpState.IsButtonDown(Buttons.X)
                && oldGPState.IsButtonUp(Buttons.X)
                && this.menu == MenuMain.Tutorial)
            {
                screenLogic.Tutorial = true;
                screenLogic.State = GameStateType.NeedReset;
            }

            if (!screenLogic.Accepted
                && gpState.IsButtonDown(Buttons.Start)
                && oldGPState.IsButtonUp(Buttons.Start)
                && this.menu == MenuMain.Exit
                || !screenLogic.Accepted
                && gpState.IsButtonDown(Buttons.X)
                && oldGPState.IsButtonUp(Buttons.X)
                && this.menu == MenuMain.Exit)
            {
                // As with the keyboard Exit, there is no return here, so the checks below still
                // run in this frame.
                wantExit = true;
            }

            if (!screenLogic.Accepted && gpState.IsButtonDown(Buttons.Start) && oldGPState.IsButtonUp(Buttons.Start) && this.menu == MenuMain.Levelsettings ||
                !screenLogic.Accepted && gpState.IsButtonDown(Buttons.X) && oldGPState.IsButtonUp(Buttons.X) && this.menu == MenuMain.Levelsettings)
            {
                // The same hand-off to LevelSetup as the keyboard branch. Setting Accepted here
                // blocks any later confirm in this frame.
                this.active = false;
                screenLogic.GetSound.Select();
                screenLogic.FindScreen(ScreenName.LevelSetup).Active = true;
                screenLogic.FindScreen(ScreenName.LevelSetup).Visible = true;
                screenLogic.Accepted = true;
            }

            if (!screenLogic.Accepted && gpState.IsButtonDown(Buttons.Start) && oldGPState.IsButtonUp(Buttons.Start) && this.menu == MenuMain.Credits ||
                !screenLogic.Accepted && gpState.IsButtonDown(Buttons.X) && oldGPState.IsButtonUp(Buttons.X) && this.menu == MenuMain.Credits)
            {
                this.active = false;
                screenLogic.GetSound.Select();
                screenLogic.FindScreen(ScreenName.InfoScreen).Active = true;
                screenLogic.FindScreen(ScreenName.InfoScreen).Visible = true;
                screenLogic.Accepted = true;
            }

            if (!screenLogic.Accepted && gpState.IsButtonDown(Buttons.Start) && oldGPState.IsButtonUp(Buttons.Start) && this.menu == MenuMain.Keyboard ||
                !screenLogic.Accepted && gpState.IsButtonDown(Buttons.X) && oldGPState.IsButtonUp(Buttons.X) && this.menu == MenuMain.Keyboard)
            {
                this.active = false;
                screenLogic.GetSound.Select();
                screenLogic.FindScreen(ScreenName.Keyboard).Active = true;
                screenLogic.FindScreen(ScreenName.Keyboard).Visible = true;
                screenLogic.Accepted = true;
            }

            // Stick and D-pad repeat while held, but at most once per InputWait milliseconds.
            if ((gameTime.TotalGameTime - screenLogic.GamePadUpdateTime).TotalMilliseconds > screenLogic.InputWait)
            {
                // The stick must pass ThumAccept in either direction so small deflection is
                // ignored.
                if (gpState.ThumbSticks.Left.Y > screenLogic.ThumAccept
                    || gpState.IsButtonDown(Buttons.DPadUp))
                {
                    menuUp();
                    // Storing the time restarts the wait. For example, with InputWait at 200, a
                    // held stick moves at most five entries per second.
                    screenLogic.GamePadUpdateTime = gameTime.TotalGameTime;
                }

                // Both directions are tested within one window, so stick up and D-pad down
                // together move up and then straight back down, with two sounds.
                if (gpState.ThumbSticks.Left.Y < -screenLogic.ThumAccept
                    || gpState.IsButtonDown(Buttons.DPadDown))
                {
                    menuDown();
                    screenLogic.GamePadUpdateTime = gameTime.TotalGameTime;
                }
            }            
        }

        #endregion Update

        #region Menü durchlaufen nach oben bzw. unten

        /// <summary>
        /// Stops at the first entry; selection does not wrap. The select sound plays even when
        /// nothing changes.
        /// </summary>
        private void menuUp()
        {
            // The sound plays before the switch, so it also plays when the selection is already at
            // the top.
            screenLogic.GetSound.Select();
            switch (menu)
            {
                // Values outside the seven named entries leave the selection unchanged.
                default:
                    break;
                // Mapping the first entry to itself is what stops the selection at the top.
                case MenuMain.Levelsettings:
                    menu = MenuMain.Levelsettings;
                    break;
                case MenuMain.Start:
                    menu = MenuMain.Levelsettings;
                    break;
                case MenuMain.Continue:
                    menu = MenuMain.Start;
                    break;
                 case MenuMain.Tutorial:
                    menu = MenuMain.Continue;
                    break;
                case MenuMain.Keyboard:
                    menu = MenuMain.Tutorial;
                    break;
                case MenuMain.Credits:
                    menu = MenuMain.Keyboard;
                    break;
                case MenuMain.Exit:
                    menu = MenuMain.Credits;
                    break;
            }
        }

        /// <summary>
        /// Stops at Exit with no wrap; the sound still plays at the end.
        /// </summary>
        private void menuDown()
        {
            // As in menuUp, the sound is played before the new entry is known.
            screenLogic.GetSound.Select();
            switch (menu)
            {
                default:
                    break;
                case MenuMain.Levelsettings:
                    menu = MenuMain.Start;
                    break;
                case MenuMain.Start:
                    menu = MenuMain.Continue;
                    break;
                case MenuMain.Continue:
                    menu = MenuMain.Tutorial;
                    break;
                case MenuMain.Tutorial:
                    menu = MenuMain.Keyboard;
                    break;
                case MenuMain.Keyboard:
                    menu = MenuMain.Credits;
                    break;
                case MenuMain.Credits:
                    menu = MenuMain.Exit;
                    break;
                // Exit maps to itself, so Down at the bottom keeps Exit selected.
                case MenuMain.Exit:
                    menu = MenuMain.Exit;
                    break;
            }
        }

        #endregion Menu
    }
}
