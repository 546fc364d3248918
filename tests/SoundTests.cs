using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;

public class SoundTests
{
    // Without a sound card OpenAL Soft needs its null driver. OpenAL reads the native
    // environment, which Environment.SetEnvironmentVariable does not change on Linux, so setenv
    // is called before any test touches MonoGame's audio. A value set from outside is kept.
    [DllImport("libc", EntryPoint = "setenv")]
    private static extern int SetEnv(string name, string value, int overwrite);

    [ModuleInitializer]
    internal static void UseNullAudioDriver()
    {
        if (!OperatingSystem.IsWindows() && Environment.GetEnvironmentVariable("ALSOFT_DRIVERS") == null)
            SetEnv("ALSOFT_DRIVERS", "null", 0);
    }

    // Hands out min, min + 1, ... max - 1 in turn, so every variant of a cue gets played.
    private class InTurn : Random
    {
        private int next;
        public override int Next(int minValue, int maxValue) => minValue + next++ % (maxValue - minValue);
    }

    private static Sound.Sound Started()
    {
        // Other tests play cues without a game loop; this returns their finished instances to
        // MonoGame's pool, as every frame of the game does.
        FrameworkDispatcher.Update();
        var sound = new Sound.Sound();
        sound.Initialize();
        typeof(Sound.Sound).GetField("randObj", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sound, new InTurn());
        return sound;
    }

    private static Cue CueField(Sound.Sound sound, string name) =>
        (Cue)typeof(Sound.Sound).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sound);

    [Fact]
    public void EveryEffectVariantPlaysFromTheShippedBanks()
    {
        var sound = Started();
        // A missing or misnamed cue makes PlayCue throw. n calls in a row of a method with n
        // variants reach each variant once.
        void Repeat(int n, Action play)
        {
            for (int i = 0; i < n; i++) { play(); sound.Update(new GameTime()); }
        }
        Repeat(11, sound.NearAttack);
        Repeat(3, sound.DistanceAttack);
        Repeat(3, sound.Destruction);
        Repeat(2, sound.Die);
        Repeat(2, sound.AddBuilding);
        sound.AddUnit();
        sound.Select();
        sound.PopUp();
        sound.Update(new GameTime());
    }

    [Fact]
    public void SetGameModeSwitchesBetweenMenuAndGameMusic()
    {
        var sound = Started();
        sound.BackgroundMenuPlay();
        Assert.True(CueField(sound, "menuCue").IsPlaying);

        sound.SetGameMode(true);
        var menu = CueField(sound, "menuCue");
        var game = CueField(sound, "gameCue");
        Assert.True(menu.IsStopped);
        Assert.True(game.IsPlaying);

        sound.SetGameMode(true); // same mode: nothing restarts
        sound.Update(new GameTime());
        Assert.Same(game, CueField(sound, "gameCue"));
        Assert.True(game.IsPlaying);

        sound.SetGameMode(false);
        Assert.True(game.IsStopped);
        Assert.NotSame(menu, CueField(sound, "menuCue"));
        Assert.True(CueField(sound, "menuCue").IsPlaying);

        sound.BackgroundMenuStop();
        Assert.True(CueField(sound, "menuCue").IsStopped);
    }
}
