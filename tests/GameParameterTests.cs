/*
 * Checks the static tables behind GameParameter.Get and EntityTypeHelper against each other: how
 * entity types split into units and buildings, which building makes which unit, the
 * Warrior/Archer/Cavalry counter cycle, who may fight or move, and the surface and per-type
 * factors, costs and sizes. Each test reads the one shared instance P and creates no game or
 * level, so these tests depend only on the tables.
 */
using System;
using System.Linq;
using RTSGameParameter;
using Xunit;

public class GameParameterTests
{
    static readonly GameParameter P = GameParameter.Get;
    /// <summary>
    /// Passed as both the attacker's and the victim's surface wherever the tests compare entity
    /// types alone, so the terrain stays the same on both sides.
    /// </summary>
    const FieldSurfaceType Any = FieldSurfaceType.NoGround;

    [Fact]
    public void EveryTypeIsExactlyOneOfUnitOrBuildingAndTheListsAgree()
    {
        foreach (EntityType e in Enum.GetValues(typeof(EntityType)))
        {
            // Comparing the two bools with NotEqual means each enum value is exactly one of unit
            // or building, never both and never neither.
            Assert.NotEqual(EntityTypeHelper.IsUnit(e), EntityTypeHelper.IsBuilding(e));
            Assert.Equal(EntityTypeHelper.IsUnit(e), EntityTypeHelper.GetUnitsList().Contains(e));
            Assert.Equal(EntityTypeHelper.BuildsUnit(e), EntityTypeHelper.GetProductionBuildingsList().Contains(e));
            Assert.Equal(EntityTypeHelper.IsBuilding(e), EntityTypeHelper.GetBuildingsList().Contains(e));
        }
        // The entity list must hold as many distinct values as the enum defines, so a type left
        // out of the list fails here even when the per-type checks above pass.
        Assert.Equal(Enum.GetValues(typeof(EntityType)).Length, EntityTypeHelper.GetEntitiesList().Distinct().Count());
    }

    [Theory]
    [InlineData(EntityType.Barracks, EntityType.Warrior)]
    [InlineData(EntityType.Archery, EntityType.Archer)]
    [InlineData(EntityType.Stable, EntityType.Cavalry)]
    public void EachProductionBuildingMakesItsOwnUnit(EntityType house, EntityType unit)
    {
        // The two lookups must invert each other, so house to unit to house comes back to the same
        // building.
        Assert.Equal(unit, EntityTypeHelper.TheUnitFromTheHouse(house));
        Assert.Equal(house, EntityTypeHelper.TheHouseOfTheUnit(unit));
        // Only the building takes unit orders; the unit it makes has an order limit of 0.
        Assert.True(P.MaxUnitOrder(house) > 0);
        Assert.Equal(0, P.MaxUnitOrder(unit));
        Assert.True(P.EntityCost(house) > P.EntityCost(unit));
    }

    [Theory]
    [InlineData(EntityType.Warrior, EntityType.Archer)]
    [InlineData(EntityType.Archer, EntityType.Cavalry)]
    [InlineData(EntityType.Cavalry, EntityType.Warrior)]
    public void CounterCycleIsConsistentInDamageStrengthAndRanking(EntityType unit, EntityType counter)
    {
        // The three rows form a cycle: Archer counters Warrior, Cavalry counters Archer, Warrior
        // counters Cavalry.
        Assert.Equal(counter, EntityTypeHelper.StrongUnitAgainst(unit));
        Assert.Equal(unit, EntityTypeHelper.WeakUnitAgainst(counter));
        Assert.Equal(1.5f, EntityTypeHelper.AttackStrength(counter, unit));
        // Exact float equality, so the table must hold 0.666f itself and not a computed 2/3.
        Assert.Equal(0.666f, EntityTypeHelper.AttackStrength(unit, counter));
        // CompareUnits returns -1 when the first unit is the one countered, 1 when it is the
        // counter, and 0 for a mirror match.
        Assert.Equal(-1, EntityTypeHelper.CompareUnits(unit, counter));
        Assert.Equal(1, EntityTypeHelper.CompareUnits(counter, unit));
        Assert.Equal(0, EntityTypeHelper.CompareUnits(unit, unit));
        // The counter's damage must beat both the reverse hit and a unit hitting its own kind.
        Assert.True(P.HowManyDamageMakes(counter, unit, Any, Any) > P.HowManyDamageMakes(unit, counter, Any, Any));
        Assert.True(P.HowManyDamageMakes(counter, unit, Any, Any) > P.HowManyDamageMakes(unit, unit, Any, Any));
    }

    [Fact]
    public void OnlyUnitsAndTheTowerFightAndOnlyUnitsMove()
    {
        foreach (EntityType a in Enum.GetValues(typeof(EntityType)))
        {
            // Units and the Tower are the only fighters. Every other building must report zero
            // attacks, zero attack wait and zero damage against every type, itself included.
            bool fights = EntityTypeHelper.IsUnit(a) || a == EntityType.Tower;
            Assert.Equal(fights, P.UnitMaxAttacks(a) > 0);
            Assert.Equal(fights, P.EntityAttackWaitingTime(a) > 0);
            // Only units have a positive speed. Every type, building or unit, needs positive
            // health.
            Assert.Equal(EntityTypeHelper.IsUnit(a), P.UnitSpeed(a) > 0);
            Assert.True(P.EntityHealth(a) > 0);
            foreach (EntityType v in Enum.GetValues(typeof(EntityType)))
                Assert.Equal(fights, P.HowManyDamageMakes(a, v, Any, Any) > 0);
        }
        Assert.True(P.UnitSpeed(EntityType.Cavalry) > P.UnitSpeed(EntityType.Archer));
        Assert.True(P.UnitSpeed(EntityType.Archer) > P.UnitSpeed(EntityType.Warrior));
        Assert.False(P.UnitMayAttackAndMove(EntityType.Archer));
        Assert.True(P.TowerArrowDistance > P.ArcherArrowDistance);
    }

    [Fact]
    public void TowerHitsUnitsThreeTimesItsBaseAndBuildingsFlat()
    {
        // The Tower gets three attacks per round.
        Assert.Equal(3, P.UnitMaxAttacks(EntityType.Tower));
        Assert.Equal(120, P.HowManyDamageMakes(EntityType.Tower, EntityType.Warrior, Any, Any));
        Assert.Equal(150, P.HowManyDamageMakes(EntityType.Tower, EntityType.Archer, Any, Any));
        foreach (var b in EntityTypeHelper.GetBuildingsList())
            Assert.Equal(80, P.HowManyDamageMakes(EntityType.Tower, b, FieldSurfaceType.Mud, FieldSurfaceType.Street));
    }

    [Theory]
    [InlineData(FieldSurfaceType.Street, 1.5f, 1f)]
    [InlineData(FieldSurfaceType.NoGround, 1f, 1f)]
    [InlineData(FieldSurfaceType.Resource, 0.9f, 1f)]
    [InlineData(FieldSurfaceType.Ruins, 0.75f, 0.6f)]
    [InlineData(FieldSurfaceType.Sand, 0.5f, 0.5f)]
    [InlineData(FieldSurfaceType.Mud, 0.1f, 0.25f)]
    public void EachSurfaceHasItsOwnSpeedAndBuildFactor(FieldSurfaceType s, float speed, float build)
    {
        // No surface stops units: every factor is above 0 (NoGround is plain ground, factor 1).
        Assert.Equal(speed, P.GroundSpeedFactor(s));
        // Ruins, Sand and Mud slow building as well as walking; Resource slows only walking.
        Assert.Equal(build, P.BuildTimeFactor(s));
    }

    [Theory]
    [InlineData(EntityType.Barracks, 4, 1000, 1f)]
    [InlineData(EntityType.Tower, 3, 1500, 0.25f)]
    [InlineData(EntityType.Mine, 3, 1250, 1.5f)]
    [InlineData(EntityType.Archer, 1, 150, 1f)]
    public void FootprintCostAndBuildFactorPerType(EntityType e, int width, int cost, float build)
    {
        Assert.Equal(build, P.BuildTimeFactor(e));
        // Sizes are width by height: buildings are always 3 tall and units are 1 by 1, so an
        // Archer is (1,1) and a Barracks (4,3).
        Assert.Equal(new Utilities.Position(width, EntityTypeHelper.IsBuilding(e) ? 3 : 1), P.Size(e));
        Assert.Equal(cost, P.EntityCost(e));
        // For every type in the rows, destroying it scores more than building it.
        Assert.True(P.ScoreDestroy(e) > P.ScoreBuild(e));
    }
}
