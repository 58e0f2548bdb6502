using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using BeamWare1;

namespace BwBase.BeamWare1
{
    /// <summary>
    /// The beam lobes of one line array (up to 16) and the lobe sizes its frame type offers. A
    /// lobe's filter comes from Filters/[DCCFilterStart]_[size]_[center].bin beside the program.
    /// </summary>
    public class LobeParameter
    {
        public const int MaxLobeCount = 16;

        private static readonly Dictionary<int, int[]> lobeSizes = new Dictionary<int, int[]>();
        private readonly LineArray array;
        private FixingObjectType fixingObjectType;
        private SingleLobeParameter[] lobes = new SingleLobeParameter[0];

        public event LobeParameterChangedEventHandler LobeParameterChangedEvent;

        public LobeParameter(LineArray array)
        {
            this.array = array;
        }

        /// <summary>
        /// Names of the filter files found at start; null until the editor has looked.
        /// </summary>
        public static List<string> FilterFilenames { get; set; }

        /// <summary>
        /// Registers the lobe sizes (degrees) that frame type dccIndex has filters for.
        /// </summary>
        public static void AddLobeSizes(int dccIndex, int[] sizes)
        {
            lobeSizes[dccIndex] = sizes;
        }

        public LineArray Array
        {
            get { return array; }
        }

        public FixingObjectType FixingObjectType
        {
            get { return fixingObjectType; }
            set
            {
                fixingObjectType = value;
                RaiseLobeParameterChangedEvent();
            }
        }

        public int DCCArrayIndex
        {
            get { return Math.Max(0, Katalog.GetIndexOf(fixingObjectType)); }
        }

        public int NumberOfSources
        {
            get { return DCCReader.DCCSources[DCCArrayIndex]; }
        }

        public int NumberOfCenters
        {
            get { return DCCReader.DCCCenters[DCCArrayIndex]; }
        }

        /// <summary>
        /// A frame type without registered sizes offers the single size 0, a lobe with no filter.
        /// </summary>
        public int[] LobeSizes
        {
            get
            {
                int[] sizes;
                return lobeSizes.TryGetValue(DCCArrayIndex, out sizes) ? sizes : new int[1];
            }
        }

        public SingleLobeParameter[] Lobes
        {
            get { return lobes; }
        }

        /// <summary>
        /// Lobes kept keep their settings; new ones start with the defaults.
        /// </summary>
        public int LobeCount
        {
            get { return lobes.Length; }
            set
            {
                int count = Math.Max(0, Math.Min(MaxLobeCount, value));
                if (count == lobes.Length)
                    return;
                SingleLobeParameter[] newLobes = new SingleLobeParameter[count];
                for (int i = 0; i < count; i++)
                    newLobes[i] = i < lobes.Length ? lobes[i] : new SingleLobeParameter(this, i);
                lobes = newLobes;
                RaiseLobeParameterChangedEvent();
            }
        }

        public void RemoveLobeAt(int index)
        {
            List<SingleLobeParameter> list = new List<SingleLobeParameter>(lobes);
            list.RemoveAt(index);
            lobes = list.ToArray();
            RaiseLobeParameterChangedEvent();
        }

        /// <summary>
        /// Reads the filters of all lobes again from their files.
        /// </summary>
        public void loadFilter()
        {
            foreach (SingleLobeParameter lobe in lobes)
                lobe.LoadFilter();
            RaiseLobeParameterChangedEvent();
        }

        internal void RaiseLobeParameterChangedEvent()
        {
            if (LineArrayApplication.SuspendEvents != 0) return;
            if (LobeParameterChangedEvent != null)
                LobeParameterChangedEvent();
            if (array != null)
                array.LineArrayChanged();
        }

        /// <summary>
        /// A filter file holds little-endian floats: one delay (ms) per source, then 31 levels
        /// (dB) per source, then 31 phases (degrees) per source. Without the file the arrays stay
        /// as they are, which for new arrays is a flat filter.
        /// </summary>
        public static void loadFilterFromFile(string filename, ref float[] delay, ref float[,] level, ref float[,] phase)
        {
            if (!File.Exists(filename))
                return;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(filename)))
            {
                for (int s = 0; s < delay.Length; s++)
                    delay[s] = reader.ReadSingle();
                for (int s = 0; s < level.GetLength(0); s++)
                    for (int b = 0; b < level.GetLength(1); b++)
                        level[s, b] = reader.ReadSingle();
                for (int s = 0; s < phase.GetLength(0); s++)
                    for (int b = 0; b < phase.GetLength(1); b++)
                        phase[s, b] = reader.ReadSingle();
            }
        }

        /// <summary>
        /// Steering line to the focal point, opening angle and focal point of every lobe, as the
        /// settings ask; with sideview.drawOuterOpeningAngleOnly only the edges of the whole
        /// coverage.
        /// </summary>
        public void drawOnSideView(Graphics canvas, float scale, Hashtable settings)
        {
            if (array == null || lobes.Length == 0)
                return;
            float px = (float)array.Position.Y;
            double minAngle = double.MaxValue, maxAngle = double.MinValue;
            PointF minCenter = PointF.Empty, maxCenter = PointF.Empty;
            float reach = 1;
            foreach (SingleLobeParameter lobe in lobes)
            {
                PointF center = new PointF(lobe.AudioCenter.X + px, lobe.AudioCenter.Y);
                PointF focal = new PointF(lobe.FocalPoint.X + px, lobe.FocalPoint.Y);
                float length = (float)Math.Max(1, Math.Sqrt(Math.Pow(focal.X - center.X, 2) + Math.Pow(focal.Y - center.Y, 2)));
                reach = Math.Max(reach, length);
                double angle = lobe.BeamAngle + array.CradleAngle;
                if (angle + lobe.LobeSize / 2.0 > maxAngle) { maxAngle = angle + lobe.LobeSize / 2.0; maxCenter = center; }
                if (angle - lobe.LobeSize / 2.0 < minAngle) { minAngle = angle - lobe.LobeSize / 2.0; minCenter = center; }

                if ((bool)settings["sideview.drawOpeningAngle"] && lobe.LobeSize > 0)
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(48, lobe.FocalPointColor)))
                        canvas.FillPie(brush, center.X - length, center.Y - length, 2 * length, 2 * length,
                            (float)(angle - lobe.LobeSize / 2.0), lobe.LobeSize);
                }
                if ((bool)settings["sideview.drawSteeringAngle"])
                {
                    using (Pen pen = new Pen(lobe.FocalPointColor, 1 / scale))
                        canvas.DrawLine(pen, center, focal);
                }
                if ((bool)settings["sideview.drawFocalPoint"])
                {
                    float r = 3 / scale;
                    using (Brush brush = new SolidBrush(lobe.FocalPointColor))
                        canvas.FillEllipse(brush, focal.X - r, focal.Y - r, 2 * r, 2 * r);
                    canvas.DrawEllipse(new Pen(Color.Black, 1 / scale), focal.X - r, focal.Y - r, 2 * r, 2 * r);
                }
            }
            if ((bool)settings["sideview.drawOuterOpeningAngleOnly"])
            {
                using (Pen pen = new Pen(Color.DimGray, 1 / scale))
                {
                    pen.DashStyle = DashStyle.Dash;
                    canvas.DrawLine(pen, maxCenter.X, maxCenter.Y, (float)(maxCenter.X + reach * Math.Cos(maxAngle * Math.PI / 180)), (float)(maxCenter.Y + reach * Math.Sin(maxAngle * Math.PI / 180)));
                    canvas.DrawLine(pen, minCenter.X, minCenter.Y, (float)(minCenter.X + reach * Math.Cos(minAngle * Math.PI / 180)), (float)(minCenter.Y + reach * Math.Sin(minAngle * Math.PI / 180)));
                }
            }
        }
    }
}
