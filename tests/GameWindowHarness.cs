using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>
/// Drives a real MonoGame Game frame by frame on a real GraphicsDevice (run under xvfb-run with
/// ALSOFT_DRIVERS=null). Keys are fed through the private static list that DesktopGL's
/// Keyboard.GetState() reads; RunOneFrame pumps no SDL events, so nothing else touches it.
/// MonoGame allows one Game at a time: every test class that creates one goes into
/// [Collection(GameWindowHarness.Collection)] (run apart from all other classes) and disposes
/// the harness.
/// </summary>
public sealed class GameWindowHarness : IDisposable
{
    public const string Collection = "MonoGame window";

    // Each new game's platform hands Keyboard a fresh list, so it is looked up on every use.
    private static List<Keys> keys => (List<Keys>)typeof(Keyboard)
        .GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    public Game Game { get; }

    /// <summary>Takes the game and runs its first frame (Initialize, LoadContent, Update, Draw).</summary>
    public GameWindowHarness(Game game)
    {
        Game = game;
        try
        {
            keys.Clear();
            RunFrames(1);
        }
        catch
        {
            Dispose();
            throw;
        }
    }

    /// <summary>
    /// The program as Program.Main builds it. PlayerIndexHelper.Init, which MyGame.Initialize
    /// calls, throws when its map is already filled (a second MyGame in one process), so a
    /// filled map is swapped for an empty one first.
    /// </summary>
    public static GameWindowHarness StartMyGame()
    {
        var game = new RealTimeStrategy.MyGame(windowed: true);
        if (Utilities.PlayerIndexHelper.PlayerIndexToPlayer.Count > 0)
            Utilities.PlayerIndexHelper.PlayerIndexToPlayer = new SortedList<PlayerIndex, int>();
        return new GameWindowHarness(game);
    }

    public void RunFrames(int n)
    {
        for (int i = 0; i < n; i++)
            Game.RunOneFrame();
    }

    public void Hold(Keys key) { if (!keys.Contains(key)) keys.Add(key); }

    public void Release(Keys key) => keys.Remove(key);

    /// <summary>One press: key down for one frame, then up for <paramref name="framesAfter"/> frames.</summary>
    public void Press(Keys key, int framesAfter = 1)
    {
        Hold(key);
        RunFrames(1);
        Release(key);
        RunFrames(framesAfter);
    }

    public void Press(params Keys[] sequence)
    {
        foreach (Keys key in sequence)
            Press(key);
    }

    /// <summary>A private (or any) instance field of the game, looked up along its base types.</summary>
    public T Field<T>(string name) => Field<T>(Game, name);

    public static T Field<T>(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (f != null)
                return (T)f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    /// <summary>
    /// Calls the game's own Draw and reads the back buffer before it is presented (after a
    /// present its content is undefined).
    /// </summary>
    public Color[] DrawAndReadBackBuffer()
    {
        typeof(Game).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Game, new object[] { new GameTime(TimeSpan.FromSeconds(1), TimeSpan.FromMilliseconds(16)) });
        GraphicsDevice device = Game.GraphicsDevice;
        var pixels = new Color[device.PresentationParameters.BackBufferWidth * device.PresentationParameters.BackBufferHeight];
        device.GetBackBufferData(pixels);
        return pixels;
    }

    /// <summary>
    /// Game.Dispose shuts OpenAL down for the whole process while SoundEffect still counts as
    /// initialised, so any later sound (the next game, a parallel test) would throw
    /// NoAudioHardwareException. The state is hidden during Dispose to keep OpenAL alive.
    /// </summary>
    public void Dispose()
    {
        keys.Clear();
        FieldInfo state = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
        object before = state.GetValue(null);
        state.SetValue(null, Enum.Parse(state.FieldType, "NotInitialized"));
        try { Game.Dispose(); }
        finally { state.SetValue(null, before); }
    }
}

// Runs alone, after the parallel classes: MonoGame's audio state is process-wide, and games
// started or disposed next to another class that plays XACT sound made either side fail.
[CollectionDefinition(GameWindowHarness.Collection, DisableParallelization = true)]
public class GameWindowCollection { }
