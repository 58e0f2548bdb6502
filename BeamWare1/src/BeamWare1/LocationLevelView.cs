/*
 * Charts each audience area's level along the area's horizontal extent as a polyline. On every
 * paint, the levels are taken from the project's area pressure calculator for the selected
 * frequency, averaging and A-weighting, and for the array's PreEQ state. Calculator results,
 * project property changes and frequency changes only invalidate the control; OnPaint then
 * rebuilds the chart into a fresh bitmap. The single-area subclass overrides Areas, so both axes
 * fit that one area.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BeamWare1
{
    /// <summary>
    /// Chart of the level at ear height over the distance, one line per audience area, for the
    /// selected frequency and averaging. The level axis follows the level view scaling of the
    /// settings; a click on it raises "LevelView.YAxisClicked".
    /// </summary>
    public class LocationLevelView : UserControl
    {
        /// <summary>
        /// The colour comes from the area's InternalIndex modulo 3, so area 3 reuses blue.
        /// </summary>
        private static readonly Color[] areaColors = { Color.Blue, Color.Red, Color.Green };
        /// <summary>
        /// These are pixel margins around the plot; the left margin also holds the dB labels and is
        /// the click zone for the level axis.
        /// </summary>
        private const int left = 45, right = 10, top = 22, bottom = 30;
        protected readonly BW1Project project;

        public event SBPropertyChangedEventHandler SBPropertyChangedEvent;

        public LocationLevelView(BW1Project project)
        {
            this.project = project;
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            Size = new Size(400, 150);
            project.AreaPressureCalculator.PressureCalculatorEvent += OnLevelsChanged;
            project.SBPropertyChangedEvent += OnScalingChangedEvent;
            SBTools.FrequencyChangedEvent += OnLevelsChanged;
        }

        /// <summary>
        /// These unsubscriptions mirror the three in the constructor, so a disposed view is no
        /// longer invalidated by project or frequency events.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            project.AreaPressureCalculator.PressureCalculatorEvent -= OnLevelsChanged;
            project.SBPropertyChangedEvent -= OnScalingChangedEvent;
            SBTools.FrequencyChangedEvent -= OnLevelsChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// The areas drawn.
        /// </summary>
        protected virtual List<AudienceArea> Areas
        {
            get
            {
                List<AudienceArea> areas = new List<AudienceArea>();
                for (int i = 0; i < project.AudienceAreaCount; i++)
                    areas.Add(project.GetAudienceArea(i));
                return areas;
            }
        }

        /// <summary>
        /// Any project property change, whatever its name, leads to a redraw.
        /// </summary>
        public void OnScalingChangedEvent(string property, object sender)
        {
            OnLevelsChanged();
        }

        private void OnLevelsChanged()
        {
            // Results arrive from the calculation's worker thread.
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(Invalidate));
            else
                Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only clicks with X inside the left margin count as axis clicks.
            if (e.X < left && SBPropertyChangedEvent != null)
                SBPropertyChangedEvent("LevelView.YAxisClicked", this);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The bitmap is built per paint and disposed once it has been copied to the screen.
            using (Bitmap bitmap = PaintBitmap)
                e.Graphics.DrawImage(bitmap, 0, 0);
        }

        /// <summary>
        /// The chart drawn at the control's size.
        /// </summary>
        public Bitmap PaintBitmap
        {
            get
            {
                // The size floor keeps the plot at least 10 by 10 pixels; a 30-pixel-wide control
                // still gets a 65-pixel bitmap.
                Bitmap bitmap = new Bitmap(Math.Max(Width, left + right + 10), Math.Max(Height, top + bottom + 10));
                using (Graphics g = Graphics.FromImage(bitmap))
                    Draw(g, bitmap.Width, bitmap.Height);
                return bitmap;
            }
        }

        private void Draw(Graphics g, int width, int height)
        {
            g.Clear(Color.White);
            g.SmoothingMode = SmoothingMode.HighQuality;
            Font font = SBTools.SmallFont;
            List<AudienceArea> areas = Areas;
            List<float[]> levels = new List<float[]>();
            // If no area has a finite level, min stays above max, and Scale then keeps the fixed
            // limits.
            float min = float.MaxValue, max = float.MinValue, x0 = float.MaxValue, x1 = float.MinValue;
            foreach (AudienceArea area in areas)
            {
                float[] l = project.AreaPressureCalculator.getLevelForAudienceArea(area, project.Array.WithPreEQ,
                    SBTools.SelectedFrequencyIndex, SBTools.SelectedMappingAveragingIndex, SBTools.AWeighted);
                levels.Add(l);
                foreach (float v in l)
                {
                    if (float.IsNaN(v) || float.IsInfinity(v)) continue;
                    min = Math.Min(min, v);
                    max = Math.Max(max, v);
                }
                x0 = Math.Min(x0, Math.Min(area.P1.X, area.P2.X));
                x1 = Math.Max(x1, Math.Max(area.P1.X, area.P2.X));
            }
            float lower, upper;
            Scale(min, max, out lower, out upper);
            // With no areas, or only zero-width ones, the distance axis falls back to 0 to 1 so
            // the divisions below stay finite.
            if (x1 <= x0) { x0 = 0; x1 = 1; }

            Rectangle plot = new Rectangle(left, top, width - left - right, height - top - bottom);
            g.DrawString(SBTools.LevelModeStr, font, Brushes.Black, left, 4);
            g.DrawRectangle(Pens.Black, plot);
            // Five grid lines and labels at quarter steps: lower 60 and upper 100 give 60, 70, 80,
            // 90 and 100 dB.
            for (int i = 0; i <= 4; i++)
            {
                float db = lower + (upper - lower) * i / 4;
                int y = plot.Bottom - plot.Height * i / 4;
                g.DrawLine(Pens.LightGray, plot.Left, y, plot.Right, y);
                g.DrawString(db.ToString("F0") + " dB", font, Brushes.Black, 2, y - 7);
                float d = x0 + (x1 - x0) * i / 4;
                int x = plot.Left + plot.Width * i / 4;
                g.DrawString(SBTools.ConvertLength(d).ToString("F1") + " " + SBTools.GetUnitOfLength(), font, Brushes.Black, x - 15, plot.Bottom + 4);
            }

            // Clipping hides line segments whose levels fall outside a fixed axis range.
            g.SetClip(plot);
            for (int a = 0; a < areas.Count; a++)
            {
                float[] l = levels[a];
                if (l.Length < 2) continue;
                List<PointF> points = new List<PointF>();
                for (int i = 0; i < l.Length; i++)
                {
                    if (float.IsNaN(l[i]) || float.IsInfinity(l[i])) continue;
                    // Sample i lies linearly between P1.X and P2.X: five samples from 2 to 10 sit
                    // at 2, 4, 6, 8 and 10. Skipped non-finite samples are bridged by the line.
                    float d = areas[a].P1.X + (areas[a].P2.X - areas[a].P1.X) * i / (l.Length - 1);
                    points.Add(new PointF(plot.Left + plot.Width * (d - x0) / (x1 - x0),
                        plot.Bottom - plot.Height * (l[i] - lower) / (upper - lower)));
                }
                // DrawLines needs at least two points, so an area with fewer finite values draws
                // nothing.
                if (points.Count > 1)
                    using (Pen pen = new Pen(areaColors[areas[a].InternalIndex % areaColors.Length], 1.5f))
                        g.DrawLines(pen, points.ToArray());
            }
            g.ResetClip();
        }

        /// <summary>
        /// The level axis: fixed limits, or fitted to the levels, optionally as a fixed range
        /// below the maximum rounded up.
        /// </summary>
        private static void Scale(float min, float max, out float lower, out float upper)
        {
            SettingsApplication s = LineArrayApplication.Settings;
            lower = s.LevelViewLowerLimit;
            upper = s.LevelViewUpperLimit;
            // Automatic scaling applies only when at least one finite level exists; otherwise the
            // settings' lower and upper limits stand.
            if (s.LevelViewScaleAutomatically && min <= max)
            {
                if (s.LevelViewScaleFixedRange)
                {
                    // The step is at least 1. With max 87.3, step 5 and range 40, upper becomes 90
                    // and lower 50.
                    float step = Math.Max(1, s.LevelViewScaleFixedRangeRoundUp);
                    upper = (float)Math.Ceiling(max / step) * step;
                    lower = upper - s.LevelViewScaleFixedRangeRange;
                }
                else
                {
                    lower = (float)Math.Floor(min);
                    // The +1 floor keeps the range non-zero: all levels at 80 give an axis from 80
                    // to 81.
                    upper = Math.Max(lower + 1, (float)Math.Ceiling(max));
                }
            }
        }
    }

    /// <summary>
    /// The level chart of one audience area.
    /// </summary>
    public class AudienceAreaLevelView : LocationLevelView
    {
        public AudienceAreaLevelView(AudienceArea area)
            : base(area.project)
        {
            MyAudienceArea = area;
        }

        public AudienceArea MyAudienceArea { get; private set; }

        protected override List<AudienceArea> Areas
        {
            // A new one-element list is returned on each read, so the axes fit this area alone.
            get { return new List<AudienceArea> { MyAudienceArea }; }
        }
    }
}
