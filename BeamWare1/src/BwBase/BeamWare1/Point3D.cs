namespace BwBase.BeamWare1
{
    /// <summary>
    /// A point in metres. In the side view X is unused, Y is the horizontal distance and Z the
    /// height.
    /// </summary>
    public class Point3D
    {
        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }
}
