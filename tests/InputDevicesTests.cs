/*
 * Feeds hand-made KeyboardState and GamePadState frames into KeyboardEventEmitter and
 * GamePadEventEmitter and records the handler calls in a log. This pins down when down, pressed
 * and released handlers fire, in what order they run, and where the Before/After events and the
 * left stick come within one Update. No real device is read, because each Update gets its state as
 * an argument.
 */
using System.Collections.Generic;
using InputDevices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Buttons = InputDevices.Buttons;
using XnaButtons = Microsoft.Xna.Framework.Input.Buttons;

public class InputDevicesTests
{
    /// <summary>
    /// One default GameTime is shared by every Update; no handler here reads it.
    /// </summary>
    private static readonly GameTime time = new GameTime();

    /// <summary>
    /// Builds a pad state from the left stick, left trigger and buttons only; the right stick and
    /// right trigger stay at zero.
    /// </summary>
    private static GamePadState pad(Vector2 leftStick, float leftTrigger, params XnaButtons[] buttons)
    {
        return new GamePadState(leftStick, Vector2.Zero, leftTrigger, 0f, buttons);
    }

    [Fact]
    public void KeyDownRunsEveryFrameWhileHeldAndReleasedOnceWhenItComesUp()
    {
        List<string> log = new List<string>();
        KeyboardEventEmitter keyboard = new KeyboardEventEmitter();
        keyboard.RegisterKeyDownHandler(Keys.W, () => log.Add("down"));
        keyboard.RegisterKeyReleasedHandler(Keys.W, () => log.Add("released"));

        // Across the five frames (up, W, W, up, up), down fires on each held frame, released fires
        // only on the first frame after W comes up, and an idle key fires nothing.
        Keys[][] frames = { new Keys[0], new[] { Keys.W }, new[] { Keys.W }, new Keys[0], new Keys[0] };
        List<string> perFrame = new List<string>();
        foreach (Keys[] keys in frames)
        {
            log.Clear();
            keyboard.Update(time, new KeyboardState(keys));
            perFrame.Add(string.Join(",", log));
        }

        Assert.Equal(new[] { "", "down", "down", "released", "" }, perFrame);
    }

    [Fact]
    public void KeyHandlersRunInRegistrationOrderBetweenBeforeAndAfter()
    {
        List<string> log = new List<string>();
        KeyboardEventEmitter keyboard = new KeyboardEventEmitter();
        keyboard.BeforeKeys += (GameTime t) => log.Add("before");
        keyboard.AfterKeys += (GameTime t) => log.Add("after");
        keyboard.RegisterKeyDownHandler(Keys.B, () => log.Add("build"));
        keyboard.RegisterKeyReleasedHandler(Keys.B, () => log.Add("army"));
        keyboard.RegisterKeyReleasedHandler(Keys.B, () => log.Add("place"));
        keyboard.RegisterKeyDownHandler(Keys.Space, () => log.Add("target"));

        // In frame one B and Space are down, so B's down handler runs, then Space's. In frame two
        // B has come up, so its two released handlers run in the order they were registered,
        // followed by Space's down handler again.
        keyboard.Update(time, new KeyboardState(Keys.B, Keys.Space));
        keyboard.Update(time, new KeyboardState(Keys.Space));

        Assert.Equal(new[] { "before", "build", "target", "after",
            "before", "army", "place", "target", "after" }, log);
    }

    [Fact]
    public void ButtonPressedRunsOnceAndTriggersCountOnlyPastTheThreshold()
    {
        List<string> log = new List<string>();
        GamePadEventEmitter gamePad = new GamePadEventEmitter(PlayerIndex.One);
        gamePad.RegisterButtonPressedHandler(Buttons.LeftTrigger, () => log.Add("previous"));
        gamePad.RegisterButtonDownHandler(Buttons.A, () => log.Add("target"));
        gamePad.RegisterButtonReleasedHandler(Buttons.X, () => log.Add("place"));

        // A trigger at 0.05 counts as up and one at 0.8 as down, so the threshold lies between the
        // two. X held in frame one and gone in frame two fires released only in frame two. Pressed
        // fires at 0.8 but not again at 0.9, and fires once more at 1 after the trigger has
        // dropped to 0.
        GamePadState[] frames =
        {
            pad(Vector2.Zero, 0.05f, XnaButtons.X),
            pad(Vector2.Zero, 0.8f, XnaButtons.A),
            pad(Vector2.Zero, 0.9f, XnaButtons.A),
            pad(Vector2.Zero, 0f),
            pad(Vector2.Zero, 1f)
        };
        List<string> perFrame = new List<string>();
        foreach (GamePadState state in frames)
        {
            log.Clear();
            gamePad.Update(time, state);
            perFrame.Add(string.Join(",", log));
        }

        Assert.Equal(new[] { "", "previous,target,place", "target", "", "previous" }, perFrame);
    }

    [Fact]
    public void LeftStickComesAfterButtonsOnlyWhenOffCentreAndBeforeAfterAlwaysRun()
    {
        List<string> log = new List<string>();
        GamePadEventEmitter gamePad = new GamePadEventEmitter(PlayerIndex.Three);
        gamePad.BeforeGamePad += (GameTime t) => log.Add("before");
        gamePad.AfterGamePad += (GameTime t) => log.Add("after");
        gamePad.LeftStick += (Vector2 v) => log.Add("stick " + v.X + " " + v.Y);
        gamePad.RegisterButtonDownHandler(Buttons.Start, () => log.Add("speedup"));

        // In this frame the stick event comes after the button handler and carries the vector as
        // given. The default state in the next frame has a centred stick, so only before and after
        // run.
        gamePad.Update(time, pad(new Vector2(0.5f, -1f), 0f, XnaButtons.Start));
        gamePad.Update(time, GamePadState.Default);

        Assert.Equal(new[] { "before", "speedup", "stick 0.5 -1", "after", "before", "after" }, log);
    }
}
