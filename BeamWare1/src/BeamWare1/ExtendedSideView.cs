/*
 * Hosts a side view that fills the panel and a color legend docked on its right, and paints a
 * pressure mapping bitmap over the side view while mapping is shown. The project supplies the
 * pressure calculator, and that calculator's event calls OnPressureCalculatorEvent. That handler
 * switches to the UI thread, turns ShowMapping on and reads the bitmap for the selected frequency
 * and averaging index. Resizing, audio property changes, detailed beam control changes and side
 * view geometry changes all set ShowMapping to false, which hides the bitmap. With
 * AutoCalculateMapping on, that same assignment starts a new calculation through RecreateMapping.
 * The calculator is locked both while its parameters are set and while its bitmap is read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BwBase.BeamWare1;

namespace BeamWare1
{
	/// <summary>
	/// Combination of SideView, SoundPressureColorSpectrumLegend and a mapping
	/// </summary>
	public class ExtendedSideView : Panel
	{
		public SideView mySideview;
		public ColorSpectrumLegend legend;
		private BW1Project myProject;
		public PressureCalculator myPressureCalculator;
		public Bitmap aktBitmap;

		public ExtendedSideView()
		{
			try
			{
				BackColor = Color.Khaki;
				Name = "ExtendedSideView";

				// Double buffering with all painting done in OnPaint keeps the stretched bitmap
				// from flickering on each redraw.
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				SetStyle(ControlStyles.DoubleBuffer, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				mySideview = new SideView();
				mySideview.Dock = System.Windows.Forms.DockStyle.Fill;
				mySideview.SideViewChangedEvent += new SideViewChangedDelegate(OnSideViewChanged);

				// The field initializer has already set showMapping to false, so the legend starts
				// hidden.
				legend = new ColorSpectrumLegend(Katalog.MappingSpectrum);
				legend.Width = 50;
				legend.Dock = System.Windows.Forms.DockStyle.Right;
				legend.DrawLegend = showMapping;

				// The side view is added first, so it is docked last and fills whatever the
				// 50-pixel legend leaves.
				Controls.Add(mySideview);
				Controls.Add(legend);
				SBTools.FrequencyChangedEvent += new SelectedFrequenzChangedEventHandler(OnMappingFrequencyChanged);
				LineArrayApplication.Settings.ScalingChanged += new SBPropertyChangedEventHandler(OnScalingChanged);
				SBTools.DetailedBeamControlChangedEvent += new UnitChangedEventHandler(SBTools_DetailedBeamControlChangedEvent);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The static events from the constructor are detached here so they no longer call into a
		/// disposed panel, and any running background calculation is stopped.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			SBTools.FrequencyChangedEvent -= new SelectedFrequenzChangedEventHandler(OnMappingFrequencyChanged);
			LineArrayApplication.Settings.ScalingChanged -= new SBPropertyChangedEventHandler(OnScalingChanged);
			SBTools.DetailedBeamControlChangedEvent -= new UnitChangedEventHandler(SBTools_DetailedBeamControlChangedEvent);
			if (myPressureCalculator != null)
			{
				myPressureCalculator.StopMappingBitmapCalculationBW();
				myPressureCalculator.PressureCalculatorEvent -= new PressureCalculatorDelegate(OnPressureCalculatorEvent);
			}
			if (mySideview != null)
			{
				mySideview.SideViewChangedEvent -= new SideViewChangedDelegate(OnSideViewChanged);
			}
			base.Dispose(disposing);
		}

		private void SBTools_DetailedBeamControlChangedEvent()
		{
			ShowMapping = false;
		}

		/// <summary>
		/// The existing bitmap is only re-read for the new SelectedFrequencyIndex while mapping is
		/// visible.
		/// </summary>
		private void OnMappingFrequencyChanged()
		{
			if (showMapping)
			{
				OnPressureCalculatorEvent();
			}
		}

		/// <summary>
		/// we receive an event for every mouse movement when a sideview mouse operation is active.
		/// We need to recalculate when the view as changed, that means when its scaling has changed.
		/// As OnResize() does not work here, we need to check the view scaling here.
		/// </summary>
		/// <param name="sender"></param>
		private void OnSideViewChanged(ISideView sender)
		{
			if (myPressureCalculator != null && showMapping)
			{
				// Any difference between the calculator's last area or pixel size and the current
				// side view means the bitmap no longer lines up. For example, a width of 400
				// against 401 pixels hides it and, with auto calculation on, restarts the
				// calculation.
				if (myPressureCalculator.RealArea != this.SideView.RealArea
					|| myPressureCalculator.PixelWidth != this.SideView.DrawAreaReal.Width
					|| myPressureCalculator.PixelHeight != this.SideView.DrawAreaReal.Height)
				{
					ShowMapping = false;
				}
			}
		}

		public void OnScalingChanged(string property, object sender)
		{
			// Only the "MappingScalingChanged" property is handled. The legend is refreshed before
			// the bitmap is re-read so both use the new scale.
			if (property == "MappingScalingChanged" && ShowMapping)
			{
				this.legend.Refresh();
				OnPressureCalculatorEvent();
			}
		}

		public SideView SideView { get { return mySideview; } }
		public ColorSpectrumLegend Legend { get { return legend; } }
		private bool showMapping = false;
		public bool ShowMapping
		{
			get
			{
				return showMapping;
			}
			set
			{
				// The setter runs even if the value is unchanged. Setting false while
				// AutoCalculateMapping is on always starts a new calculation, whose result later
				// sets it back to true.
				showMapping = value;
				legend.LegendTop = -1;
				legend.DrawLegend = showMapping;
				this.Invalidate();
				if (AutoCalculateMapping && !ShowMapping)
				{
					RecreateMapping();
				}
			}
		}
		private bool autoCalc = true;
		public bool AutoCalculateMapping
		{
			get
			{
				return autoCalc;
			}
			set
			{
				// User clicked Calculate -> abort last mapping
				myPressureCalculator.StopMappingBitmapCalculationBW();
				// When the new value is true, the following ShowMapping = false starts a fresh
				// calculation. When it is false, nothing restarts.
				autoCalc = value;
				ShowMapping = false;
			}
		}



		/// <summary>
		/// Recreate Mapping calculation based on outside conditions that could require a new mapping,
		/// but no inside changes to a sideview that can cause an automatical redrawing
		/// </summary>
		public void updatePressureCalculatorJob(bool forceRestart)
		{
			if (myPressureCalculator != null)
			{
				if (showMapping)
				{
					// With forceRestart false and unchanged area and size, the running job is left
					// alone.
					if (forceRestart
						|| myPressureCalculator.RealArea != mySideview.RealArea
						|| myPressureCalculator.PixelWidth != mySideview.DrawAreaReal.Width
						|| myPressureCalculator.PixelHeight != mySideview.DrawAreaReal.Height)
					{
						myPressureCalculator.IsActivated = true;
						myPressureCalculator.StartMappingBitmapCalculation(mySideview.DrawAreaReal.Width, mySideview.DrawAreaReal.Height, mySideview.RealArea);
					}
				}
				else
				{
					// Hiding the mapping ends the job and drops the bitmap, so OnPaint has nothing
					// to draw.
					myPressureCalculator.Kill();
					this.aktBitmap = null;
				}
			}
		}

		// Outside circumstances like adding/removing scene changed, so bitmap needs to get recalculated
		private void RecreateMapping()
		{
			if (this.Parent == null || LineArrayApplication.DisableCalculations)
			{
				return;
			}
			// No calculation starts unless the ancestor three levels up exists and is visible.
			if (myPressureCalculator != null && this.Parent.Parent != null
				&& this.Parent.Parent.Parent != null && this.Parent.Parent.Parent.Visible)
			{
				// The parameters are set under the same lock createBitmap uses, so a read never
				// sees a half-updated size or area.
				lock (myPressureCalculator)
				{
					SBTools.LastMappingLevel = 1;
					myPressureCalculator.BitmapResolutionLevel = 1;
					myPressureCalculator.IsActivated = true;
					myPressureCalculator.PixelWidth = mySideview.DrawAreaReal.Width;
					myPressureCalculator.PixelHeight = mySideview.DrawAreaReal.Height;
					myPressureCalculator.RealArea = mySideview.RealArea;
					myPressureCalculator.StartMappingBitmapCalculationBW();
				}
			}
		}


		/// <summary>
		/// we need to recalculate when Frequency and/or Speed of Sound has changed
		/// </summary>
		/// <param name="sender"></param>
		public void OnAudioPropertiesChanged(object sender)
		{
			ShowMapping = false;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Resizing changes DrawAreaReal, so the bitmap is hidden and, with auto calculation
			// on, recalculated at the new pixel size.
			ShowMapping = false;
		}

		/// <summary>
		/// we need to recalculate when console OutgiongA/B have changed
		/// </summary>
		public void OnPressureCalculatorEvent()
		{
			// The calculator may raise its event from another thread. BeginInvoke re-enters this
			// method on the UI thread without blocking the caller.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(OnPressureCalculatorEvent));
			}
			else
			{
				// The assignment is true here, so the setter does not trigger RecreateMapping.
				ShowMapping = true;
				createBitmap();
			}
		}


		/// <summary>
		/// Create resized bitmap to full view
		/// </summary>
		public void createBitmap()
		{
			if (myPressureCalculator != null)
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				lock (myPressureCalculator)
				{
					aktBitmap = myPressureCalculator.getPressureBitmap(SBTools.SelectedFrequencyIndex, SBTools.SelectedMappingAveragingIndex);
				}
				// The legend's top and bottom are aligned to the side view's draw area so the
				// color scale matches the bitmap's vertical extent.
				legend.LegendTop = this.SideView.DrawAreaReal.Top;
				legend.LegendBottom = this.SideView.DrawAreaReal.Bottom;
				legend.Invalidate();
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
			else
			{
				aktBitmap = null;
			}
			this.Invalidate();
		}
		
		public BW1Project Project
		{
			get { return myProject; }
			set
			{
				// Handlers move from the old project and calculator to the new ones, and the
				// calculator is always taken from the new project's BitmapPressureCalculator.
				if (myProject != value)
				{
					if (myProject != null)
					{
						myProject.AudioPropertiesChangedEvent -= new AudioPropertiesChangedEventHandler(OnAudioPropertiesChanged);
						if (myPressureCalculator != null)
						{
							myPressureCalculator.PressureCalculatorEvent -= new PressureCalculatorDelegate(OnPressureCalculatorEvent);
						}
					}
					myProject = value;
					if (myProject != null)
					{
						myProject.AudioPropertiesChangedEvent += new AudioPropertiesChangedEventHandler(OnAudioPropertiesChanged);
						myPressureCalculator = myProject.BitmapPressureCalculator;
						myPressureCalculator.PressureCalculatorEvent += new PressureCalculatorDelegate(OnPressureCalculatorEvent);
					}
				}
			}
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (showMapping)
			{
				if (aktBitmap != null)
				{
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
					// The bitmap is drawn in the side view's world coordinates, clipped to
					// RealArea and stretched over it.
					e.Graphics.Transform = mySideview.getTransform();
					e.Graphics.Clip = new Region(mySideview.RealArea);
					e.Graphics.DrawImage(aktBitmap, mySideview.RealArea);
				}
			}
			else
			{
				// While mapping is hidden, the background is reset to white, replacing the Khaki
				// set in the constructor.
				BackgroundImage = null;
				BackColor = Color.White;
			}
		}


	}
}
