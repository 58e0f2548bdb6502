using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace BwBase.BeamWare1
{
    /// <summary>
    /// A loudspeaker column: its outline and its sources, in metres in the column's own frame (Y
    /// towards the front, Z up, origin at the bottom front).
    /// </summary>
    public class BoxType
    {
        private readonly List<AcousticSourceType> sourceTypes = new List<AcousticSourceType>();
        private readonly List<Point3D> sourcePositions = new List<Point3D>();

        public BoxType(string key)
        {
            Key = key;
            Shape = new GraphicsPath();
        }

        public string Key { get; private set; }

        public GraphicsPath Shape { get; private set; }

        public int SourceCount { get { return sourcePositions.Count; } }

        public void AddAcousticSource(AcousticSourceType type, Point3D position)
        {
            sourceTypes.Add(type);
            sourcePositions.Add(position);
        }

        public Point3D getSourcePosition(int index)
        {
            return sourcePositions[index];
        }

        public AcousticSourceType getSourceType(int index)
        {
            return sourceTypes[index];
        }
    }
}
