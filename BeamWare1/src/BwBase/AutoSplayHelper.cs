using System;
using System.Collections.Generic;
using BwBase.BeamWare1;

namespace BwBase
{
    /// <summary>
    /// Spreads the beams of one column over the audience lines it is to cover.
    /// </summary>
    public static class AutoSplayHelper
    {
        /// <summary>
        /// Beam i is aimed at the point (i + 0.5) / n of the way along the audience, counted from
        /// its far end, so the beams share the audience lengths evenly. The centers hold each
        /// beam's acoustic center as horizontal offset (X) and height (Y) from position (Y, Z).
        /// The lines run from (x1, y1) to (x2, y2). The angles are in radians, up positive,
        /// relative to the column's front normal, which is tilted up by cradleAngle degrees.
        /// Without audience every angle is 0.
        /// </summary>
        public static double[] GetOptimizedBeamAngles(Point3D position, double cradleAngle, Point3D[] centers,
            float[] x1, float[] y1, float[] x2, float[] y2)
        {
            double[] angles = new double[centers.Length];
            List<float[]> lines = new List<float[]>();
            double total = 0;
            for (int i = 0; i < x1.Length; i++)
            {
                // The far end of each line first, and the lines from the farthest on.
                if (x1[i] > x2[i])
                    lines.Add(new float[] { x1[i], y1[i], x2[i], y2[i] });
                else
                    lines.Add(new float[] { x2[i], y2[i], x1[i], y1[i] });
                total += Math.Sqrt(Math.Pow(x2[i] - x1[i], 2) + Math.Pow(y2[i] - y1[i], 2));
            }
            if (lines.Count == 0 || total <= 0)
                return angles;
            lines.Sort(delegate(float[] a, float[] b) { return b[0].CompareTo(a[0]); });

            for (int n = 0; n < centers.Length; n++)
            {
                double walk = total * (n + 0.5) / centers.Length;
                float[] target = null;
                double t = 0;
                foreach (float[] line in lines)
                {
                    double length = Math.Sqrt(Math.Pow(line[2] - line[0], 2) + Math.Pow(line[3] - line[1], 2));
                    target = line;
                    t = length > 0 ? Math.Min(1, walk / length) : 0;
                    if (walk <= length)
                        break;
                    walk -= length;
                }
                double tx = target[0] + (target[2] - target[0]) * t;
                double ty = target[1] + (target[3] - target[1]) * t;
                double cx = position.Y + centers[n].X;
                double cy = position.Z + centers[n].Y;
                angles[n] = Math.Atan2(ty - cy, tx - cx) - cradleAngle * Math.PI / 180.0;
            }
            return angles;
        }
    }
}
