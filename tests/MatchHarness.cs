using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Xna.Framework;
using GameState;
using RealTimeStrategy;
using Utilities;
using Xunit;

/// <summary>
/// A match joined the way MyGame.Reset and BindPlayer join it (ScreenLogic, Game.Configure with a
/// level's CreateLevel and rules, a cursor and a Control per seat), without window or input
/// devices, stepped through Game.Update with fixed 16 ms frames of game time.
/// </summary>
internal sealed class MatchHarness
{
    public static readonly TimeSpan Frame = TimeSpan.FromMilliseconds(16);
    private static readonly object once = new object();
    private static Sound.Sound sound;
    private static readonly FieldInfo worker =
        typeof(MainLogic).GetField("pathFinderWorker", BindingFlags.NonPublic | BindingFlags.Instance);

    public readonly ScreenLogic ScreenLogic;
    public readonly GameState.Game Game;
    public readonly Dictionary<PlayerIndex, Control> Controls = new Dictionary<PlayerIndex, Control>();
    /// <summary>Game time; a match starts a second in, after the menus, as in the program.</summary>
    public TimeSpan Now = TimeSpan.FromSeconds(1);

    // MyGame.Initialize calls PlayerIndexHelper.Init before anything else; a second call throws.
    // Done once at module load, before any test class runs, for every test class.
    [ModuleInitializer]
    internal static void InitPlayerIndices()
    {
        if (PlayerIndexHelper.PlayerIndexToPlayer.Count == 0) PlayerIndexHelper.Init();
    }

    /// <summary>A level class of LevelDefs by name, looked up at run time so that a missing
    /// level fails its own test instead of the build.</summary>
    public static (GameState.Game.CreateLevelDelegate Create, GameConfigurationInput Rules, int Players) Def(string name)
    {
        Type t = typeof(LevelDefs.Level1).Assembly.GetType("LevelDefs." + name, true);
        var create = (GameState.Game.CreateLevelDelegate)Delegate.CreateDelegate(
            typeof(GameState.Game.CreateLevelDelegate), t.GetMethod("CreateLevel"));
        object players = t.GetProperty("Player")?.GetValue(null) ?? t.GetField("Player").GetValue(null);
        return (create, (GameConfigurationInput)t.GetMethod("Rules").Invoke(null, null), Convert.ToInt32(players));
    }

    public MatchHarness(string level, Func<GameConfigurationInput, GameConfigurationInput> rules = null)
    {
        lock (once)
            if (sound == null) { var s = new Sound.Sound(); s.Initialize(); sound = s; }
        var def = Def(level);
        ScreenLogic = new ScreenLogic(new Dictionary<Levels, int>(), sound);
        new ScreenRanking(ScreenLogic);
        Game = new GameState.Game(ScreenLogic, sound);
        Game.Configure(def.Create, Time(), rules == null ? def.Rules : rules(def.Rules));
        Game.Active = Game.Visible = true;
        foreach (PlayerIndex p in PlayerIndexHelper.AllPlayersList())
        {
            Vector2 at = Level.Buildings[p].Count > 0 ? Level.Buildings[p][0].Position : Vector2.Zero;
            Level.Cursors.Add(p, new Cursor(at, Color.White, "white", Level.Playground.XSize, Level.Playground.YSize));
            Controls.Add(p, new Control(p, Game, sound));
        }
    }

    public Level Level => Game.Level;
    public GameTime Time() => new GameTime(Now, Frame);

    /// <summary>One frame. MainLogic hands path searches to a worker thread and takes the results
    /// a frame later once it is done; on a busy test machine that thread can lag hundreds of
    /// frames behind, so each frame waits for it, as a real 16 ms frame would.</summary>
    public void Step()
    {
        Now += Frame;
        Game.Update(Time());
        var paths = (PathFinderWorkerQueue)worker.GetValue(Game.MainLogic);
        Assert.True(SpinWait.SpinUntil(() => paths.Ready, 10000), "path worker stuck");
    }

    public void Run(double seconds) => RunUntil(() => false, seconds);

    /// <summary>Steps until done() holds, at most the given seconds of game time.</summary>
    public bool RunUntil(Func<bool> done, double seconds)
    {
        TimeSpan end = Now + TimeSpan.FromSeconds(seconds);
        while (Now < end) { Step(); if (done()) return true; }
        return false;
    }

    /// <summary>The seat's Control with the cursor put on the given field and the frame time
    /// handed over, as the input emitters do before they call a handler.</summary>
    public Control At(PlayerIndex p, Vector2 cursor)
    {
        Level.Cursors[p].Position = cursor;
        Controls[p].BeforeEvents(Time());
        return Controls[p];
    }
}
