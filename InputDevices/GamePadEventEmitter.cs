using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace InputDevices
{
    /// <summary>
    /// Polls the gamepad of one seat once per Update and runs the handlers registered for its
    /// buttons and its left stick.
    /// </summary>
    public class GamePadEventEmitter
    {
        /// <summary>
        /// A trigger counts as down past this pull, XNA's threshold for its trigger buttons
        /// (XInput's 30 of 255).
        /// </summary>
        internal const float TriggerThreshold = 30f / 255f;

        private PlayerIndex playerIndex;
        private HandlerList<Buttons> handlers = new HandlerList<Buttons>();

        public GamePadEventEmitter(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        /// <summary>
        /// Raised at the start of every Update, also when no pad is connected.
        /// </summary>
        public event UpdateHandler BeforeGamePad;

        /// <summary>
        /// Raised at the end of every Update, also when no pad is connected.
        /// </summary>
        public event UpdateHandler AfterGamePad;

        /// <summary>
        /// Raised after the button handlers with the left stick's position (Y up), only while
        /// the stick is off centre.
        /// </summary>
        public event StickHandler LeftStick;

        /// <summary>
        /// The handler runs on every Update while the button is held.
        /// </summary>
        public void RegisterButtonDownHandler(Buttons button, InputHandler handler)
        {
            handlers.AddDown(button, handler);
        }

        /// <summary>
        /// The handler runs once when the button goes down.
        /// </summary>
        public void RegisterButtonPressedHandler(Buttons button, InputHandler handler)
        {
            handlers.AddPressed(button, handler);
        }

        /// <summary>
        /// The handler runs once when the button comes up.
        /// </summary>
        public void RegisterButtonReleasedHandler(Buttons button, InputHandler handler)
        {
            handlers.AddReleased(button, handler);
        }

        public void Update(GameTime gameTime)
        {
            Update(gameTime, GamePad.GetState(playerIndex));
        }

        internal void Update(GameTime gameTime, GamePadState state)
        {
            if (BeforeGamePad != null) BeforeGamePad(gameTime);
            handlers.Run(button => isDown(state, button));
            // A centred stick sends nothing: Control.Move would set the build menu's MenuPos to
            // zero and so undo the choice the keyboard made for the same seat this frame.
            Vector2 left = state.ThumbSticks.Left;
            if (left != Vector2.Zero && LeftStick != null) LeftStick(left);
            if (AfterGamePad != null) AfterGamePad(gameTime);
        }

        private static bool isDown(GamePadState state, Buttons button)
        {
            switch (button)
            {
                case Buttons.Start: return state.Buttons.Start == ButtonState.Pressed;
                case Buttons.A: return state.Buttons.A == ButtonState.Pressed;
                case Buttons.B: return state.Buttons.B == ButtonState.Pressed;
                case Buttons.X: return state.Buttons.X == ButtonState.Pressed;
                case Buttons.Y: return state.Buttons.Y == ButtonState.Pressed;
                case Buttons.LeftShoulder: return state.Buttons.LeftShoulder == ButtonState.Pressed;
                case Buttons.RightShoulder: return state.Buttons.RightShoulder == ButtonState.Pressed;
                case Buttons.LeftTrigger: return state.Triggers.Left > TriggerThreshold;
                case Buttons.RightTrigger: return state.Triggers.Right > TriggerThreshold;
                default: return false;
            }
        }
    }
}
