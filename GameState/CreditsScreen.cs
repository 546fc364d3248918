/*
 * Shows the credits screen and returns to the main menu on one fresh press of Enter, Escape,
 * gamepad Start, Back or X. Each Update compares the current and previous input states that the
 * shared ScreenLogic holds. The ScreenLogic.Accepted flag stops the same press from being acted on
 * more than once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace GameState
{
    public class CreditsScreen : Screen
    {
        public CreditsScreen(ScreenLogic sL, ScreenName screenName)
            : base(screenName, sL)
        {
            // Draws at a fixed offset on layer -1. ScreenName is assigned again after the base
            // constructor has already received it.
            position.X = 650;
            position.Y = 500;
            Layer = -1;
            this.ScreenName = screenName;
        }

        public override void Update(GameTime gameTime)
        {
            // Each clause is true only on the frame a key or button goes from up in the old state
            // to down in the current one, so holding it does not repeat the action. Every clause
            // also needs Accepted to still be false.
            if (!screenLogic.Accepted &&
                screenLogic.GetKeyboardState.IsKeyDown(Keys.Enter)
                && screenLogic.GetOldKeyboardState.IsKeyUp(Keys.Enter)
                || !screenLogic.Accepted
                && screenLogic.GetKeyboardState.IsKeyDown(Keys.Escape)
                && screenLogic.GetOldKeyboardState.IsKeyUp(Keys.Escape)
                || !screenLogic.Accepted
                && screenLogic.GetGamePadState.IsButtonDown(Buttons.Start)
                && screenLogic.GetOldGamePadState.IsButtonUp(Buttons.Start)
                || !screenLogic.Accepted
                && screenLogic.GetGamePadState.IsButtonDown(Buttons.Back)
                && screenLogic.GetOldGamePadState.IsButtonUp(Buttons.Back)
                || !screenLogic.Accepted
                && screenLogic.GetGamePadState.IsButtonDown(Buttons.X)
                && screenLogic.GetOldGamePadState.IsButtonUp(Buttons.X))
            {
                // Accepted is set before control passes on, so that screens which check it, as
                // this one does, skip the same press.
                screenLogic.Accepted = true;
                active = false;
                visible = false;
                screenLogic.FindScreen(ScreenName.MainMenu).Active = true;
                screenLogic.GetSound.Select();
            }
        }
    }
}
