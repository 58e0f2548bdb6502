/*
 * Converts an area's edges from metres into the display length unit, picks a round step there, and
 * returns line positions back in metres with text labels and the largest label size for layout.
 * The constructor runs SetRect, so positions and labels exist from the start, and getX and getY
 * index the labels parallel to X and Y.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BeamWare1;

namespace BwBase.BeamWare1
{
    /// <summary>
    /// Grid lines for an area in metres, spaced at a round step of the current length unit, with
    /// their labels in that unit.
    /// </summary>
    public class Grid
    {
        private float[] x = new float[0];
        private float[] y = new float[0];
        private string[] xLabels = new string[0];
        private string[] yLabels = new string[0];

        public Grid(RectangleF area)
        {
            SetRect(area);
        }

        public float[] X { get { return x; } }

        public float[] Y { get { return y; } }

        public Size MaxXLabelSize { get; private set; }

        public Size MaxYLabelSize { get; private set; }

        public string getX(int index)
        {
            return xLabels[index];
        }

        public string getY(int index)
        {
            return yLabels[index];
        }

        public void SetRect(RectangleF area)
        {
            Size size;
            x = Lines(area.Left, area.Right, out xLabels, out size);
            MaxXLabelSize = size;
            y = Lines(area.Top, area.Bottom, out yLabels, out size);
            MaxYLabelSize = size;
        }

        /// <summary>
        /// About eight lines: the step is 1, 2 or 5 times a power of ten in the display unit.
        /// </summary>
        private static float[] Lines(float from, float to, out string[] labels, out Size maxSize)
        {
            float a = SBTools.ConvertLength(from), b = SBTools.ConvertLength(to);
            // The floor keeps Log10 finite when the area has no width or is reversed.
            double range = Math.Max(b - a, 1e-3);
            double step = Math.Pow(10, Math.Floor(Math.Log10(range / 8)));
            // Example: a range of 37 units gives 37 / 8 = 4.6, so a power of ten of 1; since 37 is
            // over 16 but not over 40, the step becomes 2.
            if (range / step > 40) step *= 5;
            else if (range / step > 16) step *= 2;
            // Only multiples of the step inside the range count: from 0.3 to 3.9 with step 1 gives
            // lines at 1, 2 and 3.
            int first = (int)Math.Ceiling(a / step), last = (int)Math.Floor(b / step);
            int count = Math.Max(0, last - first + 1);
            float[] lines = new float[count];
            labels = new string[count];
            // Starting from the size of "0" gives a grid with no lines a one-digit label size.
            maxSize = TextRenderer.MeasureText("0", SBTools.SmallFont);
            for (int i = 0; i < count; i++)
            {
                double value = (first + i) * step;
                lines[i] = SBTools.ConvertToMeter((float)value);
                labels[i] = Math.Round(value, 3).ToString();
                Size s = TextRenderer.MeasureText(labels[i], SBTools.SmallFont);
                maxSize = new Size(Math.Max(maxSize.Width, s.Width), Math.Max(maxSize.Height, s.Height));
            }
            return lines;
        }
    }
}
