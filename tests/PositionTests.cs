/*
 * Checks that casting a Vector2 to Position truncates, so (3.9999, 7.0001) becomes (3, 7), and
 * that ==, !=, + and - compare and combine by value.
 */
using Microsoft.Xna.Framework;
using Utilities;
using Xunit;

public class PositionTests
{
    [Fact]
    public void VectorToPositionTruncatesToTheCellAndComparesByValue()
    {
        Position p = (Position)new Vector2(3.9999f, 7.0001f);
        Assert.True(p == new Position(3, 7));
        Assert.False(p != new Position(3, 7));
        Assert.Equal(new Position(2, 5), p - new Position(1, 2));
        Assert.Equal(new Vector2(4, 9), (Vector2)(p + new Position(1, 2)));
        Assert.False(p == null);
    }
}
