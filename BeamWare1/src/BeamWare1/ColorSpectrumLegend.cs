/*
 * Panel that paints a vertical colour bar with labelled ticks and a "dB" caption for a spectrum.
 * LegendTop and LegendBottom are distances from the panel's bottom edge, so the bar spans from
 * Height - LegendBottom down to Height - LegendTop at the right margin. OnPaint draws nothing
 * until LegendTop is non-negative and DrawLegend is true. DrawLegendOnGraphics can also paint onto
 * any Graphics and returns the width it used. The bar's colours come from Katalog.MappingSpectrum,
 * while tick values come from the spectrum passed to the constructor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BeamWare1
{
	public class ColorSpectrumLegend : Panel
	{
		#region Membervariablen und Properties
        ColorSpectrum spectrum;
        int legendTop = -1;
        int legendBottom = -1;
        int legendWidth = 10;
        int margin = 3;
        /// <summary>
        /// Starts false, so a new legend paints only its background.
        /// </summary>
        bool drawLegend = false;
		#endregion /Membervariablen und Properties

        public ColorSpectrumLegend(ColorSpectrum aSpectrum)
		{
			this.BackColor = System.Drawing.Color.White;
            this.spectrum = aSpectrum;
            this.spectrum.SBPropertyChangedEvent += new SBPropertyChangedEventHandler(OnSBPropertyChanged);
            // Double-buffered user painting avoids flicker when the legend is invalidated.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}
        protected override void Dispose(bool disposing)
        {
            // A newly created delegate with the same target and method matches the earlier one, so
            // this removes the subscription and the spectrum no longer references the control.
            this.spectrum.SBPropertyChangedEvent -= new SBPropertyChangedEventHandler(OnSBPropertyChanged);
            base.Dispose(disposing);
        }
        protected override void OnResize(EventArgs e)
        {
            this.Refresh();
        }
        public int LegendTop
        {
            get { return this.legendTop; }
            set { this.legendTop = value; }
        }
        public int LegendBottom
        {
            get { return this.legendBottom; }
            set { this.legendBottom = value; }
        }

        private void OnSBPropertyChanged(string property, object newvalue)
        {
            if (property == "SpectrumChanged")
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Picks a tick spacing from 0.1, 0.2, 0.4, 0.5, 1, 2 or 5 times a power of ten, taking the
        /// first whose pixel gap exceeds 1.4 label heights, then draws ticks and labels left of the
        /// bar. Example: range 0..60 gives decade 10; on a 300 px bar with 12 px labels, spacings 1
        /// and 2 give gaps of 5 and 10 px, below 16.8, but 4 gives 20 px, so ticks run 0, 4, ...
        /// 60. If none fits, the last candidate, 5 times the decade, stays.
        /// </summary>
        private int drawGrid(Graphics g, int aWidth, int aHeight)
        {
            double[] grid = new double[] { 0.1, 0.2, 0.4, 0.5, 1, 2, 5 };
            int Decimals = 0;
            float treshold = 1.4f;
            Font font = SBTools.SmallFont;
            float decade = (float)Math.Pow(10, (int)Math.Log10(this.spectrum.MaxValue - this.spectrum.MinValue));
            float knoten_abstand = 1;
            //lösung suchen
            SizeF boxsize = new SizeF(0, 0);
            int knoten_i_min = 0;
            int knoten_i_max = 0;
            for (int gridi = 0; gridi < grid.Length; gridi++)
            {
                knoten_abstand = (float)grid[gridi] * decade;
                if (knoten_abstand >= 1)
                {
                    Decimals = 0;
                }
                else
                {
                    // Decimals needed for a spacing below one, e.g. 0.5 needs one; the 1.001
                    // factor keeps float error just under a power of ten from adding a decimal.
                    Decimals = (int)Math.Ceiling(Math.Abs(Math.Log10(knoten_abstand * 1.001f)));
                }
                // Tick indices cover only multiples of the spacing that fall inside Min..Max.
                knoten_i_min = (int)Math.Ceiling(this.spectrum.MinValue / knoten_abstand);
                knoten_i_max = (int)Math.Floor(this.spectrum.MaxValue / knoten_abstand);
                for (int i = knoten_i_min; i <= knoten_i_max; i++)
                {
                    float Value = i * knoten_abstand;
                    SizeF msize = g.MeasureString(string.Format("{0:F" + Decimals + "}", Value), font);
                    boxsize.Width = Math.Max(msize.Width, boxsize.Width);
                    boxsize.Height = Math.Max(msize.Height, boxsize.Height);
                }
                if (boxsize.Height * treshold < (knoten_abstand * (legendBottom - legendTop) / (this.spectrum.MaxValue - this.spectrum.MinValue)))
                {
                    break;
                }
            }
            //Legende zeichnen
            StringFormat f = new StringFormat();
            f.Alignment = StringAlignment.Far;
            f.LineAlignment = StringAlignment.Center;
            int y = 0;
            for (int i = knoten_i_min; i <= knoten_i_max; i++)
            {
                float Value = i * knoten_abstand;
                // Pixel offset from the bar's top: the maximum value sits at 0 and the minimum at
                // the bar's full height.
                y = (int)((this.spectrum.MaxValue - Value) * (legendBottom - legendTop) / (this.spectrum.MaxValue - this.spectrum.MinValue));
                g.DrawLine(Pens.Black, aWidth - margin - legendWidth, aHeight - legendBottom + y, aWidth - margin - legendWidth - 4, aHeight - legendBottom + y);
                System.Drawing.Drawing2D.GraphicsContainer container = g.BeginContainer();
                // The label is right-aligned and vertically centred one pixel left of the tick
                // mark's end.
                g.TranslateTransform(aWidth - margin - legendWidth - 5, aHeight - legendBottom + y);
                string s = string.Format("{0:F"+Decimals+"}",Value);
                g.DrawString(s, font, Brushes.Black, 0, 0,f);
                g.EndContainer(container);
            }
            System.Drawing.Drawing2D.GraphicsContainer container2 = g.BeginContainer();
            // Places the unit caption right-aligned at the margin, one label height below the
            // bar's bottom.
            g.TranslateTransform(aWidth - margin, aHeight - legendTop + boxsize.Height);
            g.DrawString("dB", SBTools.SmallFontBold, Brushes.Black, 0, 0, f);
            g.EndContainer(container2);
            // Width the legend occupies; e.g. margin 3, bar 10 and labels 20 px wide need 41 px.
            int neededWidth = 2*margin + legendWidth + 5 + (int)boxsize.Width;
            return neededWidth;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.legendTop < 0)
                return;

            base.OnPaint(e);
            if (this.drawLegend)
            {
                this.DrawLegendOnGraphics(e.Graphics,this.Width,this.Height);
                return;
            }
        }

        public int DrawLegendOnGraphics(Graphics g,int aWidth, int aHeight)
        {
            g.SmoothingMode = SmoothingMode.HighQuality;
            ColorSpectrum cols = Katalog.MappingSpectrum;
            float min = cols.MinValue;
            float max = cols.MaxValue;
            if (aWidth > 1 && aHeight > 1)
            {
                // Angle -90 runs the gradient upward, from the minimum's colour at the bottom to
                // the maximum's at the top; InterpolationColors then replaces the two end colours
                // with all the stops.
                using (LinearGradientBrush specBrush = new LinearGradientBrush(new Rectangle(aWidth - this.margin - this.legendWidth, aHeight - this.legendBottom, this.legendWidth, this.legendBottom - this.legendTop),
                    cols.GetColor(min), cols.GetColor(max), -90))
                {
                    specBrush.InterpolationColors = cols.MyColorBlend;
                    g.FillRectangle(specBrush, aWidth - this.margin - this.legendWidth, aHeight - this.legendBottom, this.legendWidth, this.legendBottom - this.legendTop);
                    g.DrawRectangle(Pens.Black, aWidth - this.margin - this.legendWidth, aHeight - this.legendBottom, this.legendWidth, this.legendBottom - this.legendTop);
                }
            }

            return drawGrid(g, aWidth, aHeight);
        }

        public bool DrawLegend
        {
            get { return this.drawLegend; }
            set
            {
                if (this.drawLegend != value)
                {
                    this.drawLegend = value;
                    // The cursor is changed only from the control's own thread; the repaint
                    // request is issued either way.
                    if (!this.InvokeRequired)
                    {
                        if (this.drawLegend)
                        {
                            this.Cursor = System.Windows.Forms.Cursors.Hand;
                        }
                        else
                        {
                            this.Cursor = System.Windows.Forms.Cursors.Default;
                        }
                    }
                    this.Invalidate();
                }
            }
        }

    }
}
