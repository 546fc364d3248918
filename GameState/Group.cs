using System;
using System.Collections.Generic;
using RTSGameParameter;

namespace GameState
{
    /// <summary>
    /// Eine Group besteht auch 0-1 Building und einer Liste von Units
    /// Nur eine der beiden kann jeweils ausgewählt werden
    /// Und natürlich auch keine von beiden
    /// </summary>
    public class Group
    {
        #region Member
        /// <summary>
        /// Gruppennummer der Gruppe
        /// </summary>
        private int number = -1;
        /// <summary>
        /// Gruppeneinträge
        /// </summary>
        private List<Unit> units = new List<Unit>();
        /// <summary>
        /// Gruppeneinträge
        /// </summary>
        private Building building;
        /// <summary>
        /// Einzige Einträge sind Units, Building temporär
        /// Falls Einträge enthalten sind
        /// </summary>
        private EntityType? type = null;

        public Building Building
        {
            get
            {
                return this.building;
            }
        }

        /// <summary>
        /// Gruppennummer der Gruppe
        /// </summary>
        public int Number
        {
            get { return number; }
        }
        /// <summary>
        /// Einzige Einträge sind Units, Building temporär
        /// </summary>
        public EntityType? Type
        {
            get { return type; }
        }

        /// <summary>
        /// True falls Einträge vorhanden
        /// </summary>
        public bool HasEntities
        {
            get
            {
                if (building != null)
                {
                    return true;
                }
                if (units.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion
        public void BuildingCreated(Building building)
        {
            this.building = building;
            // The group type follows the most recently added building or unit.
            this.type = building.Type;
        }
        public void BuildingDestroyed(Building building)
        {
            // Destroying a building that is not this group's building throws.
            if (this.building != building)
            {
                throw new Exception("Group::BuildingDestroyed: Building mismatch");
            }
            // The type stays set after the building is removed.
            this.building = null;
        }
        public void UnitCreated(Unit unit)
        {
            units.Add(unit);
            //Neue einheit innerhalb des Gebäudes
            if (building != null)
            {
                // The building's unit counter mirrors this list and is only kept up while the
                // building exists.
                building.NumberUnits++;
            }
            this.type = unit.Type;
        }
        public void UnitDestroyed(Unit unit)
        {
            // Removing a unit that is not in the group throws.
            Boolean couldRemove = units.Remove(unit);
            if (!couldRemove)
            {
                throw new Exception("Group::UnitDestroyed: Unit mismatch");
            }

            //Einheit aus dem Gebäude entfernen
            if (building != null)
            {
                building.NumberUnits--;
            }
        }
        public void SetSelection(Boolean selection)
        {
            if (building != null)
            {
                building.IsSelected = selection;
            }
            foreach (Unit unit in units)
            {
                unit.IsSelected = selection;
            }
        }
        public Group(int number)
        {
            this.number = number;
        }
    }
}
