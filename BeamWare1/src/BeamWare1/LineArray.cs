using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using BwBase.BeamWare1;
using MagicLibrary;

namespace BeamWare1
{
    /// <summary>
    /// One steerable column in the side view: its frame type, the position of its bottom front
    /// (Y horizontal, Z height, metres), its cradle angle (degrees, front tilted up positive) and
    /// its beam lobes. Changes are reported unless AutoUpdateDisabled is set; clearing it reports
    /// them once.
    /// </summary>
    public class LineArray : ISideView
    {
        private FixingObject fixingObject;
        private readonly LobeParameter lobeParameter;
        private bool autoUpdateDisabled = false;

        public event SideViewChangedDelegate SideViewChangedEvent;
        public event AudioPropertiesChangedEventHandler AudioPropertiesChangedEvent;

        public LineArray()
        {
            lobeParameter = new LobeParameter(this);
            fixingObject = new FixingObject(null);
            PreEQAreas = new List<int>();
            setFixingObject(Katalog.GetFixingObjectTypeAt(0).Key);
            lobeParameter.LobeCount = 1;
        }

        public FixingObject FixingObject
        {
            get { return fixingObject; }
        }

        public LobeParameter LobeParameter
        {
            get { return lobeParameter; }
        }

        /// <summary>
        /// An unknown key leaves the frame as it is.
        /// </summary>
        public void setFixingObject(string key)
        {
            FixingObjectType type = Katalog.GetFixingObjectType(key);
            if (type == null)
                return;
            FixingObject newObject = new FixingObject(type);
            newObject.Position = fixingObject.Position;
            newObject.Angle = fixingObject.Angle;
            fixingObject = newObject;
            lobeParameter.FixingObjectType = type;
            LineArrayChanged();
        }

        public void setFixingObject(string key, double y, double z)
        {
            setFixingObject(key);
            SetPosition(y, z);
        }

        public Point3D Position
        {
            get { return fixingObject.Position; }
        }

        public void SetPosition(double y, double z)
        {
            fixingObject.Position = new Point3D(0, y, z);
            LineArrayChanged();
        }

        public double CradleAngle
        {
            get { return fixingObject.Angle; }
        }

        public void SetCradleAngle(double angle)
        {
            fixingObject.Angle = angle;
            LineArrayChanged();
        }

        public float RealX { get; set; }
        public float RealY { get; set; }
        public float RealZ { get; set; }
        public float RealH { get; set; }
        public float RealV { get; set; }
        public float RealR { get; set; }

        /// <summary>
        /// Correction in dB for the 31 filter bands, or null while none is worked out.
        /// </summary>
        public float[] PreEQ { get; set; }

        /// <summary>
        /// Indices of the audience areas the PreEQ is made for.
        /// </summary>
        public List<int> PreEQAreas { get; private set; }

        public bool WithPreEQ
        {
            get { return PreEQAreas.Count > 0; }
        }

        public bool AutoUpdateDisabled
        {
            get { return autoUpdateDisabled; }
            set
            {
                if (autoUpdateDisabled != value)
                {
                    autoUpdateDisabled = value;
                    if (!autoUpdateDisabled)
                        LineArrayChanged();
                }
            }
        }

        public BoxType BoxType
        {
            get { return Katalog.GetBoxTypeForFixingObjectType(fixingObject.FixingObjectType); }
        }

        public Box GetBox()
        {
            return new Box(BoxType);
        }

        /// <summary>
        /// Where the source of an acoustic center is, in the side view.
        /// </summary>
        public Point3D GetSourcePosition(int center)
        {
            BoxType type = BoxType;
            return ToWorld(type.getSourcePosition(RHFilterDLLHelper.CenterSource(center, type.SourceCount, lobeParameter.NumberOfCenters)));
        }

        /// <summary>
        /// A point of the column's own frame in the side view.
        /// </summary>
        public Point3D ToWorld(Point3D local)
        {
            double a = CradleAngle * Math.PI / 180.0;
            return new Point3D(0, Position.Y + local.Y * Math.Cos(a) - local.Z * Math.Sin(a),
                Position.Z + local.Y * Math.Sin(a) + local.Z * Math.Cos(a));
        }

        private Matrix WorldTransform()
        {
            Matrix m = new Matrix();
            m.Translate((float)Position.Y, (float)Position.Z);
            m.Rotate((float)CradleAngle);
            return m;
        }

        public void drawOnSideView(Graphics canvas, float scale, Hashtable settings)
        {
            using (GraphicsPath shape = (GraphicsPath)BoxType.Shape.Clone())
            {
                shape.Transform(WorldTransform());
                canvas.FillPath(Brushes.DimGray, shape);
                canvas.DrawPath(new Pen(Color.Black, 1 / scale), shape);
            }
        }

        public RectangleF GetBoundingBox()
        {
            using (GraphicsPath shape = (GraphicsPath)BoxType.Shape.Clone())
            {
                shape.Transform(WorldTransform());
                return shape.GetBounds();
            }
        }

        /// <summary>
        /// Reports a change of the array to the side view and to the calculations.
        /// </summary>
        public void LineArrayChanged()
        {
            if (autoUpdateDisabled || LineArrayApplication.SuspendEvents != 0)
                return;
            if (SideViewChangedEvent != null)
                SideViewChangedEvent(this);
            RaiseAudioPropertiesChangedEvent();
        }

        public void RaiseAudioPropertiesChangedEvent()
        {
            if (LineArrayApplication.SuspendEvents != 0)
                return;
            if (AudioPropertiesChangedEvent != null)
                AudioPropertiesChangedEvent(this);
        }
    }
}
