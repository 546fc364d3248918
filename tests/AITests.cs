/*
 * Drives the computer players on each of twelve levels and checks their plans, the level
 * analyzer's figures, counter-unit choices, attack force sizing, target upkeep, danger ranking,
 * mine and sacrifice decisions, and the action queue. Match builds a game the way the real setup
 * does, with seeded heuristics so that random choices repeat. Plan empties an AI's queue, calls
 * Update once and drains the fresh plan, and Round repeats that Ring times. Hidden members
 * (heuristics, analyzer, random) are reached by reflection. The instance clock now advances 100 ms
 * per Tick, so each test sees game time grow steadily from Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AI;
using GameState;
using Microsoft.Xna.Framework;
using RTSGameParameter;
using Utilities;
using Xunit;
using Act = AI.Action;
using Game = GameState.Game;
using static AI.ActionType;
using static Microsoft.Xna.Framework.PlayerIndex;
using static RTSGameParameter.EntityType;

// Every AIPlayer and Heuristics rebinds the one (internal) LevelAnalyzer to its game, so this
// class runs apart from the parallel classes, some of which create AIPlayers too.
[CollectionDefinition(Name, DisableParallelization = true)]
public class AITestsCollection { public const string Name = "AI and its shared LevelAnalyzer"; }

[Collection(AITestsCollection.Name)]
public class AITests
{
    /// <summary>
    /// This seat order is used throughout: because Match takes the first `players` seats in this
    /// order, ais[i] always plays Seats[i].
    /// </summary>
    static readonly PlayerIndex[] Seats = { One, Two, Three, Four };
    /// <summary>
    /// Levels 1 through 12, each wrapped as a single theory argument.
    /// </summary>
    public static IEnumerable<object[]> AllLevels => Enumerable.Range(1, 12).Select(n => new object[] { n });
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
    const int Ring = 13; // AIPlayer's state handlers; a plan ends after the first one that acts
    const double Start = 11000; // 10 s after the start buildings are done their influence is full
    static readonly Lazy<Sound.Sound> Snd = new(StartSound); // not at discovery, which reads AllLevels
    /// <summary>
    /// xUnit creates a new instance for every test, so every test starts its clock at Start.
    /// </summary>
    double now = Start;

    static Sound.Sound StartSound()
    {
        var s = new Sound.Sound();
        s.Initialize();
        return s;
    }

    /// <summary>
    /// Builds a GameTime whose total is ms and whose elapsed time is a fixed 16 ms frame.
    /// </summary>
    static GameTime T(double ms) => new GameTime(TimeSpan.FromMilliseconds(ms), TimeSpan.FromMilliseconds(16));
    /// <summary>
    /// Advances the clock before building the time, so no two calls share a timestamp; the first
    /// Tick of a test lands at 11100 ms.
    /// </summary>
    GameTime Tick() => T(now += 100);
    static object Hid(object o, string field) => o.GetType().GetField(field, Hidden).GetValue(o);
    /// <summary>
    /// Replaces the heuristics' random generator with one seeded 7, so choices drawn from it repeat
    /// from run to run.
    /// </summary>
    static void Seed(object heuristics) => heuristics.GetType().GetField("random", Hidden).SetValue(heuristics, new Random(7));
    /// <summary>
    /// Calls a public method by name through reflection, because the analyzer's type is internal.
    /// The boxed result is cast to R, so asking for the wrong R throws InvalidCastException.
    /// </summary>
    static R Ask<R>(object analyzer, string method, params object[] args) => (R)analyzer.GetType().GetMethod(method).Invoke(analyzer, args);

    // MyGame.Reset and what BindPlayer gives the AI: every building type, a cursor on the first
    // building, an AIPlayer on each of the level's seats. One world step then spreads influence.
    static (Game game, Level L, List<AIPlayer> ais) Match(int level)
    {
        // Def supplies the level factory, its rules and the number of seats that play it.
        var (create, rules, players) = MatchHarness.Def("Level" + level);
        // An empty score dictionary is enough here. The shared Sound is initialized once, on first
        // use.
        var game = new Game(new ScreenLogic(new Dictionary<Levels, int>(), Snd.Value), Snd.Value);
        game.Configure(create, T(0), rules);
        var L = game.Level;
        foreach (var p in Seats)
        {
            EntityTypeHelper.GetBuildingsList().ForEach(game.Player[p].BuildingToBuild.Add);
            // A seat without buildings gets its cursor at the origin.
            var at = L.Buildings[p].Count > 0 ? L.Buildings[p][0].Position : Vector2.Zero;
            L.Cursors.Add(p, new Cursor(at, Color.White, "white", L.Playground.XSize, L.Playground.YSize));
        }
        // Only the first `players` seats get an AIPlayer.
        var ais = Seats.Take(players).Select(p => new AIPlayer(p, game, T(0))).ToList();
        ais.ForEach(ai => Seed(Hid(ai, "heuristics")));
        game.MainLogic.Update(T(Start));
        return (game, L, ais);
    }

    // As Control.UpdateAI does: a new plan only when the queue is empty.
    List<Act> Plan(AIPlayer ai)
    {
        while (ai.ActionQueue.AreThereActions) ai.ActionQueue.RemoveFirstAction();
        ai.Update(Tick());
        var plan = new List<Act>();
        // FirstAction peeks and RemoveFirstAction pops, so this loop records the plan in order and
        // leaves the queue empty for the next call.
        for (var q = ai.ActionQueue; q.AreThereActions; q.RemoveFirstAction()) plan.Add(q.FirstAction);
        return plan;
    }

    /// <summary>
    /// Ring plans in a row, concatenated in order, so each state handler gets a turn.
    /// </summary>
    List<Act> Round(AIPlayer ai) => Enumerable.Range(0, Ring).SelectMany(_ => Plan(ai)).ToList();

    Heuristics For(Game g, PlayerIndex p)
    {
        // A fresh Heuristics at the current clock, seeded, whose analyzer is updated once so it
        // reflects entities added after Match.
        var h = new Heuristics(p, g, T(now));
        Seed(h);
        Ask<object>(Hid(h, "analyzer"), "Update", Tick());
        return h;
    }

    // A finished building on the free block (ring included, no resource) nearest the seat's base.
    static Building Place(Game g, PlayerIndex p, EntityType type)
    {
        var L = g.Level;
        int w = L.Playground.XSize, h = L.Playground.YSize;
        // Scans every cell in row-major order and keeps those whose rectangle, ring included, lies
        // inside the playground. The rest are ordered by distance to the center of the seat's
        // first building, and the first fully free, resource-free one wins. First throws if no
        // cell qualifies.
        var spot = Enumerable.Range(0, w * h).Select(i => new Position(i % w, i / w))
            .Where(c => c.X >= 1 && c.Y >= 1 && c.X + 5 < w && c.Y + 4 < h)
            .OrderBy(c => Vector2.Distance(c, L.Buildings[p][0].CenterPosition)).First(c =>
            {
                bool free = true;
                // The &= keeps free false once any field in the rectangle fails.
                L.ApplyOnRectangle(c.X - 1, c.Y - 1, c.X + 4, c.Y + 3, (x, y, f) => free &= f.IsFree && f.Surface != FieldSurfaceType.Resource);
                return free;
            });
        // The building goes in at the center derived from the chosen top-left corner.
        // MakeBuildingsReady then finishes it, so no construction wait is needed, and the new
        // building is the seat's last.
        Assert.True(L.AddNewBuilding(p, Building.CenterPositionFromTopLeftCorner(type, spot), T(0), type, false));
        L.MakeBuildingsReady(T(0));
        return L.Buildings[p].Last();
    }

    static int Troop(Game g, PlayerIndex p, EntityType unit, int n)
    {
        // Places the building that produces the unit, adds n units to that building's group and
        // returns the group number.
        int group = Place(g, p, EntityTypeHelper.TheHouseOfTheUnit(unit)).Group;
        for (int i = 0; i < n; i++) Assert.True(g.Level.AddNewUnit(p, group));
        return group;
    }

    static void Disband(Game g, params PlayerIndex[] seats)
    {
        // Iterates a copy, so the loop stays valid if DeleteUnit changes the seat's unit list.
        foreach (var p in seats) g.Level.Units[p].ToList().ForEach(g.MainLogic.DeleteUnit);
    }

    [Theory, MemberData(nameof(AllLevels))]
    public void EveryComputerSeatPlansOnlyWhatTheGameCanCarryOut(int level)
    {
        var (game, L, ais) = Match(level);
        // unitCost is the dearest unit's price, so every unit Build in a plan is charged as an
        // upper bound.
        int w = L.Playground.XSize, h = L.Playground.YSize, unitCost = EntityTypeHelper.GetUnitsList().Max(GameParameter.Get.EntityCost);
        for (int i = 0; i < ais.Count; i++)
        {   // The mine spot is placeable; there is none only when no mine fits anywhere.
            var mine = ((Heuristics)Hid(ais[i], "heuristics")).BestPlaceForMine();
            // BestPlaceForMine returns a value exactly when some top-left cell of the playground
            // can take a mine.
            Assert.Equal(Enumerable.Range(0, w * h).Any(k => L.IsPlaceableAtTopLeft(Seats[i], new Position(k % w, k / w), Mine, true)), mine.HasValue);
            Assert.True(mine == null || L.IsPlaceable(Seats[i], mine.Value, Mine, true));
        }
        // Each seat's starting funds, which come back as the budget every sixth round.
        var funds = Seats.Select(p => L.Resources[p]).ToArray();
        var acted = new HashSet<PlayerIndex>();
        for (int round = 0; round < Ring; round++)
            for (int i = 0; i < ais.Count; i++)
            {
                var p = Seats[i];
                // Round 0 uses the real funds and rounds 1 to 5 cycle through fixed sums; for
                // example, round 7 gets 1100.
                L.Resources[p] = new[] { funds[i], 1100, 400, 1700, 3100, 1300 }[round % 6]; // tight budgets as well
                var plan = Plan(ais[i]);
                string at = $"level {level}, {p} with {L.Resources[p]}, round {round}: {string.Join(" | ", plan)}";
                Assert.NotEmpty(plan);
                Vector2? cursor = null;
                EntityType? chosen = null;
                // Tracks the mode across the plan as Control does: Build places a building only in
                // build mode and otherwise orders a unit.
                bool building = false;
                float cost = 0;
                foreach (var a in plan)
                {
                    if (a.type == MoveCursor)
                    {
                        Assert.True(a.x >= 0 && a.x < w && a.y >= 0 && a.y < h, at);
                        cursor = new Vector2(a.x, a.y);
                    }
                    else if (a.type == BuildMode || a.type == ArmyMode) building = a.type == BuildMode;
                    else if (a.type == ChangeBuilding) chosen = a.targetBuilding;
                    else if (a.type == ChangeGroup) Assert.True(game.Player[p].GroupManager.GroupEntries.ContainsKey(a.targetGroup), at);
                    else if (a.type == Build && building)
                    {
                        Assert.True(cursor != null && chosen != null, at);
                        var b = chosen.Value;
                        // Mines go through their own placement check; every other building goes
                        // through IsPlaceable at the cursor.
                        Assert.True(b == Mine ? L.CheckMinePlacable(p, cursor.Value, true) : L.IsPlaceable(p, cursor.Value, b, true), at);
                        cost += GameParameter.Get.EntityCost(b);
                        building = false; // Control.UpdateAI returns to army mode after a Build
                    }
                    else if (a.type == Build) cost += unitCost;
                    else if (a.type == SetTarget) Assert.True(cursor != null, at);
                    else if (a.type == SacrificeEntity)
                    {
                        var own = cursor == null ? null : L.Playground[(Position)cursor.Value].Building;
                        // A sacrifice must point at one of the seat's own buildings, and never at
                        // a mine.
                        Assert.True(own != null && own.PlayerIndex == p && own.Type != Mine, at);
                    }
                    if (a.type == Build || a.type == SetTarget) acted.Add(p);
                }
                // The plan's total cost, with each unit at the dearest price, must fit the budget
                // set for this round.
                Assert.True(cost <= L.Resources[p], at);
            }
        // Over all Ring rounds, every computer seat must have built, ordered or set a target at
        // least once.
        Assert.Equal(ais.Count, acted.Count);
    }

    [Theory, MemberData(nameof(AllLevels))]
    public void AnalyzerFiguresMatchTheLevel(int level)
    {
        var (game, L, ais) = Match(level);
        // Gives seat One two extra groups, so the group figures cover more than the start units.
        Troop(game, One, Archer, 2);
        Troop(game, One, Cavalry, 3);
        var an = Hid(ais[0], "analyzer");
        Ask<object>(an, "Update", Tick());
        // GroupInfo maps each seat to its groups, keyed by group number.
        var groupInfo = (Dictionary<PlayerIndex, Dictionary<int, GroupInformation>>)an.GetType().GetProperty("GroupInfo").GetValue(an);
        foreach (var p in Seats)
        {
            foreach (var t in EntityTypeHelper.GetEntitiesList())
                Assert.Equal(L.EntityCount(p, t), Ask<int>(an, "EntityCount", p, t));
            Assert.Equal(L.Units[p].Count, Ask<int>(an, "TotalUnitCount", p));

            int owner = PlayerIndexHelper.PlayerIndexToPlayer[p], held = 0;
            // Counts the fields where seat p's player number holds the most influence;
            // PlayerIndexToPlayer maps the seat to that number.
            L.ApplyOnAllFields((x, y, f) => held += L.InfluenceArea[x, y].MostInfluence == owner ? 1 : 0);
            Assert.Equal(held, Ask<int>(an, "InfluenceAreaCount", p));
            // A seat holds ground exactly when it has buildings.
            Assert.Equal(L.Buildings[p].Count > 0, held > 0);
            var bs = L.Buildings[p];
            if (bs.Count > 0)
                Assert.True(Vector2.Distance(bs.Aggregate(Vector2.Zero, (s, b) => s + b.CenterPosition) / bs.Count, Ask<Vector2>(an, "BaseCenter", p)) < 1e-3f);
            var factories = bs.Where(b => EntityTypeHelper.BuildsUnit(b.Type)).Select(b => b.Group).ToList();
            // The expected groups are those that have units plus those of unit-producing
            // buildings, with duplicates merged by Union.
            Assert.Equal(L.Units[p].Select(u => u.Group).Union(factories).OrderBy(g => g), groupInfo[p].Keys.OrderBy(g => g));
            foreach (var g in groupInfo[p])
                Assert.Equal((L.Units[p].Count(u => u.Group == g.Key), factories.Contains(g.Key)), (g.Value.UnitCount, g.Value.IsThereABuilding));
        }
    }

    [Fact]
    public void NextUnitCountersWhatTheEnemiesHaveAndOursDoNotCover()
    {
        var (game, _, _) = Match(1);
        // Draws 40 choices from one seeded Heuristics and returns the distinct ones sorted, so a
        // random tie shows up as several types.
        EntityType[] Choices() { var h = For(game, One); return Enumerable.Range(0, 40).Select(_ => h.BestNextUnit()).Distinct().OrderBy(t => t).ToArray(); }
        void Armies(params (PlayerIndex p, EntityType unit, int n)[] armies)
        {
            // Each setup starts with no units at all, then adds the listed troops, each with a new
            // producing building.
            Disband(game, Seats);
            foreach (var a in armies) Troop(game, a.p, a.unit, a.n);
        }
        Assert.Equal(new[] { EntityTypeHelper.StrongUnitAgainst(Warrior) }, Choices()); // all start with warriors
        Armies((Two, Cavalry, 6));
        Assert.Equal(new[] { Warrior }, Choices());
        Armies((Three, Archer, 6));
        Assert.Equal(new[] { Cavalry }, Choices());
        // Our ten archers cover their five warriors; only their archers still need an answer.
        Armies((Two, Warrior, 5), (Three, Archer, 5), (One, Archer, 10));
        Assert.Equal(new[] { Cavalry }, Choices());
        Armies((Two, Archer, 3), (One, Cavalry, 5)); // every need covered: warriors by default
        Assert.Equal(new[] { Warrior }, Choices());
        Armies((Two, Warrior, 6), (Four, Cavalry, 6)); // the draw picks both counters, nothing else
        Assert.Equal(new[] { Warrior, Archer }, Choices());
        Armies((Three, Archer, 6));
        Place(game, Four, Tower); // a tower counts as five cavalry
        Assert.Equal(new[] { Warrior, Cavalry }, Choices());
    }

    [Fact]
    public void AttackForceIsTheFewestGroupsThenFewestUnitsOneAndAHalfTimesStronger()
    {
        var (game, _, _) = Match(1);
        Disband(game, One, Two);
        int warriors = Troop(game, One, Warrior, 12); // strength 12 against warriors
        int archers = Troop(game, One, Archer, 6);    // 6 x 1.5 = 9 against warriors
        // Four enemy warrior groups of 5, 7, 12 and 14 units, keyed by size.
        var enemy = new[] { 5, 7, 12, 14 }.ToDictionary(n => n, n => Troop(game, Two, Warrior, n));
        var h = For(game, One);
        // The candidates are our warrior and archer groups; the target is enemy group n, with no
        // building.
        List<int> Force(int n) => h.FindAttackForce(new List<int> { warriors, archers }, new Target(Two, enemy[n], null));
        Assert.Equal(new[] { archers }, Force(5));            // both beat 7.5: the smaller goes
        Assert.Equal(new[] { warriors }, Force(7));           // only 12 beats 10.5
        Assert.Equal(new[] { warriors, archers }, Force(12)); // 21 beats 18 only together
        Assert.Null(Force(14));                               // 21 does not beat 21
    }

    [Fact]
    public void TargetsStayOnlyWhileTheirGroupOrBuildingLives()
    {
        var (game, _, _) = Match(1);
        var h = For(game, One);
        Building barracks = game.Level.Buildings[Two][0];
        // Enemy seat Two's group 1, with no building to attack.
        var units = new Target(Two, 1, null);
        var targets = new Dictionary<int, Target> { [9] = units };
        // RecalculateTargets works through ref and may rekey the dictionary to our current groups.
        h.RecalculateTargets(ref targets);
        Assert.Equal(new[] { 1 }, targets.Keys); // our group 9 has no units, group 1 has
        Assert.True(targets[1].IsNoTarget);
        Target After(Target t)
        {
            targets[1] = t;
            h.RecalculateTargets(ref targets);
            return targets[1];
        }
        // A target that is still valid is kept as the same object.
        Assert.Same(units, After(units));
        Assert.True(After(new Target(Two, 9, null)).IsNoTarget); // no such enemy group
        Assert.Same(barracks, After(new Target(Two, barracks.Group, barracks)).BuildingToAttack);
        // A building at zero health no longer counts as alive.
        barracks.Health = 0;
        Assert.True(After(targets[1]).IsNoTarget);
        Disband(game, Two);
        // A fresh Heuristics, so that its analyzer sees the disbanded units.
        h = For(game, One);
        Assert.True(After(units).IsNoTarget); // the group is left with its building only

        // Target equality compares the seat and the group number.
        Assert.True(new Target(Two, 1, null) == units && new Target(Three, 1, null) != units && new Target(Two, 2, null) != units);
        // A target needs a seat, plus either a group other than -1 or a building.
        Assert.True(new Target(Two, -1, null).IsNoTarget && new Target(null, 1, barracks).IsNoTarget && !new Target(Two, -1, barracks).IsNoTarget);
    }

    [Fact]
    public void MostDangerousEnemyIsTheStrongestAndRichestStillInPlay()
    {
        var (game, L, _) = Match(1);
        var h = For(game, One);
        foreach (var p in Seats) // one barracks each
            Assert.Equal(100 + 4 * L.Units[p].Count + (int)(0.6f * L.Resources[p] / 50f), h.DangernessOfPlayer(p));
        Assert.Equal(Four, h.MostDangerousEnemyPlayer()); // all alike: the last one wins
        L.Resources[Three] += 5000;
        Assert.Equal(Three, h.MostDangerousEnemyPlayer());
        L.Resources[Two] += 20000;
        L.GameOver[Two] = true;
        // A seat that is out scores zero, however rich it is.
        Assert.Equal(0, h.DangernessOfPlayer(Two));
        Assert.Equal(Three, h.MostDangerousEnemyPlayer());
    }

    [Fact]
    public void MineIsSavedForAndPlannedButNotWhileEnemiesStandInTheBase()
    {
        var (game, L, ais) = Match(1);
        // The spot the heuristics pick for a mine is the one the later plan must use.
        var spot = ((Heuristics)Hid(ais[0], "heuristics")).BestPlaceForMine().Value;
        L.Resources[One] = 1000; // would buy a production building or units, but a mine costs 1250
        Assert.DoesNotContain(Round(ais[0]), a => a.type == ChangeBuilding || a.type == Build);
        L.Resources[One] = 2000;
        // The first of up to Ring plans that chooses a building.
        var plan = Enumerable.Range(0, Ring).Select(_ => Plan(ais[0])).First(p => p.Any(a => a.type == ChangeBuilding));
        Assert.Equal(new[] { MoveCursor, BuildMode, ChangeBuilding, Build }, plan.Select(a => a.type));
        // The cursor goes to the mine spot, and the chosen building is a mine.
        Assert.Equal((spot, Mine), (new Vector2(plan[0].x, plan[0].y), plan[2].targetBuilding));

        // Three of Two's units walk into One's ground: they are invaders, and no mine is planned.
        var invaders = L.Units[Two].Take(3).ToList();
        for (int i = 0; i < 3; i++)
        {
            // Fields in a column at x 12.5; the assertion below checks that each is free and held
            // by nobody.
            var to = new Vector2(12.5f, 4.5f + i);
            Assert.True(L.Playground[(Position)to].IsFree && L.InfluenceArea[(Position)to].MostInfluence == 0);
            // Moving a unit clears its old field, updates its position and then claims the new
            // field.
            L.Playground[(Position)invaders[i].Position].Unit = null;
            invaders[i].Position = to;
            L.Playground[(Position)to].Unit = invaders[i];
        }
        var round = Round(ais[0]);
        // The analyzer reports exactly the moved units as standing in One's area.
        Assert.Equal(invaders.ToHashSet(), Ask<List<Unit>>(Hid(ais[0], "analyzer"), "UnitsInForeignInfluenceArea", One).ToHashSet());
        Assert.DoesNotContain(round, a => a.type == ChangeBuilding && a.targetBuilding == Mine);
    }

    [Fact]
    public void BrokeSeatSacrificesASpareBuildingElseWaits()
    {
        var (game, L, ais) = Match(1);
        Disband(game, One);
        L.Resources[One] = 0; // a whole round with nothing to do ends in a wait
        // With no units, no money and a single building, the plan is one wait of 1000 ms.
        Assert.Equal(new[] { (Wait, 1000f) }, Plan(ais[0]).Select(a => (a.type, a.waitTime)));
        var spare = Place(game, One, Barracks);
        var plan = Plan(ais[0]);
        // With a second building, the plan moves the cursor and sacrifices one of the two
        // buildings.
        Assert.Equal(new[] { MoveCursor, SacrificeEntity }, plan.Select(a => a.type));
        var target = L.Playground[(Position)new Vector2(plan[0].x, plan[0].y)].Building;
        Assert.True(target == spare || target == L.Buildings[One][0]);
        L.GameOver[One] = true;
        // A seat that is out only waits, now for 10000 ms.
        Assert.Equal(new[] { (Wait, 10000f) }, Plan(ais[0]).Select(a => (a.type, a.waitTime)));
    }

    [Fact]
    public void ActionQueueIsFirstInFirstOutWithEachTypesDelay()
    {
        var q = new ActionQueue();
        // Peeking into an empty queue throws.
        Assert.Throws<InvalidOperationException>(() => q.FirstAction);
        q.EnqueueMoveCursor(3.5f, 7f); q.EnqueueBuildMode(); q.EnqueueChangeBuilding(Tower); q.EnqueueBuild(); q.EnqueueArmyMode();
        q.EnqueueChangeGroup(2); q.EnqueueSetTarget(); q.EnqueueSacrificeEntity(); q.EnqueueWait(1234);
        Assert.True(q.AreThereActions && q.QueueCount == 9);
        // Each type carries its own wait in ms: Wait uses the requested time, while MoveCursor and
        // ArmyMode use none.
        var expected = new (ActionType, float)[] { (MoveCursor, 0), (BuildMode, 300), (ChangeBuilding, 1000), (Build, 30),
            (ArmyMode, 0), (ChangeGroup, 300), (SetTarget, 300), (SacrificeEntity, 300), (Wait, 1234) };
        foreach (var (type, wait) in expected)
        {
            var a = q.FirstAction;
            Assert.Same(a, q.FirstAction); // peeking leaves it in place
            Assert.Equal((type, wait, 0f), (a.type, a.waitTime, a.waitedTime));
            q.RemoveFirstAction();
        }
        Assert.False(q.AreThereActions);
        // Removing from an empty queue throws as well.
        Assert.Throws<InvalidOperationException>(() => q.RemoveFirstAction());
    }
}
