/*
 * Sorts the eight entity kinds into units and buildings, maps each production building to the unit
 * it trains and back, and sets up a cycle among the three units: Archer beats Warrior, Cavalry
 * beats Archer, Warrior beats Cavalry. CompareUnits, StrongUnitAgainst and WeakUnitAgainst all
 * follow that same cycle, and AttackStrength turns it into a damage multiplier. The list methods
 * build a new list on every call, so a caller can change the list it gets without affecting later
 * calls.
 */
using System.Collections.Generic;

namespace RTSGameParameter
{
    /// <summary>
    /// Warrior, Archer and Cavalry count as units in the helper below; the other five count as
    /// buildings.
    /// </summary>
    public enum EntityType { Warrior, Archer, Cavalry, Barracks, Archery, Stable, Tower, Mine }

    public static class EntityTypeHelper
    {
        //Hilfsklasse um Unterschiede von der EnitydTypen einfrecher herauszufinden
        public static bool IsUnit(EntityType type)
        {
            return type == EntityType.Warrior || type == EntityType.Archer || type == EntityType.Cavalry;
        }
        public static bool IsBuilding(EntityType type)
        {
            return type == EntityType.Barracks || type == EntityType.Archery 
                || type == EntityType.Stable || type == EntityType.Tower
                || type == EntityType.Mine;
        }
        /// <summary>
        /// Tower and Mine are buildings but do not produce units, so they return false here.
        /// </summary>
        public static bool BuildsUnit(EntityType type)
        {
            return type == EntityType.Barracks || type == EntityType.Archery || type == EntityType.Stable;
        }
        /// <summary>
        /// Reverses TheHouseOfTheUnit for the three production buildings; any other type, including
        /// a unit, comes back unchanged, e.g. Tower returns Tower.
        /// </summary>
        public static EntityType TheUnitFromTheHouse(EntityType house)
        {
            if (house == EntityType.Barracks)
                return EntityType.Warrior;
            if (house == EntityType.Archery)
                return EntityType.Archer;
            if (house == EntityType.Stable)
                return EntityType.Cavalry;
            return house;
        }
        /// <summary>
        /// Each unit maps to the building that produces it; any other type comes back unchanged,
        /// e.g. Mine returns Mine.
        /// </summary>
        public static EntityType TheHouseOfTheUnit(EntityType unit)
        {
            if (unit == EntityType.Warrior)
                return EntityType.Barracks;
            if (unit == EntityType.Archer)
                return EntityType.Archery;
            if (unit == EntityType.Cavalry)
                return EntityType.Stable;
            return unit;
        }
        public static List<EntityType> GetBuildingsList()
        {
            List<EntityType> returnList = new List<EntityType>();
            returnList.Add(EntityType.Barracks);
            returnList.Add(EntityType.Archery);
            returnList.Add(EntityType.Stable);
            returnList.Add(EntityType.Tower);
            returnList.Add(EntityType.Mine);
            return returnList;
        }
        public static List<EntityType> GetProductionBuildingsList()
        {
            List<EntityType> returnList = new List<EntityType>();
            returnList.Add(EntityType.Barracks);
            returnList.Add(EntityType.Archery);
            returnList.Add(EntityType.Stable);
            return returnList;
        }
        public static List<EntityType> GetUnitsList()
        {
            List<EntityType> returnList = new List<EntityType>();
            returnList.Add(EntityType.Warrior);
            returnList.Add(EntityType.Archer);
            returnList.Add(EntityType.Cavalry);
            return returnList;
        }
        /// <summary>
        /// Buildings come first, in the same order as GetBuildingsList, followed by the units in
        /// GetUnitsList order.
        /// </summary>
        public static List<EntityType> GetEntitiesList()
        {
            List<EntityType> returnList = new List<EntityType>();
            returnList.Add(EntityType.Barracks);
            returnList.Add(EntityType.Archery);
            returnList.Add(EntityType.Stable);
            returnList.Add(EntityType.Tower);
            returnList.Add(EntityType.Mine);
            returnList.Add(EntityType.Warrior);
            returnList.Add(EntityType.Archer);
            returnList.Add(EntityType.Cavalry);
            return returnList;
        }
        /// <summary>
        /// The result is not symmetric: (Warrior, Archer) gives -1 but (Archer, Warrior) falls
        /// through the switch and gives 1. Any unequal pair not matched in the switch gives 1 in
        /// both directions, e.g. (Warrior, Tower) and (Tower, Warrior).
        /// </summary>
        public static int CompareUnits(EntityType a, EntityType b)
        {
            //Methode, die bestimmt, von welchem der beiden EntityTypes der wichtigere ist
            //a<b -> -1
            //a==b -> 0
            //a>b -> 1
            switch (a)
            {
                // -1 means b is the unit StrongUnitAgainst(a) returns: Archer over Warrior,
                // Cavalry over Archer, Warrior over Cavalry.
                case EntityType.Warrior:
                    if (b == EntityType.Archer)
                        return -1;
                    break;
                case EntityType.Archer:
                    if (b == EntityType.Cavalry)
                        return -1;
                    break;
                case EntityType.Cavalry:
                    if (b == EntityType.Warrior)
                        return -1;
                    break;
            }
            if (a == b)
                return 0;
            return 1;
        }
        /// <summary>
        /// Returns the unit that type beats in the cycle, the reverse of StrongUnitAgainst, e.g.
        /// Warrior gives Cavalry.
        /// </summary>
        public static EntityType WeakUnitAgainst(EntityType type)
        {
            if (type == EntityType.Warrior)
                return EntityType.Cavalry;
            if (type == EntityType.Archer)
                return EntityType.Warrior;
            if (type == EntityType.Cavalry)
                return EntityType.Archer;
            // Every non-unit gives Mine, so in AttackStrength the 0.666 factor against a building
            // applies only to a Mine attacker.
            return EntityType.Mine;
        }
        /// <summary>
        /// Returns the unit that beats type; Warrior is also strong against Tower, and Tower is
        /// returned for any other building.
        /// </summary>
        public static EntityType StrongUnitAgainst(EntityType type)
        {
            if (type == EntityType.Warrior)
                return EntityType.Archer;
            if (type == EntityType.Archer)
                return EntityType.Cavalry;
            if (type == EntityType.Cavalry)
                return EntityType.Warrior;
            if (type == EntityType.Tower)
                return EntityType.Warrior;
            return EntityType.Tower;
        }

        /// <summary>
        /// The defender decides the result. Archer attacking Warrior gives 1.5, Cavalry attacking
        /// Warrior gives 0.666, and Warrior attacking Warrior gives 1. Warrior attacking a Tower,
        /// or a Tower attacking any building other than a Tower, gives 1.5.
        /// </summary>
        public static float AttackStrength(EntityType attacker, EntityType defender)
        {
            if (attacker == StrongUnitAgainst(defender))
                return 1.5f;
            if (attacker == WeakUnitAgainst(defender))
                return 0.666f;
            return 1f;
        }

    }
}
