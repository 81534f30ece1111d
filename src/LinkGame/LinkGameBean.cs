/*
 * Plain value types for a grid mini-game where tiles are matched in pairs. Point is a grid
 * coordinate with a sentinel for "no point", and Line joins two Points and records whether they
 * share the same X. Both are structs, so they are copied on assignment.
 */
using System;

namespace LinkGame
{
    public struct Point
    {
        /// <summary>
        /// Sentinel for "no point"; IsNull recognises it because both coordinates are negative.
        /// </summary>
        public static Point Null= new Point(-1, -1);
        public int X;
        public int Y;
        public bool IsNull()
        {
            // Counts as null only when both coordinates are negative, so (-1,3) is not null.
            return X < 0 && Y < 0;
        }

        public Point(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public override bool Equals(object obj)
        {
            if (obj is Point)
            {
                Point o = (Point) obj;
                return o.X == this.X && o.Y == this.Y;
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return $"({X},{Y})";
        }
    }

    public struct Line
    {
        public Point a;
        public Point b;
        public int direct;
        public Line(Point a,Point b)
        {
            this.a=a;
            this.b = b;
            // Direction is 0 when both ends share the same X, otherwise 1, e.g. (2,0)-(2,5) gives
            // 0.
            direct = a.X == b.X ? 0 : 1;
        }
    }
}
