namespace GameState
{
    //----------------------------------------------------------------------
    /// <summary>
    /// Each unit should have the same delegator
    /// </summary>
    /// <param name="unit"></param>
    public delegate void UnitDelegate(Unit unit);
    //----------------------------------------------------------------------
}
