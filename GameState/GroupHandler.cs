/*
 * Keeps each player's groups in step with buildings and units as they appear and disappear. A
 * building that can produce units gets a fresh group from its owner's GroupManager, and that group
 * is then selected. Units join the group number stored on them. A group is removed once its last
 * building or unit is gone. Every lookup goes through the player dictionary passed to the
 * constructor, keyed by PlayerIndex.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using RTSGameParameter;

namespace GameState
{
    /// <summary>
    /// GroupHandler behandelt eine Gruppe
    /// </summary>
    public class GroupHandler
    {
        private Dictionary<PlayerIndex, Player> players;

        public void BuildingCreated(Building building)
        {
            // Only producing buildings start a group. Other buildings keep whatever Group value
            // they already carry.
            if (building.IsUnitBuildableHere)
            {
                int group = players[building.PlayerIndex].GroupManager.CreateGroup();                         
                building.Group = group;
                Group groupEntry = players[building.PlayerIndex].GroupManager.GroupEntries[group];
                groupEntry.BuildingCreated(building);
                players[building.PlayerIndex].GroupManager.Select(group);
            }
        }

        public void BuildingDestroyed(Building building)
        {
            int group = building.Group;
            // A Group of -1 means the building has no group, so no lookup or removal happens.
            if (group != -1)
            {
                Group groupEntry = players[building.PlayerIndex].GroupManager.GroupEntries[group];
                groupEntry.BuildingDestroyed(building);
                if (!groupEntry.HasEntities)
                {
                    players[building.PlayerIndex].GroupManager.RemoveGroup(group);
                }
            }
        }

        public void UnitCreated(Unit unit)
        {
            // The unit must already carry a valid group number. There is no -1 check here, unlike
            // for buildings.
            int group = unit.Group;
            Group groupEntry = players[unit.PlayerIndex].GroupManager.GroupEntries[group];
            groupEntry.UnitCreated(unit);            
        }

        public void UnitDestroyed(Unit unit)
        {
            int group = unit.Group;
            Group groupEntry = players[unit.PlayerIndex].GroupManager.GroupEntries[group];
            groupEntry.UnitDestroyed(unit);
            // Because an empty group is removed at once, a group ends with whichever of its
            // buildings or units goes last.
            if (!groupEntry.HasEntities)
            {
                players[unit.PlayerIndex].GroupManager.RemoveGroup(group);
            }
        }
        

        public GroupHandler(Dictionary<PlayerIndex, Player> players)
        {
            this.players = players;
        }
    }
}
