/*
 * Plays Level 1 frame by frame through seat One's input layer and checks cursor movement,
 * build-menu placement, play-mode switching, unit orders, group selection, targeting and
 * sacrifice, plus the computer seats' use of the same layer. Match wires up the screens, the game
 * and one Control per seat, and turns seats past `humans` into seeded AI seats. Each Frame feeds
 * seat One's input after BeforeEvents, then runs the AI seats, and only then lets the screens step
 * the world. Money is measured against seat Two, which starts alike and is left alone, so spending
 * and refunds show up as the difference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using AI;
using GameState;
using RealTimeStrategy;
using RTSGameParameter;
using Utilities;
using Xunit;

// Control joined as MyGame.Reset/BindPlayer do (Level 1, four seats, the four build menus), no
// window; 16 ms frames run as in MyGame.Update, ScreenLogic.Update running the Game and MainLogic.
public class ControlTests
{
    private const PlayerIndex One = PlayerIndex.One, Two = PlayerIndex.Two;

    private sealed class Match
    {
        public readonly ScreenLogic Screens;
        public readonly GameState.Game Game;
        public readonly Dictionary<PlayerIndex, Control> Controls = new();
        public readonly Dictionary<PlayerIndex, AIPlayer> Ais = new();
        /// <summary>
        /// Accumulated game time. Each Frame adds its own length, so GameTime totals grow from
        /// zero.
        /// </summary>
        private TimeSpan total;

        // Seats after the first `humans` are computer seats.
        public Match(int humans = 4)
        {
            var sound = new Sound.Sound();
            sound.Initialize();
            // Only Level 1 is registered, along with its player count.
            Screens = new ScreenLogic(new Dictionary<Levels, int> { { Levels.level1, LevelDefs.Level1.Player } }, sound);
            // Builds the four per-seat build menus in enum order, from BuildScreenOne through
            // BuildScreenFour.
            for (var name = ScreenName.BuildScreenOne; name <= ScreenName.BuildScreenFour; name++)
                new ScreenBuildMenu(Screens, name).Layer = 0; // Control finds them by these names
            var start = new GameTime();
            Game = new GameState.Game(Screens, sound) { Layer = 4 };
            Screens.ScreenList.Sort();
            Game.Configure(LevelDefs.Level1.CreateLevel, start, LevelDefs.Level1.Rules());
            // seat runs from 1 to 4 across the loop; a seat whose number exceeds humans becomes an
            // AI seat, so humans 1 makes seats Two to Four computers.
            int seat = 1;
            foreach (PlayerIndex p in PlayerIndexHelper.AllPlayersList())
            {
                foreach (EntityType type in EntityTypeHelper.GetBuildingsList())
                    Game.Player[p].BuildingToBuild.Add(type);
                // A seat without buildings starts its cursor at the origin.
                Vector2 position = Level.Buildings[p].Count > 0 ? Level.Buildings[p][0].Position : Vector2.Zero;
                Level.Cursors.Add(p, new Cursor(position, Color.White, "white", Level.Playground.XSize, Level.Playground.YSize));
                Controls.Add(p, new Control(p, Game, sound));
                if (seat++ > humans)
                {
                    var ai = new AIPlayer(p, Game, start);
                    // The heuristics seed from the clock; fix the seed so that runs are alike.
                    object heuristics = typeof(AIPlayer).GetField("heuristics", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ai);
                    // seat has already been incremented at this point, so seat Two gets seed 3 and
                    // each AI has its own fixed sequence.
                    typeof(Heuristics).GetField("random", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(heuristics, new Random(seat));
                    Ais.Add(p, ai);
                }
            }
            // Switches the game screen and the screen state on, as in a running match.
            Game.Active = Game.Visible = true;
            Screens.State = GameStateType.On;
        }

        public Level Level => Game.Level;
        public Control Seat1 => Controls[One];
        public Cursor Cursor1 => Level.Cursors[One];
        public ScreenBuildMenu Menu1 => (ScreenBuildMenu)Screens.FindScreen(ScreenName.BuildScreenOne);

        // As MyGame.Update: input (after BeforeEvents), AI seats, screens.
        public void Frame(Action<Control> input = null, int ms = 16)
        {
            total += TimeSpan.FromMilliseconds(ms);
            var time = new GameTime(total, TimeSpan.FromMilliseconds(ms));
            // BeforeEvents comes first in each frame, followed by seat One's input at the same
            // time.
            Seat1.BeforeEvents(time);
            input?.Invoke(Seat1);
            // Every AI seat works its queue through its own Control before the screens step the
            // world.
            foreach (var ai in Ais) Controls[ai.Key].UpdateAI(ai.Value, time);
            Screens.Update(time);
        }

        public void Frames(int n, Action<Control> input = null)
        {
            for (int i = 0; i < n; i++) Frame(input);
        }

        // At most a minute of game time.
        public bool RunUntil(Func<bool> done)
        {
            // 3600 frames of 16 ms make about 57.6 s; the method returns whether the condition
            // held at the end.
            for (int i = 0; i < 60 * 60 && !done(); i++) Frame();
            return done();
        }

        // Seat Two has the same income and is left alone.
        public float ResourcesOverSeatTwo => Level.Resources[One] - Level.Resources[Two];

        /// <summary>
        /// The building, if any, on the field under the given point.
        /// </summary>
        public Building BuildingAt(float x, float y) => Level.Playground[new Vector2(x, y)].Building;
    }

    // A free spot inside seat One's starting influence, south of its barracks.
    private static readonly Vector2 freeSpot = new Vector2(4.5f, 9f);

    [Fact]
    public void DirectionKeysMoveTheCursorByElapsedTimeAndStopAtTheEdge()
    {
        var m = new Match();
        // The cursor starts on the first building's position, here (4, 4).
        Assert.Equal(new Vector2(4, 4), m.Cursor1.Position);
        m.Frames(10, c => c.Right());
        m.Frames(5, c => c.Down());
        // One 32 ms frame moves the cursor twice as far as a 16 ms frame.
        m.Frame(c => c.Left(), 32);
        m.Frames(2, c => c.Up());
        // 0.02 fields per ms: 16 ms frames step 0.32, the 32 ms frame 0.64.
        Assert.Equal(4 + 0.32f * 10 - 0.64f, m.Cursor1.Position.X, 3);
        // Five steps down less two steps up leave three steps.
        Assert.Equal(4 + 0.32f * 3, m.Cursor1.Position.Y, 3);
        m.Frames(30, c => { c.Left(); c.Up(); });
        // Thirty frames of 0.32 add up to 9.6, which exceeds the 6.56 left on x, so the cursor
        // clamps at (0, 0).
        Assert.Equal(Vector2.Zero, m.Cursor1.Position);
    }

    [Theory]
    [InlineData("Up", EntityType.Barracks)]
    [InlineData("Down", EntityType.Tower)]
    [InlineData("Left", EntityType.Stable)]
    [InlineData("Right", EntityType.Archery)]
    public void BuildMenuDirectionPlacesThatBuildingAtTheCursorOnRelease(string direction, EntityType expected)
    {
        var m = new Match();
        m.Frames(40); // the first influence pass marks seat One's territory
        m.Cursor1.Position = freeSpot;
        // Binds the direction method named by the test data, so one body serves all four cases.
        var press = typeof(Control).GetMethod(direction).CreateDelegate<Action<Control>>();
        // Hold B and the direction for a few frames, then release B: SetArmyMode, AddBuilding.
        m.Frames(5, c => { c.SetBuildMode(); press(c); });
        Assert.Equal(freeSpot, m.Cursor1.Position);
        m.Seat1.SetArmyMode();
        // Leaving build mode and then calling AddBuilding plays a B release. The building must end
        // up at the cursor, unbuilt and paid for, with the seat back in army mode.
        m.Seat1.AddBuilding();

        Building placed = m.BuildingAt(freeSpot.X, freeSpot.Y);
        Assert.Equal((expected, One), (placed?.Type, placed?.PlayerIndex));
        Assert.False(placed.IsConstructed);
        // Seat One now has exactly the building's price less than seat Two.
        Assert.Equal(-GameParameter.Get.EntityCost(expected), m.ResourcesOverSeatTwo);
        Assert.Equal(PlayModeType.ArmyMode, m.Game.Player[One].PlayMode);
        // Construction completes within the RunUntil limit.
        Assert.True(m.RunUntil(() => placed.IsConstructed));
    }

    [Fact]
    public void PlayModesSwitchTheDirectionKeysAndAddEntityBetweenMenuAndArmy()
    {
        var m = new Match();
        m.Frames(40);
        m.Cursor1.Position = freeSpot;
        Building barracks = m.Level.Buildings[One][0];

        m.Frame(c => { c.SetBuildMode(); c.Left(); });
        Assert.Equal(PlayModeType.BuildMode, m.Game.Player[One].PlayMode);
        // Entering build mode pops the seat's menu up, active and visible.
        Assert.True(m.Menu1.PopUp && m.Menu1.Active && m.Menu1.Visible);
        Assert.Equal(freeSpot, m.Cursor1.Position); // the key steered the menu, not the cursor
        Assert.Equal(EntityType.Stable, m.Menu1.SelectedTyp);
        m.Seat1.AddEntity(); // in build mode: places the selected building
        Assert.Equal(EntityType.Stable, m.BuildingAt(freeSpot.X, freeSpot.Y)?.Type);

        m.Frame(c => { c.SetArmyMode(); c.Left(); });
        Assert.Equal(PlayModeType.ArmyMode, m.Game.Player[One].PlayMode);
        Assert.False(m.Menu1.PopUp || m.Menu1.Active || m.Menu1.Visible);
        // In army mode, the same Left key moves the cursor instead.
        Assert.True(m.Cursor1.Position.X < freeSpot.X);
        m.Seat1.SelectPreviousGroup(); // back to the barracks' group
        m.Seat1.AddEntity(); // in army mode: orders a unit from the selected group's building
        // The barracks now holds one ordered unit.
        Assert.Equal(1, barracks.RequestedBuildUnits);

        // ChangePlayMode toggles between the two modes.
        m.Seat1.ChangePlayMode();
        Assert.Equal(PlayModeType.BuildMode, m.Game.Player[One].PlayMode);
        m.Seat1.ChangePlayMode();
        Assert.Equal(PlayModeType.ArmyMode, m.Game.Player[One].PlayMode);
    }

    [Fact]
    public void OrderedUnitsAreProducedAtTheSelectedBuildingAndPaidFor()
    {
        var m = new Match();
        m.Frames(40);
        m.Cursor1.Position = freeSpot;
        m.Seat1.AddBuildingBarracks(); // its group becomes the selected one
        Building barracks = m.BuildingAt(freeSpot.X, freeSpot.Y);
        Assert.True(m.RunUntil(() => barracks.IsConstructed));
        // Units added after this point are the newly produced ones, found by skipping the earlier
        // count.
        int before = m.Level.Units[One].Count;

        m.Frame(c => { c.AddUnit(); c.AddUnit(); c.AddUnit(); });
        // Seven seconds of frames leave time for all three warriors to be produced.
        m.Frames(60 * 7);
        var fresh = m.Level.Units[One].Skip(before).ToList();
        Assert.Equal(3, fresh.Count);
        Assert.All(fresh, u => Assert.Equal((barracks.Group, EntityType.Warrior), (u.Group, u.Type)));
        Assert.Equal(0, barracks.RequestedBuildUnits);
        // 1000 for the barracks plus 150 per warrior makes 1450 less than seat Two.
        Assert.Equal(-1000 - 3 * 150, m.ResourcesOverSeatTwo);
    }

    [Fact]
    public void EmptyBuildingDropsTheOrdersNotYetStarted()
    {
        var m = new Match();
        m.Frames(40);
        m.Cursor1.Position = freeSpot;
        m.Seat1.AddBuildingBarracks();
        Building barracks = m.BuildingAt(freeSpot.X, freeSpot.Y);
        Assert.True(m.RunUntil(() => barracks.IsConstructed));
        int before = m.Level.Units[One].Count;

        m.Frame(c => { for (int i = 0; i < 4; i++) c.AddUnit(); }); // the first one starts at once
        // Emptying the building after the first order has started keeps that one and drops the
        // other three, and only the started one is paid for.
        m.Seat1.EmptyBuilding();
        m.Frames(60 * 7);
        Assert.Equal(before + 1, m.Level.Units[One].Count);
        // 1000 for the barracks plus a single 150 warrior.
        Assert.Equal(-1000 - 150, m.ResourcesOverSeatTwo);
        Assert.Equal(0, barracks.RequestedBuildUnits);

        // The queue works normally afterwards: one order, one unit.
        m.Seat1.AddUnit();
        m.Frames(60 * 3);
        Assert.Equal(before + 2, m.Level.Units[One].Count);
    }

    [Fact]
    public void SetTargetSendsOnlyTheSelectedGroupToTheCursor()
    {
        var m = new Match();
        m.Frames(40);
        m.Cursor1.Position = freeSpot;
        m.Seat1.AddBuildingArchery(); // a second group, selected now
        Building archery = m.BuildingAt(freeSpot.X, freeSpot.Y);
        Assert.True(m.RunUntil(() => archery.IsConstructed));
        m.Seat1.AddUnit();
        // The order count reaching zero means the archer has been produced.
        Assert.True(m.RunUntil(() => archery.RequestedBuildUnits == 0));
        List<Unit> archers = m.Level.Units[One].FindAll(u => u.Type == EntityType.Archer);
        List<Unit> warriors = m.Level.Units[One].FindAll(u => u.Type == EntityType.Warrior);
        Assert.Single(archers);
        var warriorStart = warriors.Select(u => u.Position).ToList();
        var archerStart = archers[0].Position;

        m.Seat1.SelectPreviousGroup(); // the barracks' warriors
        var target = new Vector2(25.5f, 20.5f);
        m.Cursor1.Position = target;
        // SetTarget sends the selected group, the barracks' warriors, toward the cursor.
        m.Frame(c => c.SetTarget());
        // Paths come from the path finder's worker thread, so wait for arrival, not a frame count.
        Assert.True(m.RunUntil(() => warriors.Exists(u => Vector2.Distance(u.Position, target) < 1)));
        // Five more seconds let the rest of the group close in.
        m.Frames(60 * 5);

        // The archer's group was not selected, so the archer has not moved.
        Assert.Equal(archerStart, archers[0].Position);
        float Mean(IEnumerable<Vector2> ps) => ps.Average(p => Vector2.Distance(p, target));
        // On average, the warriors end up more than ten fields closer to the target.
        Assert.True(Mean(warriors.Select(u => u.Position)) < Mean(warriorStart) - 10);
    }

    [Fact]
    public void GroupSelectionCyclesAndDecidesWhereUnitsAreOrdered()
    {
        var m = new Match();
        m.Frames(40);
        Building barracks = m.Level.Buildings[One][0];
        m.Cursor1.Position = freeSpot;
        m.Seat1.AddBuildingArchery(); // group 2
        m.Cursor1.Position = new Vector2(4.5f, 1f);
        m.Seat1.AddBuildingStable(); // group 3, now selected
        Building archery = m.BuildingAt(freeSpot.X, freeSpot.Y), stable = m.BuildingAt(4.5f, 1f);
        // Exactly one building is selected at a time; Single throws otherwise.
        Building Selected() => m.Level.Buildings[One].Single(b => b.IsSelected);
        Assert.Same(stable, Selected());

        m.Seat1.SelectPreviousGroup();
        Assert.Same(archery, Selected());
        m.Seat1.SelectPreviousGroup();
        Assert.Same(barracks, Selected());
        // Selecting the barracks' group selects its units, and here all of One's units belong to
        // that group.
        Assert.All(m.Level.Units[One], u => Assert.True(u.IsSelected));
        m.Seat1.AddUnit();
        m.Seat1.SelectPreviousGroup(); // wraps to the last group
        Assert.Same(stable, Selected());
        Assert.All(m.Level.Units[One], u => Assert.False(u.IsSelected));
        m.Seat1.SelectNextGroup(); // wraps to the first group
        m.Seat1.SelectNextGroup();
        Assert.Same(archery, Selected());
        m.Seat1.AddUnit();
        // One order went to the barracks, one to the archery and none to the stable.
        Assert.Equal((1, 1, 0), (barracks.RequestedBuildUnits, archery.RequestedBuildUnits, stable.RequestedBuildUnits));
    }

    [Fact]
    public void SacrificeRefundsAndRemovesOnlyOwnEntitiesUnderTheCursor()
    {
        var m = new Match();
        m.Frames(40);
        Unit unit = m.Level.Units[One][0];
        m.Cursor1.Position = unit.Position;
        // Sacrificing the unit under the cursor removes it from the list and from its field and
        // refunds its full price.
        m.Frame(c => c.SacrificeEntityAtCursor());
        Assert.DoesNotContain(unit, m.Level.Units[One]);
        Assert.Null(m.Level.Playground[unit.Position].Unit);
        Assert.Equal(GameParameter.Get.EntityCost(EntityType.Warrior), m.ResourcesOverSeatTwo);

        Building enemy = m.Level.Buildings[Two][0];
        m.Cursor1.Position = enemy.CenterPosition;
        m.Frame(c => c.SacrificeEntityAtCursor());
        // A building belonging to another seat stays where it is.
        Assert.Contains(enemy, m.Level.Buildings[Two]);

        Building barracks = m.Level.Buildings[One][0];
        m.Cursor1.Position = barracks.CenterPosition;
        m.Frame(c => c.SacrificeEntityAtCursor());
        Assert.Empty(m.Level.Buildings[One]);
        Assert.Null(m.BuildingAt(barracks.CenterPosition.X, barracks.CenterPosition.Y));
        Assert.Equal(150 + 1000, m.ResourcesOverSeatTwo); // full health: the full price back
    }

    [Fact]
    public void UpdateAICarriesOutQueuedCursorBuildAndSacrificeActions()
    {
        var m = new Match(humans: 1);
        AIPlayer ai = m.Ais[Two];
        var spot = new Vector2(101f, 9f); // mirror of seat One's free spot in seat Two's base
        ai.ActionQueue.EnqueueMoveCursor(spot.X, spot.Y);
        ai.ActionQueue.EnqueueBuildMode();
        ai.ActionQueue.EnqueueChangeBuilding(EntityType.Tower);
        ai.ActionQueue.EnqueueBuild();
        ai.ActionQueue.EnqueueSacrificeEntity();
        // frames counts across both loops, so the two waits together stay under 2000 frames.
        int frames = 0;
        while (ai.ActionQueue.FirstAction.type != ActionType.SacrificeEntity && frames++ < 2000) m.Frame();

        // By the time the sacrifice is first in line, the cursor, build-mode, tower and build
        // steps are all done.
        Assert.Equal(spot, m.Level.Cursors[Two].Position);
        Building tower = m.BuildingAt(spot.X, spot.Y);
        Assert.Equal((EntityType.Tower, Two), (tower?.Type, tower?.PlayerIndex));
        // After building, the AI seat is back in army mode.
        Assert.Equal(PlayModeType.ArmyMode, m.Game.Player[Two].PlayMode);

        while (ai.ActionQueue.AreThereActions && frames++ < 2000) m.Frame();
        // The sacrifice removes the new tower.
        Assert.DoesNotContain(tower, m.Level.Buildings[Two]);
    }

    [Fact]
    public void ComputerSeatsBuildOrderUnitsAndMoveThemOverTwoMinutes()
    {
        var m = new Match(humans: 1);
        // Each unit's starting position, per seat, so it can later be told whether a unit moved or
        // is new.
        var start = m.Level.Units.ToDictionary(p => p.Key, p => p.Value.ToDictionary(u => u, u => u.Position));
        var cursors = m.Level.Cursors.ToDictionary(p => p.Key, p => p.Value.Position);
        // 7200 frames of 16 ms make about two minutes of game time.
        m.Frames(60 * 120);
        foreach (PlayerIndex p in m.Ais.Keys)
        {
            Assert.True(m.Level.Buildings[p].Count > 1, $"{p} built nothing");
            Assert.True(m.Level.Units[p].Count > start[p].Count, $"{p} produced no units");
            // At least one unit is either new or has moved.
            Assert.Contains(m.Level.Units[p], u => !start[p].ContainsKey(u) || start[p][u] != u.Position);
            Assert.NotEqual(cursors[p], m.Level.Cursors[p].Position);
        }
        // No AI acts for the human seat.
        Assert.Equal(cursors[One], m.Cursor1.Position);
        // Seat One, given no input, places nothing beyond its start building.
        Assert.True(m.Level.Buildings[One].Count <= 1);
    }
}
