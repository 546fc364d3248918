namespace InputDevices
{
    /// <summary>
    /// The gamepad buttons a handler can be registered for; the triggers count as buttons.
    /// </summary>
    public enum Buttons
    {
        Start,
        A,
        B,
        X,
        Y,
        LeftShoulder,
        RightShoulder,
        LeftTrigger,
        RightTrigger
    }
}
