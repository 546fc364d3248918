namespace GameState
{
    //----------------------------------------------------------------------
    /// <summary>
    /// Each building should have the same delegator
    /// </summary>
    /// <param name="building"></param>
    public delegate void BuildingDelegate(Building building);
    //----------------------------------------------------------------------
}
