using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BeamWare2.Objects;
using BwBase.BeamWare1;
using BwBase.BeamWare2.Communication;
using MagicLibrary;

namespace BeamWare1
{
    /// <summary>
    /// One beam lobe: its size (opening angle in degrees), its acoustic center, its direction and
    /// its level. The direction is held both as an angle (degrees, up positive, relative to the
    /// column's front normal) and as a focal point (horizontal distance from the array, height);
    /// IsAngleControlled says which of the two stays put when the geometry changes.
    /// </summary>
    public class SingleLobeParameter : IRHColumnDataLobe
    {
        private readonly LobeParameter parent;
        private int beamCenter;
        private int lobeSizeIndex = 0;
        private float beamAngle = 0;
        private PointF focalPoint = new PointF(10, 0);
        private bool isAngleControlled = true;
        private Color focalPointColor;
        private float relativeLevel = 0;
        private int highPassFrequencyIndex = -1;
        private FilterDataContainer filter;
        private string filterFile;

        public event LobeParameterChangedEventHandler LobeParameterChangedEvent;

        public SingleLobeParameter(LobeParameter parent, int index)
        {
            this.parent = parent;
            beamCenter = parent.NumberOfCenters / 2;
            focalPointColor = RHArray.DefaultFocalPointColor[index % RHArray.DefaultFocalPointColor.Length];
        }

        public LineArray Array
        {
            get { return parent.Array; }
        }

        /// <summary>
        /// Place of this lobe in its array, from 1.
        /// </summary>
        public int Number
        {
            get { return System.Array.IndexOf(parent.Lobes, this) + 1; }
        }

        public int[] LobeSizes
        {
            get { return parent.LobeSizes; }
        }

        public int LobeSizeIndex
        {
            get { return Math.Max(0, Math.Min(lobeSizeIndex, LobeSizes.Length - 1)); }
            set
            {
                int index = Math.Max(0, Math.Min(value, LobeSizes.Length - 1));
                if (index != lobeSizeIndex)
                {
                    lobeSizeIndex = index;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Setting a size the frame type does not offer picks the nearest one.
        /// </summary>
        public int LobeSize
        {
            get { return LobeSizes[LobeSizeIndex]; }
            set
            {
                int[] sizes = LobeSizes;
                int best = 0;
                for (int i = 1; i < sizes.Length; i++)
                    if (Math.Abs(sizes[i] - value) < Math.Abs(sizes[best] - value))
                        best = i;
                LobeSizeIndex = best;
            }
        }

        /// <summary>
        /// The acoustic center, from 0, below the number of centers of the frame type.
        /// </summary>
        public int BeamCenter
        {
            get { return Math.Max(0, Math.Min(beamCenter, parent.NumberOfCenters - 1)); }
            set
            {
                if (value != beamCenter)
                {
                    beamCenter = value;
                    RaiseChanged();
                }
            }
        }

        public void setLobeSizeAndCenter(int lobeSize, int center)
        {
            LobeSize = lobeSize;
            BeamCenter = center;
        }

        public bool IsAngleControlled
        {
            get { return isAngleControlled; }
            set
            {
                if (value != isAngleControlled)
                {
                    isAngleControlled = value;
                    RaiseChanged();
                }
            }
        }

        public float BeamAngle
        {
            get { return isAngleControlled ? beamAngle : AngleTo(focalPoint); }
            set
            {
                beamAngle = value;
                focalPoint = PointAt(value);
                RaiseChanged();
            }
        }

        /// <summary>
        /// X is the horizontal distance from the array's position, Y the height.
        /// </summary>
        public PointF FocalPoint
        {
            get { return isAngleControlled ? PointAt(beamAngle) : focalPoint; }
            set
            {
                focalPoint = value;
                beamAngle = AngleTo(value);
                RaiseChanged();
            }
        }

        /// <summary>
        /// Sets focal point and angle as given. A focal point of (0, 0) stands for none and makes
        /// the lobe angle controlled.
        /// </summary>
        public void setFocalPointAndDegree(float x, float y, float degree)
        {
            focalPoint = new PointF(x, y);
            beamAngle = degree;
            if (x == 0 && y == 0)
                isAngleControlled = true;
            RaiseChanged();
        }

        /// <summary>
        /// Position of the lobe's center source: horizontal distance from the array's position,
        /// and height.
        /// </summary>
        public PointF AudioCenter
        {
            get
            {
                if (Array == null)
                    return PointF.Empty;
                Point3D p = Array.GetSourcePosition(BeamCenter);
                return new PointF((float)(p.Y - Array.Position.Y), (float)p.Z);
            }
        }

        public Color FocalPointColor
        {
            get { return focalPointColor; }
            set
            {
                if (focalPointColor != value)
                {
                    focalPointColor = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Level in dB, 0 or below.
        /// </summary>
        public float RelativeLevel
        {
            get { return relativeLevel; }
            set
            {
                if (relativeLevel != value)
                {
                    relativeLevel = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Index into SBTools.Frequency, or -1 for no high-pass.
        /// </summary>
        public int HighPassFrequencyIndex
        {
            get { return highPassFrequencyIndex; }
            set
            {
                if (highPassFrequencyIndex != value)
                {
                    highPassFrequencyIndex = value;
                    RaiseChanged();
                }
            }
        }

        float IRHColumnDataLobe.Degrees
        {
            get { return BeamAngle; }
        }

        private double ArrayAngle
        {
            get { return Array == null ? 0 : Array.CradleAngle; }
        }

        private float AngleTo(PointF point)
        {
            PointF center = AudioCenter;
            return (float)(Math.Atan2(point.Y - center.Y, point.X - center.X) * 180.0 / Math.PI - ArrayAngle);
        }

        /// <summary>
        /// Where the beam at this angle meets the audience, or 10 m along it without audience.
        /// </summary>
        private PointF PointAt(float angle)
        {
            PointF center = AudioCenter;
            double radiant = (angle + ArrayAngle) * Math.PI / 180.0;
            BW1Project project = LineArrayApplication.ProjectStatic;
            if (Array != null && project != null && project.Array == Array && project.AudienceAreaCount > 0)
            {
                float offset = (float)Array.Position.Y;
                PointF p = project.GetBestFocalPoint(new PointF(center.X + offset, center.Y), radiant);
                return new PointF(p.X - offset, p.Y);
            }
            return new PointF((float)(center.X + 10 * Math.Cos(radiant)), (float)(center.Y + 10 * Math.Sin(radiant)));
        }

        private void RaiseChanged()
        {
            if (LineArrayApplication.SuspendEvents == 0 && LobeParameterChangedEvent != null)
                LobeParameterChangedEvent();
            parent.RaiseLobeParameterChangedEvent();
        }

        #region Filters

        /// <summary>
        /// The filter of this lobe's size and center, read from its file when first needed.
        /// </summary>
        internal FilterDataContainer Filter
        {
            get
            {
                string file = getFilterFileName(parent.DCCArrayIndex, LobeSize, BeamCenter);
                if (filter == null || file != filterFile)
                    LoadFilter();
                return filter;
            }
        }

        internal void LoadFilter()
        {
            int sources = parent.NumberOfSources;
            float[] delay = new float[sources];
            float[,] level = new float[sources, 31];
            float[,] phase = new float[sources, 31];
            filterFile = getFilterFileName(parent.DCCArrayIndex, LobeSize, BeamCenter);
            LobeParameter.loadFilterFromFile(filterFile, ref delay, ref level, ref phase);
            filter = new FilterDataContainer(delay, phase, level);
        }

        public static string FiltersDirectory
        {
            get
            {
                string dir = LineArrayApplication.Settings == null ? Application.StartupPath : LineArrayApplication.Settings.AppPath;
                return dir + Path.DirectorySeparatorChar + "Filters";
            }
        }

        private static List<string> filesOnDisk;

        /// <summary>
        /// (size, center from 1) of the filter files of a frame type.
        /// </summary>
        private static List<int[]> FilterFiles(int dccIndex)
        {
            List<string> names = LobeParameter.FilterFilenames;
            if (names == null)
            {
                if (filesOnDisk == null)
                {
                    filesOnDisk = new List<string>();
                    if (Directory.Exists(FiltersDirectory))
                        foreach (string file in Directory.GetFiles(FiltersDirectory, "*.bin"))
                            filesOnDisk.Add(Path.GetFileName(file));
                }
                names = filesOnDisk;
            }
            string prefix = DCCReader.DCCFilterStart[dccIndex] + "_";
            List<int[]> result = new List<int[]>();
            foreach (string name in names)
            {
                int size, center;
                // Only "prefix_SS_CC.bin".
                if (name.StartsWith(prefix) && name.Length == prefix.Length + 9
                    && int.TryParse(name.Substring(prefix.Length, 2), out size)
                    && int.TryParse(name.Substring(prefix.Length + 3, 2), out center))
                {
                    result.Add(new int[] { size, center });
                }
            }
            return result;
        }

        /// <summary>
        /// The file for a lobe size and center. Where there is none, the file of the nearest size
        /// and, within it, of the nearest center; with no files at all, the name there would be.
        /// </summary>
        public static string getFilterFileName(int dccIndex, int lobeSize, int beamCenter)
        {
            int size = lobeSize, center = beamCenter + 1;
            int[] best = null;
            foreach (int[] file in FilterFiles(dccIndex))
            {
                if (best == null || Math.Abs(file[0] - size) < Math.Abs(best[0] - size)
                    || (Math.Abs(file[0] - size) == Math.Abs(best[0] - size) && Math.Abs(file[1] - center) < Math.Abs(best[1] - center)))
                {
                    best = file;
                }
            }
            if (best != null)
            {
                size = best[0];
                center = best[1];
            }
            return FiltersDirectory + Path.DirectorySeparatorChar + string.Format("{0}_{1:00}_{2:00}.bin", DCCReader.DCCFilterStart[dccIndex], size, center);
        }

        #endregion

        #region Centers

        /// <summary>
        /// Centers (from 0) that have a filter for this size; all centers when the size has none.
        /// </summary>
        public int[] getAllCenters()
        {
            return CentersFor(LobeSize);
        }

        private int[] CentersFor(int size)
        {
            SortedSet<int> centers = new SortedSet<int>();
            foreach (int[] file in FilterFiles(parent.DCCArrayIndex))
                if (file[0] == size && file[1] >= 1 && file[1] <= parent.NumberOfCenters)
                    centers.Add(file[1] - 1);
            if (centers.Count == 0)
                for (int i = 0; i < parent.NumberOfCenters; i++)
                    centers.Add(i);
            return new List<int>(centers).ToArray();
        }

        /// <summary>
        /// Centers every lobe size of the frame type has a filter for.
        /// </summary>
        public int[] getAllCentersWithAllLobesizes()
        {
            SortedSet<int> centers = null;
            foreach (int size in LobeSizes)
            {
                if (centers == null)
                    centers = new SortedSet<int>(CentersFor(size));
                else
                    centers.IntersectWith(CentersFor(size));
            }
            return new List<int>(centers).ToArray();
        }

        public int getLowestCenter()
        {
            int[] c = getAllCenters();
            return c.Length == 0 ? -1 : c[0];
        }

        public int getHighestCenter()
        {
            int[] c = getAllCenters();
            return c.Length == 0 ? -1 : c[c.Length - 1];
        }

        public int getLowestCenterWithAllLobesizes()
        {
            int[] c = getAllCentersWithAllLobesizes();
            return c.Length == 0 ? -1 : c[0];
        }

        public int getHighestCenterWithAllLobesizes()
        {
            int[] c = getAllCentersWithAllLobesizes();
            return c.Length == 0 ? -1 : c[c.Length - 1];
        }

        #endregion
    }
}
