/*
 * Shows the ranking after a match and returns to the main menu after ten seconds or on a confirm
 * or back input. The first Update records the game time at which the screen appeared, and later
 * Updates measure from it. Leaving the screen hides the game, sets the state to Off, closes the
 * pop-ups of all four build menus and hides and deactivates them. It also resets timeInit, so the
 * next showing starts a new ten-second count.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GameState
{
    public class ScreenRanking : Screen
    {
        /// <summary>
        /// Holds the TotalGameTime of the first Update. timeInit says whether it has been recorded
        /// yet.
        /// </summary>
        private TimeSpan rankingShownTime;
        private bool timeInit;

        public ScreenRanking(ScreenLogic sL)
            : base(ScreenName.RankingScreen, sL)
        {
        }

        public override void Update(GameTime gameTime)
        {
            bool keyPressed = false;
            
            // Player one's inputs use edge detection and the Accepted check. Pads two to four
            // count whenever Back or Start is held down, with no previous state or Accepted check.
            if (!screenLogic.Accepted
                && screenLogic.GetGamePadState.IsButtonDown(Buttons.Back)
                && screenLogic.GetOldGamePadState.IsButtonUp(Buttons.Back)
                ||
                !screenLogic.Accepted
                && screenLogic.GetKeyboardState.IsKeyDown(Keys.Escape)
                && screenLogic.GetOldKeyboardState.IsKeyUp(Keys.Escape)
                ||
                !screenLogic.Accepted
                && screenLogic.GetKeyboardState.IsKeyDown(Keys.Enter)
                && screenLogic.GetOldKeyboardState.IsKeyUp(Keys.Enter)
                ||
                !screenLogic.Accepted
                && screenLogic.GetGamePadState.IsButtonDown(Buttons.Start)
                && screenLogic.GetOldGamePadState.IsButtonUp(Buttons.Start)
                ||
                GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Pressed ||
                GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Pressed ||
                GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Pressed ||
                GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed ||
                GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed ||
                GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed)
            {
                // Setting timeInit here sends a press into the else branch, so the screen closes
                // in this same Update, even on its first frame.
                timeInit = true;
                keyPressed = true;
            }
            if (!timeInit)
            {
                timeInit = true;
                // The first frame without a press only records the start time. The countdown
                // begins on the next Update.
                rankingShownTime = gameTime.TotalGameTime;
            }
            else
            {
                TimeSpan shownFor = gameTime.TotalGameTime - rankingShownTime;
                // Example: if the screen appears at 120000 ms, then at 130001 ms shownFor is 10001
                // ms and the screen closes. At exactly 130000 ms it stays open.
                if (shownFor.TotalMilliseconds > 10000 || keyPressed)
                {            
                    screenLogic.Accepted = true;
                    active = false;
                    visible = false;
                    screenLogic.FindScreen(ScreenName.Game).Visible = false;
                    screenLogic.FindScreen(ScreenName.MainMenu).Active = true;
                    screenLogic.FindScreen(ScreenName.MainMenu).Visible = true;
                    timeInit = false;
                    // After the state goes Off, the four build menus are cleared. The casts that
                    // follow throw InvalidCastException if a named screen is not a
                    // ScreenBuildMenu.
                    screenLogic.State = GameStateType.Off;
                    ((ScreenBuildMenu)screenLogic.FindScreen(ScreenName.BuildScreenOne)).PopUp = false;
                    ((ScreenBuildMenu)screenLogic.FindScreen(ScreenName.BuildScreenTwo)).PopUp = false;
                    ((ScreenBuildMenu)screenLogic.FindScreen(ScreenName.BuildScreenThree)).PopUp = false;
                    ((ScreenBuildMenu)screenLogic.FindScreen(ScreenName.BuildScreenFour)).PopUp = false;
                    // All four build screens are hidden and deactivated, whether or not their
                    // player took part.
                    screenLogic.FindScreen(ScreenName.BuildScreenOne).Visible = false;
                    screenLogic.FindScreen(ScreenName.BuildScreenOne).Active = false;
                    screenLogic.FindScreen(ScreenName.BuildScreenTwo).Visible = false;
                    screenLogic.FindScreen(ScreenName.BuildScreenTwo).Active = false;
                    screenLogic.FindScreen(ScreenName.BuildScreenThree).Visible = false;
                    screenLogic.FindScreen(ScreenName.BuildScreenThree).Active = false;
                    screenLogic.FindScreen(ScreenName.BuildScreenFour).Visible = false;
                    screenLogic.FindScreen(ScreenName.BuildScreenFour).Active = false;
                    
                }
            }
        }
    }
}
