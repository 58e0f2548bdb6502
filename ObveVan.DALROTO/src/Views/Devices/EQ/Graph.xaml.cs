/*
 * Draws an equalizer response chart on a canvas and lets the user edit filters by dragging their
 * handles. The constructor registers twenty filter drawings under string keys. Each drawing's
 * shapes are named after its key plus a suffix, and the mouse handlers strip that suffix to find
 * the drawing again. A drag runs in three steps: mouse-down freezes updates and records the grip
 * offset; mouse-move turns the pointer into frequency, gain or bandwidth through the log-frequency
 * and linear-dB mappings; mouse-up or mouse-leave re-enables updates and copies the filter's
 * values back into the drawing. Once every drawing reports refreshed, the responses of active
 * filters are summed into one summation polyline, and resizing recomputes chart rectangle,
 * gridlines, labels and filter shapes in that order.
 */
using ObveVan.DALROTO.Views.Devices.EQ.FilterDrawings;
using ObveVan.DALROTO.Views.Devices.EQ.Filters;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ObveVan.DALROTO.Views.Devices.EQ;
using System.Windows.Markup;
using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device;
using ObveVan.DALROTO.Utilities;
using ObveVan.DALROTO.ObjectsViewModel;

namespace ObveVan.DALROTO.Views.Devices.EQ
{
    /// <summary>
    /// Interaction logic for Graph.xaml
    /// </summary>
    public partial class Graph : Canvas
    {
        /// <summary>
        /// Ten colours: index 0 and 9 go to the low and high shelves, 1 to 8 to the user parametric
        /// bands, and the group bands take every other one from 1 to 7.
        /// </summary>
        public static readonly Color[] EQColors = new Color[] { Colors.LightPink, Colors.HotPink, Colors.Red, Colors.Orange, Colors.Yellow, Colors.Green, Colors.Turquoise, Colors.RoyalBlue, Colors.BlueViolet, Colors.Purple };
        /// <summary>
        /// True from a mouse-down on a handle until mouse-up, mouse-leave, or a move with the left
        /// button already released.
        /// </summary>
        private bool dragging = false;
        private Dictionary<string, FilterDrawing> filters;
        /// <summary>
        /// The grabbed centre square or bandwidth ellipse; mouse-move gives dragSquare priority
        /// when both are set.
        /// </summary>
        private Rectangle dragSquare;
        private Ellipse dragEllipse;
        /// <summary>
        /// Pointer position inside the grabbed handle at mouse-down, subtracted during moves so the
        /// handle keeps its grip point instead of snapping its corner to the cursor.
        /// </summary>
        private Point mouseDSOffset;
        private bool allowDragging = true;
        private bool showLabels = true;
        /// <summary>
        /// Group filters start hidden and user filters shown, but the constructor never runs these
        /// setters, so the defaults do not reach the drawings until a caller assigns the
        /// properties.
        /// </summary>
        private bool showGroupFilters = false;
        private bool showUserFilters = true;
        private uint summationThickness = 5;

        /// <summary>
        /// The eight user parametric drawings in band order, for callers that address bands by
        /// index; GroupPEQGraphs holds the four group bands the same way.
        /// </summary>
        public ParametricEQDrawing[] PEQGraphs;
        public ParametricEQDrawing[] GroupPEQGraphs;
        public Graph()
            : base()
        {
            // Each AddNewFilter call gives a drawing its key. The key must be unique and must not
            // contain CS, LB or RB, because the handlers rebuild it by removing those substrings
            // from shape names.
            InitializeComponent();
            filters = new Dictionary<string, FilterDrawing>();

            lowShelf.FilterColor = EQColors[0];
            highShelf.FilterColor = EQColors[9];
            AddNewFilter(lowShelf, "LowShelf");
            AddNewFilter(highShelf, "HighShelf");
            AddNewFilter(highPass, "HighPass");
            AddNewFilter(lowPass, "LowPass");

            eq1.FilterColor = EQColors[1];
            eq2.FilterColor = EQColors[2];
            eq3.FilterColor = EQColors[3];
            eq4.FilterColor = EQColors[4];
            eq5.FilterColor = EQColors[5];
            eq6.FilterColor = EQColors[6];
            eq7.FilterColor = EQColors[7];
            eq8.FilterColor = EQColors[8];
            AddNewFilter(eq1, "EQ1");
            AddNewFilter(eq2, "EQ2");
            AddNewFilter(eq3, "EQ3");
            AddNewFilter(eq4, "EQ4");
            AddNewFilter(eq5, "EQ5");
            AddNewFilter(eq6, "EQ6");
            AddNewFilter(eq7, "EQ7");
            AddNewFilter(eq8, "EQ8");
            PEQGraphs = new ParametricEQDrawing[] { eq1, eq2, eq3, eq4, eq5, eq6, eq7, eq8 };

            groupLowShelf.FilterColor = EQColors[0];
            groupHighShelf.FilterColor = EQColors[9];
            AddNewFilter(groupLowShelf, "GroupLowShelf");
            AddNewFilter(groupHighShelf, "GroupHighShelf");
            AddNewFilter(groupHighPass, "GroupHighPass");
            AddNewFilter(groupLowPass, "GroupLowPass");

            groupEQ1.FilterColor = EQColors[1];
            groupEQ2.FilterColor = EQColors[3];
            groupEQ3.FilterColor = EQColors[5];
            groupEQ4.FilterColor = EQColors[7];
            AddNewFilter(groupEQ1, "GroupEQ1");
            AddNewFilter(groupEQ2, "GroupEQ2");
            AddNewFilter(groupEQ3, "GroupEQ3");
            AddNewFilter(groupEQ4, "GroupEQ4");
            GroupPEQGraphs = new ParametricEQDrawing[] { groupEQ1, groupEQ2, groupEQ3, groupEQ4 };

            SummationLine.StrokeThickness = SummationThickness;
            // The summation line sits at z-index 99, one below the handles at 100, so it draws
            // over children left at the default index but never covers a handle that must stay
            // clickable.
            Panel.SetZIndex(SummationLine, 99);
        }

        /// <summary>
        /// Ends a drag when the pointer leaves the canvas, committing like Graph_MouseUp. Updates
        /// are re-enabled and the drawing's centre frequency and gain (or bandwidth) are reassigned
        /// from the filter's own values, so the drawing shows what the filter holds rather than the
        /// last pointer-derived value.
        /// </summary>
        private void Graph_MouseLeave(object sender, MouseEventArgs e)
        {
            if (dragging)
            {
                if(dragSquare != null)
                {
                    // Replace removes every CS in the name, so EQ3CS becomes the key EQ3; a key
                    // that itself contained CS would not be found and the indexer would throw.
                    string filterName = dragSquare.Name.Replace("CS", "");
                    FilterDrawing fD = filters[filterName];
                    fD.AllowUpdate = true;
                    fD.CenterFrequency = fD.filter.CenterFrequency;
                    if (fD.filter is ParametricEQ)
                    {
                        ((ParametricEQDrawing)fD).Gain = ((ParametricEQ)((ParametricEQDrawing)fD).filter).Gain;
                    }
                    else if (fD.filter is HighShelf)
                    {
                        ((HighShelfDrawing)fD).Gain = ((HighShelf)((HighShelfDrawing)fD).filter).Gain;
                    }
                    else if (fD.filter is LowShelf)
                    {
                        ((LowShelfDrawing)fD).Gain = ((LowShelf)((LowShelfDrawing)fD).filter).Gain;
                    }
                }
                else if(dragEllipse != null)
                {
                    // The suffix tells which edge was grabbed; EQ2LB and EQ2RB both map back to
                    // the key EQ2.
                    string filterName = (dragEllipse.Name.Contains("LB")) ? dragEllipse.Name.Replace("LB", "") : dragEllipse.Name.Replace("RB", "");
                    FilterDrawing fD = filters[filterName];
                    fD.AllowUpdate = true;
                    ((ParametricEQDrawing)fD).Bandwidth = ((ParametricEQ)((ParametricEQDrawing)fD).filter).Bandwidth;
                }
            }
            // Cleared unconditionally, so a leave without an active drag also drops any handle
            // reference kept from an earlier button-up.
            dragging = false;
            dragEllipse = null;
            dragSquare = null;
        }

        /// <summary>
        /// Same commit as Graph_MouseLeave, for a release anywhere on the canvas, including one
        /// that lands off the handle after a fast drag.
        /// </summary>
        private void Graph_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (dragging)
            {
                if (dragSquare != null)
                {
                    string filterName = dragSquare.Name.Replace("CS", "");
                    FilterDrawing fD = filters[filterName];
                    fD.AllowUpdate = true;
                    fD.CenterFrequency = fD.filter.CenterFrequency;
                    if (fD.filter is ParametricEQ)
                    {
                        ((ParametricEQDrawing)fD).Gain = ((ParametricEQ)((ParametricEQDrawing)fD).filter).Gain;
                    }
                    else if (fD.filter is HighShelf)
                    {
                        ((HighShelfDrawing)fD).Gain = ((HighShelf)((HighShelfDrawing)fD).filter).Gain;
                    }
                    else if (fD.filter is LowShelf)
                    {
                        ((LowShelfDrawing)fD).Gain = ((LowShelf)((LowShelfDrawing)fD).filter).Gain;
                    }
                }
                else if (dragEllipse != null)
                {
                    string filterName = (dragEllipse.Name.Contains("LB")) ? dragEllipse.Name.Replace("LB", "") : dragEllipse.Name.Replace("RB", "");
                    FilterDrawing fD = filters[filterName];
                    fD.AllowUpdate = true;
                    ((ParametricEQDrawing)fD).Bandwidth = ((ParametricEQ)((ParametricEQDrawing)fD).filter).Bandwidth;
                }
            }
            dragging = false;
            dragEllipse = null;
            dragSquare = null;
        }
        public bool AllowDrag
        {
            get
            {
                return allowDragging;
            }
            set
            {
                allowDragging = value;
                // Every registered drawing gets the flag, user and group alike.
                foreach(FilterDrawing fD in filters.Values)
                {
                    fD.AllowDrag = value;
                }
            }
        }
        public bool ShowLabels
        {
            get
            {
                return showLabels;
            }
            set
            {
                showLabels = value;
                // Acts only on TextBlock elements directly in Children; other elements are left as
                // they are.
                foreach (var child in this.Children)
                {
                    if(child is TextBlock)
                    {
                        ((TextBlock)child).Visibility = showLabels ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
        }
		public bool ShowGroupFilters
        {
            get
            {
                return showGroupFilters;
            }
            set
            {
                showGroupFilters = value;
                foreach (FilterDrawing fD in filters.Values)
                {
                    // A drawing counts as a group filter when its Name contains group in any
                    // letter case. ShowUserFilters uses the exact complement, so the two flags
                    // never act on the same drawing.
                    if (fD.Name.ToLower().Contains("group"))
                    {
                        fD.ShowFilter = value;
                    }
                }
            }
        }

        public bool ShowUserFilters
        {
            get
            {
                return showUserFilters;
            }
            set
            {
                showUserFilters = value;
                foreach (FilterDrawing fD in filters.Values)
                {
                    if (!fD.Name.ToLower().Contains("group"))
                    {
                        fD.ShowFilter = value;
                    }
                }
            }
        }

        public uint SummationThickness
        {
            get
            {
                return summationThickness;
            }
            set
            {
                summationThickness = value;
                // The null check lets the value be stored before SummationLine exists; the
                // constructor applies the stored thickness afterwards.
                if (SummationLine != null)
                {
                    SummationLine.StrokeThickness = value;
                }
            }
        }
        /// <summary>
        /// Returns the live dictionary, so callers see and can change the same instance the
        /// handlers index.
        /// </summary>
        public Dictionary<string, FilterDrawing> ChildFilters
        {
            get
            {
                return filters;
            }
            set
            {

            }
        }
        /// <summary>
        /// Registers a drawing and wires its shapes into the canvas. A null name, an empty name or
        /// a key already in the dictionary adds nothing, so a repeated call is harmless. Shapes are
        /// named key + CS for the centre square and key + LB or RB for the bandwidth handles, and
        /// every mouse handler depends on this naming to find the drawing again.
        /// </summary>
        private void AddNewFilter(FilterDrawing newDrawing, string filterName)
        {
            if (filterName == null)
                return;
            if(!filters.ContainsKey(filterName) && filterName != "")
            {
                filters.Add(filterName, newDrawing);
                
                newDrawing.drawing.Name = filterName;
                this.Children.Add(newDrawing.drawing);

                newDrawing.CenterSquare.Name = filterName + "CS";
                newDrawing.CenterSquare.MouseLeftButtonDown += new MouseButtonEventHandler(CenterSquare_MouseLeftButtonDown);
                newDrawing.CenterSquare.MouseLeftButtonUp += new MouseButtonEventHandler(CenterSquare_MouseLeftButtonUp);
                // Handles sit at z-index 100, above the summation line at 99, so they stay
                // clickable where curves overlap.
                Panel.SetZIndex(newDrawing.CenterSquare, 100);
                this.Children.Add(newDrawing.CenterSquare);

                if(newDrawing is ParametricEQDrawing)
                {
                    // Only parametric drawings get bandwidth handles; the ellipse handlers cast
                    // straight to ParametricEQDrawing and rely on this.
                    newDrawing.LeftBandwidth.Name = filterName + "LB";
                    newDrawing.LeftBandwidth.MouseDown += new MouseButtonEventHandler(Bandwidths_MouseDown); ;
                    newDrawing.LeftBandwidth.MouseUp += new MouseButtonEventHandler(Bandwidths_MouseUp);
                    this.Children.Add(newDrawing.LeftBandwidth);
                    Panel.SetZIndex(newDrawing.LeftBandwidth, 100);
                    newDrawing.RightBandwidth.Name = filterName + "RB";
                    newDrawing.RightBandwidth.MouseDown += new MouseButtonEventHandler(Bandwidths_MouseDown); ;
                    newDrawing.RightBandwidth.MouseUp += new MouseButtonEventHandler(Bandwidths_MouseUp);
                    this.Children.Add(newDrawing.RightBandwidth);
                    Panel.SetZIndex(newDrawing.RightBandwidth, 100);
                }

                //EQBypass Bindings changing dynamically
                Binding bindingEQBypass = new Binding("Value");
                // A key containing group, in any case, binds to the Value of the element named
                // GroupEQBypass; every other key binds to UserEQBypass. The binding is one-way.
                if (filterName.ToLower().Contains("group"))
                {
                    bindingEQBypass.ElementName = "GroupEQBypass";
                }
                else
                {
                    bindingEQBypass.ElementName = "UserEQBypass";
                }
                bindingEQBypass.Mode = BindingMode.OneWay;
                newDrawing.SetBinding(FilterDrawing.EQBypassProperty, bindingEQBypass);
                // ValuesRefreshed drives the summation line; Refresh asks the graph to redraw this
                // drawing against the current Chart rectangle.
                newDrawing.ValuesRefreshed += NewDrawing_ValuesRefreshed;
                newDrawing.Refresh += RefreshDrawingHandler;
            }
        }

        /// <summary>
        /// Recomputes the summation only once every registered drawing reports Refreshed, so a
        /// partly updated set of responses is never summed. One stale drawing holds back the redraw
        /// until a later event finds all drawings refreshed.
        /// </summary>
        private void NewDrawing_ValuesRefreshed(object sender)
        {
            bool refresh = true;
            lock (filters)
            {
                foreach (string f in filters.Keys)
                {
                    if (!filters[f].Refreshed)
                    {
                        refresh = false;
                        break;
                    }
                }
            }
            if (refresh == true)
            {
                RefreshSummationLine();
            }
        }

        /// <summary>
        /// Starts a centre-square drag. It records the grip offset and turns AllowUpdate off for
        /// that drawing until mouse-up or mouse-leave turns it back on.
        /// </summary>
        private void CenterSquare_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            dragSquare = (Rectangle)sender;
            mouseDSOffset = e.GetPosition(dragSquare);
            dragging = true;
            if (dragSquare != null)
            {
                string filterName = dragSquare.Name.Replace("CS", "");
                FilterDrawing fD = filters[filterName];
                fD.AllowUpdate = false;
            }
        }

        /// <summary>
        /// Commits the dragged values when the button is released over the square itself.
        /// dragSquare is left set here; Graph_MouseUp and Graph_MouseLeave are what clear it.
        /// </summary>
        private void CenterSquare_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragSquare = (Rectangle)sender;
            if (dragSquare != null)
            {
                string filterName = dragSquare.Name.Replace("CS", "");
                FilterDrawing fD = filters[filterName];
                fD.AllowUpdate = true;
                fD.CenterFrequency = fD.filter.CenterFrequency;
                if (fD.filter is ParametricEQ)
                {
                    ((ParametricEQDrawing)fD).Gain = ((ParametricEQ)((ParametricEQDrawing)fD).filter).Gain;
                }
                else if (fD.filter is HighShelf)
                {
                    ((HighShelfDrawing)fD).Gain = ((HighShelf)((HighShelfDrawing)fD).filter).Gain;
                }
                else if (fD.filter is LowShelf)
                {
                    ((LowShelfDrawing)fD).Gain = ((LowShelf)((LowShelfDrawing)fD).filter).Gain;
                }
            }
        }

        /// <summary>
        /// Starts a bandwidth drag on either edge handle, following the centre-square pattern: the
        /// drawing's AllowUpdate stays off until release.
        /// </summary>
        private void Bandwidths_MouseDown(object sender, MouseButtonEventArgs e)
        {
            dragEllipse = (Ellipse)sender;
            mouseDSOffset = e.GetPosition(dragEllipse);
            dragging = true;
            if (dragEllipse != null)
            {
                string filterName = (dragEllipse.Name.Contains("LB")) ? dragEllipse.Name.Replace("LB", "") : dragEllipse.Name.Replace("RB", "");
                FilterDrawing fD = filters[filterName];
                fD.AllowUpdate = false;
            }
        }

        /// <summary>
        /// Commits by reassigning the drawing's bandwidth from the filter; like the square handler,
        /// it leaves dragEllipse set for the canvas handlers to clear.
        /// </summary>
        private void Bandwidths_MouseUp(object sender, MouseButtonEventArgs e)
        {
            dragEllipse = (Ellipse)sender;
            if (dragEllipse != null)
            {
                string filterName = (dragEllipse.Name.Contains("LB")) ? dragEllipse.Name.Replace("LB", "") : dragEllipse.Name.Replace("RB", "");
                FilterDrawing fD = filters[filterName];
                fD.AllowUpdate = true;
                ((ParametricEQDrawing)fD).Bandwidth = ((ParametricEQ)((ParametricEQDrawing)fD).filter).Bandwidth;
            }
        }

        /// <summary>
        /// Turns the pointer into filter values while a drag is active. The pointer minus the grip
        /// offset, plus 5 pixels on each axis, is mapped to a frequency and a gain. A centre square
        /// uses both; a bandwidth handle uses only the frequency.
        /// </summary>
        private void Graph_MouseMove(object sender, MouseEventArgs e)
        {
            // A move with the left button already up ends the drag here without committing values.
            if (e.LeftButton == MouseButtonState.Released)
                dragging = false;
            if (dragging)
            {
                Point currentMouseLocation = e.GetPosition(this);
                int xFrequency = xPositionFrequency(currentMouseLocation.X - mouseDSOffset.X + 5);
                double yGain = yPositionGain(currentMouseLocation.Y - mouseDSOffset.Y + 5);
                if(dragSquare != null)
                {
                    string filterName = dragSquare.Name.Replace("CS", "");
                    FilterDrawing fD = filters[filterName];
                    // AllowRefresh stays off while frequency and gain are both assigned, and is
                    // turned back on afterwards.
                    fD.AllowRefresh = false;
                    if (fD.CenterFrequency != xFrequency)
                        fD.CenterFrequency = xFrequency;
                    if (fD.filter is ParametricEQ)
                    {
                        ((ParametricEQDrawing)fD).Gain = yGain;
                    }
                    else if (fD.filter is HighShelf)
                    {
                        // Shelf drawings do not take the pointer gain directly: it passes through
                        // the filter's CalculateGainFromCFResponse first, while a parametric band
                        // uses yGain as it is.
                        double shelfGain = ((HighShelf)fD.filter).CalculateGainFromCFResponse(yGain);
                        ((HighShelfDrawing)fD).Gain = shelfGain;
                    }
                    else if (fD.filter is LowShelf)
                    {
                        double shelfGain = ((LowShelf)fD.filter).CalculateGainFromCFResponse(yGain);
                        ((LowShelfDrawing)fD).Gain = shelfGain;
                    }
                    fD.AllowRefresh = true;
                }
                else if(dragEllipse != null)
                {
                    string filterName = (dragEllipse.Name.Contains("LB")) ? dragEllipse.Name.Replace("LB", "") : dragEllipse.Name.Replace("RB", "");
                    FilterDrawing fD = filters[filterName];
                    fD.AllowRefresh = false;
                    // xFrequency is clamped to 20–20000, so the ratio r = f / fc stays positive as
                    // long as the centre frequency is.
                    double xRatio = (double)xFrequency / (double)fD.filter.CenterFrequency;
                    // The left edge uses (1 - r^2) / (2r) and the right edge (r^2 - 1) / (2r), so
                    // each side yields a positive value while its handle is on its own side of the
                    // centre, and 0 when the handle sits on the centre.
                    double radicand = (dragEllipse.Name.Contains("LB")) ? ((1.0 - Math.Pow(xRatio, 2)) / (2 * xRatio)) : ((Math.Pow(xRatio, 2) - 1.0) / (2 * xRatio));
                    // This is 2·log2(x + sqrt(x^2 + 1)). Example: the right edge at f = 2·fc gives
                    // r = 2, x = 0.75 and sqrt(1.5625) = 1.25, so log2(2) = 1 and the bandwidth is
                    // 2. The left edge at fc / 2 gives the same 2.
                    double newBandWidth = (2.0 / Math.Log(2.0)) * Math.Log(radicand + Math.Sqrt(Math.Pow(radicand, 2) + 1));
                    ((ParametricEQDrawing)fD).Bandwidth = newBandWidth;
                    fD.AllowRefresh = true;

                }
            }
        }

        /// <summary>
        /// Skips redraws until Chart has a non-zero size, which it gets from SetChartRectLayout on
        /// a size change.
        /// </summary>
        private void RefreshDrawingHandler(FilterDrawing fD)
        {
            if (Chart.ActualHeight > 0 && Chart.ActualWidth > 0)
            {
                fD.RefreshDrawing(Chart);
            }
        }

        /// <summary>
        /// Maps a canvas x to a frequency on a log axis running from 20 Hz at the chart's left edge
        /// to 20 kHz at its right; anything outside is clamped to those two values. Chart.Width
        /// covers three decades, so a decade is about Chart.Width / 3 pixels, and StartX is where
        /// 10 Hz would fall.
        /// </summary>
        private int xPositionFrequency(double x)
        {
            if (x < Chart.Margin.Left)//check within chart left border
                return 20;
            else if (x > (Chart.Margin.Left + Chart.Width))//check within chart right border
                return 20000;
            else
            {
                double ChartWidth = Chart.Width * 4 / 3;
                double PixelPerDecade = (ChartWidth - 1) / 4;
                double StartX = Chart.Margin.Left - Math.Log10(2) * PixelPerDecade;
                // Example with PixelPerDecade = 100 and a left margin of 40: StartX ≈ 9.9, so x =
                // 190 gives 180.1 / 100 + 1 = 2.801 and 10^2.801 ≈ 632 before truncation to int.
                int DecadeToLog = (int)Math.Pow(10, (((x - StartX) / PixelPerDecade) + 1));

                double cnt = 0;
                // cnt is the digit count minus two (632 gives 1) and is passed with the value to
                // ExtensionMethods.RoundOff.
                if (DecadeToLog < 100)
                    cnt = 0;
                else if (DecadeToLog < 1000)
                    cnt = 1;
                else if (DecadeToLog < 10000)
                    cnt = 2;
                else
                    cnt = 3;
                int xFrequency = ExtensionMethods.RoundOff(DecadeToLog, (int)cnt);
                return xFrequency;
            }
        }

        /// <summary>
        /// Maps a canvas y to gain on a linear axis from +16 dB at the chart top to -32 dB at its
        /// bottom, clamped outside. 0 dB lies a third of the way down: with Height 241 and top
        /// margin 10, 0 dB is at y = 90, and y = 50 gives 40 × 0.2 = 8 dB. ResponsePosition is the
        /// inverse.
        /// </summary>
        private double yPositionGain(double y)
        {
            if (y < Chart.Margin.Top)
                return 16;
            else if (y > (Chart.Margin.Top + Chart.Height))
                return -32;
            else
                return (((Chart.Height - 1) / 3 + Chart.Margin.Top) - y) * (48 / (Chart.Height - 1));
        }

        /// <summary>
        /// Order matters: the gridlines need the chart rectangle, the labels read gridline
        /// positions, and the filter shapes draw against the final Chart.
        /// </summary>
        private void Graph_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetChartRectLayout();
            SetChartLinesLayout();
            SetChartLabelsLayout();
            SetFiltersLayout();
        }

        //############################################################
        //New Layout Code
        //############################################################

        private void SetChartRectLayout()
        {
            // Margins leave room for the gain label on the left, half a label height above, half
            // the 20 kHz label on the right and a label height below. Sizes are clamped at 0 so a
            // tiny canvas never gets a negative Width or Height.
            Chart.Margin = new Thickness(Labelm24dB.ActualWidth + 4, (Labelm24dB.ActualHeight / 2) + 2, (Label20kHz.ActualWidth / 2) + 2, Label20kHz.ActualHeight);
            double width = (this.ActualWidth - Chart.Margin.Left - Chart.Margin.Right);
            Chart.Width = (width > 0) ? width : 0;
            double height = (this.ActualHeight - Chart.Margin.Top - Chart.Margin.Bottom);
            Chart.Height = (height > 0) ? height : 0;
        }
        private void SetChartLinesLayout()
        {
            // Same decade scale as xPositionFrequency.
            double ChartWidth = Chart.Width * 4 / 3;
            double PixelPerDecade = (ChartWidth - 1) / 4;
            double StartX = Chart.Margin.Left - Math.Log10(2) * PixelPerDecade;
            double LowY = Chart.Margin.Top;
            foreach (var el in this.Children)
            {
                if (el is Line)
                {
                    Line line = (Line)el;
                    if (line.Name.Contains("Hz"))
                    {
                        // Frequency gridlines are named like _1000Hz; Substring drops the first
                        // character and the trailing Hz, leaving 1000.
                        double lineFrequency = Convert.ToDouble(line.Name.Substring(1, line.Name.Length - 3)); 
                        // Whole decades plus the log of the mantissa add up to StartX + (log10 f -
                        // 1) · PixelPerDecade, the position FrequencyPosition gives; 1000 Hz lands
                        // two decades right of StartX.
                        double xVal = StartX + PixelPerDecade * Math.Floor(Math.Log10(lineFrequency) - 1);
                        double tmp = lineFrequency / Math.Pow(10, Math.Floor(Math.Log10(lineFrequency)));
                        xVal += Math.Log10(tmp) * PixelPerDecade;
                        line.X1 = xVal;
                        line.Y1 = Chart.Margin.Top;
                        line.X2 = xVal;
                        line.Y2 = Chart.Margin.Top + Chart.Height;
                    }
                    else if (line.Name.Contains("dB"))
                    {
                        LowY = Chart.Margin.Top + Chart.Height;
                        // Gain gridlines are named like _m8dB. Replacing m with a minus sign keeps
                        // the length, so Substring yields -8.
                        double yVal = Convert.ToDouble(line.Name.Replace("m", "-").Substring(1, line.Name.Length - 3), System.Globalization.CultureInfo.CurrentCulture);
                        double PixelPerDB = Chart.Height / 48;
                        // A line named N dB sits (N + 24) · Height / 48 above the chart bottom, so
                        // _0dB is at mid-height and _16dB at 40/48 of the height.
                        double StartY = LowY - PixelPerDB * (yVal + 24);
                        line.X1 = Chart.Margin.Left;
                        line.Y1 = StartY;
                        line.X2 = Chart.Margin.Left + Chart.Width;
                        line.Y2 = StartY;
                    }
                }
            }
        }
        /// <summary>
        /// Redraws every filter against the current Chart. Filter curves are found as Polygon or
        /// Polyline children whose Name is the key set by AddNewFilter, so each such shape not
        /// named Summation must match a key or the lookup throws.
        /// </summary>
        public void SetFiltersLayout()
        {
            foreach (var el in this.Children)
            {
                //Displaying filters
                if (el is FilterDrawing)
                    ((FilterDrawing)el).RefreshDrawing(Chart);
                //Displaying summation line
                if (el is Polygon || el is Polyline)
                {
                    string name = ((Shape)el).Name;
                    if(!name.Contains("Summation"))
                    {
                        FilterDrawing fD = filters[name];
                        fD.RefreshDrawing(Chart);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the Response arrays of every filter that is neither EQ-bypassed nor bypassed, point
        /// by point. The sum grows to the longest array, so a shorter array only adds to the
        /// leading points. With no active filter the polyline gets no points.
        /// </summary>
        private void RefreshSummationLine()
        {
            PointCollection response = new PointCollection();
            int inc = 1;
            int peakFrequency = 20;
            List<Double> values = new List<double>();
            
            foreach (FilterDrawing fD in filters.Values)
            {
                if (!fD.EQBypass && !fD.Bypass && fD.filter.Response != null)
                {
                    for (int i = 0; i < fD.filter.Response.Length; i++)
                    {
                        if (i == values.Count)
                            values.Add(fD.filter.Response[i]);
                        else
                            values[i] += fD.filter.Response[i];
                    }
                }
            }
            foreach(double value in values)
            {
                // The step starts at 1 Hz from 20 Hz and grows tenfold each time the frequency
                // reaches a power of ten. So index 0 is 20 Hz, 80 is 100 Hz, 170 is 1 kHz, 260 is
                // 10 kHz and 270 is 20 kHz.
                if (Math.Truncate(Math.Log10(peakFrequency)) == Math.Log10(peakFrequency))
                    inc *= 10;
                double x = FrequencyPosition(peakFrequency);
                double y = ResponsePosition(value);
                response.Add(new Point(x, y));
                peakFrequency += inc;
            }

            SummationLine.Points = response;
        }
        /// <summary>
        /// Must run after SetChartLinesLayout, since it reads the gridlines' X1 and Y1. The 20 Hz
        /// and 20 kHz labels use the chart edges; the other frequency labels are offset from their
        /// gridline's X1.
        /// </summary>
        public void SetChartLabelsLayout()
        {
            double VisY = Chart.Margin.Top + Chart.Height;
            double VisX = Chart.Margin.Left;
            Label20Hz.Margin = new Thickness(VisX, VisY, 0, 0);
            Label100Hz.Margin = new Thickness(_100Hz.X1 - Label100Hz.ActualWidth / 2, VisY, 0, 0);
            Label1kHz.Margin = new Thickness(_1000Hz.X1 - Label100Hz.ActualWidth / 2, VisY, 0, 0);
            Label10kHz.Margin = new Thickness(_10000Hz.X1 - Label100Hz.ActualWidth / 2, VisY, 0, 0);
            Label20kHz.Margin = new Thickness((VisX + Chart.Width) - Label20kHz.ActualWidth / 2, VisY, 0, 0);
            // Each gain label sits on the gridline named 8 dB higher: Labelm8dB on _0dB, Label16dB
            // at the chart top, Labelm32dB at the bottom. This matches ResponsePosition, where -8
            // dB maps to about mid-height, the height at which _0dB is drawn.
            Labelm8dB.Margin = new Thickness(VisX - Labelm8dB.ActualWidth - 2, _0dB.Y1 - Labelm8dB.ActualHeight / 2, 0, 0);
            Label0dB.Margin = new Thickness(VisX - Label0dB.ActualWidth - 2, _8dB.Y1 - Label0dB.ActualHeight / 2, 0, 0);
            Labelm16dB.Margin = new Thickness(VisX - Labelm16dB.ActualWidth - 2, _m8dB.Y1 - Labelm16dB.ActualHeight / 2, 0, 0);
            Label8dB.Margin = new Thickness(VisX - Label8dB.ActualWidth - 2, _16dB.Y1 - Label8dB.ActualHeight / 2, 0, 0);
            Labelm24dB.Margin = new Thickness(VisX - Labelm24dB.ActualWidth - 2, _m16dB.Y1 - Labelm24dB.ActualHeight / 2, 0, 0);
            Label16dB.Margin = new Thickness(VisX - Label16dB.ActualWidth - 2, Chart.Margin.Top - Label16dB.ActualHeight / 2, 0, 0);
            Labelm32dB.Margin = new Thickness(VisX - Labelm32dB.ActualWidth - 2, VisY - Labelm32dB.ActualHeight, 0, 0);
        }

        /// <summary>
        /// Inverse of xPositionFrequency without rounding or clamping: 20 Hz lands on the chart's
        /// left margin and each tenfold step adds PixelPerDecade.
        /// </summary>
        private double FrequencyPosition(int Frequency)
        {
            double ChartWidth = Chart.Width * 4 / 3;
            double PixelPerDecade = (ChartWidth - 1) / 4;
            double StartX = Chart.Margin.Left - Math.Log10(2) * PixelPerDecade;
            return StartX + (Math.Log10(Frequency) - 1) * PixelPerDecade;
        }

        /// <summary>
        /// Inverse of yPositionGain: 16 dB at the chart top, 0 dB a third of the way down, -32 dB
        /// at the bottom.
        /// </summary>
        private double ResponsePosition(double Response)
        {
            return Chart.Margin.Top + ((Chart.Height - 1) / 3) - Response * ((Chart.Height - 1) / 48);
        }

        /// <summary>
        /// On load, raises a Value property change for the attribute behind each
        /// DeviceAttributeControl child, so listeners re-read its current value. DataContext must
        /// be a RegistryObject whose Data is a Configuration holding every named attribute, or the
        /// lookup fails.
        /// </summary>
        private void Canvas_Loaded(object sender, RoutedEventArgs e)
        {
            foreach(var child in this.Children)
            {
                if (child is DeviceAttributeControl)
                {
                    ((DALROTOObject)(((this.DataContext as RegistryObject).Data as Configuration).Attributes[(child as DeviceAttributeControl).DeviceAttributeName])).RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                }
            }
        }
    }
}
