/*
 * Adds to players' scores when buildings and units are made or destroyed, using per-type values
 * from GameParameter. Making something credits its owner, PlayerIndex. Destroying something
 * credits the entity's Opponent instead.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RTSGameParameter;

namespace GameState
{
    /// <summary>
    /// ScoreHandler verwaltet die Punktestände der Spieler
    /// </summary>
    public class ScoreHandler
    {
        private Dictionary<PlayerIndex, Player> players;

        public void BuildingCreated(Building building)
        {
            players[building.PlayerIndex].Score += GameParameter.Get.ScoreBuild(building.Type);
        }

        public void BuildingDestroyed(Building building)
        {
            // Destruction points go to the Opponent stored on the building, not to its owner.
            players[building.Opponent].Score += GameParameter.Get.ScoreDestroy(building.Type);
        }

        public void UnitCreated(Unit unit)
        {
            players[unit.PlayerIndex].Score += GameParameter.Get.ScoreBuild(unit.Type);
        }

        public void UnitDestroyed(Unit unit)
        {
            // Same rule for units: the owner gets nothing when its unit is destroyed.
            players[unit.Opponent].Score += GameParameter.Get.ScoreDestroy(unit.Type);
        }

        public ScoreHandler(Dictionary<PlayerIndex, Player> players)
        {
            this.players = players;
        }
    }
}
