using Microsoft.Xna.Framework;

namespace InputDevices
{
    /// <summary>
    /// Runs when a key or button is down, pressed or released.
    /// </summary>
    public delegate void InputHandler();

    /// <summary>
    /// Runs before or after the handlers of one Update.
    /// </summary>
    public delegate void UpdateHandler(GameTime gameTime);

    /// <summary>
    /// Receives the position of a thumbstick.
    /// </summary>
    public delegate void StickHandler(Vector2 position);
}
