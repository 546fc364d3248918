/*
 * Runs AStar searches on small hand-built grids and checks the returned Path and the state the
 * search leaves in the grid's Field cells. A path's WayPoints run from the start to Path.Goal,
 * which is the goal only when the goal can be reached. The grid keeps PathCost and Factor between
 * calls, and Factor grows on used cells, so searches on one grid affect each other.
 */
using System;
using Microsoft.Xna.Framework;
using PathFinder;
using Utilities;
using Xunit;

public class PathFinderTests
{
    // AStar leaves its grid empty; the game fills every cell with a Field, as done here.
    static AStar Grid(int w, int h)
    {
        var a = new AStar(w, h);
        for (int x = 0; x < w; x++)
            for (int y = 0; y < h; y++)
                a.PlayGround[x, y] = new Field(new Position(x, y));
        return a;
    }

    /// <summary>
    /// Checks that the path starts at start and ends at Goal, and that every step has Chebyshev
    /// distance exactly 1: a move to one of the eight neighbours, never a pause or a jump.
    /// </summary>
    static void AssertContiguousFrom(Position start, Path p)
    {
        Assert.Equal(start, p.WayPoints[0]);
        Assert.Equal(p.Goal, p.WayPoints[p.WayPoints.Count - 1]);
        for (int i = 1; i < p.WayPoints.Count; i++)
            Assert.Equal(1, Math.Max(Math.Abs(p.WayPoints[i].X - p.WayPoints[i - 1].X),
                                     Math.Abs(p.WayPoints[i].Y - p.WayPoints[i - 1].Y)));
    }

    [Fact]
    public void ShortestPathGoesThroughTheGapAndAvoidsBusyCells()
    {
        var a = Grid(7, 7);
        // The wall at x 3 runs from y 0 to 5.
        for (int y = 0; y < 6; y++) a.PlayGround[3, y].Type = Field.FieldType.Busy; // gap at (3,6)

        Path p = a.FindPath(new Position(0, 0), new Position(6, 0), false);

        AssertContiguousFrom(new Position(0, 0), p);
        Assert.Equal(new Position(6, 0), p.Goal);
        // From (0,0) to the gap (3,6) takes 3 diagonal and 3 straight moves, and from there to
        // (6,0) the same again: 12 moves, 13 waypoints, cost 6 + 6√2 ≈ 14.485.
        Assert.Contains(new Position(3, 6), p.WayPoints);
        Assert.All(p.WayPoints, w => Assert.Equal(Field.FieldType.Free, a.PlayGround[w.X, w.Y].Type));
        Assert.Equal(13, p.WayPoints.Count); // 6 moves to the gap, 6 back up: no detour
        Assert.Equal(6 + 6 * Math.Sqrt(2), a.PlayGround[6, 0].PathCost, 3); // diagonals cost sqrt 2
    }

    [Theory]
    [InlineData(false, 6)] // units are walked through: straight line to the goal
    [InlineData(true, 3)]  // units block: ends at the cell of the wall facing the goal
    public void UnitCellsBlockOnlyWhenAskedTo(bool unitsBlocking, int endX)
    {
        var a = Grid(7, 7);
        // The whole column x 3 holds units, so with blocking there is no way around it.
        for (int y = 0; y < 7; y++) a.PlayGround[3, y].Type = Field.FieldType.Unit;

        Path p = a.FindPath(new Position(0, 3), new Position(6, 3), unitsBlocking);

        AssertContiguousFrom(new Position(0, 3), p);
        Assert.Equal(new Position(endX, 3), p.Goal);
        // Along y 3 the path has one waypoint per column, so ending at endX gives endX + 1
        // waypoints.
        Assert.Equal(endX + 1, p.WayPoints.Count);
    }

    [Fact]
    public void UnreachableGoalEndsAtTheExploredCellNearestToIt()
    {
        var a = Grid(9, 9);
        // Goal (7,4) walled in by a two-cell-thick ring; blocked cells are entered but never
        // expanded, so only the outer ring is explored and (5,4) is the explored cell nearest.
        for (int x = 5; x < 9; x++)
            for (int y = 1; y < 8; y++)
                if (x != 7 || y != 4) a.PlayGround[x, y].Type = Field.FieldType.Busy;
        var goal = new Position(7, 4);

        Path p = a.FindPath(new Position(0, 4), goal, false);

        AssertContiguousFrom(new Position(0, 4), p);
        Assert.Equal(new Position(5, 4), p.Goal);
        Assert.Equal(6, p.WayPoints.Count);
        // All waypoints but the last are free; the last, (5,4), lies in the Busy ring itself.
        for (int i = 0; i < p.WayPoints.Count - 1; i++)
            Assert.Equal(Field.FieldType.Free, a.PlayGround[p.WayPoints[i].X, p.WayPoints[i].Y].Type);
    }

    [Fact]
    public void BlockedStartIsSearchedFromAndRestored()
    {
        var a = Grid(5, 5);
        // The start cell is a Unit cell while units block, yet the search still leaves from it.
        a.PlayGround[0, 0].Type = Field.FieldType.Unit; // the moving unit's own cell

        Path p = a.FindPath(new Position(0, 0), new Position(4, 4), true);

        AssertContiguousFrom(new Position(0, 0), p);
        Assert.Equal(new Position(4, 4), p.Goal);
        // The search leaves the start cell as a Unit cell afterwards.
        Assert.Equal(Field.FieldType.Unit, a.PlayGround[0, 0].Type);
        // A search whose start equals its goal returns a one-waypoint path.
        Assert.Single(a.FindPath(new Position(2, 2), new Position(2, 2), true).WayPoints);
    }

    [Fact]
    public void UsedRoutesGetDearerSoLaterSearchesSpreadOut()
    {
        var a = Grid(5, 3);
        Path first = a.FindPath(new Position(0, 1), new Position(4, 1), false);
        Assert.All(first.WayPoints, w => Assert.Equal(1, w.Y));
        // One search sets Factor to 1.15 on every cell of its route. After three more searches the
        // middle row costs more than a detour through row 0 or 2.
        Assert.All(first.WayPoints, w => Assert.Equal(1.15f, a.PlayGround[w.X, w.Y].Factor, 4));

        Path later = null;
        for (int i = 0; i < 3; i++) later = a.FindPath(new Position(0, 1), new Position(4, 1), false);
        Assert.Contains(later.WayPoints, w => w.Y != 1);
        AssertContiguousFrom(new Position(0, 1), later);
    }

    [Fact]
    public void NearestFreeFieldWalksBackTowardTheStartInHalfSteps()
    {
        var a = Grid(10, 1);
        for (int x = 3; x <= 5; x++) a.PlayGround[x, 0].Type = Field.FieldType.Busy;
        var start = new Vector2(0.5f, 0.5f);

        // Cells 3 to 5 are Busy. From the target 5.25 the search steps back by 0.5: 4.75, 4.25,
        // 3.75 and 3.25 are in Busy cells, and 2.75 is in free cell 2, so 2.75 is returned.
        Assert.Equal(new Vector2(2.75f, 0.5f), a.GetNearestFreeField(start, new Vector2(5.25f, 0.5f)));
        // A target already in a free cell comes back unchanged.
        Assert.Equal(new Vector2(7.5f, 0.5f), a.GetNearestFreeField(start, new Vector2(7.5f, 0.5f)));
        var inWall = new Vector2(4.5f, 0.5f);
        // When start and target are the same point inside the wall, that point comes back
        // unchanged.
        Assert.Equal(inWall, a.GetNearestFreeField(inWall, inWall));
    }
}
