/*
 * Lists three activity states a unit can be in: resting, moving or attacking.
 */
namespace AI
{
    public enum Activity { Resting, Moving, Attacking }
}
