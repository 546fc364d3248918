using System;
using System.Linq;
using Microsoft.Xna.Framework;
using GameState;
using RTSGameParameter;
using Xunit;

/// <summary>
/// Whole matches through the program's own joining (see MatchHarness): Game.Configure with a level's
/// CreateLevel and Rules, then Game.Update → MainLogic.Update frame by frame. Most cases use the
/// small tutorial map: seat One has a Barracks at (4,4)-(7,6) and 25000 resources, seat Two a
/// Barracks at (25,25) with three Warriors behind a wall at x = 18, seats Three and Four nothing.
/// </summary>
public class MatchTests
{
    private static readonly PlayerIndex One = PlayerIndex.One, Two = PlayerIndex.Two;

    public static TheoryData<string> Levels => new TheoryData<string>
    {
        "Level1", "Level2", "Level3", "Level4", "Level5", "Level6", "Level7", "Level8",
        "Level9", "Level10", "Level11", "Level12", "TutorialLevel",
    };

    [Theory]
    [MemberData(nameof(Levels))]
    public void EveryLevelStartsWithAFinishedBuildingForEachOfItsSeats(string level)
    {
        var m = new MatchHarness(level);
        int seats = MatchHarness.Def(level).Players;
        Assert.InRange(seats, 2, 4);
        foreach (PlayerIndex seat in Enumerable.Range(0, seats).Select(i => (PlayerIndex)i))
        {
            Assert.NotEmpty(m.Level.Buildings[seat]);
            Assert.All(m.Level.Buildings[seat], b => Assert.True(b.IsConstructed && b.Health == b.HealthMax));
        }
        Assert.Equal(4, m.Level.Resources.Count); // MainLogic pays out to all four every frame
        Assert.Equal(m.Level.Playground.XSize, m.Level.InfluenceArea.XSize);
        Assert.Equal(m.Level.Playground.YSize, m.Level.InfluenceArea.YSize);

        // Past the first influence round, where GameConfiguration retires seats without
        // buildings: every seat of the level is still in the game.
        m.Run(0.6);
        for (int i = 0; i < seats; i++)
            Assert.False(m.Level.GameOver[(PlayerIndex)i], level + " seat " + (i + 1));
        Assert.False(m.Game.MainLogic.toRankingScreen());
    }

    [Fact]
    public void PlacingABuildingNeedsFreeGroundInOwnInfluenceAndMinesNeedResourceFields()
    {
        var m = new MatchHarness("TutorialLevel");
        m.Run(11); // seat One's influence has ramped up around its Barracks
        Level l = m.Level;
        Func<EntityType, float, float, bool, bool> place = (type, x, y, checkInfluence) =>
            l.AddNewBuilding(One, new Vector2(x, y), m.Time(), type, checkInfluence);

        Assert.True(place(EntityType.Tower, 10.5f, 9.5f, true)); // covers (9,8)-(11,10)
        Building tower = l.Buildings[One].Last();
        Assert.Equal(new Vector2(9, 8), tower.Position);
        Assert.False(tower.IsConstructed);
        Assert.Same(tower, l.Playground[11, 10].Building);
        Assert.Equal(Field.FieldType.Building, l.Playground[9, 8].Type);

        int count = l.Buildings[One].Count;
        Assert.False(place(EntityType.Tower, 11.5f, 10.5f, true));   // overlaps the new Tower
        Assert.False(place(EntityType.Barracks, 7.5f, 5.5f, true));  // overlaps the start Barracks
        Assert.Equal(-1, l.InfluenceArea[10, 24].MostInfluence);
        Assert.False(place(EntityType.Tower, 10.5f, 24.5f, true));   // nobody's ground
        Assert.Equal(1, l.InfluenceArea[21, 21].MostInfluence);
        Assert.False(place(EntityType.Tower, 21.5f, 21.5f, true));   // seat Two's ground
        Assert.False(place(EntityType.Mine, 10.5f, 14.5f, true));    // no Resource field within 2
        Assert.False(place(EntityType.Tower, 16.5f, 3.5f, true));    // on the Resource patch (15,2)-(17,4)
        Assert.Equal(count, l.Buildings[One].Count);

        Assert.True(place(EntityType.Mine, 16.5f, 3.5f, true));
        Assert.Equal(EntityType.Mine, l.Playground[15, 2].Building.Type);
        Assert.True(place(EntityType.Tower, 10.5f, 24.5f, false));   // without the influence rule
        Assert.Equal(count + 2, l.Buildings[One].Count);
    }

    [Fact]
    public void OrderedUnitsComeOutOfTheBarracksOneByOneAndArePaidForUpFront()
    {
        var m = new MatchHarness("TutorialLevel");
        Building barracks = m.Level.Buildings[One][0];
        for (int i = 0; i < 3; i++) m.At(One, barracks.CenterPosition).AddUnit();
        m.At(Two, Vector2.Zero).AddUnit(); // seat Two has no money: no order
        Assert.Equal(3, barracks.RequestedBuildUnits);
        Assert.Equal(0, m.Level.Buildings[Two][0].RequestedBuildUnits);

        int cost = GameParameter.Get.EntityCost(EntityType.Warrior);
        float start = m.Level.Resources[One];
        m.Run(1.5); // 50 % per second: the first Warrior is on its way, already paid for
        Assert.Empty(m.Level.Units[One]);
        Assert.InRange(m.Level.UnitBuildOrders[One].Single().PercentCompleted, 70, 80);
        Assert.InRange(m.Level.Resources[One] - start, -cost, -cost + 16);

        m.Run(0.6);
        Assert.Single(m.Level.Units[One]);
        Assert.True(m.RunUntil(() => m.Level.Units[One].Count == 3, 4.5));
        Assert.InRange(m.Now.TotalSeconds, 6.9, 7.4); // 2 s a Warrior, from 1 s
        m.Run(2);
        Assert.Equal(3, m.Level.Units[One].Count);
        Assert.Equal(0, barracks.RequestedBuildUnits);
        Assert.Empty(m.Level.UnitBuildOrders[One]);
        float income = (float)((m.Now.TotalMilliseconds - 1000) * GameParameter.Get.RessoureRatio);
        Assert.InRange(m.Level.Resources[One], start - 3 * cost + income - 2, start - 3 * cost + income + 1);
        Assert.All(m.Level.Units[One], u =>
        {
            Assert.Equal(EntityType.Warrior, u.Type);
            Assert.Equal(barracks.Group, u.Group);
            Assert.Same(u, m.Level.Playground[u.Position].Unit);
            Assert.InRange(u.Position.X, 3, 9);   // on the ring around (4,4)-(7,6)
            Assert.InRange(u.Position.Y, 3, 8);
        });
        Assert.Equal(3, barracks.NumberUnits);
    }

    [Fact]
    public void SelectedUnitsFindAPathAroundTheWallAndWalkToTheCursor()
    {
        var m = new MatchHarness("TutorialLevel");
        var target = new Vector2(10.5f, 28.5f); // beyond the wall x = 18, y 25..31
        Assert.True(m.Game.MainLogic.IsThereWall(m.Level.Units[Two][0].Position, target));
        m.At(Two, target).SetTarget();
        bool pathSeen = false;
        bool arrived = m.RunUntil(() =>
        {
            foreach (Unit u in m.Level.Units[Two])
            {
                pathSeen |= u.TargetPath != null;
                Assert.Equal(Field.FieldType.Free, m.Level.Playground[u.Position].Type);
            }
            return m.Level.Playground[10, 28].Unit != null
                && m.Level.Units[Two].All(u => Vector2.Distance(u.Position, target) < 2.5f);
        }, 10);
        Assert.True(pathSeen);
        Assert.True(arrived);
        Assert.Equal(Two, m.Level.Playground[10, 28].Unit.PlayerIndex);
    }

    [Fact]
    public void WarriorsOfTwoSeatsFightUntilOneSideIsGone()
    {
        var m = new MatchHarness("TutorialLevel");
        Building barracks = m.Level.Buildings[One][0];
        m.At(One, barracks.CenterPosition).AddUnit();
        m.At(One, barracks.CenterPosition).AddUnit();
        Assert.True(m.RunUntil(() => m.Level.Units[One].Count == 2, 5));
        var dead = new System.Collections.Generic.List<Unit>();
        m.Game.EventDispatcher.UnitDestroyedEvent += dead.Add;
        int[] score = { m.Game.Player[One].Score, m.Game.Player[Two].Score };

        m.At(Two, new Vector2(10.5f, 9.5f)).SetTarget(); // three Warriors against two
        Assert.True(m.RunUntil(() => m.Level.Units[One].Count == 0 || m.Level.Units[Two].Count == 0, 60));
        PlayerIndex winner = m.Level.Units[One].Count > 0 ? One : Two, loser = winner == One ? Two : One;
        Assert.NotEmpty(m.Level.Units[winner]);
        Assert.Equal(loser == One ? 2 : 3, dead.Count(u => u.PlayerIndex == loser));
        Assert.All(dead, u =>
        {
            Assert.Equal(0, u.Health);
            Assert.NotEqual(u.PlayerIndex, u.Opponent);
            Assert.True(m.Level.Playground[u.Position].Blood);
            Assert.DoesNotContain(u, m.Level.Units[u.PlayerIndex]);
        });
        int kill = GameParameter.Get.ScoreDestroy(EntityType.Warrior);
        Assert.Equal(kill * dead.Count(u => u.PlayerIndex == loser), m.Game.Player[winner].Score - score[(int)winner]);
        Assert.Equal(kill * dead.Count(u => u.PlayerIndex == winner), m.Game.Player[loser].Score - score[(int)loser]);
    }

    [Fact]
    public void WarriorsTearDownABarracksAndItsOwnerDropsOutOfTheMatch()
    {
        var m = new MatchHarness("TutorialLevel");
        Building barracks = m.Level.Buildings[One][0];
        // Worn down to 600 of 8000. It heals about 60 a second while three Warriors deal up to 150;
        // they keep switching between two random corners of it, so it falls after 18 to 30 s.
        barracks.Health = 600;
        m.At(Two, barracks.CenterPosition).SetTarget();
        Assert.True(m.RunUntil(() => !m.Level.Buildings[One].Contains(barracks), 60));
        Assert.Equal(Two, barracks.Opponent);
        for (int x = 4; x <= 7; x++)
            for (int y = 4; y <= 6; y++)
            {
                Field f = m.Level.Playground[x, y];
                Assert.True(f.Type == Field.FieldType.Free && f.Building == null);
                Assert.Equal(FieldSurfaceType.Ruins, f.Surface);
            }
        Assert.False(m.Game.Player[One].GroupManager.HasGroups);

        // With no building left, seat One is out at the next influence round: the match is over.
        Assert.True(m.RunUntil(m.Game.MainLogic.toRankingScreen, 0.6));
        Assert.True(m.Level.GameOver[One]);
        Assert.False(m.Level.GameOver[Two]);
        Assert.True(m.ScreenLogic.FindScreen(ScreenName.RankingScreen).Active);
        Assert.False(m.Game.Active);
    }

    [Fact]
    public void AFinishedBuildingSpreadsInfluenceWhileOneListedBeforeItIsStillBeingBuilt()
    {
        var m = new MatchHarness("TutorialLevel");
        m.Run(11); // seat One's influence has ramped up around its Barracks
        int before = m.Level.InfluenceArea.Count(One);
        // A Tower (about 19 s to build) in nobody's ground, then a Mine (a few seconds) at the edge
        // of seat One's ground: the Mine is finished while the Tower before it in the list is not.
        Assert.True(m.Level.AddNewBuilding(One, new Vector2(10.5f, 24.5f), m.Time(), EntityType.Tower, false));
        Building tower = m.Level.Buildings[One].Last();
        Assert.True(m.Level.AddNewBuilding(One, new Vector2(16.5f, 3.5f), m.Time(), EntityType.Mine, true));
        Building mine = m.Level.Buildings[One].Last();
        Assert.True(m.RunUntil(() => mine.IsConstructed, 10));
        m.Run(5);
        Assert.False(tower.IsConstructed);
        Assert.True(m.Level.InfluenceArea.Count(One) > before, before + " fields before the Mine");
    }

    [Fact]
    public void ABuildingInEnemyTerritoryChangesOwnerAfterTheCaptureTime()
    {
        var m = new MatchHarness("TutorialLevel");
        m.Run(11); // seat One's influence has ramped up around its Barracks
        // Seat Two's Tower on (10,8)-(12,10): while it is being built (about 19 s) it spreads no
        // influence of its own, so its ground stays seat One's.
        Assert.True(m.Level.AddNewBuilding(Two, new Vector2(11.5f, 9.5f), m.Time(), EntityType.Tower, false));
        Building tower = m.Level.Buildings[Two].Last();
        Assert.True(m.RunUntil(() => tower.EnemyTerritorium, 0.6));
        Assert.Equal(One, tower.Opponent);
        TimeSpan since = tower.EnemyTerritoriumTimeStamp;
        double capture = GameParameter.Get.TimeToGainEnemyBuilding / 1000.0; // 10 s

        m.Run(capture - 0.6);
        Assert.Same(tower, m.Level.Playground[11, 9].Building);
        Assert.True(m.RunUntil(() => m.Level.Playground[11, 9].Building.PlayerIndex == One, 1.2));
        Assert.InRange((m.Now - since).TotalSeconds, capture, capture + 0.6);

        Building taken = m.Level.Playground[11, 9].Building;
        Assert.Equal(EntityType.Tower, taken.Type);
        Assert.Equal(tower.Position, taken.Position);
        Assert.Contains(taken, m.Level.Buildings[One]);
        Assert.DoesNotContain(tower, m.Level.Buildings[Two]);
        m.Level.ApplyOnRectangle(10, 8, 12, 10, (x, y, f) => Assert.Same(taken, f.Building));
    }

    [Theory]
    [InlineData("None", -1)]       // no condition switched on: the match goes on
    [InlineData("Influence", 2)]   // Two's ground settles at 335 fields, One's at 290
    [InlineData("Resource", 1)]    // One has 25000 and earns 10 a second, Two starts at 0
    [InlineData("Plunder", 2)]     // Two's Warriors stand on One's ground and drain it
    [InlineData("UnitMaster", 1)]  // One orders a fourth Warrior; Two has three
    [InlineData("Armageddon", 0)]  // every building falls, nobody is left
    public void EachWinConditionEndsTheMatch(string condition, int winner)
    {
        var m = new MatchHarness("TutorialLevel", r =>
        {
            r.Influence = condition == "Influence"; r.minInfluence = 300;
            r.Resource = condition == "Resource"; r.minResource = 25050;
            r.Plunder = condition == "Plunder"; r.minPlunder = 2;
            r.UnitMaster = condition == "UnitMaster"; r.minUnits = 4;
            r.Armageddon = condition == "Armageddon"; r.armageddonTime = 3000;
            return r;
        });
        if (condition == "Plunder") m.At(Two, new Vector2(10.5f, 10.5f)).SetTarget();
        if (condition == "UnitMaster")
            for (int i = 0; i < 4; i++) m.At(One, m.Level.Buildings[One][0].CenterPosition).AddUnit();

        m.Run(2); // nobody qualifies yet
        Assert.False(m.Game.MainLogic.toRankingScreen());
        bool over = m.RunUntil(m.Game.MainLogic.toRankingScreen, 20);
        Assert.Equal(winner != -1, over);
        Assert.Equal(over, m.ScreenLogic.FindScreen(ScreenName.RankingScreen).Active);
        Assert.Equal(!over, m.Game.Active);
        Assert.Equal(over && winner != 1, m.Level.GameOver[One]);
        Assert.Equal(over && winner != 2, m.Level.GameOver[Two]);
        if (condition == "Plunder") Assert.True(m.Level.ResourcePlunder[Two] >= 2);
        if (condition == "Armageddon")
        {
            Assert.True(m.Level.Armageddon);
            Assert.All(m.Level.Buildings.Values, Assert.Empty);
            Assert.All(m.Level.Resources.Values, r => Assert.Equal(0, r));
            Assert.False(m.Level.AddNewBuilding(One, new Vector2(10.5f, 9.5f), m.Time(), EntityType.Tower, false));
        }
    }
}
