/*
 * Describes what an AI aims at: a player, optionally narrowed to one unit group, or a building to
 * attack. Equality compares all three fields, and NoTarget() builds the empty case (no player,
 * group -1, no building) that IsNoTarget recognises.
 */
namespace AI
{
    public class Target
    {
        public Microsoft.Xna.Framework.PlayerIndex? PlayerIndex;
        public int Group;
        public GameState.Building BuildingToAttack;

        public bool IsNoTarget
        {
            get
            {
                // Since && binds before ||, a target is empty when no player is set, or when group
                // is -1 and no building is set; player 2 with group -1 and no building is
                // therefore empty.
                return !PlayerIndex.HasValue || Group == -1 && BuildingToAttack == null;
            }
        }

        public static Target NoTarget()
        {
            return new Target(null, -1, null);
        }

        public static bool operator ==(Target a, Target b)
        {
            // Casting to object keeps these null checks from calling this operator again.
            if ((object)a == null && (object)b == null) { return true; }
            if ((object)a == null || (object)b == null) { return false; }
            return a.BuildingToAttack == b.BuildingToAttack && a.PlayerIndex == b.PlayerIndex && a.Group == b.Group;
        }

        public static bool operator !=(Target a, Target b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            // A non-Target argument becomes null here, so the comparison returns false.
            return this == o as Target;
        }

        public override int GetHashCode()
        {

            // Uses the same three fields as ==, so equal targets hash equally.
            int playerIndex = 0;
            if (PlayerIndex.HasValue)
            {
                playerIndex = (int)PlayerIndex.Value;
            }
            int buildingHash = 0;
            if (BuildingToAttack != null)
            {
                buildingHash = BuildingToAttack.GetHashCode();
            }
            return buildingHash << 6 + playerIndex + Group << 2;
        }

        public override string ToString()
        {
            if (IsNoTarget)
            {
                return "no target yet";
            } else if (BuildingToAttack != null)
            {
                return "target is: " + BuildingToAttack.ToString();
            } else
            {
                // A missing group (-1) is left out of the text.
                return "target is: " + "PlayerIndex." + PlayerIndex
                    + (Group != -1 ? ", group " + Group : "") + ", units";
            }
        }

        public Target(
            Microsoft.Xna.Framework.PlayerIndex? playerIndex,
            int group,
            GameState.Building buildingToAttack)
        {
            PlayerIndex = playerIndex;
            Group = group;
            BuildingToAttack = buildingToAttack;
        }
    }
}
