/*
 * Holds application-wide static state and helpers: the unit system with length and temperature
 * conversion, the selected frequency band and averaging mode with their lookup tables, static
 * change events, a debug log writer and shared fonts. The frequency, averaging, A-weighting and
 * maximum-level setters raise an event only on a real change, and those events are held back while
 * LineArrayApplication.SuspendEvents is non-zero. Unit and beam-control changes invoke their
 * events directly. RemoveHandlers drops every subscriber at once.
 */
using System;
using System.IO;
using System.Data.Common;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace BeamWare1
{
    public class SBTools
    {
        #region Event stuff

        public static event UnitChangedEventHandler UnitChangedEvent;
        public static event SelectedFrequenzChangedEventHandler FrequencyChangedEvent;
        public static event SBPropertyChangedEventHandler SBPropertyChangedEvent;
        public static event UnitChangedEventHandler DetailedBeamControlChangedEvent;

        #endregion

        #region Variables

        public static String Logfile = Application.StartupPath + Path.DirectorySeparatorChar + "GarnoVex.log";

        /// <summary>
        /// Feet per metre, used for length conversion in both directions.
        /// </summary>
        public const float m2ft = 3.28084f;

        static private Boolean metricUnits = true;

        static private Boolean showThirds = false;
        static private Boolean detailedBeamControl = false;

        /// <summary>
        /// Octave view of the 21 third-octave bands. It is index-aligned with Frequency, and only
        /// the octave centres at indices 1, 4, 7 … 19 are non-zero; a zero marks a band that octave
        /// mode cannot select.
        /// </summary>
        static public int[] FrequencySimple = new int[] { 0, 125, 0, 0, 250, 0, 0, 500, 0, 0, 1000, 0, 0, 2000, 0, 0, 4000, 0, 0, 8000, 0 };
        public static int[] Frequency = new int[] { 100, 125, 160, 200, 250, 315, 400, 500, 630, 800, 1000, 1250, 1600, 2000, 2500, 3150, 4000, 5000, 6300, 8000, 10000 };

        /// <summary>
        /// MappingAveraging, MappingAveragingStr and MappingAveragingCount are parallel arrays
        /// indexed by SelectedMappingAveragingIndex.
        /// </summary>
        public static String[] MappingAveraging = new String[] { "1_3_Octave", "1_Octave", "3_Octave", "Broadband" };
        public static String[] MappingAveragingStr = new String[] { "1/3 Octave", "1 Octave", "3 Octaves", "Broadband" };

        public static int[] MappingAveragingCount = new int[] { 0, 1, 4, 21 };

        static private int maxSPLType = 1;

        /// <summary>
        /// Default 10 selects 1000 Hz in both frequency tables.
        /// </summary>
        static private int selectedFrequencyIndex = 10;
        /// <summary>
        /// Default 2 selects 3-octave averaging.
        /// </summary>
        static private int selectedMappingAveragingIndex = 2;

        static private bool aWeighted = false;

        #endregion

        #region Public stuff

        /// <summary>
        /// Replaces both '.' and ',' with the current culture's decimal separator, so text using
        /// either mark parses in that culture. With ',' as the separator, "1.5" becomes "1,5" and
        /// "1,000.5" becomes "1,000,5".
        /// </summary>
        public static string correctDecimalSeparator(string aText)
        {
            try
            {
                string sep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if (!sep.Equals("."))
                {
                    aText = aText.Replace(".", sep);
                }
                if (!sep.Equals(","))
                {
                    aText = aText.Replace(",", sep);
                }
            }
            catch { }
            return aText;
        }

        /// <summary>
        /// Gets or sets the selected frequency.
        /// </summary>
        static public int SelectedFrequency
        {
            get
            {
                if (ShowThirds)
                {
                    return Frequency[SelectedFrequencyIndex];
                }
                else
                {
                    // In octave mode, an index on a zero entry is snapped to its group's centre,
                    // floor(i / 3) × 3 + 1: index 12 → 13 (2000 Hz), 9 → 10 (1000 Hz). The snap
                    // writes the field directly, so no event is raised.
                    if (FrequencySimple[SelectedFrequencyIndex] == 0)
                    {
                        selectedFrequencyIndex = (int)(Math.Floor(SelectedFrequencyIndex / 3.0) * 3) + 1;
                    }
                    return FrequencySimple[SelectedFrequencyIndex];
                }
            }
            set
            {
                // A matching value is set through the property and so raises the change event. A
                // value not in Frequency leaves the selection unchanged.
                for (int i = 0; i < Frequency.Length; i++)
                {
                    if (Frequency[i] == value)
                    {
                        SelectedFrequencyIndex = i;
                    }
                }
            }
        }

        static public int SelectedFrequencyIndex
        {
            get { return selectedFrequencyIndex; }
            set {
                if (selectedFrequencyIndex != value)
                {
                    selectedFrequencyIndex = value;
                    RaiseFrequencyChangedEvent(); 
                }
            }
        }

        static public bool DetailedBeamControl {
            get {
                return detailedBeamControl;
            }
            set {
                if (detailedBeamControl != value)
                {
                    detailedBeamControl = value;
                    if (DetailedBeamControlChangedEvent != null) { 
                        DetailedBeamControlChangedEvent.Invoke();
                    }
                }
            }
        }

        static public bool ShowThirds
        {
            get
            {
                return showThirds;
            }
            set
            {
                showThirds = value;
                // When third-octave mode is left, averaging index 0 (1/3 octave) or any index
                // outside 1..3 falls back to 1 Octave. An in-between band is snapped to its octave
                // centre. Both changes go through properties, so each may raise the frequency
                // event.
                if (!showThirds)
                {
                    if (SelectedMappingAveragingIndex < 1 || SelectedMappingAveragingIndex > 3)
                    {
                        SelectedMappingAveragingIndex = 1;
                    }

                    if (FrequencySimple[SelectedFrequencyIndex] == 0)
                    {
                        SelectedFrequencyIndex = (int)(Math.Floor(SelectedFrequencyIndex / 3.0) * 3) + 1;
                    }
                }
            }
        }
        
        /// <summary>
        /// Subscribers get no arguments and must read the new state from the static properties.
        /// </summary>
        static public void RaiseFrequencyChangedEvent()
        {
            //Wenn wir gerade aus einer Datei laden, dann schicken wir gerade nix raus.
            if (LineArrayApplication.SuspendEvents!=0) return;
            if (FrequencyChangedEvent != null)
            {
                FrequencyChangedEvent.Invoke();
            }
        }

        static public void RaiseSBPropertyChangedEvent(String property, Object sender)
        {
            //Wenn wir gerade aus einer Datei laden, dann schicken wir gerade nix raus.
            if (LineArrayApplication.SuspendEvents != 0) return;
            if (SBPropertyChangedEvent != null)
            {
                SBPropertyChangedEvent.Invoke(property, sender);
            }
        }
        static public int SelectedMappingAveragingIndex
        {
            get { return selectedMappingAveragingIndex; }
            set
            {
                if (selectedMappingAveragingIndex != value)
                {
                    selectedMappingAveragingIndex = value;
                    RaiseFrequencyChangedEvent(); 
                }
            }
        }

        static public bool AWeighted
        {
            get { return aWeighted; }
            set
            {
                if (aWeighted != value)
                {
                    aWeighted = value;
                    RaiseFrequencyChangedEvent();
                }
            }
        }

        static public int MaxSPLType
        {
            get { return maxSPLType; }
            // Only 0, 1 or 2 are accepted; any other value is ignored without an event.
            set { if ((maxSPLType != value) && (value >= 0) && (value <= 2)) { maxSPLType = value;RaiseSBPropertyChangedEvent("MaxSPLType",null); } }
        }

        /// <summary>
        /// Indices 0–3 map to the four named modes. Any other index takes the default branch, where
        /// upper = frequency index + averaging index − 3, clamped to 20: frequency index 10 with
        /// averaging index 5 gives "1000 to 1600 Hz".
        /// </summary>
        static public String LevelModeStr
        {
            get
            {
                switch (selectedMappingAveragingIndex)
                {
                    case 0:
                        return Frequency[SelectedFrequencyIndex] + " Hz";
                    case 1:
                        return Frequency[SelectedFrequencyIndex] + " Hz (1 Octave)";
                    case 2:
                        return Frequency[SelectedFrequencyIndex] + " Hz (3 Octaves)";
                    case 3:
                        return "Broadband";
                    default:
                        int lower=Math.Max(0,SelectedFrequencyIndex);
                        int upper=Math.Min(20,SelectedFrequencyIndex+selectedMappingAveragingIndex-MappingAveraging.Length+1);
                        return Frequency[lower] + " to " + Frequency[upper] + " Hz";
                }
            }
        }

        /// <summary>
        /// A unit switch fires UnitChangedEvent directly, whether or not events are suspended.
        /// </summary>
        static public Boolean MetricUnits
        {
            set
            {
                if (metricUnits != value)
                {
                    metricUnits = value;
                    if (UnitChangedEvent != null)
                    {
                        UnitChangedEvent.Invoke();
                    }
                }
            }
            get
            {
                return metricUnits;
            }
        }

        static public String GetUnitOfLength()
        {
            if (metricUnits)
            {
                return "m";
            }
            else
            {
                return "ft";
            }
        }

        /// <summary>
        /// Converts metres to the display unit: 10 m shows as 32.8084 when imperial.
        /// </summary>
        static public float ConvertLength(float length)
        {
            if (metricUnits)
            {
                return length;
            }
            else
            {
                return m2ft * length;
            }
        }
        /// <summary>
        /// Inverse of ConvertLength: turns a value in the display unit back into metres.
        /// </summary>
        static public float ConvertToMeter(float length)
        {
            if (!MetricUnits)
            {
                length = length / m2ft;
            }
            return length;
        }

        /// <summary>
        /// Despite the argument name, returns Celsius while metric and the input unchanged
        /// otherwise; 68 → 20.
        /// </summary>
        static public float ConvertTemperature(float fahrenheit)
        {
            if (metricUnits)
            {
                return (fahrenheit - 32) * 5 / 9;
            }
            else
            {
                return fahrenheit;
            }
        }

        /// <summary>
        /// Converts a display temperature to Fahrenheit: 20 → 68 while metric, unchanged when
        /// imperial.
        /// </summary>
        static public float ConvertToFahrenheit(float temperature)
        {
            if (metricUnits)
            {
                return temperature * 9 / 5 + 32;
            }
            else
            {
                return temperature;
            }
        }

        static public float FahrenheitToCelsius(float fahrenheit)
        {
            return (fahrenheit - 32) * 5 / 9;
        }

        /// <summary>
        /// Scales position and size together so the rectangle covers the same area in feet.
        /// </summary>
        static public void ConvertLength(ref RectangleF aRect)
        {
            if (!metricUnits)
            {
                aRect.X = aRect.X * m2ft;
                aRect.Y = aRect.Y * m2ft;
                aRect.Width *= m2ft;
                aRect.Height *= m2ft;
            }
        }

        /// <summary>
        /// Grows (positive margins) or shrinks (negative) the rectangle around its centre by the
        /// given totals. Integer halving splits odd margins unevenly: marginX 5 moves the left edge
        /// 2 px and the right edge 3 px. A shrink larger than the current size leaves the rectangle
        /// untouched.
        /// </summary>
        static public void ResizeRectangle(ref Rectangle aRect, int marginX, int marginY)
        {
            int HshiftX = marginX / 2;
            int HshiftY = marginY / 2;
            if ( ((marginX < 0) && (aRect.Width < -marginX)) || ((marginY < 0) && (aRect.Height < -marginY)) ) {
                return;
            }
            aRect.X -= HshiftX;
            aRect.Y -= HshiftY;
            aRect.Width += marginX;
            aRect.Height += marginY;
        }

        static private PointF transform(Matrix trans, PointF toTransform)
        {
            // Matrix.TransformPoints works in place on an array, hence the one-element array.
            PointF[] pts = { toTransform };
            trans.TransformPoints(pts);
            return pts[0];
        }

        static public PointF transform(Matrix trans, float X, float Y)
        {
            return transform(trans, new PointF(X, Y));
        }

        /// <summary>
        /// An empty or null array is caught and gives 0; GetMaxInArray gives 1 in the same case, so
        /// the two together yield the range 0..1.
        /// </summary>
        static public float GetMinInArray(float[] values)
        {
            try
            {
                float min = values[0];
                for (int i = 1; i < values.Length; i++)
                {
                    if (values[i] < min) min = values[i];
                }
                return min;
            }
            catch
            {
                return 0;
            }
        }

        static public float GetMaxInArray(float[] values)
        {
            try
            {
                float max = values[0];
                for (int i = 1; i < values.Length; i++)
                {
                    if (values[i] > max) max = values[i];
                }
                return max;
            }
            catch
            {
                return 1;
            }
        }

        public static void Log2File(String message)
        {
            Log2File(message, false);
        }

        /// <summary>
        /// Writes only when debug logging is on or forceWrite is set. The lock on the settings
        /// object serialises appends made through this method, and each line is stamped with the
        /// time including milliseconds.
        /// </summary>
        public static void Log2File(String message, bool forceWrite)
        {
            if (SettingsApplication.WriteDebugLogFile | forceWrite)
            {
                lock (LineArrayApplication.Settings)
                {
                    StreamWriter w = File.AppendText(Logfile);
                    w.WriteLine(DateTime.Now.ToString() + "." + DateTime.Now.Millisecond + ": " + message);
                    w.Close();
                }
            }
        }

        /// <summary>
        /// Clears all four static events. Static events hold their handlers' targets, so clearing
        /// them also releases those objects.
        /// </summary>
        public static void RemoveHandlers()
        {
            if (DetailedBeamControlChangedEvent != null)
            {
                DetailedBeamControlChangedEvent = null;
            }
            if (FrequencyChangedEvent != null)
            {
                FrequencyChangedEvent = null;
            }
            if (SBPropertyChangedEvent != null)
            {
                SBPropertyChangedEvent = null;
            }
            if (UnitChangedEvent != null)
            {
                UnitChangedEvent = null;
            }
        }
        #endregion

        #region Fonts optimized for screen display

        /// <summary>
        /// The size is in pixels, so text keeps the same pixel height whatever the display DPI.
        /// </summary>
        static public Font SmallFont = new Font("Microsoft Sans Serif", 11,GraphicsUnit.Pixel);
        static public Font SmallFontBold = new Font("Microsoft Sans Serif", 11,FontStyle.Bold,GraphicsUnit.Pixel);        

        static private StringFormat sf_Left_LCenter;

        #endregion

        #region Potoks

        static public int LastMappingLevel = 0;

        #endregion
    }
}
