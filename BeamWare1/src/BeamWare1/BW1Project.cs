/*
 * Holds one side-view scene: a single line array plus a list of audience areas, and relays their
 * change notifications to the rest of the application. Child objects are wired in through the
 * Array setter and AddAudienceArea, whose handlers funnel into RaiseSideViewChangedEvent,
 * RaiseAudioPropertiesChangedEvent, RaiseSBPropertyChangedEvent and RaiseTriggerAutoSplayEvent.
 * All of these except the auto-splay raiser return early while LineArrayApplication.SuspendEvents
 * is non-zero. Geometry helpers work on each area's endpoints raised by its EarHeight, and the
 * drawing and bounding-box code expect Array to be assigned first. Two PressureCalculator
 * instances are created on first access and then reused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BwBase;
using BeamWare2;
using BeamWare1;

namespace BeamWare1
{
	public class BW1Project : BwBase.BeamWare1.ISideView
	{
		/// <summary>
		/// Kept in insertion order; GetAudienceArea indexes into it, and GetBestFocalPoint returns
		/// the first hit in this order.
		/// </summary>
		private List<AudienceArea> audienceAreas;
        /// <summary>
        /// Null until the Array setter receives a non-null value; drawOnSideView, GetBoundingBox
        /// and the AutoUpdate setter dereference it without a check.
        /// </summary>
        private LineArray array;
		/// <summary>
		/// Created on first read of AreaPressureCalculator with
		/// PressureCalculatorMode.AllAudienceAreaPegel; Update drives its ear-height calculations.
		/// </summary>
		private PressureCalculator areaPressureCalculator;
		private PressureCalculator bitmapPressureCalculator;
        public event BwBase.BeamWare1.SideViewChangedDelegate SideViewChangedEvent;
        public event AudioPropertiesChangedEventHandler AudioPropertiesChangedEvent;
        public event SBPropertyChangedEventHandler SBPropertyChangedEvent;
        public event SBPropertyChangedEventHandler TriggerAutoSplayEvent;
        /// <summary>
        /// Set only when a side-view change is actually delivered, that is with subscribers present
        /// and events not suspended; nothing here resets it.
        /// </summary>
        public bool changeMade = false;
        /// <summary>
        /// Changing any of these three through its property raises AudioPropertiesChangedEvent.
        /// </summary>
        private float temperature = 20;
        private float airpressure = 100000;
        private float humidity = 50;

        /// <summary>
        /// The matching setters restore these defaults when they are given null.
        /// </summary>
        private string arrayLabel = "new Array";
        private string project_author = "User";
        private string project_comment = "Notes";
        /// <summary>
        /// After the AutoUpdate setter runs this is the inverse of the array's AutoUpdateDisabled;
        /// it also decides whether audio changes coming from the array are passed on.
        /// </summary>
        private bool autoupdate = true;
        public BW1Project()
		{
			this.audienceAreas = new List<AudienceArea>();
            array = null;
            // Goes through the setter, which stores the "User" default and tries to notify
            // listeners, of which there are none yet during construction.
            ProjectAuthor = null;
		}

		#region Membervariablen und Properties

		/// <summary>
		/// Created on first read and reused afterwards, so every caller shares one calculator.
		/// </summary>
		public PressureCalculator AreaPressureCalculator 
		{
			get 
			{ 
				if (this.areaPressureCalculator == null)
				{
					this.areaPressureCalculator = new PressureCalculator(this,PressureCalculatorMode.AllAudienceAreaPegel);
				}
				return this.areaPressureCalculator; 
			}

		}
		
		/// <summary>
		/// Same lazy pattern as AreaPressureCalculator, but built with the single-argument
		/// constructor.
		/// </summary>
		public PressureCalculator BitmapPressureCalculator
		{
			get 
			{ 
				if (this.bitmapPressureCalculator == null)
				{
					this.bitmapPressureCalculator = new PressureCalculator(this);
				}
				return this.bitmapPressureCalculator; 
			}
		}
        /// <summary>
        /// Public so owned objects can raise property notifications through the project; dropped
        /// while events are suspended.
        /// </summary>
        public void RaiseSBPropertyChangedEvent(string property, object sender)
        {
            if (LineArrayApplication.SuspendEvents != 0) return;
            if (this.SBPropertyChangedEvent != null)
            {
                this.SBPropertyChangedEvent(property, sender);
            }
        }
		

        public LineArray Array
        {
            get
            {
                return this.array;
            }
            set
            {
                // A null assignment is ignored, so once set the array can be replaced but never
                // cleared.
                if (value != null)
                {
                    this.array = value;
                    // Route the array's change notifications through this project's handlers.
                    this.array.SideViewChangedEvent += new BwBase.BeamWare1.SideViewChangedDelegate(this.OnSideViewChanged);
                    this.array.AudioPropertiesChangedEvent += new AudioPropertiesChangedEventHandler(OnAudioPropertiesChanged);
                    // Announce the new array at once so views redraw.
                    this.RaiseSideViewChangedEvent();
                }
            }
        }

        public string ArrayLabel
        {
            get { return this.arrayLabel; }
            set {
                if (this.arrayLabel != value)
                {
                    // The notification is named "ProjectTitle", not after the property.
                    this.arrayLabel = value==null ? "new Array":value;
                    this.RaiseSBPropertyChangedEvent("ProjectTitle", this);
                }
            }
        }
        public string ProjectAuthor
        {
            get { return this.project_author; }
            set
            {
                if (this.project_author != value)
                {
                    // Null is stored as "User", so the getter never returns null.
                    this.project_author = value == null ? "User" : value;
                    this.RaiseSBPropertyChangedEvent("Szene.ProjectAuthor",this);
                }
            }
        }
        public string ProjectComment 
        {
            get { return this.project_comment; }
            set
            {
                if (this.project_comment != value)
                {
                    // Null is stored as "Notes".
                    this.project_comment = value == null ? "Notes" : value;
                    this.RaiseSBPropertyChangedEvent("Szene.ProjectComment", this);
                }
            }
        }

        public float Temperature
        {
            get 
            {
                return this.temperature;
            }
            set
            {
                // Exact float comparison: only a different value raises
                // AudioPropertiesChangedEvent, so setting the same value again triggers no
                // recalculation.
                if (this.temperature != value)
                {
                    this.temperature = value; 
                    this.RaiseAudioPropertiesChangedEvent();
                }
            }
        }
        
        public float AirPressure
        {
            get
            {
                return this.airpressure;
            }
            set
            {
                if (this.airpressure != value)
                {
                    this.airpressure = value;
                    this.RaiseAudioPropertiesChangedEvent();
                }
            }
        }
        public float Humidity
        {
            get
            {
                return this.humidity;
            }
            set
            {
                if (this.humidity != value)
                {
                    this.humidity = value;
                    this.RaiseAudioPropertiesChangedEvent();
                }
            }
        }

		#endregion /Membervariablen und Properties

        #region Delegatesteuerung
		#region OnSideViewChanged
		/// <summary>
		/// Handler shared by the array and every added audience area; a change in any of them
		/// re-raises the project's own side-view event with the project as sender.
		/// </summary>
		public void OnSideViewChanged(BwBase.BeamWare1.ISideView sender)
		{
			this.RaiseSideViewChangedEvent();
		}

		private void RaiseSideViewChangedEvent()
		{
			if (LineArrayApplication.SuspendEvents != 0) return;
            if (this.SideViewChangedEvent != null)
			{
				// changeMade is set only after a delivered notification, so an edit made with no
				// subscribers leaves it unchanged.
				this.SideViewChangedEvent((BwBase.BeamWare1.ISideView)this);
                this.changeMade = true;
			}
		}
		#endregion /OnSideViewChanged

		private void RaiseAudioPropertiesChangedEvent()
		{
			if (LineArrayApplication.SuspendEvents != 0) return;
			if (this.AudioPropertiesChangedEvent != null)
			{
                this.AudioPropertiesChangedEvent(this);
			}
		}
		/// <summary>
		/// Receives audio changes from the array; they reach this project's listeners only while
		/// AutoUpdate is on, but the auto-splay trigger fires regardless, tagged "array" and
		/// carrying the original sender.
		/// </summary>
		public void OnAudioPropertiesChanged(object sender)
		{
            if (this.AutoUpdate)
            {
                this.RaiseAudioPropertiesChangedEvent();
            }
            this.RaiseTriggerAutoSplayEvent("array", sender);
		}
		#endregion /Delegatesteuerung

		#region Hörerbereichs-Operationen
        /// <summary>
        /// Returns null instead of throwing for an out-of-range index.
        /// </summary>
        public AudienceArea GetAudienceArea(int index)
        {
            if (index >= 0 && index < this.audienceAreas.Count)
            {
                return this.audienceAreas[index];
            }
            else
            {
                return null;
            }
        }
		/// <summary>
		/// From a reference point, takes both ends of every audience area lifted by its EarHeight
		/// and compares the slope of the line to each: the smallest slope gives near, the largest
		/// gives far. Example: reference (0,10) with ends (10,8) and (20,8) gives slopes -0.2 and
		/// -0.1, so near is (10,8) and far is (20,8). With no areas both outputs stay at (0,0).
		/// </summary>
		public void GetAudienceAreaLimits(System.Drawing.PointF reference, out System.Drawing.PointF far, out System.Drawing.PointF near)
		{
			far = new System.Drawing.PointF();
			near = new System.Drawing.PointF();
			float antrieb_min = float.MaxValue;
			float antrieb_max = float.MinValue;
			System.Drawing.PointF[] points = new System.Drawing.PointF[this.audienceAreas.Count * 2];
			for (int i=0; i< this.audienceAreas.Count; i++)
			{
				AudienceArea area = this.audienceAreas[i];
				points[i*2] = new System.Drawing.PointF(area.P1.X,area.P1.Y + area.EarHeight);
				points[i*2+1] = new System.Drawing.PointF(area.P2.X,area.P2.Y + area.EarHeight);
			}
			for (int i=0; i<points.Length; i++)
			{
				// A point with the same X as the reference divides by zero, giving an infinite or
				// NaN slope; NaN fails both comparisons and is never chosen.
				float antrieb = (points[i].Y-reference.Y)/(points[i].X-reference.X);
				if (antrieb_min > antrieb)
				{
					antrieb_min = antrieb;
					near = points[i];
				}
				if (antrieb_max < antrieb)
				{
					antrieb_max = antrieb;
					far = points[i];
				}
			}
		}
        /// <summary>
        /// The setter expects Array to be assigned. Switching on re-raises both the audio and the
        /// side-view event so listeners catch up on changes made while it was off; switching off
        /// raises nothing.
        /// </summary>
        public bool AutoUpdate
        {
            get { return this.autoupdate; }
            set
            {
                if (this.autoupdate != value)
                {
                    this.array.AutoUpdateDisabled = !value;
                    this.autoupdate = value;
                    if (this.autoupdate)
                    {
                        this.RaiseAudioPropertiesChangedEvent();
                        this.RaiseSideViewChangedEvent();
                    }
                }
            }
        }
        #region AudienceAreas
        public int AudienceAreaCount
        {
            get { return this.audienceAreas.Count; }
        }
		/// <summary>
		/// On "AudienceArea.delete" the sender is removed and the side view refreshed; every
		/// property, the delete included, is then forwarded to the project's listeners.
		/// </summary>
		public void OnAudienceAreaPropertyChanged(string property, object sender)
		{
            if (property == "AudienceArea.delete")
            {
                this.audienceAreas.Remove((AudienceArea)sender);
                this.RaiseSideViewChangedEvent();
            }
			this.RaiseSBPropertyChangedEvent(property,sender);
		}
		#endregion /OnAudienceAreaPropertyChanged

        #region Area Verwaltung
        
		/// <summary>
		/// Subscribes the project to the area's three events, then announces the addition before
		/// asking for a redraw.
		/// </summary>
		public void AddAudienceArea( AudienceArea anAudienceArea )
		{
			this.audienceAreas.Add( anAudienceArea );
			anAudienceArea.SideViewChangedEvent += new BwBase.BeamWare1.SideViewChangedDelegate(this.OnSideViewChanged);
            anAudienceArea.SBPropertyChangedEvent += new SBPropertyChangedEventHandler(OnAudienceAreaPropertyChanged);
            anAudienceArea.TriggerAutoSplayEvent += new SBPropertyChangedEventHandler(anAudienceArea_TriggerAutoSplayEvent);
			this.RaiseSBPropertyChangedEvent( "AudienceArea.added", anAudienceArea);
			this.RaiseSideViewChangedEvent();
		}

        /// <summary>
        /// Relays an area's auto-splay trigger with its property and sender unchanged.
        /// </summary>
        void anAudienceArea_TriggerAutoSplayEvent(string property, object sender)
        {
            this.RaiseTriggerAutoSplayEvent(property,sender);
        }
		#endregion /Area Verwaltung
		#endregion /Hörerbereichs-Operationen

		#region Selfcalculation
        /// <summary>
        /// Unlike the other raisers, this one ignores LineArrayApplication.SuspendEvents, so
        /// auto-splay triggers still go out while events are suspended.
        /// </summary>
        private void RaiseTriggerAutoSplayEvent(string property, object sender)
        {
            if (this.TriggerAutoSplayEvent != null)
            {
                this.TriggerAutoSplayEvent(property, sender);
            }
        }

		#endregion /Selfcalculation

		#region Grafik

        /// <summary>
        /// Areas are painted first and the array and its lobe parameters after, so the later ones
        /// appear on top; Array must not be null.
        /// </summary>
        public void drawOnSideView(System.Drawing.Graphics canvas, float scale, System.Collections.Hashtable settings)
		{
            for (int i = 0; i < this.AudienceAreaCount; i++)
			{
                this.audienceAreas[i].drawOnSideView(canvas, scale, settings);
			}
            this.array.drawOnSideView(canvas, scale, settings);
            if (this.array.LobeParameter != null)
            {
                this.array.LobeParameter.drawOnSideView(canvas, scale, settings);
            }
		}

        /// <summary>
        /// Casts a line from Center at the given angle and intersects it with each audience area's
        /// ear-height line. The first area whose intersection X lies between its ends wins at once.
        /// Otherwise the area end on the intersection's side is projected vertically onto the ray,
        /// and the projection whose end lies closest to the ray is kept. Areas for which
        /// GetIntersection reports no intersection are skipped.
        /// </summary>
        public System.Drawing.PointF GetBestFocalPoint(System.Drawing.PointF Center, double angle)
        {
            PointF Focus = PointF.Empty;

            Line2D Direction = new Line2D(Center.X, Center.Y, angle);
            PointF SelectedPoint = PointF.Empty;
            double SelectedDist = double.MaxValue;
            for (int i = 0; i < this.audienceAreas.Count; i++)
            {
                AudienceArea aArea = this.audienceAreas[i];
                PointF Start = new PointF(aArea.P1.X, aArea.P1.Y + aArea.EarHeight);
                PointF End = new PointF(aArea.P2.X, aArea.P2.Y + aArea.EarHeight);
                Line2D Area = new Line2D(Start.X, Start.Y, End.X, End.Y);
                PointF Intersection = PointF.Empty;
                if (Geometry2D.GetIntersection(Direction, Area, ref Intersection))
                {
                    // The range test treats P1 as the left end of the area.
                    if (Intersection.X >= Start.X && Intersection.X <= End.X)
                    {
                        return Intersection;
                    }
                    double dist = double.MaxValue;
                    if (Intersection.X < Start.X)
                    {
                        dist = Direction.GetDistanceTo(Start.X, Start.Y);
                        Intersection = new PointF(Start.X, (float)Direction.Y(Start.X));
                    }
                    else
                    {
                        dist = Direction.GetDistanceTo(End.X, End.Y);
                        Intersection = new PointF(End.X, (float)Direction.Y(End.X));
                    }
                    if (dist < SelectedDist)
                    {
                        SelectedDist = dist;
                        SelectedPoint = Intersection;
                    }
                }
            }
            Focus.X = SelectedPoint.X;
            Focus.Y = SelectedPoint.Y;
            // With no candidate the point stays at (0,0), which counts as empty; a selected point
            // that happens to be (0,0) also lands here. The fallback is X = 10 at Center's height.
            if (Focus.IsEmpty)
            {
                Focus.X = 10;
                Focus.Y = Center.Y;
            }
            return Focus;
        }

        #endregion /Grafik


        /// <summary>
        /// Union of every area box and the array box, taken as the bounds of a path holding all the
        /// rectangles; Array must be assigned.
        /// </summary>
        public RectangleF GetBoundingBox()
        {
            GraphicsPath gp = new GraphicsPath();
            for (int i = 0; i < this.audienceAreas.Count; i++)
            {
                RectangleF area = this.audienceAreas[i].GetBoundingBox();
                gp.AddRectangle(area);
            }
            gp.AddRectangle(this.array.GetBoundingBox());
            return gp.GetBounds();
        }

        /// <summary>
        /// Starts ear-height calculations on the area calculator, creating it if needed, then asks
        /// views to redraw.
        /// </summary>
        public void Update()
        {
            this.AreaPressureCalculator.StartEarheightCalculations();
            this.RaiseSideViewChangedEvent();
        }
    }
}
