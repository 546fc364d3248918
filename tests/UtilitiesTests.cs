/*
 * Unit tests for the Utilities helpers: the wrapping Selector and its removal rules, the
 * non-wrapping Progression, subset listing and line interpolation in MyMath, and the seat lists of
 * PlayerIndexHelper.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Utilities;
using Xunit;

public class UtilitiesTests
{
    [Fact]
    public void SelectorStepsWrapBothWays()
    {
        var s = new Selector<char>(new List<char> { 'a', 'b', 'c' });
        // Reading Previous or Next moves the selection: index 0 to 2 ('c'), back to 0 ('a'), then
        // 1 ('b'). Two Increments then wrap 2 to 0.
        Assert.Equal('c', s.Previous);
        Assert.Equal('a', s.Next);
        Assert.Equal('b', s.Next);
        s.Increment();
        s.Increment();
        Assert.Equal('a', s.Current);
    }

    [Fact]
    public void SelectorRemovalKeepsTheSelectionSensible()
    {
        var s = new Selector<char>(new List<char> { 'a', 'b', 'c', 'd' }) { Index = 2 };
        s.Remove('a');            // before the current one: same item stays selected
        Assert.Equal('c', s.Current);
        s.Remove('x');            // unknown: nothing changes
        Assert.Equal('c', s.Current);
        s.Remove('d');
        // With b, c left and 'c' current at the end, removing 'c' selects 'b'. Emptying the list
        // sets Index to -1, and Add on an empty selector makes the new item current.
        s.Remove('c');            // the current last one: selection moves to the new last
        Assert.Equal('b', s.Current);
        s.Remove('b');
        Assert.Equal(-1, s.Index);
        s.Add('z');
        Assert.Equal('z', s.Current);
    }

    [Fact]
    public void ProgressionStopsAtTheEndAndNextOnlyLooksAhead()
    {
        var p = new Progression<string>(new List<string> { "a", "b" });
        // Next peeks at the following item without moving, so Current is still "a". Increment
        // stops at the last item, where Next gives null.
        Assert.Equal("b", p.Next);
        Assert.Equal("a", p.Current);
        p.Increment();
        p.Increment();
        Assert.Equal("b", p.Current);
        Assert.Null(p.Next);
    }

    [Fact]
    public void NOutOfMListsEverySubsetOfSizeNInAscendingOrder()
    {
        var r = MyMath.NOutOfMUnsortedAndWithoutRepeatings(2, 3);
        // Subsets of 0..m-1 come in lexicographic order, each ascending. C(5,3) = 10 and C(4,4) =
        // 1. n = 0 gives an empty list rather than one empty subset, and so does n > m.
        Assert.Equal(new[] { new List<int> { 0, 1 }, new List<int> { 0, 2 }, new List<int> { 1, 2 } }, r);
        Assert.Equal(10, MyMath.NOutOfMUnsortedAndWithoutRepeatings(3, 5).Count);
        Assert.Single(MyMath.NOutOfMUnsortedAndWithoutRepeatings(4, 4));
        Assert.Empty(MyMath.NOutOfMUnsortedAndWithoutRepeatings(0, 4));
        Assert.Empty(MyMath.NOutOfMUnsortedAndWithoutRepeatings(5, 4));
    }

    [Fact]
    public void InterpolationFindsThePointOnTheLine()
    {
        Vector2 p1 = new Vector2(1, 1), p2 = new Vector2(3, 5);
        // The line through (1,1) and (3,5) has slope 2: x = 2 gives y = 1 + 2·1 = 3, and y = 4
        // gives x = 1 + 3/2 = 2.5.
        Assert.Equal(new Vector2(2, 3), MyMath.interpolateStraightLineX(p1, p2, 2));
        Assert.Equal(new Vector2(2.5f, 4), MyMath.interpolateStraightLineY(p1, p2, 4));
        // A vertical line has no slope: along X it gives the midpoint, along Y the asked height.
        Assert.Equal(new Vector2(1, 3), MyMath.interpolateStraightLineX(p1, new Vector2(1, 5), 9));
        Assert.Equal(new Vector2(1, 9), MyMath.interpolateStraightLineY(p1, new Vector2(1, 5), 9));
    }

    [Fact]
    public void EnemiesAreTheOtherThreeSeatsInOrder()
    {
        // The enemies of a seat are the other three seats in PlayerIndex order, and the list of
        // all players has four seats.
        Assert.Equal(new[] { PlayerIndex.One, PlayerIndex.Three, PlayerIndex.Four },
            PlayerIndexHelper.AllEnemyPlayersList(PlayerIndex.Two));
        Assert.Equal(4, PlayerIndexHelper.AllPlayersList().Count);
    }
}
