/*
 * Draws one equalizer filter's frequency response as a WPF shape with drag handles, and keeps the
 * shape next to its Filter model. A caller passes the chart rectangle to RefreshDrawing, which
 * hands the rectangle's size and margins to a BackgroundWorker. The worker generates the filter's
 * response and turns it into a space-separated point string. The completion handler, raised back
 * on the creating thread, parses that string into the shape's Points, places the handles and sets
 * visibility. Property setters do not redraw anything themselves; they only raise Refresh.
 * ValuesRefreshed reports a drawing that has been fully applied.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ObveVan.DALROTO.Views.Devices.EQ.Filters;
using System.ComponentModel;

namespace ObveVan.DALROTO.Views.Devices.EQ.FilterDrawings
{
    /// <summary>
    /// Subclasses supply CenterFrequency and Bypass as their own dependency properties. The
    /// FilterType they pass to the constructor chooses both the shape and the filter model.
    /// </summary>
    public abstract class FilterDrawing : Control
    {
        /// <summary>
        /// For ParametricEQ this is a filled Polygon; for the other types it is a Polyline. Both
        /// readonly fields are assigned only inside the constructor's switch, so a FilterType not
        /// listed there leaves drawing and filter null.
        /// </summary>
        public readonly Shape drawing;
        public readonly Filter filter;
        public readonly Rectangle CenterSquare;
        /// <summary>
        /// The bandwidth handles are created only for ParametricEQ and stay null for every other
        /// type. The completion handler touches them only inside its ParametricEQ branch.
        /// </summary>
        public readonly Ellipse LeftBandwidth;
        public readonly Ellipse RightBandwidth;
        /// <summary>
        /// This is the fill restored whenever a filter is not greyed out, and FilterColor replaces
        /// it. The grey brush is static, so every instance shares it.
        /// </summary>
        private SolidColorBrush _DrawingFill_Default = new SolidColorBrush();
        private static SolidColorBrush _DrawingFill_GrayedOut = new SolidColorBrush(Colors.LightGray);
        private BackgroundWorker computeBGW;
        public event ValuesRefreshedHandler ValuesRefreshed;
        /// <summary>
        /// Set to false when RefreshDrawing starts and back to true only at the end of a full
        /// completion pass. The greyed-out branches return early and leave it false.
        /// </summary>
        private bool refreshed = false;
        /// <summary>
        /// All three flags start true. Each setter below stores the new value and then calls
        /// RefreshMe.
        /// </summary>
        private bool _drag = true;
        private bool _show = true;
        private bool _refresh = true;
        public bool Refreshed { get { return refreshed; } }
        public abstract int CenterFrequency { get; set; }
        public abstract bool Bypass { get; set; }
        public static readonly DependencyProperty EQBypassProperty =
             DependencyProperty.Register("EQBypass", typeof(bool), typeof(FilterDrawing),
             new PropertyMetadata(OnEQBypassValueChanged));
        /// <summary>
        /// A change of EQBypass only raises Refresh. The grey-out rule reads EQBypass again the
        /// next time a drawing completes.
        /// </summary>
        static void OnEQBypassValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((FilterDrawing)obj).RefreshMe();
        }
        public bool EQBypass
        {
            get { return (bool)GetValue(EQBypassProperty); }
            set
            {
                SetValue(EQBypassProperty, value);
            }
        }
        public bool AllowDrag
        {
            get { return _drag; }
            set
            {
                _drag = value;
                RefreshMe();
            }
        }
        public bool ShowFilter
        {
            get { return _show; }
            set
            {
                _show = value;
                RefreshMe();
            }
        }
        public bool AllowRefresh
        {
            get { return _refresh; }
            set
            {
                // Storing the value before RefreshMe means that setting AllowRefresh to true
                // raises Refresh at once. Setting it to false also silences the Refresh that every
                // other property would raise.
                _refresh = value;
                RefreshMe();
            }
        }
        public event RefreshEventHandler Refresh;
        /// <summary>
        /// Raises Refresh only when a handler is attached and AllowRefresh is true. Nothing is
        /// recomputed here; recomputing happens only through RefreshDrawing.
        /// </summary>
        protected virtual void RefreshMe()
        {
            if (Refresh != null && AllowRefresh)
            {
                Refresh(this);
            }
        }
        public FilterDrawing(FilterType type, Color filterColor)
        {
            // The grey brush is static, so each new instance sets its opacity again, always to
            // 0.5.
            _DrawingFill_GrayedOut.Opacity = .50;
            // One half-transparent white brush is shared by the centre square and both bandwidth
            // handles.
            SolidColorBrush Fill_White = new SolidColorBrush(Colors.White);
            Fill_White.Opacity = .50;

            CenterSquare = new Rectangle();
            // The handles are 10 by 10, which is why the completion handler subtracts 5 from a
            // point's coordinates to centre a handle on it.
            CenterSquare.Width = 10;
            CenterSquare.Height = 10;
            CenterSquare.Stroke = System.Windows.Media.Brushes.White;
            CenterSquare.Fill = Fill_White;
            CenterSquare.Cursor = Cursors.Hand;

            switch (type)
            {
                case FilterType.ParametricEQ:
                    {
                        drawing = new Polygon();
                        filter = new ParametricEQ();
                        drawing.Stroke = new SolidColorBrush(filterColor);
                        drawing.StrokeThickness = 1;
                        SolidColorBrush Fill = new SolidColorBrush(filterColor);
                        Fill.Opacity = 0.50;
                        drawing.Fill = Fill;
                        _DrawingFill_Default = Fill;
                        LeftBandwidth = new Ellipse();
                        LeftBandwidth.Width = 10;
                        LeftBandwidth.Height = 10;
                        LeftBandwidth.Stroke = System.Windows.Media.Brushes.White;
                        LeftBandwidth.Fill = Fill_White;
                        LeftBandwidth.Cursor = Cursors.Hand;

                        RightBandwidth = new Ellipse();
                        RightBandwidth.Width = 10;
                        RightBandwidth.Height = 10;
                        RightBandwidth.Stroke = System.Windows.Media.Brushes.White;
                        RightBandwidth.Fill = Fill_White;
                        RightBandwidth.Cursor = Cursors.Hand;
                        break;
                    }
                case FilterType.LowPass:
                    {
                        drawing = new Polyline();
                        drawing.Stroke = new SolidColorBrush(filterColor);
                        drawing.StrokeThickness = 2;
                        filter = new LowPass();
                        break;
                    }
                case FilterType.HighPass:
                    {
                        drawing = new Polyline();
                        drawing.Stroke = new SolidColorBrush(filterColor);
                        drawing.StrokeThickness = 2;
                        filter = new HighPass();
                        break;
                    }
                case FilterType.LowShelf:
                    {
                        drawing = new Polyline();
                        drawing.Stroke = new SolidColorBrush(filterColor);
                        drawing.StrokeThickness = 2;
                        filter = new LowShelf();
                        break;
                    }
                case FilterType.HighShelf:
                    {
                        drawing = new Polyline();
                        drawing.Stroke = new SolidColorBrush(filterColor);
                        drawing.StrokeThickness = 2;
                        filter = new HighShelf();
                        break;
                    }
            }
            // This calls the subclass override from inside the base constructor. The switch has
            // already assigned filter, which the override casts to its concrete filter type.
            Bypass = true;
        }
        public Color FilterColor
        {
            get
            {
                // Blue is returned only when no drawing was created.
                if (drawing != null)
                    return ((SolidColorBrush)drawing.Stroke).Color;
                else
                    return Colors.Blue;
            }
            set
            {
                if (drawing != null)
                {
                    // Replacing the brushes also resets _DrawingFill_Default, so the next redraw
                    // that is not greyed out uses the new colour at half opacity.
                    drawing.Stroke = new SolidColorBrush(value);
                    drawing.Fill = new SolidColorBrush(value);
                    drawing.Fill.Opacity = 0.5;
                    _DrawingFill_Default = drawing.Fill as SolidColorBrush;
                }
            }
        }
        BackgroundWorker ComputeBGW
        {
            get
            {
                // The worker is created lazily, so RefreshDrawing can abandon a busy worker by
                // nulling this field and get a fresh one on the next access.
                if (computeBGW == null)
                {
                    computeBGW = new BackgroundWorker();
                    computeBGW.WorkerSupportsCancellation = true;
                    computeBGW.DoWork += ComputeBGW_DoWork;
                    computeBGW.RunWorkerCompleted += ComputeBGW_RunWorkerCompleted;
                }
                return computeBGW;
            }
        }
        void ComputeBGW_DoWork(object sender, DoWorkEventArgs e)
        {
            var bgw = sender as BackgroundWorker;
            // The argument order is width, height, left, top, right, bottom, matching the array
            // RefreshDrawing packs.
            double width = (e.Argument as double[])[0];
            double height = (e.Argument as double[])[1];
            double left = (e.Argument as double[])[2];
            double top = (e.Argument as double[])[3];
            double right = (e.Argument as double[])[4];
            double bottom = (e.Argument as double[])[5];
            string RspStr = "";

            int I = 1, step = 20;
            // ParametricEQ and LowShelf begin with a point at the left edge at 0 dB, which anchors
            // the curve to the baseline on the left.
            if (filter is ParametricEQ || filter is LowShelf)
                RspStr = RspStr + left.ToString() + " " + ResponsePosition(0, top, height).ToString() + " ";
            filter.GenerateResponse();
            // Each value in Response is paired with the next value of step, so the number of
            // points equals the length of Response.
            foreach (double r in this.filter.Response)
            {
                // Cancellation is checked once per point. A cancelled run sets no Result, and the
                // completion handler then leaves everything unchanged.
                if (bgw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                // When step reaches a power of ten, the Log10 test finds a whole number and the
                // increment grows tenfold. Points therefore fall at 20 to 99 in steps of 1, 100 to
                // 990 in steps of 10, 1000 to 9900 in steps of 100, and then in steps of 1000.
                if (Math.Truncate(Math.Log10(step)) == Math.Log10(step))
                    I *= 10;
                // The numbers are written with the current culture's ToString, so the decimal
                // separator may be a comma; the completion handler deals with that.
                RspStr = RspStr + FrequencyPosition(step, width, left).ToString() + " " + ResponsePosition(r, top, height).ToString() + " ";
                step += I;
            }
            // ParametricEQ and HighShelf end with a point on the right edge at 0 dB, which closes
            // the shape on the right side.
            if (filter is ParametricEQ || filter is HighShelf)
                RspStr = RspStr + (left + width).ToString() + " " + ResponsePosition(0, top, height).ToString() + " ";
            if (!e.Cancel)
            {
                // The original argument array is passed along with the string, so the completion
                // handler positions the handles with the same geometry.
                e.Result = new object[] { RspStr, e.Argument };
            }
        }
        void ComputeBGW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run leaves the shape, the handles and refreshed untouched.
            if (!e.Cancelled)
            {
                PointCollection points = null;
                // Replacing commas turns a comma-decimal string such as "20,5 160,25" into "20.5
                // 160.25" before parsing. If that parse throws, the unchanged string is parsed
                // instead, and a failure there is not caught.
                try { points = PointCollection.Parse(((e.Result as object[])[0] as string).Replace(",", ".")); }
                catch { points = PointCollection.Parse((e.Result as object[])[0] as string); }
                double width = ((e.Result as object[])[1] as double[])[0];
                double height = ((e.Result as object[])[1] as double[])[1];
                double left = ((e.Result as object[])[1] as double[])[2];
                double top = ((e.Result as object[])[1] as double[])[3];
                double right = ((e.Result as object[])[1] as double[])[4];
                double bottom = ((e.Result as object[])[1] as double[])[5];

                if (drawing is System.Windows.Shapes.Polygon)
                    ((System.Windows.Shapes.Polygon)drawing).Points = points;
                else if (drawing is System.Windows.Shapes.Polyline)
                    ((System.Windows.Shapes.Polyline)drawing).Points = points;

                // The centre handle sits on the curve at the centre frequency. Its response is
                // calculated directly rather than taken from the point list.
                int freq = filter.CenterFrequency;
                double response = filter.CalculateResponse(freq);
                Point HotSpot = new Point(FrequencyPosition(freq, width, left), ResponsePosition(response, top, height));
                CenterSquare.Margin = new Thickness(HotSpot.X - 5, HotSpot.Y - 5, 0, 0);
                if (filter is ParametricEQ)
                {
                    // The bandwidth handles take their x positions from the two -3 dB frequencies
                    // but share the centre handle's y.
                    int[] freqs = ((ParametricEQ)filter).Minus3dB_Frequencies();
                    double LeftEdge = FrequencyPosition(freqs[0], width, left);
                    double RightEdge = FrequencyPosition(freqs[1], width, left);
                    LeftBandwidth.Margin = new Thickness(LeftEdge - 5, HotSpot.Y - 5, 0, 0);
                    RightBandwidth.Margin = new Thickness(RightEdge - 5, HotSpot.Y - 5, 0, 0);
                    LeftBandwidth.Visibility = (filter.Bypass || !AllowDrag || !ShowFilter) ? Visibility.Collapsed : Visibility.Visible;
                    RightBandwidth.Visibility = (filter.Bypass || !AllowDrag || !ShowFilter) ? Visibility.Collapsed : Visibility.Visible;

                    // When the whole EQ or this filter is bypassed but the gain is non-zero, a
                    // visible filter is drawn greyed and its centre handle stays draggable. This
                    // path returns before refreshed is set and before ValuesRefreshed is raised.
                    // With zero gain, or with ShowFilter false, control falls through to the
                    // normal rules, which hide the shape when filter.Bypass is set.
                    if ((EQBypass || filter.Bypass) && ((ParametricEQ)filter).Gain != 0)
                    {
                        if (ShowFilter)
                        {
                            drawing.Fill = _DrawingFill_GrayedOut;
                            drawing.Visibility = Visibility.Visible;
                            if (AllowDrag)
                            {
                                CenterSquare.Visibility = Visibility.Visible;
                            }
                            return;
                        }
                    }
                    drawing.Fill = _DrawingFill_Default;
                    CenterSquare.Visibility = (filter.Bypass || !AllowDrag || !ShowFilter) ? Visibility.Collapsed : Visibility.Visible;
                    drawing.Visibility = (filter.Bypass || !ShowFilter) ? Visibility.Collapsed : Visibility.Visible;
                }
                else if (filter is LowShelf)
                {
                    // The low shelf uses the same grey-out rule as the parametric branch, but has
                    // no bandwidth handles to place.
                    if ((EQBypass || filter.Bypass) && ((LowShelf)filter).Gain != 0)
                    {
                        if (ShowFilter)
                        {
                            drawing.Fill = _DrawingFill_GrayedOut;
                            drawing.Visibility = Visibility.Visible;
                            if (AllowDrag)
                            {
                                CenterSquare.Visibility = Visibility.Visible;
                            }
                            return;
                        }
                    }
                    drawing.Fill = _DrawingFill_Default;
                    CenterSquare.Visibility = (filter.Bypass || !AllowDrag || !ShowFilter) ? Visibility.Collapsed : Visibility.Visible;
                    drawing.Visibility = (filter.Bypass || !ShowFilter) ? Visibility.Collapsed : Visibility.Visible;
                }
                else if (filter is HighShelf)
                {
                    // The high shelf uses the same grey-out rule as the low shelf.
                    if ((EQBypass || filter.Bypass) && ((HighShelf)filter).Gain != 0)
                    {
                        if (ShowFilter)
                        {
                            drawing.Fill = _DrawingFill_GrayedOut;
                            drawing.Visibility = Visibility.Visible;
                            if (AllowDrag)
                            {
                                CenterSquare.Visibility = Visibility.Visible;
                            }
                            return;
                        }
                    }
                    drawing.Fill = _DrawingFill_Default;
                    CenterSquare.Visibility = (filter.Bypass || !AllowDrag || !ShowFilter) ? Visibility.Collapsed : Visibility.Visible;
                    drawing.Visibility = (filter.Bypass || !ShowFilter) ? Visibility.Collapsed : Visibility.Visible;
                }
                else
                {
                    // Pass filters never take the grey path, so bypass simply collapses the shape
                    // and its handle.
                    CenterSquare.Visibility = (filter.Bypass || !AllowDrag || !ShowFilter) ? Visibility.Collapsed : Visibility.Visible;
                    drawing.Visibility = (filter.Bypass || !ShowFilter) ? Visibility.Collapsed : Visibility.Visible;
                }
                // This point is reached only by results that were not greyed out. Handlers of
                // ValuesRefreshed see the final Points and handle positions.
                refreshed = true;
                if (ValuesRefreshed != null)
                {
                    ValuesRefreshed(this);
                }
            }
        }
        public void RefreshDrawing(Rectangle chartRect)
        {
            // RunWorkerAsync throws on a worker that is still busy. A running computation is
            // therefore cancelled and dropped, and the getter then creates a new worker.
            if (ComputeBGW.IsBusy)
            {
                computeBGW.CancelAsync();
                computeBGW.Dispose();
                computeBGW = null;
            }
            refreshed = false;
            // The rectangle's Width and Height give the plot size, and its Margin gives the plot's
            // offset inside the parent.
            ComputeBGW.RunWorkerAsync(new double[] { chartRect.Width, chartRect.Height, chartRect.Margin.Left, chartRect.Margin.Top, chartRect.Margin.Right, chartRect.Margin.Bottom });
        }
        /// <summary>
        /// Maps a frequency to x on a log scale that spans three decades across the width. 20 Hz
        /// lands exactly on left, because Log10(20) - 1 equals Log10(2). Example: width 301 gives a
        /// decade of about 100.08, so 200 Hz falls at left + 100.08 and 20000 Hz at left + 300.25.
        /// The frequency must be positive, because Log10(0) is negative infinity.
        /// </summary>
        double FrequencyPosition(int Frequency, double width, double left)
        {
            double fullWidth = width * 4 / 3;
            double decade = (fullWidth - 1) / 4;
            double start = left - Math.Log10(2) * decade;
            return start + (Math.Log10(Frequency) - 1) * decade;
        }
        /// <summary>
        /// Maps a dB value to y. 0 dB sits a third of the way down, and each dB is (height - 1) /
        /// 48, so +16 dB reaches top and -32 dB reaches top + height - 1. Example: height 481 puts
        /// 0 dB at top + 160 and +6 dB at top + 100.
        /// </summary>
        double ResponsePosition(double Response, double top, double height)
        {
            double d = (height - 1) / 3;
            double e = (height - 1) / 48;
            return top + d - (Response * e);
        }
        public static readonly DependencyProperty AllowUpdateProperty =
             DependencyProperty.Register("AllowUpdate", typeof(bool), typeof(FilterDrawing));
        /// <summary>
        /// The getter returns true whatever value was set, and the setter only stores the
        /// dependency property value. Subclass setters that test AllowUpdate therefore take their
        /// SetValue branch.
        /// </summary>
        public bool AllowUpdate
        {
            get { return true; }
            set { SetValue(AllowUpdateProperty, value); }
        }
    }
}
