/*
 * Represents an integer grid cell with value equality and converts implicitly to and from Vector2,
 * so cells and float positions can be mixed. Cells add and subtract component-wise. Two cells are
 * equal when both coordinates match, and null equals only null. Equals and the hash both follow
 * the coordinates.
 */
using Microsoft.Xna.Framework;

namespace Utilities
{
    /// <summary>
    /// A cell of the playground. Converting from a Vector2 truncates to the cell the vector lies in.
    /// </summary>
    public class Position
    {
        private int x;
        private int y;

        public Position(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int X
        {
            get { return x; }
            set { x = value; }
        }

        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        public static implicit operator Position(Vector2 v)
        {
            // The cast to int truncates toward zero, so (3.7, 2.2) becomes cell (3, 2), and an x
            // of -0.5 becomes 0 rather than -1.
            return new Position((int)v.X, (int)v.Y);
        }

        public static implicit operator Vector2(Position p)
        {
            return new Vector2(p.x, p.y);
        }

        public static Position operator +(Position a, Position b)
        {
            return new Position(a.x + b.x, a.y + b.y);
        }

        public static Position operator -(Position a, Position b)
        {
            return new Position(a.x - b.x, a.y - b.y);
        }

        public static bool operator ==(Position a, Position b)
        {
            // The reference check handles the same instance and two nulls, so the next test only
            // ever meets a single null.
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Position a, Position b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // A null obj or a non-Position obj becomes null through as, which the operator reports
            // as unequal, since this is never null.
            return this == (obj as Position);
        }

        public override int GetHashCode()
        {
            // For (2, 5) this gives 2 * 31 + 5 = 67. Equal cells always give equal hashes, as
            // Equals requires.
            return x * 31 + y;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }
}
