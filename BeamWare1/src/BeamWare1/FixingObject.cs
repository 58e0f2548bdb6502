/*
 * Holds a fixing object's type, 3D position and mechanical angle. Key and Label come from the
 * type, falling back to "unnamed" when it is null.
 */
using System.Drawing.Drawing2D;

using BwBase.BeamWare1;

namespace BeamWare1
{
	public class FixingObject
	{
		FixingObjectType fixingObjectType;
		Point3D position = new Point3D(0, 0, 0);
		double mechanicalAngle = 0;

		public FixingObject(FixingObjectType theFixingObjectType)
			: base()
		{
			fixingObjectType = theFixingObjectType;
		}

		public string Key { get { return (fixingObjectType == null) ? "unnamed" : fixingObjectType.Key; } }
		public string Label { get { return (fixingObjectType == null) ? "unnamed" : fixingObjectType.Label; } }

		public Point3D Position
		{
			get { return position; }
			set
			{
				if (position != value)
				{
					position = value;
				}
			}
		}

		public FixingObjectType FixingObjectType
		{
			get { return fixingObjectType; }
			set { fixingObjectType = value; }
		}

		public double Angle
		{
			get { return mechanicalAngle; }
			set
			{
				mechanicalAngle = value;
				// Steps of 180 bring the angle into the range from -90 to 90 inclusive. For
				// example, 135 becomes -45, -200 becomes -20 and 270 becomes 90.
				while (mechanicalAngle > 90)
					mechanicalAngle -= 180;
				while (mechanicalAngle < -90)
					mechanicalAngle += 180;
			}
		}

	}
}
