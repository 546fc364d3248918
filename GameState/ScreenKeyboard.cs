/*
 * Shows the keyboard help screen from the top left corner and returns to the main menu on a fresh
 * press of Enter, Escape, Start, Back or X. The current and previous input states come from
 * ScreenLogic.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace GameState
{
    public class ScreenKeyboard : Screen
    {
        public ScreenKeyboard(ScreenLogic sL)
            : base(ScreenName.Keyboard, sL)
        {
            position.X = 0;
            position.Y = 0;
            Layer = -1;
        }

        public override void Update(GameTime gameTime)
        {
            // A clause is true only when the key or button was up in the old state and is down
            // now, and only while Accepted is still false. Holding a key therefore triggers once.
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
                // Accepted marks this press as used, so other screens that check it ignore the
                // same press.
                screenLogic.Accepted = true;
                active = false;
                visible = false;
                // Only the menu's Active flag is set here. Its Visible flag is left as it was,
                // unlike on the ranking screen, which sets both.
                screenLogic.FindScreen(ScreenName.MainMenu).Active = true;
                screenLogic.GetSound.Select();
            }
        }
    }
}
