/*
 * Lists nine action kinds, from moving the cursor and building to waiting.
 */
namespace AI
{
    public enum ActionType { MoveCursor, ChangeGroup, SetTarget, Build, BuildMode, ArmyMode, ChangeBuilding, SacrificeEntity, Wait }
}
