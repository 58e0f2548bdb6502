/*
 * Computes and draws a labelled coordinate grid for a plot. update picks a tick step for each axis
 * from the ladder 0.1, 0.2, 0.4, 0.5, 1, 2, 5 scaled by the range's power of ten, taking the first
 * step whose widest label, times the margin factor, fits between ticks; it then records the tick
 * values, decimal places and label strip sizes. Paint reruns update, maps each tick to pixels,
 * draws ticks, optional light grid lines and labels into the stored Graphics, and outlines the
 * plot area. The label strips (a left column for Y, a top row for X) set where the plot area
 * starts, so every pixel mapping in Paint depends on the layout update has just computed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BeamWare1
{
    public class SBGrid
    {
        /// <summary>
        /// Stores the target Graphics, the pixel canvas and the data range it shows, then runs
        /// update so Clip, X and Y hold values straight after construction.
        /// </summary>
        public SBGrid(Graphics g, Rectangle canvas, RectangleF realArea)
        {
            myCanvas = canvas;
            myGraphics = g;
            myRealArea = realArea;
            myFont = SBTools.SmallFont;
            x = new List<float>();
            y = new List<float>();
            update();
        }

        /// <summary>
        /// A step is accepted only when the widest X label times this factor is narrower than the
        /// pixel gap between ticks; the default 1.5 leaves half a label of space. The new value is
        /// used on the next update or Paint.
        /// </summary>
        public float MarginX
        {
            get { return marginX; }
            set { marginX = value; }
        }

        public float MarginY
        {
            get { return marginY; }
            set { marginY = value; }
        }

        public void update()
        {
            double[] zerobase = { 0.1, 0.2, 0.4, 0.5, 1, 2, 5 };
            // The (int) cast truncates toward zero, so width 37 gives Log10 1.57 → 1 → base 10,
            // and width 0.05 gives -1.30 → -1 → base 0.1. For width 37 the candidate steps are
            // then 1, 2, 4, 5, 10, 20, 50.
            float zeroXbase = (float)Math.Pow(10.0, (int)Math.Log10(myRealArea.Width));
            float distX = 1;
            // Scratch Graphics used only to measure label text, separate from the drawing target.
            Graphics g = System.Drawing.Graphics.FromImage(new Bitmap(100, 100));
            SizeF xlabelmax = new SizeF(0,0);
            int loX = 0;
            int upX = 0;
            for (int stepIndexX = 0; stepIndexX < zerobase.Length; stepIndexX++)
            {
                distX = (float)zerobase[stepIndexX] * zeroXbase;

                if (distX >= 1)
                {
                    digitsX = 0;
                }
                else
                {
                    // Decimal places for a fractional step. The 1.001 factor lifts exact powers of
                    // ten just past the boundary, so float rounding cannot add a digit: 0.1 gives
                    // Log10 -0.9996 → 1 digit, 0.01 → 2, and 0.04 → Log10 -1.397 → 2.
                    digitsX = (int)Math.Ceiling(Math.Abs(Math.Log10(distX * 1.001f)));
                }                
                // First and last multiples of the step inside the range: X = 3, width 37 and step
                // 10 give indices 1..4, i.e. labels 10, 20, 30, 40.
                loX = (int)Math.Ceiling(myRealArea.X / distX);
                upX = (int)Math.Floor((myRealArea.X + myRealArea.Width) / distX);
                for (int i = loX; i <= upX; i++)
                {
                    float m = i * distX;
                    // Labels are measured with the same format Paint uses, so the chosen step
                    // leaves room for the text actually drawn.
                    SizeF labelSize = g.MeasureString(String.Format("{0:F" + digitsX + "}", m), myFont);
                    xlabelmax.Width = Math.Max(labelSize.Width, xlabelmax.Width);
                    xlabelmax.Height = Math.Max(labelSize.Height, xlabelmax.Height);
                }
                xlabelheight = (int)xlabelmax.Height + 5;
                // Accepts the step when the scaled label width is below the step in pixels (step ×
                // canvas width / range width); step 10 over width 37 on 500 px is about 135 px. If
                // no candidate passes, the loop ends on the coarsest, 5 × base.
                if (xlabelmax.Width*marginX < distX * myCanvas.Width / myRealArea.Width)
                {
                    break;
                }
            }
            float zeroYbase = (float)Math.Pow(10.0, (int)Math.Log10(myRealArea.Height));
            float distY = 1;
            SizeF ylabelmax = new SizeF(0, 0);
            int loY = 0;
            int upY = 0;
            for (int stepIndexY = 0; stepIndexY < zerobase.Length; stepIndexY++)
            {
                distY = (float)zerobase[stepIndexY] * zeroYbase;
                if (distY >= 1)
                {
                    digitsY = 0;
                }
                else
                {
                    digitsY = (int)Math.Ceiling(Math.Abs(Math.Log10(distY * 1.001f)));
                }
                loY = (int)Math.Ceiling(myRealArea.Y / distY);
                upY = (int)Math.Floor((myRealArea.Y + myRealArea.Height) / distY);
                for (int i = loY; i <= upY; i++)
                {
                    float m = i * distY;
                    string s = String.Format("{0:F" + digitsY + "}", m);
                    // The unit is included here because Paint appends it to every Y label, so the
                    // measured width covers the suffix.
                    if (unitY.Length > 0)
                    {
                        s += " " + unitY;
                    }
                    SizeF labelSize = g.MeasureString(s, myFont);
                    ylabelmax.Width = Math.Max(labelSize.Width, ylabelmax.Width);
                    ylabelmax.Height = Math.Max(labelSize.Height, ylabelmax.Height);
                }
                ylabelwidth = (int)ylabelmax.Width + 5;  
                // The Y test compares label height, not width, with the vertical pixel step.
                if (ylabelmax.Height * marginY < distY * myCanvas.Height / myRealArea.Height)
                {
                    break;
                }
            }
            // Plot area is the canvas minus a left column ylabelwidth wide and a top row
            // xlabelheight high, both counted from pixel 0.
            clip = new Rectangle(ylabelwidth, xlabelheight, myCanvas.Width - ylabelwidth, myCanvas.Height - xlabelheight);

            // Strips beside the plot area holding the Y labels (left) and the X labels (top).
            yAxisClip = new Rectangle(0, xlabelheight, ylabelwidth, clip.Height);
            xAxisClip = new Rectangle(ylabelwidth,0,clip.Width,xlabelheight);

            if (distY >= 1)
            {
                digitsY = 0;
            }
            else
            {
                digitsY = (int)Math.Ceiling(Math.Abs(Math.Log10(distY * 1.001f)));
            }
            loX = (int)Math.Ceiling(myRealArea.X / distX);
            upX = (int)Math.Floor((myRealArea.X + myRealArea.Width) / distX);
            // Clearing first keeps repeated updates from piling up tick values.
            x.Clear();
            for (int i = loX; i <= upX; i++)
            {
                x.Add(distX * i);
            }
            loY = (int)Math.Ceiling(myRealArea.Y / distY);
            upY = (int)Math.Floor((myRealArea.Y + myRealArea.Height) / distY);
            y.Clear();
            for (int i = loY; i <= upY; i++)
            {
                y.Add(distY * i);
            }
        }

        /// <summary>
        /// Recomputes the layout on every call, so changes to units, margins or font are picked up.
        /// A range of zero width or height draws nothing, since the pixel mapping divides by it.
        /// </summary>
        public void Paint()
        {
            update();
            if ((myRealArea.Width == 0) || (myRealArea.Height == 0))
            {
                return;
            }
            StringFormat sfx = new StringFormat();
            StringFormat sfy = new StringFormat();
            sfx.Alignment = StringAlignment.Center;
            sfx.LineAlignment = StringAlignment.Near;
            for (int i = 0; i < x.Count; i++)
            {
                // Linear map into the plot area: with X = 0, width 10, a 500 px canvas and
                // ylabelwidth 40, the value 5 lands at 40 + 0.5 × 460 = 270.
                int xv = ylabelwidth + (int)((x[i] - myRealArea.X) / myRealArea.Width * (myCanvas.Width-ylabelwidth));
                myGraphics.DrawLine(Pens.Black, xv, xlabelheight, xv, xlabelheight - 4);
                if (withGridLines) myGraphics.DrawLine(Pens.LightGray, xv, clip.Y, xv, clip.Y + clip.Height);
                // Each label gets its own container, so the translate and vertical flip apply only
                // to that string and EndContainer restores the previous transform. X labels reset
                // the transform first; Y labels below build on the current one.
                GraphicsContainer st = myGraphics.BeginContainer();
                myGraphics.ResetTransform();
                myGraphics.TranslateTransform(xv, xlabelheight - 4);
                myGraphics.MultiplyTransform(new Matrix(1, 0, 0, -1, 0, 0));
                String ss = String.Format("{0:F" + digitsX + "}", x[i]);
                // The X unit is appended only to the second-to-last tick label.
                if (i == x.Count - 2)
                {
                    if (unitX.Length > 0)
                    {
                        ss += " " + unitX;
                    }
                }
                myGraphics.DrawString(ss, myFont, Brushes.Black,0,0,sfx);
                myGraphics.EndContainer(st);
            }
            // Y labels are right-aligned and centred on their tick, ending 4 px left of the plot
            // edge.
            sfy.Alignment = StringAlignment.Far;
            sfy.LineAlignment = StringAlignment.Center;
            for (int i = 0; i < y.Count; i++)
            {
                // Same mapping vertically, measured down from the top label row. The loop stops at
                // the first value mapping above pixel 0 or beyond 10000.
                int yv = xlabelheight + (int)((y[i] - myRealArea.Y) / myRealArea.Height * (myCanvas.Height-xlabelheight) );
                if (yv < 0) { break; }
                if (yv > 10000) { break; }
                myGraphics.DrawLine(Pens.Black, ylabelwidth - 4, yv, ylabelwidth, yv);
                if (withGridLines) myGraphics.DrawLine(Pens.LightGray, clip.X, yv, clip.X + clip.Width, yv);
                GraphicsContainer st = myGraphics.BeginContainer();
                myGraphics.TranslateTransform(ylabelwidth - 4, yv);
                myGraphics.MultiplyTransform(new Matrix(1, 0, 0, -1, 0, 0));
                string ss = String.Format("{0:F" + digitsY + "}",y[i]);
                if (unitY.Length > 0)
                {
                    ss += " " + unitY;
                }
                myGraphics.DrawString(ss, myFont, Brushes.Black,0,0,sfy);
                myGraphics.EndContainer(st);
            }
            myGraphics.DrawRectangle(Pens.Black, clip);
        }
        
        public Font Font
        {
            get { return myFont; }
            set { myFont = value; }
        }

        public Rectangle Clip
        {
            get { return clip; }
        }

        /// <summary>
        /// Setting a different value reruns update at once; setting the same value does nothing.
        /// </summary>
        public bool ForceSameIntervall
        {
            get { return forceSameIntervall; }
            set { 
                if (forceSameIntervall != value)
                {
                    forceSameIntervall = value;
                    update(); 
                } 
            }
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the tick lists that Paint draws from.
        /// </summary>
        public float[] X
        {
            get
            {
                return x.ToArray();
            }
        }

        public float[] Y
        {
            get
            {
                return y.ToArray();
            }
        }

        public bool WithGridLines
        {
            get
            { 
                return withGridLines; 
            }
            set
            {
                withGridLines = value;
            }    
        }

        /// <summary>
        /// Label suffix, where empty means none; it is read on each update and Paint.
        /// </summary>
        public String UnitX
        {
            get
            {
                return unitX;
            }
            set
            {
                unitX = value;
            }
        }
        public String UnitY
        {
            get
            {
                return unitY;
            }
            set
            {
                unitY = value;
            }
        }

        private Rectangle myCanvas;
        private RectangleF myRealArea;
        private Font myFont;
        private bool forceSameIntervall = false;

        private bool withGridLines = false;

        private String unitX = "";
        private String unitY = "";

        private float marginX = 1.5f;
        private float marginY = 1.5f;

        private List<float> x;
        private List<float> y;
        private int digitsX = 0;
        private int digitsY = 0;
        private int xlabelheight;
        private int ylabelwidth;
        private Graphics myGraphics;
        private Rectangle clip;

        public Rectangle xAxisClip;
        public Rectangle yAxisClip;
    }
}
