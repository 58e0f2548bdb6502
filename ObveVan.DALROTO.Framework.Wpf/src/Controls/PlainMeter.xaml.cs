/*
 * Draws a segmented level meter: separator lines on a canvas split the control into one segment
 * per integer step between Minimum and Maximum, and a cover rectangle sized from Level marks the
 * current level. ArrangeLines sizes the control from the segment count, redraws the lines and then
 * calls ArrangeRectangle, and the orientation, direction, range, bulb-size and free-dimension
 * setters call it. A Level change calls ArrangeRectangle alone. The size along the meter's axis is
 * derived, so MeterWidth can be set only when vertical and MeterHeight only when horizontal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    public partial class PlainMeter : UserControl
    {
        public enum MeterDirection
        {
            UpOrRight,
            DownOrLeft
        }
        private Orientation orientation = Orientation.Vertical;
        /// <summary>
        /// The defaults give 35 segments (0 minus -35); the Minimum and Maximum setters keep min
        /// below max.
        /// </summary>
        private int min = -35;
        private int max = 0;
        /// <summary>
        /// Pixels per segment; each segment also takes BorderThickness.Bottom for its separator
        /// line.
        /// </summary>
        private int bulbSize = 2;
        private MeterDirection direction = MeterDirection.DownOrLeft;        
        private int width = 100;
        private int height = 100;

        public PlainMeter()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty LevelProperty =
            DependencyProperty.Register("Level", typeof(int), typeof(PlainMeter),
            new PropertyMetadata(0, OnLevelValueChanged));

        /// <summary>
        /// Routes changes that bypass the CLR setter, such as binding updates, through Level's
        /// setter; there the value already matches, so only ArrangeRectangle runs.
        /// </summary>
        static void OnLevelValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            PlainMeter plainMeter = (PlainMeter)obj;
            int level = (int)args.NewValue;

            plainMeter.Level = level;
        }

        public Orientation MeterOrientation
        {
            get { return orientation; }
            set { orientation = value; ArrangeLines(); }
        }
        public MeterDirection Direction
        {
            get { return direction; }
            set { direction = value; ArrangeLines(); }
        }
        public int Minimum
        {
            get { return min; }
            set { if (value < max) { min = value; ArrangeLines(); } }
        }
        public int Maximum
        {
            get { return max; }
            set { if (value > min) { max = value; ArrangeLines(); } }
        }
        public int Level
        {
            get { return (int)GetValue(LevelProperty); }
            // SetValue runs only when the value differs, but ArrangeRectangle runs every time, so
            // a direct set redraws both from the callback and here.
            set { if ((int)GetValue(LevelProperty) != value) SetValue(LevelProperty, value); this.ArrangeRectangle(); }
        }
        public int BulbSize
        {
            get { return bulbSize; }
            set { if (value > 0) { bulbSize = value; ArrangeLines(); } }
        }
        public int MeterWidth
        {
            get
            {
                if (orientation == Orientation.Vertical)
                    return width;
                else
                {
                    // Length along the axis is segments times bulb size plus the whole-pixel part
                    // of the bottom border, e.g. 35 × (2 + 1) = 105.
                    int meterBotPoints = Math.Abs(max - min);
                    return (meterBotPoints) * bulbSize + meterBotPoints * (int)BorderThickness.Bottom;
                }
            }
            set
            {
                // The cross-axis width of a vertical meter is free; in horizontal orientation the
                // width is derived, so the assignment is ignored.
                if (orientation == Orientation.Vertical && value >= 0)
                    if (width != value)
                    {
                        width = value;
                        ArrangeLines();
                    }
            }
        }
        public int MeterHeight
        {
            get
            {
                if (orientation == Orientation.Horizontal)
                    return height;
                else
                {
                    int meterPoints = Math.Abs(max - min);
                    // Same derivation as the horizontal MeterWidth, applied to the vertical axis.
                    return (meterPoints ) * bulbSize + meterPoints * (int)BorderThickness.Bottom;
                }
            }
            set
            {
                // The cross-axis height of a horizontal meter is free; in vertical orientation the
                // assignment is ignored.
                if (orientation == Orientation.Horizontal && value >= 0)
                    if (height != value)
                    {
                        height = value;
                        ArrangeLines();
                    }
            }
        }

        private void ArrangeLines()
        {
            // Brings the control's Height and Width in line with the meter sizes before lines are
            // placed, and keeps the height and width fields equal to them.
            if (Height != MeterHeight)
            {
                Height = MeterHeight;
                height = MeterHeight;
            }
            if (Width != MeterWidth)
            {
                Width = MeterWidth;
                width = MeterWidth;
            }
            
            //remove all lines
            for (int i = 0; i < meterCanvas.Children.Count; i++)
            {
                // Old separators are removed by index, stepping back after each removal so the
                // next child isn't skipped; children that are not Line shapes stay.
                UIElement line = meterCanvas.Children[i];
                if (line is System.Windows.Shapes.Line)
                {
                    meterCanvas.Children.RemoveAt(i);
                    i--;
                }
            }


            int numOfLines = Math.Abs(max - min);
            Point linestart = new Point(0, 0);
            Point lineend = new Point(0, 0);
            Point linediff = new Point(0, 0);

            switch (orientation)
            {
                case Orientation.Vertical:
                    linestart = new Point(0, 0);
                    lineend = new Point(width - 1, 0);
                    // Each successive line moves by one segment plus its line thickness; vertical
                    // meters draw lines across the width, horizontal ones down the height, one
                    // pixel short.
                    linediff = new Point(0, bulbSize + BorderThickness.Bottom);
                    break;
                case Orientation.Horizontal:
                    linestart = new Point(0, 0);
                    lineend = new Point(0, height - 1);
                    linediff = new Point(bulbSize + BorderThickness.Bottom, 0);
                    break;
            }
            // Starting at i = 1 and stopping before numOfLines gives n segments n - 1 inner
            // separators; 35 segments get 34 lines, the last at 34 × 3 = 102 for bulb 2 and border
            // 1.
            for (int i = 1; i < numOfLines; i++)
            {
                System.Windows.Shapes.Line l = new System.Windows.Shapes.Line();
                l.StrokeThickness = BorderThickness.Bottom;
                l.Visibility = Visibility.Visible;
                l.Stroke = this.BorderBrush;
                l.X1 = linestart.X + linediff.X * i;
                l.Y1 = linestart.Y + linediff.Y * i;
                l.X2 = lineend.X + linediff.X * i;
                l.Y2 = lineend.Y + linediff.Y * i;
                meterCanvas.Children.Add(l);
            }
            ArrangeRectangle();
        }

        private void ArrangeRectangle()
        {
            // offset is the pixel length of the segments between Level and Maximum, e.g. Maximum
            // 0, Level -10, bulb 2 and border 1 give 30.
            int level = Level;
            int offset = 0;

            switch (orientation)
            {
                case Orientation.Horizontal:

                    // Horizontal: DownOrLeft runs the rectangle from the left edge and shortens it
                    // by offset; UpOrRight starts it offset pixels in and runs it to the right
                    // edge.
                    switch (direction)
                    {
                        case MeterDirection.DownOrLeft:
                            offset = (int)(Math.Abs(max - level) * (bulbSize + BorderThickness.Bottom));
                            coverRect.Margin = new Thickness(0, 0, 0, 0);
                            coverRect.Width = this.Width - offset;
                            coverRect.Height = this.Height;
                            break;
                        case MeterDirection.UpOrRight:
                            offset = (int)(Math.Abs(max - level) * (bulbSize + BorderThickness.Bottom));
                            coverRect.Margin = new Thickness(offset, 0, 0, 0);
                            coverRect.Width = this.Width - offset;
                            coverRect.Height = this.Height - 1;
                            break;
                    }
                    break;

                case Orientation.Vertical:

                    // Vertical: DownOrLeft pushes the rectangle down by offset and fills to one
                    // pixel above the bottom; UpOrRight starts at the top and ends offset pixels
                    // above the bottom. With offset 30 and Height 105 that is top 30 with height
                    // 74, or top 0 with height 75.
                    switch (direction)
                    {
                        case MeterDirection.DownOrLeft:
                            offset = (int)(Math.Abs(max - level) * (bulbSize + BorderThickness.Bottom));
                            coverRect.Margin = new Thickness(0, offset, 0, 0);
                            coverRect.Width = Width - 1;
                            coverRect.Height = Height - offset - 1;
                            break;
                        case MeterDirection.UpOrRight:
                            offset = (int)(Math.Abs(max - level) * (bulbSize + BorderThickness.Bottom));
                            coverRect.Margin = new Thickness(0, 0, 0, 0);
                            coverRect.Width = Width - 1;
                            coverRect.Height = Height - offset;
                            break;
                    }
                    break;
            }
        }
    }
}
