using System;
using System.Drawing;

namespace BwBase
{
    /// <summary>
    /// A straight line in the plane, held as a*x + b*y = c with (a, b) of length 1.
    /// </summary>
    public class Line2D
    {
        private readonly double a, b, c;

        /// <summary>
        /// The line through (x, y) in the direction angle, in radians from the x axis.
        /// </summary>
        public Line2D(float x, float y, double angle)
        {
            a = -Math.Sin(angle);
            b = Math.Cos(angle);
            c = a * x + b * y;
        }

        /// <summary>
        /// The line through (x1, y1) and (x2, y2); the two points must differ.
        /// </summary>
        public Line2D(float x1, float y1, float x2, float y2)
            : this(x1, y1, Math.Atan2(y2 - y1, x2 - x1))
        {
        }

        internal double A { get { return a; } }
        internal double B { get { return b; } }
        internal double C { get { return c; } }

        public double GetDistanceTo(float x, float y)
        {
            return Math.Abs(a * x + b * y - c);
        }

        /// <summary>
        /// The height of the line at x; NaN or infinity for a vertical line.
        /// </summary>
        public double Y(float x)
        {
            return (c - a * x) / b;
        }
    }

    public static class Geometry2D
    {
        public static double GetAngleRadiant(int x, int y)
        {
            return Math.Atan2(y, x);
        }

        /// <summary>
        /// False, with the point unchanged, when the lines are parallel.
        /// </summary>
        public static bool GetIntersection(Line2D l1, Line2D l2, ref PointF intersection)
        {
            double det = l1.A * l2.B - l2.A * l1.B;
            if (Math.Abs(det) < 1e-12)
                return false;
            intersection = new PointF((float)((l1.C * l2.B - l2.C * l1.B) / det), (float)((l1.A * l2.C - l2.A * l1.C) / det));
            return true;
        }
    }
}
