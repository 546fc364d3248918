using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace InputDevices
{
    /// <summary>
    /// Polls the keyboard once per Update and runs the handlers registered for its keys.
    /// </summary>
    public class KeyboardEventEmitter
    {
        private HandlerList<Keys> handlers = new HandlerList<Keys>();

        /// <summary>
        /// Raised at the start of every Update, before any key handler.
        /// </summary>
        public event UpdateHandler BeforeKeys;

        /// <summary>
        /// Raised at the end of every Update, after every key handler.
        /// </summary>
        public event UpdateHandler AfterKeys;

        /// <summary>
        /// The handler runs on every Update while the key is held.
        /// </summary>
        public void RegisterKeyDownHandler(Keys key, InputHandler handler)
        {
            handlers.AddDown(key, handler);
        }

        /// <summary>
        /// The handler runs once when the key comes up.
        /// </summary>
        public void RegisterKeyReleasedHandler(Keys key, InputHandler handler)
        {
            handlers.AddReleased(key, handler);
        }

        public void Update(GameTime gameTime)
        {
            Update(gameTime, Keyboard.GetState());
        }

        internal void Update(GameTime gameTime, KeyboardState state)
        {
            if (BeforeKeys != null) BeforeKeys(gameTime);
            handlers.Run(state.IsKeyDown);
            if (AfterKeys != null) AfterKeys(gameTime);
        }
    }
}
