using System.Collections.Generic;
using UnityEngine;

namespace LinkGame
{
    /// <summary>
    /// The link board's data and pathing ("connect two"). Two equal tiles link when a path of at most
    /// three straight segments (two turns) joins them through empty (0) cells; the empty border
    /// round the play area lets a path run outside it. A path is returned as its segments from the
    /// first point to the second, or null when there is none.
    /// </summary>
    public class LinkHelper
    {
        public int Row { get; set; }
        public int Col { get; set; }
        public int[,] LinkBoard { get; set; }

        /// <summary>
        /// Shuffles the tiles among the cells they occupy.
        /// </summary>
        public void RandomPos()
        {
            var cells = GetTileCells();
            for (int i = cells.Count - 1; i > 0; i--)
            {
                var a = cells[i];
                var b = cells[Random.Range(0, i + 1)];
                int value = LinkBoard[a.X, a.Y];
                LinkBoard[a.X, a.Y] = LinkBoard[b.X, b.Y];
                LinkBoard[b.X, b.Y] = value;
            }
        }

        public List<Line> LinkLine(Point a, Point b)
        {
            int value = LinkBoard[a.X, a.Y];
            if (value == 0 || value != LinkBoard[b.X, b.Y])
            {
                return null;
            }
            return Straight(a, b) ?? OneTurn(a, b) ?? TwoTurns(a, b);
        }

        public int GetLeftCount()
        {
            return GetTileCells().Count;
        }

        /// <summary>
        /// The path of the first linkable pair, or null when no pair can be linked.
        /// </summary>
        public List<Line> CheckIsAnyLink()
        {
            var cells = GetTileCells();
            for (int i = 0; i < cells.Count; i++)
            {
                for (int j = i + 1; j < cells.Count; j++)
                {
                    var lines = LinkLine(cells[i], cells[j]);
                    if (lines != null)
                    {
                        return lines;
                    }
                }
            }
            return null;
        }

        List<Point> GetTileCells()
        {
            var cells = new List<Point>();
            for (int x = 0; x < Row; x++)
            {
                for (int y = 0; y < Col; y++)
                {
                    if (LinkBoard[x, y] != 0)
                    {
                        cells.Add(new Point(x, y));
                    }
                }
            }
            return cells;
        }

        List<Line> Straight(Point a, Point b)
        {
            return IsClear(a, b) ? new List<Line> { new Line(a, b) } : null;
        }

        /// <summary>
        /// Through one of the two corners of the rectangle spanned by a and b.
        /// </summary>
        List<Line> OneTurn(Point a, Point b)
        {
            foreach (var corner in new[] { new Point(a.X, b.Y), new Point(b.X, a.Y) })
            {
                if (IsEmpty(corner) && IsClear(a, corner) && IsClear(corner, b))
                {
                    return new List<Line> { new Line(a, corner), new Line(corner, b) };
                }
            }
            return null;
        }

        /// <summary>
        /// Straight out of a in each direction, cell by cell while empty, then one turn to b.
        /// </summary>
        List<Line> TwoTurns(Point a, Point b)
        {
            foreach (var step in new[] { new Point(1, 0), new Point(-1, 0), new Point(0, 1), new Point(0, -1) })
            {
                for (var p = new Point(a.X + step.X, a.Y + step.Y); IsEmpty(p); p = new Point(p.X + step.X, p.Y + step.Y))
                {
                    var rest = OneTurn(p, b);
                    if (rest != null)
                    {
                        rest.Insert(0, new Line(a, p));
                        return rest;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when a and b share a row or column and every cell between them is empty.
        /// </summary>
        bool IsClear(Point a, Point b)
        {
            if (a.X != b.X && a.Y != b.Y)
            {
                return false;
            }
            int dx = System.Math.Sign(b.X - a.X);
            int dy = System.Math.Sign(b.Y - a.Y);
            for (var p = new Point(a.X + dx, a.Y + dy); p.X != b.X || p.Y != b.Y; p = new Point(p.X + dx, p.Y + dy))
            {
                if (!IsEmpty(p))
                {
                    return false;
                }
            }
            return true;
        }

        bool IsEmpty(Point p)
        {
            return p.X >= 0 && p.X < Row && p.Y >= 0 && p.Y < Col && LinkBoard[p.X, p.Y] == 0;
        }
    }
}
