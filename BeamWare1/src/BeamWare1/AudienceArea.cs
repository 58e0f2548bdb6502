using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using BwBase.BeamWare1;

namespace BeamWare1
{
    public class AudienceArea : ISideView
    {
        SBPointF p1, p2;
        public BW1Project project;
        private String identifier;
        private int internalIndex;
        private float drawHeight = 0.2f;
        private bool selected;
        private AudienceAreaLevelView levelView;

        private GroupBox myPropertiesGroupBox;
        private TextBox textBox_X1;
        private Label label_x1_unit;
        private TextBox textBox_X2;
        private Label label_x2_unit;
        private Label label_y2_unit;
        private TextBox textBox_Y2;
        private Label label_y1_unit;
        private TextBox textBox_Y1;
        private Label labelY2;
        private Label labelY1;
        private Label labelX2;
        private Label labelX1;
        private Label labelEarHeight;
        private Label labelEarHeightUnit;
        private ComboBox comboBoxEarHeight;
        private TextBox textBox_EarHeight;
        private float earHeight = 1.7f;
        private int earHeightPreset;

        /// <summary>
        /// This event will be thrown when parameters of this area object will be changed.
        /// </summary>
        public event SideViewChangedDelegate SideViewChangedEvent; // a delegate

        /// <summary>
        /// This event will be thrown when parameters of this area object will be changed.
        /// </summary>
       
        public event SBPropertyChangedEventHandler SBPropertyChangedEvent;

        public event SBPropertyChangedEventHandler TriggerAutoSplayEvent;


        /// <summary>
        /// Another constructor to be available to define an area with given points and an internal identifier.
        /// This should only be used by the project file loader
        /// </summary>
        /// <param name="theProject">project this area belongs to</param>
        /// <param name="anIdentifier">internal identifier of audience area</param>
        /// <param name="Y1">horizontal position in meter of the first point</param>
        /// <param name="Z1">height in meter of the first point</param>
        /// <param name="Y2">horizontal position in meter of the second point</param>
        /// <param name="Z2">height in meter of the second point</param>
        /// <param name="internalIndex">internal running index</param>
        public AudienceArea(BW1Project theProject, String anIdentifier, double Y1, double Z1, double Y2, double Z2, int internalIndex)
            : base()
        {
            //Y1,Y2 are positions from left edge (side audio-right) to the side, Z=0 is front of system
            //X at Y=0 and Z=0 the rearmost stage position
            project = theProject;
            p1 = new SBPointF(Y1, Z1);
            p2 = new SBPointF(Y2, Z2);
            this.identifier = anIdentifier;
            this.internalIndex = internalIndex;
            // Loaded areas start with the global ear height and are marked as custom, since
            // nothing shows whether that value equals a preset.
            earHeight = LineArrayApplication.GlobalEarHeight;
            earHeightPreset = 2; //custom
            levelView = null;
        }



        /// <summary>
        /// Redefines this area with given parameter values.
        /// </summary>
        /// <param name="x1">horizontal position in meter of the first point</param>
        /// <param name="y1">height in meter of the first point</param>
        /// <param name="x2">horizontal position in meter of the second point</param>
        /// <param name="y2">height in meter of the second point</param>
        public void setPoints(float x1, float y1, float x2, float y2)
        {
            // Points are swapped as whole pairs, so callers may pass them in either order and X1
            // <= X2 still holds afterwards.
            if (x2 < x1)
            {
                //exchange points, x1 must be smaller than x2
                float help = x1;
                x1 = x2;
                x2 = help;
                help = y1;
                y1 = y2;
                y2 = help;
            }

            // Exact float comparison. Equal input raises no events, so repeated calls with the
            // same values do nothing.
            if ((p1.X != x1 || p1.Y != y1) || (p2.X != x2 || p2.Y != y2))
            {
            // changes only if neccessary (to avoid unnecessary event throwing done by setTopPoint and SetBottomPoint functions)
                p1.X = x1;
                p1.Y = y1;
                p2.X = x2;
                p2.Y = y2;

                // All three notifications name "P1" even when only P2 moved.
                RaiseSideViewChangedEvent();
                RaiseSBPropertyChangedEvent("P1", null);
                RaiseTriggerAutoSplayEvent("P1");
            }
        }

        #region some properties

        /// <summary>
        /// Property for heigth of ears (eyes) over audio area.
        /// </summary>
        public float EarHeight
        {
            get { return earHeight; }
            set 
            {
                earHeight = value;
                this.RaiseSBPropertyChangedEvent("EarHeight", value);
                RaiseTriggerAutoSplayEvent("EarHeight");
            }
            
        }

        /// <summary>
        /// Property for the selected ear height preset (0 = sitting, 1 = standing, 2 = custom).
        /// </summary>
        public int EarHeightPreset
        {
            get { return earHeightPreset; }
            set 
            {
                earHeightPreset = value;
                // A preset of sitting or standing is kept only while the stored ear height still
                // equals that preset value; otherwise it falls back to custom (2), so the combo
                // box never shows a preset that no longer matches.
                if ((earHeightPreset == 0) && (EarHeight != LineArrayApplication.EarHeightSitting))
                {
                    earHeightPreset = 2;
                }
                if ((earHeightPreset == 1) && (EarHeight != LineArrayApplication.EarHeightStanding))
                {
                    earHeightPreset = 2;
                }
            }

        }

        /// <summary>
        /// Property for identifying selected audience area.
        /// True by selection, false otherwise.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return selected;
            }
            set
            {
                if (selected != value)
                {
                    selected = value; // unselect on deactivate!!
                    this.RaiseSBPropertyChangedEvent("AudienceArea.Selected", this);
                }
            }
        }

        /// <summary>
        /// This property returns the normalized (angle += 180 or angle -= 180 if angle > 90 or angle < -90) angle between the audio and the audio axis, positive means angle to the right (more towards front) 
        /// </summary>
        public double AngleRadiant
        {
            get
            {
                // Atan of the slope keeps the result within -90..+90 degrees whatever order the
                // points are in. When both X values are equal the quotient is infinite and the
                // angle is ±90 degrees; when both points coincide it is NaN.
                return Math.Atan((p2.Y - p1.Y) / (p2.X - p1.X));
            }
        }

        /// <summary>
        /// This property returns the angle in degrees between the audio and the audio axis, positive means angle to the right (more towards front) 
        /// </summary>
        public double Angle
        {
            get
            {
                return AngleRadiant * 180 / Math.PI;
            }
            set
            {
                // Wraps the value into 0..360 first, then folds it into -90..+90 by steps of 180,
                // matching the range AngleRadiant returns. Example: 250 becomes 70, and 135
                // becomes -45.
                double angle = value - 360.0 * Math.Floor(value / 360.0);
                while (angle > 90)
                {
                    angle -= 180;
                }
                while (angle < -90)
                {
                    angle += 180;
                }

                double winkel = angle * Math.PI / 180;

                // adjustment of P2
                double length = this.Length;
                P2 = new SBPointF((float)(P1.X + Math.Cos(winkel) * length), (float)(P1.Y + Math.Sin(winkel) * length));
            }
        }

        /// <summary>
        /// This property returns the length of the audio area (=distance of square root of P1P2).
        /// </summary>
        public double Length
        {
            get
            {
                return Math.Sqrt((p2.Y - p1.Y) * (p2.Y - p1.Y) + (p2.X - p1.X) * (p2.X - p1.X));
            }
            set
            {
                if (value != Length)
                {
                    //setze P2 neu auf Länge x (Winkel bleibt)
                    if(value < 1000)
                    {
                        // The current angle is kept, so only the distance from P1 changes.
                        // Example: at 30 degrees a length of 10 puts P2 at P1 + (8.66, 5).
                        float neueX = (float)(P1.X + Math.Cos(this.AngleRadiant) * value);
                        float neueY = (float)(P1.Y + Math.Sin(this.AngleRadiant) * value);
                        // Goes through the P2 setter, which raises its own events and swaps the
                        // points if needed; the events below then fire a second time with the name
                        // "Length".
                        P2 = new SBPointF(neueX, neueY);
                        this.RaiseSBPropertyChangedEvent("Length", value);
                        RaiseSideViewChangedEvent();
                        RaiseTriggerAutoSplayEvent("Length");
                    }
                }
            }
        }

        /// <summary>
        /// This property returns the identifier of the audio area.
        /// </summary>
        public String Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                if (identifier != value)
                {
                    identifier = value;
                    this.RaiseSBPropertyChangedEvent("AudienceArea.Identifier", value);
                }
            }
        }

        /// <summary>
        /// This property returns the internal index of this area object in 
        /// project.getAudioAreaList().
        /// </summary>
        /// <returns></returns>
        public int InternalIndex
        {
            get
            {
                return internalIndex;
            }
        }

        /// <summary>
        /// This property returns the length (X) position (distance in meter from front edge of stage) 
        /// of the rear edge of this audio area.
        /// </summary>
        public float Rear_X
        {
            get
            {
                return SBTools.ConvertLength(p2.X);
            }
            set
            {
                // The comparison is rounded to two decimals in display units, so re-entering a
                // value shown with two decimals does not count as a change or trigger
                // recalculation.
                if (Math.Round(this.Rear_X, 2) != Math.Round(value, 2))
                {
                    p2.X = SBTools.ConvertToMeter(value);

                    // ensure that p1.x <= p2.x
                    if (p2.X < p1.X)
                        SwapPoints(p1, p2);

                    this.RaiseSBPropertyChangedEvent("P2.X", value);
                    RaiseTriggerAutoSplayEvent("P2.X");
                }
            }
        }

        /// <summary>
        /// This property returns the height (Z) position  (distance in meter from left(y) edge of stage) 
        /// of the rear edge of this audio area.
        /// </summary>
        public float Rear_Y
        {
            get
            {
                return SBTools.ConvertLength(p2.Y);
            }
            set
            {
                if (Math.Round(this.Rear_Y, 2) != Math.Round(value, 2))
                {
                    double overallLength = Length;
                    float theValue = SBTools.ConvertToMeter(value);

                    // The new height is taken only while the vertical offset stays shorter than
                    // the current length; otherwise the square root below would be of a negative
                    // number, and the input is ignored. Example: length 10 m, P1.Y 0, new value 6
                    // gives P2.X = P1.X + 8.
                    if (overallLength * overallLength > (theValue - p1.Y) * (theValue - p1.Y))
                    {
                        p2.Y = theValue;
                        // Keeps the length and P1 fixed and moves the rear point along the circle
                        // around P1, always to the side of larger X, so the area stays ordered
                        // front to rear.
                        p2.X = p1.X + (float)Math.Sqrt(overallLength * overallLength - (p2.Y - p1.Y) * (p2.Y - p1.Y));

                        this.RaiseSBPropertyChangedEvent("P2.Y", value);
                        RaiseTriggerAutoSplayEvent("P2.Y");
                    }
                }
            }
        }

        public float EarRear_Y
        {
            get
            {
                return SBTools.ConvertLength(p2.Y+EarHeight);
            }
        }

        /// <summary>
        /// This property returns the length (X) position (distance in meter from front edge of stage) 
        /// of the front edge of this audio area.
        /// </summary>
        public float Front_X
        {
            get
            {
                return SBTools.ConvertLength(p1.X);
            }
            set
            {
                if (Math.Round(this.Front_X, 2) != Math.Round(value, 2))
                {
                    // moving whole audio area (rear too) if front edge position changes
                    float diff = SBTools.ConvertToMeter(value) - p1.X;
                    p1.X = SBTools.ConvertToMeter(value);
                    p2.X += diff;

                    this.RaiseSBPropertyChangedEvent("P1.X", value);
                    RaiseTriggerAutoSplayEvent("P1.X");
                }
            }
        }

        /// <summary>
        /// This property returns the height (Z or Y) position  (distance in meter from left(y) edge of stage) 
        /// of the front edge of this audio area.
        /// </summary>
        public float Front_Y
        {
            get
            {
                return SBTools.ConvertLength(p1.Y);
            }
            set
            {
                if (Math.Round(this.Front_Y, 2) != Math.Round(value, 2))
                {
                    // stretch rear until X2 = sqrt(L^2-(Y2-Y1)^2)

                    //=> X2 = X1 + (+/-) sqrt(L^2 - (Y2-Y1)^2) with Y2 = fixed Rear_Y, Y1 = new Front_Y
                    double overallLength = Length;
                    float theValue = SBTools.ConvertToMeter(value);
                    // As in Rear_Y, the new height is taken only while the height difference does
                    // not exceed the length, so the root below never gets a negative argument.
                    if (overallLength * overallLength >= (p2.Y - theValue) * (p2.Y - theValue))
                    {
                        p1.Y = theValue;
                        p2.X = p1.X + (float)Math.Sqrt(overallLength * overallLength - (p2.Y - p1.Y) * (p2.Y - p1.Y));

                        this.RaiseSBPropertyChangedEvent("P1.Y", value);
                        RaiseTriggerAutoSplayEvent("P1.Y");
                    }
                }
            }
        }

        public float EarFront_Y
        {
            get
            {
                return SBTools.ConvertLength(p1.Y+EarHeight);
            }
        }

        /// <summary>
        /// This property returns/sets the coordinates of P1.
        /// </summary>
        public SBPointF P1
        {
            get
            {
                return p1;
            }
            set
            {
                if (p1.X != value.X || p1.Y != value.Y)
                {
                    p1.X = value.X;
                    p1.Y = value.Y;

                    RaiseSideViewChangedEvent();
                    this.RaiseSBPropertyChangedEvent("P1", value); //sets the halo
                    RaiseTriggerAutoSplayEvent("P1");
                }
            }
        }

        /// <summary>
        /// This property returns/sets the coordinates of P2.
        /// </summary>
        public SBPointF P2
        {
            get
            {
                return p2;
            }
            set
            {
                if (p2.X != value.X || p2.Y != value.Y)
                {
                    p2.X = value.X;
                    p2.Y = value.Y;

                    // Keeps the rule X1 <= X2 after a direct assignment of P2. The event still
                    // carries the value as passed in, even if it was swapped into P1.
                    if (p1.X > p2.X)
                    {
                        SwapPoints(p1, p2);
                    }

                    this.RaiseSBPropertyChangedEvent("P2", value); //sets the halo

                    RaiseSideViewChangedEvent();
                    RaiseTriggerAutoSplayEvent("P2");
                }
            }
        }

        #endregion

        /// <summary>
        /// This function exchanges the coordinates of p1 and p2, so that p2 is more to the back and
        /// p1 is more to the front (X1 <= X2)
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        private static void SwapPoints(SBPointF p1, SBPointF p2)
        {
            float h;
            h = p1.X; p1.X = p2.X; p2.X = h;
            h = p1.Y; p1.Y = p2.Y; p2.Y = h;
        }

        private void RaiseSideViewChangedEvent()
        {
            // While events are suspended the side view is not redrawn; whoever suspended them is
            // expected to refresh afterwards.
            if(LineArrayApplication.SuspendEvents != 0) //set in project.RaiseSBPropertyChangedEvent
                return;

            // if somebody is registered to listen, raise the event:
            if (SideViewChangedEvent != null)
                SideViewChangedEvent(this);
        }

        #region ABSTRACTACOUSTICOBJECT Member

        public override string ToString()
        {
            return "AudienceArea (" + Identifier + "): P1=(" + P1.X + "," + P1.Y + ") P2=(" + P2.X + "," + P2.Y + ")";
        }
        #endregion

        #region ISideView Member

        /// <summary>
        /// This function is called to let this object draw itself on the given graphic.
        /// </summary>
        /// <param name="canvas">Instance of Graphics to draw on, e.g. { Graphics gr = e.Graphics;
        ///                      Color color = Color.FromArgb(255, 0, 0, 255); gr.Clear(color); }</param>
        /// <param name="scale">Current scale for bringing size unit "meter" to screen pixels.</param>
        /// <param name="settings">Given settings Hashtable for controlling the drawing.</param>
        public void drawOnSideView(Graphics canvas, float scale, Hashtable settings)
        {
            int blueAreaDistance = 20; //constant distance of blue other level area in pixels (independent from zoom)
            int blueAreaSize = 3; //blue area height in pixels


            // The transform is saved because translate and rotate are applied on top of it; it is
            // restored at the end, and other objects drawn on the same canvas rely on that.
            Matrix transOldMatrix = canvas.Transform;

            //reset matrix to simple translation only (for simplyfying the following transformation)
            //translates the axis system to corner of area (rear corner at top)
            canvas.TranslateTransform(p1.X, p1.Y);
            ////rotate axis system to calculated angle; mathematics are a bit confused
            ////(maybe conventional (german?) orientation axis systems, drawing goes to bottom)
            canvas.RotateTransform((float)this.Angle);


            //draw in black
            Brush blackBrush = new SolidBrush(Color.Black);

            //draw area
            if ((bool)settings["sideview.drawLevelLines"])
            {
                if (project.AreaPressureCalculator.HasResult)
                {
                    float[] levelsForAudiencePart = project.AreaPressureCalculator.getLevelForAudienceArea(this,
                          project.Array.WithPreEQ, SBTools.SelectedFrequencyIndex,
                          SBTools.SelectedMappingAveragingIndex, SBTools.AWeighted);

                    // Without fixed limits in the settings, the curve is scaled to this area's own
                    // minimum and maximum, so curves of different areas are then not comparable.
                    float absMinLevel = 
                        settings["sideview.AbsMinLevel"] == null ? 
                         SBTools.GetMinInArray(levelsForAudiencePart):(float)settings["sideview.AbsMinLevel"];
                    
                     float absMaxLevel = 
                        settings["sideview.AbsMaxLevel"] == null ? 
                         SBTools.GetMaxInArray(levelsForAudiencePart): (float)settings["sideview.AbsMaxLevel"];

                    // Equal limits would divide by zero in the scaling below, so a flat or empty
                    // curve is not drawn at all.
                    if (absMinLevel != absMaxLevel)
                    {
                        // Sizes in pixels are divided by the scale to get meters, so the curve
                        // band stays 20 pixels high at any zoom.
                        float maxMaxDrawHeight = ((float)blueAreaDistance / scale);

                        // Starts at 1 because each segment joins a value to the one before it; n
                        // values spread over the length give n-1 segments.
                        for (int levelPartIndex = 1; levelPartIndex < levelsForAudiencePart.Length; levelPartIndex++)
                        {
                            float absLeftPos = (float)(Length * (levelPartIndex - 1) / (levelsForAudiencePart.Length - 1));
                            float absRightPos = (float)(Length * levelPartIndex / (levelsForAudiencePart.Length - 1));

                            float rectLeftHeight = ((levelsForAudiencePart[levelPartIndex - 1] - absMinLevel) / (absMaxLevel - absMinLevel)) * maxMaxDrawHeight + ((float)blueAreaSize / scale);
                            float rectRightHeight = ((levelsForAudiencePart[levelPartIndex] - absMinLevel) / (absMaxLevel - absMinLevel)) * maxMaxDrawHeight + ((float)blueAreaSize / scale);

                            // Only the left height is checked; a NaN right height still reaches
                            // DrawLine.
                            if (float.IsNaN(rectLeftHeight) || float.IsNegativeInfinity(rectLeftHeight) || float.IsPositiveInfinity(rectLeftHeight))
                            {
                                continue;
                            }
                            
                            canvas.DrawLine(new Pen(Color.Black, 1.0f / scale), absLeftPos, rectLeftHeight, absRightPos, rectRightHeight);
                            
                        }
                    }
                }

            }

            // The bar is at least one pixel thick, so it stays visible when zoomed far out.
            float drawH = Math.Max(drawHeight, 1 / scale);

            canvas.FillRectangle(blackBrush, 0.0f, -drawH,
                   (float)Length, drawH);

            canvas.DrawRectangle(new Pen(Brushes.White, 1.0f / scale), -1.0f / scale, -drawH-1.0f / scale,
                (float)Length + 2.0f / scale, drawH+2.0f / scale);

            //draw ear heights
            
            using (Pen earHeightPen = new Pen(Color.Black, 0.5f / scale))
            {
                earHeightPen.DashStyle = DashStyle.Dot;
                // In the rotated frame the ear line is offset by the ear height along the normal,
                // split into sin and cos parts of the angle.
                float helpX = (float)(Math.Sin(AngleRadiant) * EarHeight);
                float helpY = (float)(Math.Cos(AngleRadiant) * EarHeight);
                canvas.DrawLine(earHeightPen, 0f+helpX, helpY, (float)Length+helpX, helpY);
            }
            
            //draw selection rect (IsSelected property from mouse events)
            int selRectDist = 3;

            if (IsSelected)
            {
                // With level lines on, the selection frame grows to enclose the curve band as
                // well.
                if ((bool)settings["sideview.drawLevelLines"])
                {
                    canvas.DrawRectangle(new Pen(Brushes.Black, 0.5f / scale), -selRectDist / scale, -drawHeight -selRectDist / scale,
                   (float)(Length + 2* selRectDist / scale), drawHeight + (blueAreaDistance+blueAreaSize+2*selRectDist) / scale);
            
                } else
                {

                    canvas.DrawRectangle(new Pen(Brushes.Black, 0.5f / scale), -selRectDist / scale, -drawHeight - selRectDist / scale,
                    (float)(Length + 2 * selRectDist / scale), drawHeight + 2*selRectDist / scale);
                }
            }

            //reset drawing matrix
            canvas.Transform = transOldMatrix;
        }

        /// <summary>
        /// This function returns a RectangleF object that draws the bounding box of this object.
        /// </summary>
        /// <returns>A RectangleF that is the bounding box of this object to be drawn.</returns>
        public RectangleF GetBoundingBox()
        {
            // Width and height never go below 0.01 m, so a flat or vertical area still has a box
            // that can be hit and drawn.
            return new RectangleF(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y),
                Math.Max(0.01f, Math.Abs(p2.X - p1.X)), Math.Max(0.01f,Math.Abs (p2.Y - p1.Y)));
        }

        #endregion

        //###########################################################################################
        //##########   MY port's              #######################################################
        //###########################################################################################

        /// <summary>
        /// This function raises an SBPropertyChanged event with given parameters.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="newvalue"></param>
        public void RaiseSBPropertyChangedEvent(String property, object newvalue)
        {
            // Delete and rename notices go out even while events are suspended. When events are
            // not suspended they go out a second time below, so listeners must tolerate duplicates
            // of these two names.
            if (property != null && (property.Equals("AudienceArea.delete")
                  || property.Equals("AudienceArea.Identifier")))
            {
                // This Event (Delete Audio Area) has to be also thrown even when events are suspended
                // (it is thrown again from project.Remove...)
                if (SBPropertyChangedEvent != null)
                    SBPropertyChangedEvent(property, newvalue);
            }


            if (LineArrayApplication.SuspendEvents != 0) //set in project.RaiseSBPropertyChangedEvent
                return;

            // The dialog is refreshed before listeners run, so they see text boxes that already
            // show the new value.
            updateDialog();

            RaiseSideViewChangedEvent();

            
            if (SBPropertyChangedEvent != null)
                SBPropertyChangedEvent(property, newvalue);
            
            
        }

        /// <summary>
        /// This function raises the TriggerAutoSplayEvent with the given property name and this area.
        /// </summary>
        /// <param name="property"></param>
        private void RaiseTriggerAutoSplayEvent(String property)
        {
           // Not affected by SuspendEvents, so the auto-splay recalculation is requested even
           // during bulk changes.
           if (TriggerAutoSplayEvent != null)
              TriggerAutoSplayEvent(property, this);
        }

        #region GUIwork

        /// <summary>
        /// This property returns the level view object of this area giving the level for each 
        /// audio area's measurement coordinates.
        /// </summary>
        public AudienceAreaLevelView LevelView
        {
            get
            {
                // Created on first use and then reused for the lifetime of the area.
                if (levelView == null)
                {
                    levelView = new AudienceAreaLevelView(this);
                }
                return levelView;
            }
        }

        /// <summary>
        /// This function generates the properties dialog.
        /// </summary>
        public GroupBox MyPropertiesGroupBox
        {
            get
            {
                // Built on first request. Until then updateDialog does nothing, because the
                // controls are still null.
                if (myPropertiesGroupBox == null)
                {
                    createPropertiesGroupBox();
                }
                return myPropertiesGroupBox;
            }
        }

        /// <summary>
        /// This function creates the properties dialog.
        /// </summary>
        private void createPropertiesGroupBox()
        {
            myPropertiesGroupBox = new System.Windows.Forms.GroupBox();
            label_y2_unit = new System.Windows.Forms.Label();
            textBox_Y2 = new System.Windows.Forms.TextBox();
            labelY2 = new System.Windows.Forms.Label();
            label_y1_unit = new System.Windows.Forms.Label();
            labelY1 = new System.Windows.Forms.Label();
            textBox_Y1 = new System.Windows.Forms.TextBox();
            label_x2_unit = new System.Windows.Forms.Label();
            textBox_X2 = new System.Windows.Forms.TextBox();
            labelX2 = new System.Windows.Forms.Label();
            label_x1_unit = new System.Windows.Forms.Label();
            labelX1 = new System.Windows.Forms.Label();
            textBox_X1 = new System.Windows.Forms.TextBox();

            labelEarHeight = new System.Windows.Forms.Label();
            textBox_EarHeight = new System.Windows.Forms.TextBox();
            labelEarHeightUnit = new System.Windows.Forms.Label();
            comboBoxEarHeight = new System.Windows.Forms.ComboBox();


            this.myPropertiesGroupBox.SuspendLayout();
            this.myPropertiesGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
            labelEarHeightUnit,
            textBox_EarHeight,
            comboBoxEarHeight,
            labelEarHeight,

            this.label_y2_unit,
            this.textBox_Y2,
            this.labelY2,
            this.label_y1_unit,
            this.labelY1,
            this.textBox_Y1,
            this.label_x2_unit,
            this.textBox_X2,
            this.labelX2,
            this.label_x1_unit,
            this.labelX1,
            this.textBox_X1});
            this.myPropertiesGroupBox.Location = new System.Drawing.Point(0, 23);
            this.myPropertiesGroupBox.Name = "myPropertiesGroupBox";
            this.myPropertiesGroupBox.Size = new System.Drawing.Size(130, 162);
            this.myPropertiesGroupBox.TabIndex = 1;
            this.myPropertiesGroupBox.TabStop = false;
            // Placeholder title; updateDialog replaces it with the area's number.
            this.myPropertiesGroupBox.Text = "Ein eindeutiger Name dafür";

            int yOffset = 8;


            label_y2_unit.Location = new System.Drawing.Point(108, 81+yOffset);
            label_y2_unit.Name = "label_y2_unit";
            label_y2_unit.Size = new System.Drawing.Size(20, 20);
            label_y2_unit.TabIndex = 11;
            label_y2_unit.Text = "m";
            label_y2_unit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label_y2_unit.Anchor = AnchorStyles.Top;
            //textBox_Y2
            textBox_Y2.Location = new System.Drawing.Point(60, 81+yOffset);
            textBox_Y2.Name = "textBox_Y2";
            textBox_Y2.Size = new System.Drawing.Size(48, 20);
            textBox_Y2.TabIndex = 4;
            textBox_Y2.Text = "textBox3";
            textBox_Y2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(textBox_KeyPress);
            textBox_Y2.Leave += new System.EventHandler(textBox_Leave);
            textBox_Y2.Anchor = AnchorStyles.Top;
            //labelY2
            labelY2.Location = new System.Drawing.Point(0, 81+yOffset);
            labelY2.Name = "labelY2";
            labelY2.Size = new System.Drawing.Size(60, 20);
            labelY2.TabIndex = 9;
            labelY2.Text = "Height 2:";
            labelY2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelY2.Anchor = AnchorStyles.Top;

            //label_y1_unit
            label_y1_unit.Location = new System.Drawing.Point(108, 35+yOffset);
            label_y1_unit.Name = "label_y1_unit";
            label_y1_unit.Size = new System.Drawing.Size(20, 20);
            label_y1_unit.TabIndex = 8;
            label_y1_unit.Text = "m";
            label_y1_unit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label_y1_unit.Anchor = AnchorStyles.Top;
            //labelY1

            labelY1.Location = new System.Drawing.Point(0, 35+yOffset);
            labelY1.Name = "labelY1";
            labelY1.Size = new System.Drawing.Size(60, 20);
            labelY1.TabIndex = 7;
            labelY1.Text = "Height 1:";
            labelY1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelY1.Anchor = AnchorStyles.Top;
            //textBox_Y1
            textBox_Y1.Location = new System.Drawing.Point(60, 35+yOffset);
            textBox_Y1.Name = "textBox_Y1";
            textBox_Y1.Size = new System.Drawing.Size(48, 20);
            textBox_Y1.TabIndex = 2;
            textBox_Y1.Text = "textBox4";
            textBox_Y1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(textBox_KeyPress);
            textBox_Y1.Leave += new System.EventHandler(textBox_Leave);
            textBox_Y1.Anchor = AnchorStyles.Top;
            //label_x2_unit
            label_x2_unit.Location = new System.Drawing.Point(108, 59+yOffset);
            label_x2_unit.Name = "label_x2_unit";
            label_x2_unit.Size = new System.Drawing.Size(20, 20);
            label_x2_unit.TabIndex = 5;
            label_x2_unit.Text = "m";
            label_x2_unit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label_x2_unit.Anchor = AnchorStyles.Top;
            //textBox_X2
            textBox_X2.Location = new System.Drawing.Point(60, 59+yOffset);
            textBox_X2.Name = "textBox_X2";
            textBox_X2.Size = new System.Drawing.Size(48, 20);
            textBox_X2.TabIndex = 3;
            textBox_X2.Text = "textBox2";
            textBox_X2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(textBox_KeyPress);
            textBox_X2.Leave += new System.EventHandler(textBox_Leave);
            textBox_X2.Anchor = AnchorStyles.Top;
            //labelX2
            labelX2.Location = new System.Drawing.Point(0, 59+yOffset);
            labelX2.Name = "labelX2";
            labelX2.Size = new System.Drawing.Size(60, 20);
            labelX2.TabIndex = 3;
            labelX2.Text = "Length:";
            labelX2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelX2.Anchor = AnchorStyles.Top;
            //label_x1_unit
            label_x1_unit.Location = new System.Drawing.Point(108, 13+yOffset);
            label_x1_unit.Name = "label_x1_unit";
            label_x1_unit.Size = new System.Drawing.Size(20, 20);
            label_x1_unit.TabIndex = 2;
            label_x1_unit.Text = "m";
            label_x1_unit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label_x1_unit.Anchor = AnchorStyles.Top;
            //labelX1
            labelX1.Location = new System.Drawing.Point(0, 13+yOffset);
            labelX1.Name = "labelX1";
            labelX1.Size = new System.Drawing.Size(60, 16);
            labelX1.TabIndex = 1;
            labelX1.Text = "Start:";
            labelX1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelX1.Anchor = AnchorStyles.Top;
            //textBox_X1
            textBox_X1.Location = new System.Drawing.Point(60, 13+yOffset);
            textBox_X1.Name = "textBox_X1";
            textBox_X1.Size = new System.Drawing.Size(48, 20);
            textBox_X1.TabIndex = 1;
            textBox_X1.Text = "textBox1";
            textBox_X1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(textBox_KeyPress);
            textBox_X1.Leave += new System.EventHandler(textBox_Leave);
            textBox_X1.Anchor = AnchorStyles.Top;
            //labelEarHeight
            labelEarHeight.Location = new System.Drawing.Point(0, 103 + yOffset);
            labelEarHeight.Name = "labelEarHeight";
            labelEarHeight.Size = new System.Drawing.Size(60, 25);
            labelEarHeight.TabIndex = 9;
            labelEarHeight.Text = "Ear Height:";
            labelEarHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelEarHeight.Anchor = AnchorStyles.Top;

            //comboBoxEarHeight
            comboBoxEarHeight.BeginUpdate();
            comboBoxEarHeight.Items.Clear();
            comboBoxEarHeight.Items.AddRange(new object[] {
                "Sitting",
                "Standing",
                "Custom..."});

            comboBoxEarHeight.Location = new System.Drawing.Point(60, 103 + yOffset);
            comboBoxEarHeight.Name = "comboBoxEarHeight";
            comboBoxEarHeight.Size = new System.Drawing.Size(68, 20);
            comboBoxEarHeight.Anchor = AnchorStyles.Top;
            // A drop-down list only allows the three entries, so SelectedIndex is always 0, 1 or 2
            // after a choice.
            comboBoxEarHeight.DropDownStyle = ComboBoxStyle.DropDownList; //no manual entering
            comboBoxEarHeight.SelectedIndexChanged += new EventHandler(comboBoxEarHeight_SelectedIndexChanged);
            comboBoxEarHeight.EndUpdate();



            //textBox_EarHeight
            textBox_EarHeight.Location = new System.Drawing.Point(60, 126 + yOffset);
            textBox_EarHeight.Name = "textBox_EarHeight";
            textBox_EarHeight.Size = new System.Drawing.Size(48, 20);
            textBox_EarHeight.TabIndex = 1;
            textBox_EarHeight.Text = "";
            textBox_EarHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(textBox_KeyPress);
            textBox_EarHeight.Leave += new System.EventHandler(textBox_Leave);
            textBox_EarHeight.Anchor = AnchorStyles.Top;
            // Only the custom preset enables the box; the combo box selection set in updateDialog
            // toggles it.
            textBox_EarHeight.Enabled = false;

            //labelEarHeightUnit
            labelEarHeightUnit.Location = new System.Drawing.Point(108, 126 + yOffset);
            labelEarHeightUnit.Name = "labelEarHeightUnit";
            labelEarHeightUnit.Size = new System.Drawing.Size(20, 20);
            labelEarHeightUnit.TabIndex = 2;
            labelEarHeightUnit.Text = "m";
            labelEarHeightUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelEarHeightUnit.Anchor = AnchorStyles.Top;
            myPropertiesGroupBox.Size = new Size(205, 250);
            myPropertiesGroupBox.ResumeLayout();

            //create the dialog for the first time
            myPropertiesGroupBox.Dock = DockStyle.Top; //very important (should dock layout the group box)

            updateDialog();

            // Subscribes to a static event, so the tool keeps a reference to this area and
            // rewrites its boxes whenever the unit changes.
            SBTools.UnitChangedEvent += new UnitChangedEventHandler(updateDialog);
        }

       
        /// <summary>
        /// select the earHeight to use
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxEarHeight_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stored directly, bypassing the property check, and before EarHeight is set, because
            // choosing sitting or standing overwrites the height.
            this.earHeightPreset = comboBoxEarHeight.SelectedIndex;

            if (comboBoxEarHeight.SelectedIndex == 2)
            {
                textBox_EarHeight.Enabled = true;
            }
            else
            {
                textBox_EarHeight.Enabled = false;

                if (comboBoxEarHeight.SelectedIndex == 0)
                {
                    EarHeight = LineArrayApplication.EarHeightSitting;
                }
                else if (comboBoxEarHeight.SelectedIndex == 1)
                {
                    EarHeight = LineArrayApplication.EarHeightStanding;
                }
            }

            textBox_EarHeight.Text = string.Format("{0:F2}", SBTools.ConvertLength(this.EarHeight));
        }

        /// <summary>
        /// Updates the dialog to the actual values of this AudioArea
        /// </summary>
        public void updateDialog()
        {
            if (this.myPropertiesGroupBox != null)
            {
                textBox_X1.Text = string.Format("{0:F2}", SBTools.ConvertLength(P1.X));
                textBox_Y1.Text = string.Format("{0:F2}", SBTools.ConvertLength(P1.Y));
                // The second box shows the length of the area, not the rear X coordinate.
                textBox_X2.Text = string.Format("{0:F2}", SBTools.ConvertLength((float)Length));
                textBox_Y2.Text = string.Format("{0:F2}", SBTools.ConvertLength(P2.Y));
                textBox_EarHeight.Text= string.Format("{0:F2}", SBTools.ConvertLength(this.EarHeight));

                label_x1_unit.Text = SBTools.GetUnitOfLength();
                label_x2_unit.Text = SBTools.GetUnitOfLength();
                label_y1_unit.Text = SBTools.GetUnitOfLength();
                label_y2_unit.Text = SBTools.GetUnitOfLength();
                labelEarHeightUnit.Text = SBTools.GetUnitOfLength();
                // Setting the index raises SelectedIndexChanged, which sets EarHeight again for
                // the sitting and standing presets and so raises further events.
                comboBoxEarHeight.SelectedIndex = EarHeightPreset;
                // Numbering follows the position in the project list, not InternalIndex. A custom
                // name is added only if it does not start with the default prefix.
                for(int i=0; i<this.project.AudienceAreaCount; i++)
                {
                    AudienceArea area = this.project.GetAudienceArea(i);
                    if (area.Equals(this))
                    {
                        this.myPropertiesGroupBox.Text = "Audience Area " + (i + 1);
                        if (!this.Identifier.StartsWith("Audience Area"))
                            this.myPropertiesGroupBox.Text += " (" + this.Identifier + ")";
                    }
                }
               
            }
        }

        /// <summary>
        /// This function is used to delete this element, activated when button is pressed.
        /// </summary>
        public void Remove(Object sender, System.EventArgs e)
        {
            this.RaiseSBPropertyChangedEvent("AudienceArea.delete", this);
        }

        /// <summary>
        /// This function sets value from the given sender object (textbox) 
        /// by given property
        /// </summary>
        /// <param name="sender">the given TextBox to be taken from</param>
        private void updateData(Object sender)
        {
            System.Windows.Forms.TextBox textbox = (System.Windows.Forms.TextBox)sender;

            try
            {
                if (sender.Equals(textBox_X1))
                {
                    //replace comma by point
                    textbox.Text = SBTools.correctDecimalSeparator(textbox.Text);
                    double input = Double.Parse(textbox.Text);
                    float value = (float)input;
                    // Only a warning: the value is stored even when it lies before the array
                    // position.
                    if (value < (SBTools.ConvertLength((float)LineArrayApplication.ProjectStatic.Array.Position.Y)))
                        if (this.Front_X != value)
                        {
                            MessageBox.Show(this.MyPropertiesGroupBox.TopLevelControl,
                                "You have placed the array further out than the " +
                                "audience Starting Distance." + Environment.NewLine +
                                "You may not have optimal coverage for the entire " +
                                "audience area.");
                        }
                    this.Front_X = value;
                }
                else if (sender.Equals(textBox_Y1))
                {
                    //replace comma by point
                    textbox.Text = SBTools.correctDecimalSeparator(textbox.Text);
                    double input = Double.Parse(textbox.Text);
                    float value = (float)input;
                    this.Front_Y = value;
                }
                else if (sender.Equals(textBox_X2))
                {
                    //replace comma by point
                    textbox.Text = SBTools.correctDecimalSeparator(textbox.Text);
                    // A negative length is taken as positive, and values up to 0.1 in display
                    // units are ignored.
                    double input = Math.Abs(Double.Parse(textbox.Text));
                    float value = (float)input;
                    float THRESHOLD = 0.1f;
                    if (value > THRESHOLD)
                    {
                        this.Length = SBTools.ConvertToMeter(value);
                    }
                }
                else if (sender.Equals(textBox_Y2))
                {
                    //replace comma by point
                    textbox.Text = SBTools.correctDecimalSeparator(textbox.Text);
                    double input = Double.Parse(textbox.Text);
                    float value = (float)input;
                    this.Rear_Y = value;
                }
                else if (sender.Equals(textBox_EarHeight))
                {
                    //replace comma by point
                    textbox.Text = SBTools.correctDecimalSeparator(textbox.Text);
                    double input = Double.Parse(textbox.Text);
                    float value = (float)input;
                    EarHeight = SBTools.ConvertToMeter(value);
                }
            }
            catch (Exception f)
            {
                // Every parse or conversion failure from any box lands here and is reported in one
                // message box; the finally block then rewrites all boxes from the model, so a
                // rejected entry never stays visible.
                MessageBox.Show("User-Error in Audience Area Definition!\n"+f.Message, LineArrayApplication.MESSAGEBOXTITLE);
            }
            finally{
                // Runs on success and failure alike, so the text boxes always show the stored
                // values in the current unit, with the corrected decimal separator and two
                // decimals.
                updateDialog();//write back value anyway
            }
        }


        /// <summary>
        /// Both Leave and Enter apply the value, so it is taken whether the user tabs away or
        /// confirms.
        /// </summary>
        private void textBox_Leave(object sender, EventArgs e)
        {
            updateData(sender);
        }

        private void textBox_KeyPress(Object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13) //Enter pressed
            {
                updateData(sender);

                // Marking the key as handled suppresses the Enter beep in a single-line text box.
                e.Handled = true;
            }
        }
        #endregion
    }
}
