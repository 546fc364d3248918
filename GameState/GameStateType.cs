namespace GameState
{
    /// <summary>
    /// An enum for the nedded game states
    /// </summary>
    
    //----------------------------------------------------------------------
    public enum GameStateType
    {
        /// <summary>
        /// On and Off are 0 and 1, and NeedReset is 2.
        /// </summary>
        On = 0,
        Off = 1,
        NeedReset = 2
    }
    //----------------------------------------------------------------------
}
