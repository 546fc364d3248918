/*
 * Drives the real game through GameWindowHarness, which starts it windowed and steps it frame by
 * frame with simulated key presses, and reads the game's private state by field name
 * ("screenLogic", "game", "controls" and others) to check what each sequence of keys leads to.
 * Screen helpers look screens up anew on every call through ScreenLogic.FindScreen, so a test
 * always sees the current object. Each test builds and disposes its own harness, and the
 * Collection attribute places them all in one xUnit collection, which xUnit runs one test at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GameState;
using RealTimeStrategy;
using Xunit;

/// <summary>
/// The program as Program.Main builds it (new MyGame(windowed: true)), driven frame by frame with
/// keyboard input: start, main menu, level settings, starting a match, leaving and continuing it.
/// </summary>
[Collection(GameWindowHarness.Collection)]
public class MyGameTests
{
    private static GameWindowHarness Start() => GameWindowHarness.StartMyGame();

    /// <summary>
    /// The field name is a string, so it has to match the game's field exactly for every helper
    /// below to work.
    /// </summary>
    private static ScreenLogic Logic(GameWindowHarness h) => h.Field<ScreenLogic>("screenLogic");
    /// <summary>
    /// FindScreen gives null for a screen not yet created; the start-up test relies on this for the
    /// game screen before any match.
    /// </summary>
    private static Screen Find(GameWindowHarness h, ScreenName name) => Logic(h).FindScreen(name);
    private static ScreenMain Menu(GameWindowHarness h) => (ScreenMain)Find(h, ScreenName.MainMenu);
    private static ScreenLevelSet LevelSet(GameWindowHarness h) => (ScreenLevelSet)Find(h, ScreenName.LevelSetup);
    /// <summary>
    /// A screen counts as shown only when it is both Active and Visible, and null counts as not
    /// shown; closed screens are checked for neither flag.
    /// </summary>
    private static bool Shown(Screen s) => s != null && s.Active && s.Visible;

    /// <summary>
    /// Alpha is ignored, and a pixel counts when any colour channel is above zero. For example, the
    /// "more than a tenth" checks below need over 1280 * 800 / 10 = 102400 such pixels.
    /// </summary>
    private static int NonBlack(Color[] pixels) => pixels.Count(c => c.R + c.G + c.B > 0);

    // Presses key until done() holds, at most 12 times.
    private static void PressUntil(GameWindowHarness h, Keys key, Func<bool> done)
    {
        // done() is checked before each press, so nothing is pressed if it already holds. The
        // limit of 12 makes a menu that never reaches the wanted state fail the assertion instead
        // of looping forever.
        for (int i = 0; i < 12 && !done(); i++)
            h.Press(key);
        Assert.True(done());
    }

    /// <summary>
    /// Only Down is pressed, and the main menu does not wrap, so this reaches only entries at or
    /// below the current selection.
    /// </summary>
    private static void Select(GameWindowHarness h, MenuMain entry) =>
        PressUntil(h, Keys.Down, () => Menu(h).MenuSelection == entry);

    private static void StartMatch(GameWindowHarness h)
    {
        Select(h, MenuMain.Start);
        // Three frames run after Enter before callers check the game state.
        h.Press(Keys.Enter, framesAfter: 3);
    }

    [Fact]
    public void Start_LoadsAllContentAndDrawsTheMainMenu()
    {
        using var h = Start();
        // Three frames let content load and a first frame draw before anything is checked.
        h.RunFrames(3);

        Assert.Equal(1280, h.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
        Assert.Equal(800, h.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
        Assert.False(h.Game.GraphicsDevice.PresentationParameters.IsFullScreen);
        var graphicsData = h.Field<View2D.RenderDevice>("renderDevice").GraphicsData;
        // Every non-public instance field of GraphicsData must be non-null, so a field that is
        // added but never loaded fails here.
        foreach (FieldInfo f in graphicsData.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            Assert.True(f.GetValue(graphicsData) != null, "GraphicsData." + f.Name + " not loaded");

        Assert.True(Shown(Menu(h)));
        // The menu opens on its first entry, which is why a bare Enter at start opens the level
        // settings in other tests.
        Assert.Equal(MenuMain.Levelsettings, Menu(h).MenuSelection);
        Assert.Equal(GameStateType.Off, Logic(h).State);
        Assert.Null(Find(h, ScreenName.Game));
        Assert.True(NonBlack(h.DrawAndReadBackBuffer()) > 1280 * 800 / 10);
    }

    [Fact]
    public void MainMenu_UpDownStepThroughTheEntriesWithoutWrapping()
    {
        using var h = Start();
        var order = new[] { MenuMain.Levelsettings, MenuMain.Start, MenuMain.Continue, MenuMain.Tutorial,
                            MenuMain.Keyboard, MenuMain.Credits, MenuMain.Exit };
        // Up on the first entry leaves it selected instead of wrapping to Exit.
        h.Press(Keys.Up);
        Assert.Equal(MenuMain.Levelsettings, Menu(h).MenuSelection);
        for (int i = 1; i < order.Length; i++)
        {
            h.Press(Keys.Down);
            Assert.Equal(order[i], Menu(h).MenuSelection);
        }
        // Down on the last entry stays on Exit in the same way.
        h.Press(Keys.Down);
        Assert.Equal(MenuMain.Exit, Menu(h).MenuSelection);
        for (int i = order.Length - 2; i >= 0; i--)
        {
            h.Press(Keys.Up);
            Assert.Equal(order[i], Menu(h).MenuSelection);
        }
        Assert.True(Shown(Menu(h)));
        Assert.False(Menu(h).WantExit);
    }

    [Theory]
    [InlineData(MenuMain.Keyboard, ScreenName.Keyboard, Keys.Enter)]
    [InlineData(MenuMain.Credits, ScreenName.InfoScreen, Keys.Escape)]
    public void MainMenu_EnterOpensInfoScreenAndEnterOrEscapeClosesIt(MenuMain entry, ScreenName screen, Keys closeKey)
    {
        using var h = Start();
        Select(h, entry);
        // Each entry is opened twice and closed once with each key, the given key first. For
        // Credits that is Escape, then Enter.
        foreach (Keys close in new[] { closeKey, closeKey == Keys.Enter ? Keys.Escape : Keys.Enter })
        {
            h.Press(Keys.Enter);
            Assert.True(Shown(Find(h, screen)));
            // While an info screen is open the menu is inactive, so keys reach only the info
            // screen.
            Assert.False(Menu(h).Active);

            h.Press(close);
            Assert.False(Find(h, screen).Active || Find(h, screen).Visible);
            Assert.True(Shown(Menu(h)));
            // Closing returns to the same entry, and Escape on the info screen must not set the
            // menu's WantExit.
            Assert.Equal(entry, Menu(h).MenuSelection);
            Assert.False(Menu(h).WantExit);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MainMenu_ExitEntryAndEscapeQuit(bool viaExitEntry)
    {
        using var h = Start();
        if (viaExitEntry)
        {
            Select(h, MenuMain.Exit);
            Assert.False(Menu(h).WantExit);
        }
        // Escape quits from any entry, whereas Enter quits only when Exit is selected.
        h.Press(viaExitEntry ? Keys.Enter : Keys.Escape);
        Assert.True(Menu(h).WantExit);
    }

    [Fact]
    public void LevelSettings_ChooseLevelAndHumansStepBackAndFinish()
    {
        using var h = Start();
        // Enter on the first entry, Levelsettings, opens the level settings.
        h.Press(Keys.Enter);
        var set = LevelSet(h);
        Assert.True(Shown(set));
        Assert.False(Menu(h).Active);
        Assert.Equal(SettingNow.chooseLevel, set.SettingWhat);
        Assert.Equal(Levels.level1, set.Level);

        h.Press(Keys.Up);
        // Unlike the main menu, the level list wraps: Up from level1 gives level12, and three
        // Downs then step level1, level2, level3.
        Assert.Equal(Levels.level12, set.Level);
        h.Press(Keys.Down, Keys.Down, Keys.Down);
        Assert.Equal(Levels.level3, set.Level);
        Assert.Equal(LevelDefs.Level3.Player, set.MaxPlayers);
        Assert.InRange(set.HumanPlayers, 1, set.MaxPlayers);

        h.Press(Keys.Enter);
        Assert.Equal(SettingNow.choosePlayer, set.SettingWhat);
        var seen = new HashSet<int>();
        // MaxPlayers presses of Up, then as many of Down. The count must stay within 1..MaxPlayers
        // and take every value in that range, whether it wraps or stops at the ends.
        for (int i = 0; i < 2 * set.MaxPlayers; i++)
        {
            h.Press(i < set.MaxPlayers ? Keys.Up : Keys.Down);
            Assert.InRange(set.HumanPlayers, 1, set.MaxPlayers);
            seen.Add(set.HumanPlayers);
        }
        Assert.Equal(set.MaxPlayers, seen.Count);

        // Escape steps back one stage of the settings; a second Escape on the first stage closes
        // them.
        h.Press(Keys.Escape);
        Assert.Equal(SettingNow.chooseLevel, set.SettingWhat);
        Assert.True(Shown(set));
        h.Press(Keys.Escape);
        Assert.False(set.Active || set.Visible);
        Assert.True(Shown(Menu(h)));
        Assert.False(Menu(h).WantExit);

        // Second visit: the level is kept; 1 human leaves a computer seat, so the AI step follows.
        h.Press(Keys.Enter);
        Assert.Equal(SettingNow.chooseLevel, set.SettingWhat);
        Assert.Equal(Levels.level3, set.Level);
        h.Press(Keys.Enter);
        PressUntil(h, Keys.Up, () => set.HumanPlayers == 1);
        h.Press(Keys.Enter);
        Assert.Equal(SettingNow.chooseAI, set.SettingWhat);
        h.Press(Keys.Escape);
        Assert.Equal(SettingNow.choosePlayer, set.SettingWhat);
        // The first Enter moves from choosing humans to choosing AI again, and the second
        // finishes. Closing resets the stage to chooseLevel but keeps the level and the human
        // count.
        h.Press(Keys.Enter, Keys.Enter);
        Assert.False(set.Active || set.Visible);
        Assert.Equal(SettingNow.chooseLevel, set.SettingWhat);
        Assert.True(Shown(Menu(h)));
        Assert.Equal((Levels.level3, 1), (set.Level, set.HumanPlayers));
    }

    [Fact]
    public void StartMatch_BindsSeatsByHumanCountAndLevelPlayersAndDraws()
    {
        using var h = Start();
        h.Press(Keys.Enter, Keys.Down, Keys.Down, Keys.Enter); // level3, choose humans
        PressUntil(h, Keys.Up, () => LevelSet(h).HumanPlayers == 1);
        // The first Enter confirms one human and reaches the AI stage; the second closes the
        // settings.
        h.Press(Keys.Enter, Keys.Enter);
        int max = LevelSet(h).MaxPlayers;
        // level3 has two seats, so one human leaves exactly one computer seat.
        Assert.Equal(2, max);

        StartMatch(h);
        Assert.Equal(GameStateType.On, Logic(h).State);
        Assert.True(Shown(Find(h, ScreenName.Game)));
        Assert.False(Menu(h).Active || Menu(h).Visible);

        var game = h.Field<GameState.Game>("game");
        var pads = h.Field<Dictionary<PlayerIndex, InputDevices.GamePadEventEmitter>>("gamePads");
        var ai = h.Field<Dictionary<PlayerIndex, AI.AIPlayer>>("aiPlayers");
        var controls = h.Field<Dictionary<PlayerIndex, Control>>("controls");
        var keyboard = h.Field<InputDevices.KeyboardEventEmitter>("keyboardEventEmitter");
        // The targets of the keyboard's BeforeKeys handlers show which Control objects listen to
        // the keyboard.
        var keyboardSeats = GameWindowHarness.Field<Delegate>(keyboard, "BeforeKeys").GetInvocationList().Select(d => d.Target);

        // Controls and cursors exist for all four seats whatever the level. Only seat One gets a
        // gamepad and the keyboard, only seat Two gets an AI, and seats Three and Four get
        // neither.
        Assert.Equal(4, controls.Count);
        Assert.Equal(4, game.Level.Cursors.Count);
        Assert.Equal(new[] { PlayerIndex.One }, pads.Keys);
        Assert.Equal(new object[] { controls[PlayerIndex.One] }, keyboardSeats);
        Assert.Equal(new[] { PlayerIndex.Two }, ai.Keys);

        h.RunFrames(10);
        Assert.True(Shown(Find(h, ScreenName.Game)));
        Assert.True(NonBlack(h.DrawAndReadBackBuffer()) > 1280 * 800 / 10);
    }

    [Fact]
    public void EscapeLeavesMatchForMenu_ContinueResumesTheSameMatch()
    {
        using var h = Start();
        StartMatch(h);
        // A few frames run first so that the level has units to compare after resuming.
        h.RunFrames(5);
        var game = h.Field<GameState.Game>("game");
        var controls = h.Field<Dictionary<PlayerIndex, Control>>("controls");
        // All units of all players are flattened into one list, so it can be checked that none is
        // lost on resume.
        var units = game.Level.Units.Values.SelectMany(u => u).ToList();
        Assert.NotEmpty(units);

        h.Press(Keys.Escape);
        Assert.Equal(GameStateType.Off, Logic(h).State);
        Assert.True(Shown(Menu(h)));
        Assert.False(Find(h, ScreenName.Game).Active || Find(h, ScreenName.Game).Visible);
        Assert.False(Menu(h).WantExit);

        // The menu comes back with Start still selected, so one Down reaches Continue.
        h.Press(Keys.Down);
        Assert.Equal(MenuMain.Continue, Menu(h).MenuSelection);
        h.Press(Keys.Enter, framesAfter: 3);
        Assert.Equal(GameStateType.On, Logic(h).State);
        // Continue resumes the very same Game object, which is also the registered game screen,
        // and the same controls dictionary instead of building new ones.
        Assert.Same(game, h.Field<GameState.Game>("game"));
        Assert.Same(game, Find(h, ScreenName.Game));
        Assert.Same(controls, h.Field<Dictionary<PlayerIndex, Control>>("controls"));
        Assert.True(Shown(game));
        Assert.False(Menu(h).Active || Menu(h).Visible);
        // Each unit must still be in the list of its own player.
        Assert.All(units, u => Assert.Contains(u, game.Level.Units[u.PlayerIndex]));
        h.RunFrames(3);
    }

    [Fact]
    public void Tutorial_PagesTurnWithSpaceAndTheMarkedSpotOpensTheNextPage()
    {
        using var h = Start();
        Select(h, MenuMain.Tutorial);
        h.Press(Keys.Enter, framesAfter: 3);
        // The tutorial counts its pages from 1.
        Assert.Equal(1, Logic(h).TutorialState);
        var game = h.Field<GameState.Game>("game");
        var controls = h.Field<Dictionary<PlayerIndex, Control>>("controls");
        var keyboard = h.Field<InputDevices.KeyboardEventEmitter>("keyboardEventEmitter");
        // In the tutorial, seat One is the only human seat (keyboard and gamepad), and there are
        // no AI players.
        Assert.Equal(new[] { PlayerIndex.One }, h.Field<Dictionary<PlayerIndex, InputDevices.GamePadEventEmitter>>("gamePads").Keys);
        Assert.Equal(new object[] { controls[PlayerIndex.One] },
            GameWindowHarness.Field<Delegate>(keyboard, "BeforeKeys").GetInvocationList().Select(d => d.Target));
        Assert.Empty(h.Field<Dictionary<PlayerIndex, AI.AIPlayer>>("aiPlayers"));

        var cursor = game.Level.Cursors[PlayerIndex.One];
        Vector2 start = cursor.Position;
        // On the first page, holding D for five frames must leave the cursor where it was.
        h.Hold(Keys.D);
        h.RunFrames(5);
        h.Release(Keys.D);
        Assert.Equal(start, cursor.Position);

        // SetTarget turns a page only 100 ms after the last one.
        h.Press(Keys.Space, framesAfter: 8);
        h.Press(Keys.Space, framesAfter: 8);
        // Two Space presses, each followed by eight frames, turn two pages: 1 to 3.
        Assert.Equal(3, Logic(h).TutorialState);

        h.Hold(Keys.D);
        // D is held for at most 120 frames, stopping as soon as the page changes. The cursor must
        // then lie in the window x 14..18, y 2..6, and the page must be 4.
        for (int i = 0; i < 120 && Logic(h).TutorialState == 3; i++)
            h.RunFrames(1);
        h.Release(Keys.D);
        Assert.NotEqual(start, cursor.Position);
        Assert.InRange(cursor.Position.X, 14, 18);
        Assert.InRange(cursor.Position.Y, 2, 6);
        Assert.Equal(4, Logic(h).TutorialState);
    }

    [Fact]
    public void MatchOver_ShowsRankingUntilAKeyReturnsToTheMenu()
    {
        using var h = Start();
        StartMatch(h);
        h.RunFrames(3);
        var game = h.Field<GameState.Game>("game");
        // Marking the other three seats as game over leaves seat One as the only player still in,
        // which should end the match within three frames.
        foreach (PlayerIndex seat in new[] { PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four })
            game.Level.GameOver[seat] = true;

        h.RunFrames(3);
        Assert.True(Shown(Find(h, ScreenName.RankingScreen)));
        Assert.True(NonBlack(h.DrawAndReadBackBuffer()) > 0);

        // Enter closes the ranking, hides the game screen, and returns to the menu with the state
        // set to Off.
        h.Press(Keys.Enter, framesAfter: 2);
        Assert.False(Find(h, ScreenName.RankingScreen).Active);
        Assert.False(Find(h, ScreenName.Game).Visible);
        Assert.True(Shown(Menu(h)));
        Assert.Equal(GameStateType.Off, Logic(h).State);
    }
}
