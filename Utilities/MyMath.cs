/*
 * Enumerates every n-element subset of the indices 0 to m-1 by scanning all m-bit masks, and finds
 * points on the straight line through two 2D points at a given X or Y. Subsets come out in
 * ascending mask order, each listed with its indices in ascending order.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Utilities
{
    public static class MyMath
    {
        public static List<List<int>> NOutOfMUnsortedAndWithoutRepeatings(int n, int m)
        {
            var retval = new List<List<int>>();

            if (n <= 0)
                return retval;

            if (m < n)
                return retval;

            // Only m up to 63 is handled here, because C# masks shift counts for long to six bits.
            if (m > 63)
                return retval;

            // Example n=2, m=3: masks 3, 5 and 6 have two set bits, giving [0,1], [0,2] and [1,2].
            for (ulong i = 0; i < (ulong)(1L << m); i++)
            {
                int hammingWeight = 0;
                for (int j = 0; j < m; j++)
                {
                    if ((i & (ulong)(1L << j)) > 0)
                        hammingWeight++;
                }

                if (hammingWeight == n)
                {
                    var newList = new List<int>();
                    for (int j = 0; j < m; j++)
                    {
                        if ((i & (ulong)(1L << j)) > 0)
                        {
                            newList.Add(j);
                        }
                    }

                    retval.Add(newList);
                }
            }

            return retval;
        }

        public static Vector2 interpolateStraightLineX(Vector2 p1, Vector2 p2, float axisX)
        {
            // When both points share an X, axisX is ignored and the midpoint height at that X is
            // returned.
            if (p1.X == p2.X)
                return new Vector2(p1.X, (p1.Y + p2.Y) / 2);

            // Slope-intercept form y = k*x + d, e.g. p1=(0,1), p2=(2,5) gives k=2, d=1, so axisX=3
            // yields (3,7).
            var k = (p2.Y - p1.Y) / (p2.X - p1.X);
            var d = p1.Y - p1.X * k;

            return new Vector2(axisX, k * axisX + d);
        }

        public static Vector2 interpolateStraightLineY(Vector2 p1, Vector2 p2, float axisY)
        {
            // A vertical line has the same X at every height.
            if (p1.X == p2.X)
                return new Vector2(p1.X, axisY);

            var k = (p2.Y - p1.Y) / (p2.X - p1.X);
            var d = p1.Y - p1.X * k;

            // Solves y = k*x + d for x.
            return new Vector2((axisY - d) / k, axisY);
        }
    }
}
