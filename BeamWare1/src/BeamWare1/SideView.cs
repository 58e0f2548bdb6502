/*
 * Draws a scaled side view of a project in a scrollable panel and lets the user drag lobe focal
 * points with the mouse. Each registered ISideView object draws itself in world units through a
 * matrix that flips Y upward and maps the world area onto a pixel plot area, framed by an optional
 * grid, axis ticks and labels, a unit label and a title. updateAreas lays out the cached world
 * area, pixel rectangles and scale that getTransform uses for hit testing, while
 * drawSideviewOnGraphics recomputes the same layout locally for any target size. Each paint
 * renders into a fresh bitmap kept as displayImage. Mouse down, move and up form a drag that
 * rewrites a lobe's focal point, and project events trigger a redraw or a new layout.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using BwBase.BeamWare1;
using System.Collections.Generic;
using System.Collections;

namespace BeamWare1
{
	/// <summary>
	/// Side view of the project.
	/// </summary>
	public class SideView : Panel
	{
		/// <summary>
		/// Pixels left free on every side of the control before the plot layout starts.
		/// </summary>
		private int margin = 10;
		private bool drawGrid = false;
		private bool drawProjectTitle = false;
		private bool drawOpeningAngle = true;
		private bool drawSteeringAngle = true;
		private bool drawFocalPoint = true;
		private bool drawLevelLines = true;	//draw a line chart with color for each audience area level on the 20" line
		private bool drawAxis = true;
		/// <summary>
		/// When set, the world area comes from the bounding boxes of the drawn objects, not from
		/// requestedArea.
		/// </summary>
		private bool autofit = false;
		/// <summary>
		/// Fraction of the larger bounding-box side added as padding on each side during auto-fit.
		/// </summary>
		private float autofitmargin = 0.05f;
		private bool showOrigin = false;
		/// <summary>
		/// When true, the world area is widened to the aspect of the pixel area; when false, the
		/// pixel rectangles are shrunk instead.
		/// </summary>
		private bool useFullCanvas = true;
		private bool autoupdate = true;		//releases event BeamControlWindow for not updating after user interface change

		/// <summary>
		/// World rectangle (Y up) that is mapped onto drawAreaReal, after any auto-fit and aspect
		/// widening.
		/// </summary>
		private RectangleF realArea;
		private RectangleF requestedArea;		//area as set, before it is widened to the canvas aspect
		/// <summary>
		/// Pixel rectangles here are measured with Y counted upward from the bottom of the control;
		/// drawAreaAll.Height converts them to window coordinates.
		/// </summary>
		private Rectangle drawArea;				//area for drawing grid
		private Rectangle drawAreaReal;			//area for drawing image
		private Rectangle drawAreaAll;			//whole control area


		//backbuffer for displaying image
		private Bitmap displayImage = null;

		//project to draw
		private BW1Project myProject = null;

		//current transformation to draw
		private Matrix myTransform = null;
		/// <summary>
		/// Pixels per world unit, the same on both axes, so the shapes keep their proportions.
		/// </summary>
		private float scale = 1;	//zoom factor

		/// <summary>
		/// Grid lines for realArea; its largest label sizes decide how much room the axes reserve.
		/// </summary>
		private Grid myGrid;
		/// <summary>
		/// Objects that draw themselves and supply bounding boxes for auto-fit;
		/// registerObjectToDraw adds each one once only.
		/// </summary>
		private List<ISideView> objectsToDraw;

		//members for moving focalpoint by mouse
		private PointF movePointDelta;
		/// <summary>
		/// Lobe index of an active drag, or -1; degreesBeforeMoving holds that lobe's angle-control
		/// flag so mouse up can restore it.
		/// </summary>
		private int moveFocalPoint = -1;			//index of focalpoint, we are currently moving
		private bool movedFocalPoint = false;
		private bool degreesBeforeMoving;
		private Point lastMousePosition;

		/// <summary>
		/// Raised with a null sender after each layout change, unless
		/// LineArrayApplication.SuspendEvents is nonzero.
		/// </summary>
		public event SideViewChangedDelegate SideViewChangedEvent;

		/// <summary>
		/// Constructor
		/// </summary>
		public SideView()
		{
			//init specific display properties for this control
			this.Name = "SideView";
			// User painting in WM_PAINT together with double buffering keeps redraws of the whole
			// bitmap from flickering.
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.BackColor = Color.Transparent;

			objectsToDraw = new List<ISideView>();

			// Default 10 by 10 world area at the origin; requestedArea keeps a copy so that layout
			// without auto-fit can start again from it.
			realArea = new RectangleF(0, 0, 10, 10);
			requestedArea = realArea;
			myGrid = new Grid(realArea);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			//cleanup events
			if (myProject != null)
			{
				// Detaches from the project so that its events stop calling into this disposed
				// control.
				myProject.SBPropertyChangedEvent -= myProject_SBPropertyChangedEvent;
				myProject.AreaPressureCalculator.PressureCalculatorEvent -= OnPressureCalculatorEvent;
				myProject.SideViewChangedEvent -= OnSideViewChanged;
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Returns the size of the actual drawing area on canvas
		/// </summary>
		public System.Drawing.Size DrawArea
		{
			get
			{
				return this.drawArea.Size;
			}
		}

		/// <summary>
		/// Returns a Bitmap from the last drawn sideview
		/// </summary>
		public Bitmap SideViewImage
		{
			get
			{
				return displayImage;
			}
		}

		/// <summary>
		/// Area that should be seen on screen
		/// </summary>
		public RectangleF RealArea
		{
			get
			{
				return realArea;
			}
			set
			{
				// Both copies are set, but nothing is laid out here; updateAreas widens realArea
				// to the canvas aspect on its next run.
				realArea = value;
				requestedArea = value;
			}
		}

		/// <summary>
		/// Plot rectangle in the bottom-up pixel layout, so Top and Bottom do not match window
		/// coordinates.
		/// </summary>
		public Rectangle DrawAreaReal
		{
			get
			{
				return drawAreaReal;
			}
		}

		/// <summary>
		/// Draw AutoUpdate flag
		/// </summary>
		public bool AutoUpdate
		{
			get
			{
				return autoupdate;
			}
			set
			{
				if (autoupdate != value)
				{
					autoupdate = value;
					// Rebuilds the bitmap right away instead of only invalidating.
					UpdateSideview();
				}
			}
		}

		public bool DrawOpeningAngle
		{
			get
			{
				return drawOpeningAngle;
			}
			set
			{
				if (drawOpeningAngle != value)
				{
					drawOpeningAngle = value;
					// Flags that only change what is drawn just repaint; flags that change the
					// layout call updateAreas instead.
					this.Invalidate();
				}
			}
		}
		
		public bool DrawSteeringAngle
		{
			get
			{
				return drawSteeringAngle;
			}
			set
			{
				if (drawSteeringAngle != value)
				{
					drawSteeringAngle = value;
					this.Invalidate();
				}
			}
		}

		public bool DrawFocalPoint
		{
			get
			{
				return drawFocalPoint;
			}
			set
			{
				if (drawFocalPoint != value)
				{
					drawFocalPoint = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Flag to draw level on 20 inch line
		/// </summary>
		public bool DrawLevelLines
		{
			get
			{
				return drawLevelLines;
			}
			set
			{
				if (drawLevelLines != value)
				{
					drawLevelLines = value;
					this.Invalidate();
				}
			}
		}

		public bool DrawAxis
		{
			get
			{
				return drawAxis;
			}
			set
			{
				if (drawAxis != value)
				{
					drawAxis = value;
					// The axis labels take space from the plot area, so the whole layout has to be
					// recomputed.
					updateAreas();
				}
			}
		}

		public bool AutoFit
		{
			get
			{
				return autofit;
			}
			set
			{
				if (autofit != value)
				{
					autofit = value;
					updateAreas();
				}
			}
		}

		public float AutoFitMargin
		{
			get
			{
				return autofitmargin;
			}
			set
			{
				if (autofitmargin != value)
				{
					autofitmargin = value;
					this.Invalidate();
				}
			}
		}

		public bool ShowOrigin
		{
			get
			{
				return showOrigin;
			}
			set
			{
				if (showOrigin != value)
				{
					showOrigin = value;
					updateAreas();
				}
			}
		}

		public bool DrawGrid
		{
			get
			{
				return drawGrid;
			}
			set
			{
				if (drawGrid != value)
				{
					drawGrid = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Set flag to display project title
		/// </summary>
		public bool DrawProjectTitle
		{
			get
			{
				return drawProjectTitle;
			}
			set
			{
				if (drawProjectTitle != value)
				{
					drawProjectTitle = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Calculate current drawing-transformation
		/// </summary>
		public Matrix getTransform()
		{
			// Transforms act in reverse order of the calls: a world point is shifted by -realArea,
			// scaled, shifted by the plot offset, flipped in Y and finally moved by the scroll
			// position. Example: control height 300, drawAreaReal.Y 40, scale 20, realArea.Y 0:
			// world y 5 gives 100, then -300+40+100 = -160, flipped to pixel 160. The result is
			// the myTransform field itself, so a caller that inverts it also changes that field.
			myTransform = new Matrix();

			myTransform.Translate(this.AutoScrollPosition.X, AutoScrollPosition.Y);
			myTransform.Multiply(new Matrix(1, 0, 0, -1, 0, 0));
			myTransform.Translate(drawAreaReal.X, -drawAreaAll.Height+drawAreaReal.Y);

			myTransform.Scale(scale, scale);
			myTransform.Translate(-realArea.X, -realArea.Y);

			return myTransform;
		}

		/// <summary>
		/// Collects every bounding box in a GraphicsPath and takes its bounds; with no objects the
		/// area is 0,0,1,1.
		/// </summary>
		private RectangleF getRealAreaToShow()
		{
			RectangleF realAreaToDraw = new RectangleF(0, 0, 1, 1);

			if (objectsToDraw.Count > 0)
			{
				GraphicsPath p = new GraphicsPath();
				for (int i = 0; i < objectsToDraw.Count; i++)
				{
					p.AddRectangle(objectsToDraw[i].GetBoundingBox());
				}

				realAreaToDraw = p.GetBounds();
				
				//first fit the current aspect to quadratic
				if ( realAreaToDraw.Width > realAreaToDraw.Height)
				{
					// Padding on both axes comes from the wider side, and the vertical padding
					// reads the width after it has grown. Example: bounds 20 by 10 with margin
					// 0.05: X -1, Width 22, then Y -1.1 and Height +2.2 to give 12.2.
					realAreaToDraw.X -= autofitmargin*realAreaToDraw.Width;
					realAreaToDraw.Width += 2*autofitmargin*realAreaToDraw.Width;
					realAreaToDraw.Y -= autofitmargin*realAreaToDraw.Width;
					realAreaToDraw.Height += 2*autofitmargin*realAreaToDraw.Width;
				}
				else
				{
					realAreaToDraw.X -= autofitmargin*realAreaToDraw.Height;
					realAreaToDraw.Width += 2*autofitmargin*realAreaToDraw.Height;
					realAreaToDraw.Y -= autofitmargin*realAreaToDraw.Height;
					realAreaToDraw.Height += 2*autofitmargin*realAreaToDraw.Height;
				}

				// If the raw bounds start right of or above zero, the low edge is pulled to zero
				// and the far edge stays put. Example: padded X 4, Width 10 becomes X 0, Width 14.
				if (showOrigin)
				{
					if (p.GetBounds().X > 0)
					{
						realAreaToDraw.Width += realAreaToDraw.X;
						realAreaToDraw.X = 0;
					}
					if (p.GetBounds().Y > 0)
					{
						realAreaToDraw.Height += realAreaToDraw.Y;
						realAreaToDraw.Y = 0;
					}
				}
			}

			return realAreaToDraw;
		}

		/// <summary>
		/// Recomputes realArea, the pixel rectangles and scale from the current control size, then
		/// raises SideViewChangedEvent and rebuilds the bitmap.
		/// </summary>
		public void updateAreas()
		{
			// A control with no size (such as a minimized one) would give zero or negative sizes,
			// so layout is skipped.
			if (this.Width <= 0 || this.Height <= 0) return;

			if (autofit)
			{
				realArea = getRealAreaToShow();
			}
			else
			{
				realArea = requestedArea;
			}

			myGrid.SetRect(realArea);

			Size control_size = new Size();
			// The larger of the scroll minimum size and the client size is used, so the image
			// covers the whole scrollable canvas.
			control_size.Width = (this.AutoScrollMinSize.Width > this.ClientSize.Width) ? this.AutoScrollMinSize.Width : this.ClientSize.Width;
			control_size.Height = (this.AutoScrollMinSize.Height > this.ClientSize.Height) ? this.AutoScrollMinSize.Height : this.ClientSize.Height;

			drawAreaAll = new Rectangle(0, 0, control_size.Width, control_size.Height);
			drawArea = new Rectangle(0,0,control_size.Width, control_size.Height);
			drawArea.Width -= 2*margin;
			drawArea.Height -= 2*margin;
			drawArea.X += margin;
			drawArea.Y += margin;
			// In the bottom-up layout, a smaller Height with an unchanged Y takes 15 px from the
			// top, where the title is drawn.
			if (drawProjectTitle && (myProject != null) && (myProject.ArrayLabel.Length > 0)) 
			{
				drawArea.Height -= 15;
			}
			drawAreaReal = new Rectangle(drawArea.X, drawArea.Y, drawArea.Width, drawArea.Height);

			if(drawAxis)
			{
				// Room for the labels plus 6 px for the ticks: at the bottom for x labels and at
				// the left for y labels.
				int y = 6 + myGrid.MaxXLabelSize.Height;
				int x = 6 + myGrid.MaxYLabelSize.Width;

				drawAreaReal.Width -= x;
				drawAreaReal.Height -= y;
				drawAreaReal.X += x;
				drawAreaReal.Y += y;
			}

			// The smaller of the two ratios wins so that the whole world area fits. Example: plot
			// 400x200 px, world 10x10: ratios 40 and 20, so scale 20, area_to_remove_x =
			// 40/20*10-10 = 10 and screen_to_remove_x = 200-400 = -200.
			float scale_width = (float)drawAreaReal.Width / realArea.Width;
			float scale_height = (float)drawAreaReal.Height / realArea.Height;
			int screen_to_remove_x = 0;
			int screen_to_remove_y = 0;
			float area_to_remove_x = 0;
			float area_to_remove_y = 0;
				
			if (scale_width < scale_height)
			{
				screen_to_remove_y = (int)((float)drawAreaReal.Height * scale_width/scale_height) - drawAreaReal.Height;
				area_to_remove_y = scale_height/scale_width * realArea.Height - realArea.Height;
				scale = scale_width;

			}
			else
			{
				screen_to_remove_x = (int)((float)drawAreaReal.Width * scale_height/scale_width) - drawAreaReal.Width;
				area_to_remove_x = scale_width/scale_height * realArea.Width - realArea.Width;
				scale = scale_height;
			}

			// With useFullCanvas the world area grows to fill the pixels, and the growth is split
			// evenly on both sides unless the origin must stay at the edge. Without it, the pixel
			// rectangles shrink instead. realArea is rebuilt from requestedArea (or the auto-fit
			// area) on every call, so the widening never piles up.
			if (useFullCanvas)
			{
				// In the example, the world width becomes 20 and X moves left by 5, so -5..15
				// fills 400 px at 20 px per unit.
				realArea.Height += area_to_remove_y;
				realArea.Width += area_to_remove_x;
				if (!showOrigin)
				{
					realArea.Y -= 0.5f*area_to_remove_y;
					realArea.X -= 0.5f*area_to_remove_x;
				}				
				myGrid.SetRect(realArea);
			}
			else
			{
				SBTools.ResizeRectangle(ref drawAreaReal, screen_to_remove_x, screen_to_remove_y);
				SBTools.ResizeRectangle(ref drawArea, screen_to_remove_x, screen_to_remove_y);
			}

			// The event goes out before the bitmap is rebuilt, so listeners see the new layout
			// before the next image.
			RaiseSideViewChangedEvent();
			UpdateSideview();

		}

		/// <summary>
		/// Suppressed while LineArrayApplication.SuspendEvents is nonzero, as is UpdateSideview.
		/// </summary>
		private void RaiseSideViewChangedEvent()
		{
			//do not gnerate event if ui is disabled e.g. autoupdate is disabled
			if (LineArrayApplication.SuspendEvents != 0) return;

			if (SideViewChangedEvent != null)
			{
				SideViewChangedEvent(null);
			}
		}


		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Any exception from layout during a resize is discarded, so the resize itself goes
			// on.
			try
			{
				updateAreas();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Renders the view without background into a new bitmap at canvas size and then swaps it
		/// in for the previous one; while events are suspended the old image stays.
		/// </summary>
		private void UpdateSideview()
		{
			//do not gnerate event if ui is disabled e.g. autoupdate is disabled
			if (LineArrayApplication.SuspendEvents != 0) return;

			Size control_size = new Size();
			control_size.Width = (this.AutoScrollMinSize.Width > this.ClientSize.Width) ? this.AutoScrollMinSize.Width : this.ClientSize.Width;
			control_size.Height = (this.AutoScrollMinSize.Height > this.ClientSize.Height) ? this.AutoScrollMinSize.Height : this.ClientSize.Height;

			Bitmap drawingBuffer = new Bitmap(control_size.Width, control_size.Height);
			using (Graphics bufferGraphics = Graphics.FromImage(drawingBuffer))
			{
				drawSideviewOnGraphics(bufferGraphics, control_size.Width, control_size.Height, false);
			}
			// The old bitmap is disposed only after the new one is fully drawn.
			if (displayImage != null)
			{
				displayImage.Dispose();
			}
			displayImage = drawingBuffer;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Every paint renders anew; the bitmap is placed at the scroll offset, which is why
			// the rendering transform has none.
			UpdateSideview();
			if (displayImage != null)
			{
				e.Graphics.DrawImage(displayImage, AutoScrollPosition.X, AutoScrollPosition.Y);
			}
		}

		/// <summary>
		/// Renders onto any Graphics of the given size using local copies of the layout, so that
		/// cached fields other than myTransform stay untouched; withBackground fills everything
		/// white. Off the UI thread it returns g without drawing. It leaves g with the world
		/// transform applied.
		/// </summary>
		public Graphics drawSideviewOnGraphics(Graphics g, int width, int height, bool withBackground)
		{
			if( this.InvokeRequired )
			{
				//if we have to delegate the commande, it's better to abort and do nothing
				return g;
			}

			//use this RealAreaValue
			RectangleF realAreaValue = new RectangleF(this.RealArea.Location, this.RealArea.Size);
			// Auto-fit is recomputed here from the objects rather than read from the cached
			// realArea.
			if(this.AutoFit) 
			{
				realAreaValue = getRealAreaToShow();
			}

			// A local grid, so that a rendering at another size does not change the label sizes
			// that updateAreas relies on.
			Grid myGridValue = new Grid(realAreaValue);

			Rectangle drawAreaAllValue = new Rectangle(0, 0, width, height);
			Rectangle drawAreaValue = new Rectangle(0, 0, width, height);
			drawAreaValue.Width -= 2 * this.margin;
			drawAreaValue.Height -= 2 * this.margin;
			drawAreaValue.X += this.margin;
			drawAreaValue.Y += this.margin;
			if( this.DrawProjectTitle && ( this.myProject != null ) && ( this.myProject.ArrayLabel.Length > 0 ) )
			{
				drawAreaValue.Height -= 15;
			}
			Rectangle drawAreaRealValue = new Rectangle(drawAreaValue.X, drawAreaValue.Y, drawAreaValue.Width, drawAreaValue.Height);

			if(this.DrawAxis)
			{
				int y = 6 + myGridValue.MaxXLabelSize.Height;
				int x = 6 + myGridValue.MaxYLabelSize.Width;

				drawAreaRealValue.Width -= x;
				drawAreaRealValue.Height -= y;
				drawAreaRealValue.X += x;
				drawAreaRealValue.Y += y;
			}

			// Same aspect fitting as in updateAreas, applied to the given width and height.
			float scale_widthValue = (float)drawAreaRealValue.Width / realAreaValue.Width;
			float scale_heightValue = (float)drawAreaRealValue.Height / realAreaValue.Height;
			int screen_to_remove_xValue = 0;
			int screen_to_remove_yValue = 0;
			float area_to_remove_xValue = 0;
			float area_to_remove_yValue = 0;
				
			float scaleValue = 1f;
			if( scale_widthValue < scale_heightValue )
			{
				screen_to_remove_yValue = (int)( (float)drawAreaRealValue.Height * scale_widthValue / scale_heightValue ) - drawAreaRealValue.Height;
				area_to_remove_yValue = scale_heightValue / scale_widthValue * realAreaValue.Height - realAreaValue.Height;
				scaleValue = scale_widthValue;
			}
			else
			{
				screen_to_remove_xValue = (int)( (float)drawAreaRealValue.Width * scale_heightValue / scale_widthValue ) - drawAreaRealValue.Width;
				area_to_remove_xValue = scale_widthValue / scale_heightValue * realAreaValue.Width - realAreaValue.Width;
				scaleValue = scale_heightValue;
			}
			
			if(this.useFullCanvas)
			{
				realAreaValue.Height += area_to_remove_yValue;
				realAreaValue.Width += area_to_remove_xValue;
				if (!this.ShowOrigin) 
				{
					realAreaValue.Y -= 0.5f*area_to_remove_yValue;
					realAreaValue.X -= 0.5f*area_to_remove_xValue;
				}
				myGridValue.SetRect(realAreaValue);
			}
			else
			{
				SBTools.ResizeRectangle(ref drawAreaRealValue, screen_to_remove_xValue, screen_to_remove_yValue);
				SBTools.ResizeRectangle(ref drawAreaValue, screen_to_remove_xValue, screen_to_remove_yValue);
			}

			// Overwrites the shared myTransform without a scroll offset; getTransform rebuilds it
			// before each hit test.
			myTransform = new Matrix();
			myTransform.Multiply(new Matrix(1, 0, 0, -1, 0, 0));
			myTransform.Translate(drawAreaRealValue.X, -drawAreaAllValue.Height + drawAreaRealValue.Y);

			myTransform.Scale(scaleValue, scaleValue);
			myTransform.Translate(-realAreaValue.X, -realAreaValue.Y);

			//Background should be completely white
			if(withBackground)
			{
				g.FillRectangle(Brushes.White, 0, 0, width, height);
			}
			else			
			{
				// Without background, only the space around the plot turns white when axes are
				// drawn, so the labels sit on white while the plot keeps the control's transparent
				// background.
				if(this.DrawAxis)
				{
					Region r = new Region(drawAreaAllValue);
					// Converts the bottom-up plot rectangle to a window rectangle: top = height -
					// plot height - plot Y. Example: 300 high, plot 200 high at Y 40 gives top 60.
					r.Exclude(new Rectangle(drawAreaRealValue.X, drawAreaAllValue.Height - drawAreaRealValue.Height - drawAreaRealValue.Y, drawAreaRealValue.Width, drawAreaRealValue.Height));
					g.Clip = r;
					g.FillRectangle(Brushes.White, 0, 0, width, height);
				}
			}

			g.Transform = myTransform;
			// Set after the transform, so the region is in world units and clips objects to the
			// world area.
			g.Clip = new Region(realAreaValue);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			float[] xValues = myGridValue.X;
			float[] yValues = myGridValue.Y;

			if(this.DrawGrid)
			{
				// A width of 1/scale becomes one pixel after the world scaling.
				Pen gridPen = new Pen(Color.LightGray, 1 / scaleValue);
			
				for(int i = 0; i < xValues.Length; i++)
				{
					g.DrawLine(gridPen, xValues[i], realAreaValue.Y, xValues[i], realAreaValue.Y + realAreaValue.Height);
				}
				for(int i = 0; i < yValues.Length; i++)
				{
					g.DrawLine(gridPen, realAreaValue.X, yValues[i], realAreaValue.X + realAreaValue.Width, yValues[i]);
				}
			}

			// Drawing options each object reads by key while drawing itself.
			Hashtable properties = new Hashtable();
			properties.Add("sideview.drawLevelLines", this.DrawLevelLines);
			properties.Add("sideview.drawFocalPoint", this.DrawFocalPoint);
			properties.Add("sideview.drawOpeningAngle", this.DrawOpeningAngle);
			properties.Add("sideview.drawSteeringAngle", this.DrawSteeringAngle);
			properties.Add("sideview.drawOuterOpeningAngleOnly", false);

			// Outside detailed beam control mode, the focal point and the angles are hidden and
			// only the outer opening angle is drawn.
			if(!SBTools.DetailedBeamControl)
			{
				properties["sideview.drawFocalPoint"] = false;
				properties["sideview.drawOpeningAngle"] = false;
				properties["sideview.drawSteeringAngle"] = false;
				properties["sideview.drawOuterOpeningAngleOnly"] = true;
			}
			
			if(myProject != null) 
			{
				// Certain fixing-object label prefixes turn the opening angle off; this assumes
				// that the project's array has a fixing object.
				string fixingObjectLabel = myProject.Array.FixingObject.Label;
				if(fixingObjectLabel.StartsWith("ICC") || fixingObjectLabel.StartsWith("ICLive X") || fixingObjectLabel.StartsWith("ICLive LX")) 
				{
					properties["sideview.drawOpeningAngle"] = false;
				}
			}

			//find minimum and maximum level
			if (this.DrawLevelLines && myProject != null)
			{
				// Start values that any real level replaces; with no pressure result or no
				// audience areas they are passed as they are, minimum above maximum.
				float absMinLevel = 2000;
				float absMaxLevel = -2000;
				for (int i = 0; i < myProject.AudienceAreaCount; i++)
				{
					AudienceArea aud = myProject.GetAudienceArea(i);
					if (myProject.AreaPressureCalculator.HasResult)
					{
						float[] levels = myProject.AreaPressureCalculator.getLevelForAudienceArea(aud, myProject.Array.WithPreEQ, SBTools.SelectedFrequencyIndex, SBTools.SelectedMappingAveragingIndex, SBTools.AWeighted);
						float minLevel = SBTools.GetMinInArray(levels);
						float maxLevel = SBTools.GetMaxInArray(levels);
						absMinLevel = Math.Min(absMinLevel, minLevel);
						absMaxLevel = Math.Max(absMaxLevel, maxLevel);
					}
				}
				properties.Add("sideview.AbsMinLevel", absMinLevel);
				properties.Add("sideview.AbsMaxLevel", absMaxLevel);

			}

			//draw Beams on projects, audience areas, ...
			for (int i = 0; i < objectsToDraw.Count; i++)
			{
				// Objects draw in world units under the world transform and the clip, in the order
				// in which they were registered.
				objectsToDraw[i].drawOnSideView(g, scaleValue, properties);
			}
			
			// The clip is dropped so that ticks and labels outside the world area can be drawn.
			g.ResetClip();

			// draw axis
			if(this.DrawAxis)
			{
				Pen axisPen = new Pen(Color.Black, 1 / scaleValue);
				Font font = SBTools.SmallFont;
			
				StringFormat sfCenter = new StringFormat();
				sfCenter.Alignment = StringAlignment.Center;
				sfCenter.LineAlignment = StringAlignment.Near;

				StringFormat sfRight = new StringFormat();
				sfRight.Alignment = StringAlignment.Far;
				sfRight.LineAlignment = StringAlignment.Center;

				//draw frame around drawing area
				g.DrawLine(axisPen, realAreaValue.X, realAreaValue.Y, realAreaValue.X + realAreaValue.Width, realAreaValue.Y);
				g.DrawLine(axisPen, realAreaValue.X, realAreaValue.Y, realAreaValue.X, realAreaValue.Y + realAreaValue.Height);
				g.DrawLine(axisPen, realAreaValue.X + realAreaValue.Width, realAreaValue.Y, realAreaValue.X + realAreaValue.Width, realAreaValue.Y + realAreaValue.Height);
				g.DrawLine(axisPen, realAreaValue.X, realAreaValue.Y + realAreaValue.Height, realAreaValue.X + realAreaValue.Width, realAreaValue.Y + realAreaValue.Height);
				
				// x-Axis
				// draw tick marks and values
				float next_values = 0;
				// A tick gets a label only once it lies 1.5 label widths (in world units) past the
				// last labelled one. Example: scale 20, label width 30 px gives 2.25 units; ticks
				// 0,1,2,3 label 0 and 3.
				if(xValues.Length > 0)
				{
					next_values = xValues[0]-1;
					for(int i = 0; i < xValues.Length; i++)
					{
						if(xValues[i] >= next_values)
						{
							g.DrawLine(axisPen, xValues[i], realAreaValue.Y, xValues[i], realAreaValue.Y - 4/scaleValue);
							// Moves to the tick, undoes the scale and flips Y back, so the text
							// comes out upright at its pixel size; the container then restores the
							// world transform.
							GraphicsContainer state = g.BeginContainer();
							g.TranslateTransform(xValues[i], realAreaValue.Y - 6/scaleValue);
							g.ScaleTransform(1/scaleValue, 1/scaleValue);
							g.MultiplyTransform(new Matrix(1, 0, 0, -1, 0, 0));
							g.DrawString(myGridValue.getX(i), font, Brushes.Black, 0, 0, sfCenter);
							g.EndContainer(state);
							next_values = xValues[i] + 1.5f*myGridValue.MaxXLabelSize.Width/scaleValue;
						}
					}
				}

				//y-Axis
				// draw markings and values
				if(yValues.Length > 0)
				{
					// Y labels need only one label height apart before the next one is drawn.
					next_values = yValues[0]-1;
					for(int i = 0; i < yValues.Length; i++)
					{
						if(yValues[i] >= next_values)
						{
							g.DrawLine(axisPen, realAreaValue.X, yValues[i], realAreaValue.X - 4/scaleValue, yValues[i]);
							GraphicsContainer state = g.BeginContainer();
							g.TranslateTransform(realAreaValue.X - 6/scaleValue, yValues[i]);
							g.ScaleTransform(1/scaleValue, 1/scaleValue);
							g.MultiplyTransform(new Matrix(1, 0, 0, -1, 0, 0));
							g.DrawString(myGridValue.getY(i), font, System.Drawing.Brushes.Black, 0, 0, sfRight);
							g.EndContainer(state);
							next_values = yValues[i] + myGridValue.MaxYLabelSize.Height/scaleValue;
						}
					}
				}

				//draw unit (m or ft)
				Font fontBold = SBTools.SmallFontBold;
				StringFormat sfUnit = new StringFormat();
				sfUnit.Alignment = StringAlignment.Far;
				sfUnit.LineAlignment = StringAlignment.Near;
				
				GraphicsContainer state2 = g.BeginContainer();
				// Places the unit label just outside the lower left corner of the world area.
				g.TranslateTransform(realAreaValue.X - 6/scaleValue, realAreaValue.Y - 6/scaleValue);
				g.ScaleTransform(1/scaleValue, 1/scaleValue);
				g.MultiplyTransform(new Matrix(1, 0, 0, -1, 0, 0));
				g.DrawString(SBTools.GetUnitOfLength(), fontBold, System.Drawing.Brushes.Black, 0, 0, sfUnit);
				g.EndContainer(state2);
			}

			if(this.DrawProjectTitle && (this.myProject != null) && (this.myProject.ArrayLabel.Length > 0))
			{
				// The two flips cancel out, so the title is drawn in plain window coordinates,
				// centred, with its bottom edge at half its measured height plus 13 px from the
				// top.
				g.ResetTransform();
				g.MultiplyTransform(new Matrix(1, 0, 0, -1, 0, 0));
				g.TranslateTransform(drawAreaAllValue.X, -drawAreaAllValue.Height);

				StringFormat sfUnit = new StringFormat();
				sfUnit.Alignment = StringAlignment.Center;
				sfUnit.LineAlignment = StringAlignment.Far;

				GraphicsContainer state = g.BeginContainer();
				g.TranslateTransform(drawAreaAllValue.Width/2, drawAreaAllValue.Height);
				g.MultiplyTransform(new Matrix(1, 0, 0, -1, 0, 0));

				Font fChart = new Font("Microsoft Sans Serif", 15, GraphicsUnit.Pixel);
				SizeF areaLabel = g.MeasureString(myProject.ArrayLabel, fChart); 

				g.DrawString(myProject.ArrayLabel, fChart, System.Drawing.Brushes.Black, 0, (int)(areaLabel.Height/2)+13, sfUnit);
				g.EndContainer(state);
			}

			return g;
		}

		/// <summary>
		/// Each object is added and subscribed once; any change it reports triggers updateAreas
		/// through OnSideViewChanged.
		/// </summary>
		private void registerObjectToDraw(ISideView aObjectToDraw)
		{
			if (!objectsToDraw.Contains(aObjectToDraw))
			{
				aObjectToDraw.SideViewChangedEvent += new SideViewChangedDelegate(OnSideViewChanged);
				objectsToDraw.Add(aObjectToDraw);
			}
		}

		/// <summary>
		/// Set an internal reference to the project.
		/// </summary>
		/// <param name="aProject"></param>
		public void registerProject(BW1Project aProject)
		{
			// Moves the event subscriptions from the old project to the new one; aProject must not
			// be null, since it is dereferenced at once. The new project's SideViewChangedEvent is
			// hooked through registerObjectToDraw.
			if (myProject != aProject)
			{
				if (myProject != null)
				{
					//cleanup events
					myProject.SBPropertyChangedEvent -= myProject_SBPropertyChangedEvent;
					// Removing a new delegate instance works, because delegates compare equal by
					// their target and method.
					myProject.AreaPressureCalculator.PressureCalculatorEvent -= new PressureCalculatorDelegate(OnPressureCalculatorEvent);
					myProject.SideViewChangedEvent -= OnSideViewChanged;

					objectsToDraw.Remove(myProject);
				}

				myProject = aProject;

				//init events
				myProject.SBPropertyChangedEvent += myProject_SBPropertyChangedEvent;
				myProject.AreaPressureCalculator.PressureCalculatorEvent += OnPressureCalculatorEvent;
				registerObjectToDraw(aProject);
			}
		}

		/// <summary>
		/// Redraws only when level lines are shown and there are audience areas; DoRefresh moves
		/// the call onto the UI thread when needed.
		/// </summary>
		public void OnPressureCalculatorEvent()
		{
			if (myProject != null)
			{
				if(this.DrawLevelLines)
				{
					if (myProject.AudienceAreaCount > 0)
					{
						DoRefresh();
					}
				}
			}
		}

		public void OnSideViewChanged(ISideView sender)
		{
			this.updateAreas();
		}

		public void OnUnitChanged()
		{
			this.updateAreas();
			this.Invalidate();
		}

		#region moving focalpoint
		/// <summary>
		/// Selects the audience area under the cursor, then starts a drag when a single left click
		/// hits a focal point; a drag start returns without calling the base, so no MouseDown event
		/// is raised for it.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			//double click on audiencearea should select this and update infobox
			int audienceAreaIndex = isOverAudienceArea(e);
			if(audienceAreaIndex >= 0 && audienceAreaIndex < myProject.AudienceAreaCount) 
			{
				myProject.GetAudienceArea(audienceAreaIndex).IsSelected = true;
			}
			
			//first mouse click gives focus toi window, following suppress click on focal point 
			if (e.Button == MouseButtons.Left && e.Clicks == 1)
			{
				//double click or drag on focalpoint
				int moveFocalPointTemp = isOverFocalPoint(e);
				if (moveFocalPointTemp >= 0)
				{
					moveFocalPoint = moveFocalPointTemp;
					// Array auto-update stays off until mouse up, so the drag does not recompute
					// after each step.
					myProject.Array.AutoUpdateDisabled = true;
					degreesBeforeMoving = myProject.Array.LobeParameter.Lobes[moveFocalPoint].IsAngleControlled;

					Matrix inv = getTransform();
					inv.Invert();

					PointF p = SBTools.transform(inv, e.X, e.Y);
					// Focal point X is stored relative to the array position's Y component, so it
					// is added to get the world X; the offset keeps the point from jumping to the
					// cursor.
					movePointDelta = new PointF(myProject.Array.LobeParameter.Lobes[moveFocalPointTemp].FocalPoint.X + (float)myProject.Array.Position.Y - p.X, 
						myProject.Array.LobeParameter.Lobes[moveFocalPointTemp].FocalPoint.Y - p.Y);
					return;
				}

			}

			base.OnMouseDown (e);
		}

		/// <summary>
		/// Returns the first lobe whose focal point lies within a 7x7 pixel box around the mouse,
		/// or -1.
		/// </summary>
		private int isOverFocalPoint(MouseEventArgs e)
		{
			int radius = 3;
			Point pos = new Point(e.X, e.Y);
			Matrix transform = getTransform();

			if (myProject != null)
			{
				for (int i = 0; i < myProject.Array.LobeParameter.Lobes.Length; i++)
				{
					PointF[] fp = new PointF[1];
					fp[0] = new PointF(myProject.Array.LobeParameter.Lobes[i].FocalPoint.X + (float)myProject.Array.Position.Y, myProject.Array.LobeParameter.Lobes[i].FocalPoint.Y);
					transform.TransformPoints(fp);

					if (pos.X >= fp[0].X-radius && pos.X <= fp[0].X+radius)
					{
						if (pos.Y >= fp[0].Y-radius && pos.Y <= fp[0].Y+radius)
						{
							return i;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Hits when the mouse X lies between the screen X of P1 and P2 (P1 must be on the left)
		/// and the Y is within 10 px of the line between them at that X.
		/// </summary>
		private int isOverAudienceArea(MouseEventArgs e)
		{
			int distance = 10;
			Point pos = new Point(e.X, e.Y);
			Matrix transform = getTransform();

			if (myProject != null)
			{
				for (int i = 0; i < myProject.AudienceAreaCount; i++)
				{
					PointF[] fp = new PointF[2];
					fp[0] = new PointF(myProject.GetAudienceArea(i).P1.X, myProject.GetAudienceArea(i).P1.Y);
					fp[1] = new PointF(myProject.GetAudienceArea(i).P2.X, myProject.GetAudienceArea(i).P2.Y);
					transform.TransformPoints(fp);

					if (pos.X >= fp[0].X && pos.X <= fp[1].X)
					{
						int yValue = (int)(fp[0].Y + (pos.X-fp[0].X)*(fp[1].Y-fp[0].Y)/(fp[1].X-fp[0].X));
						if (pos.Y >= yValue-distance && pos.Y <= yValue+distance)
						{
							return i;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Ends a drag: puts the point at the final mouse position, restores the lobe's
		/// angle-control flag and always turns updates back on.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if (moveFocalPoint >= 0)
			{
				try
				{
					int _moveFocalPoint = moveFocalPoint;
					moveFocalPoint = -1; //DoRefresh in setFocalpoint was performed after comming back from here, must be done first

					if (movedFocalPoint)
					{
						//ensure focal point is at mouse position
						setFocalPoint(e, _moveFocalPoint);
					}
					myProject.Array.LobeParameter.Lobes[_moveFocalPoint].IsAngleControlled = degreesBeforeMoving;
				}
				finally
				{
					myProject.Array.AutoUpdateDisabled = false;
					myProject.AutoUpdate = true;				
				}
			}
			// Cleared on every mouse up, so a later click without movement does not move a point.
			movedFocalPoint = false;
		}

		/// <summary>
		/// Maps the mouse position to world units with the inverse transform, adds the grab offset,
		/// turns X back into the array-relative form and stores it before a redraw.
		/// </summary>
		private void setFocalPoint(MouseEventArgs e, int lobeIndex)
		{
			Matrix transform = getTransform();
			transform.Invert();

			// The mouse is clamped to DrawAreaReal before it is mapped.
			int x = Math.Min(DrawAreaReal.Right, Math.Max(DrawAreaReal.Left, e.X));
			int y = Math.Min(DrawAreaReal.Bottom, Math.Max(DrawAreaReal.Top, e.Y));

			PointF[] fp = new PointF[]{new PointF(x,y)};
			transform.TransformPoints(fp);
			fp[0].X += movePointDelta.X; //offset from center of focalpoint where user has catched it
			fp[0].Y += movePointDelta.Y;
			fp[0].X -= (float)myProject.Array.Position.Y;
			myProject.Array.LobeParameter.Lobes[lobeIndex].FocalPoint = fp[0];
			DoRefresh();
		}

		/// <summary>
		/// Refresh current display, try to delegate if thread doesn't manage graphic
		/// </summary>
		public void DoRefresh()
		{
			// Calls itself on the UI thread and waits; there it drops the cached bitmap and
			// repaints at once, and OnPaint rebuilds it.
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(DoRefresh));
			}
			else
			{
				if (displayImage != null)
				{
					displayImage.Dispose();
				}
				displayImage = null;
				this.Refresh();
			}
		}


		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Drags are tracked here; otherwise only the hover cursor is set.
			if (moveFocalPoint >= 0)
			{
				//make sure, we get the correct fp movement with getting the
				//pixel exact area occupied by the beam
				if (e.Button != MouseButtons.Left)
				{
					// A move without the left button ends the drag, for example after a release
					// outside the control.
					OnMouseUp(e);
				}
				else
				{
					Cursor = Cursors.SizeAll;
					movedFocalPoint = true;
					// The lobe is positioned by its point during the drag; mouse up restores the
					// previous flag.
					myProject.Array.LobeParameter.Lobes[moveFocalPoint].IsAngleControlled = false;
					if (!(!lastMousePosition.IsEmpty && e.X == lastMousePosition.X && e.Y == lastMousePosition.Y))  //prevent firering if position has not changed, because this makes cursor moving sluggish
					{
						//constrain mouse position so pixelexact beam size can be calculated
						Matrix trans = getTransform(); 
						// The left bound is one world unit to the right of the array position, so
						// the focal point cannot be dragged onto or behind the array.
						PointF p = SBTools.transform(trans, (float)myProject.Array.Position.Y + 1, 0); // one unit of the beam from top of screen

						// drawareaall is for changing system-coord to winodw-coord
						Point lo = this.PointToScreen(new Point((int)p.X, drawAreaAll.Height - DrawAreaReal.Bottom));
						Point ro = this.PointToScreen(new Point(DrawAreaReal.Right, drawAreaAll.Height - DrawAreaReal.Y));

						// The screen cursor is held 3 px inside the right, top and bottom edges
						// and at lo.X on the left.
						if (Cursor.Position.X < lo.X)
						{
							Cursor.Position = new Point(lo.X, Cursor.Position.Y);
						}
						else if (Cursor.Position.X > ro.X-3)
						{
							Cursor.Position = new Point(ro.X-3, Cursor.Position.Y);
						}
						if (Cursor.Position.Y < lo.Y+3)
						{
							Cursor.Position = new Point(Cursor.Position.X, lo.Y+3);
						}
						else if (Cursor.Position.Y > ro.Y-3)
						{
							Cursor.Position = new Point(Cursor.Position.X, ro.Y-3);
						}

						lastMousePosition.X = e.X;
						lastMousePosition.Y = e.Y;
						setFocalPoint(e, moveFocalPoint);
					}
				}
			}
			else
			{
				//indicate position of mouseclick over focus point
				//or over audience area, frequency must be on after refresh
				if (isOverFocalPoint(e) >= 0)
				{
					this.Cursor = Cursors.SizeAll;
				} 
				else if (isOverAudienceArea(e) >= 0)
				{
					this.Cursor = Cursors.Hand;
				}
				else
				{
					this.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Only the title and audience-area selection changes trigger a redraw; other properties
		/// are ignored here.
		/// </summary>
		void myProject_SBPropertyChangedEvent(string property, object sender)
		{
			if( property == "ProjectTitle" || property == "AudienceArea.Selected" )
			{
				DoRefresh();
			}
		}

		#endregion
	}
}
