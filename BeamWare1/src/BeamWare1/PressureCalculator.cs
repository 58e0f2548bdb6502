/*
 * Computes the sound-pressure levels of a project's line array in two forms: levels per frequency
 * band sampled along each audience area at ear height, and a grid of levels over a rectangular
 * real-world area that is then drawn as a colour-mapped bitmap. Each form runs on its own
 * BackgroundWorker. Starting a run while its worker is busy only requests cancellation and sets a
 * waiting flag, and the completed handler then starts the new run. The ear-height run also derives
 * a pre-EQ curve from a first pass and recomputes with it. The bitmap grid is filled coarse to
 * fine, so getPressureBitmap can draw blocks before the finest pass ends. Finished results raise
 * PressureCalculatorEvent, and callers read them through GetEarheightLevels, getAudienceAreaPegel
 * and getPressureBitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using BwBase.Acoustics;
using System.Windows.Forms;
using System.ComponentModel;
using MagicLibrary;
using BeamWare2.Communication;

namespace BeamWare1
{
  public class PressureCalculator
  {
    private BW1Project myProject;
    /// <summary>
    /// Abort flag polled by calculateMappingBitmaps between columns and rows; Kill sets it while
    /// joining _Thread and clears it afterwards.
    /// </summary>
    public bool stopped = false;

    #region Mode Handling
    /// <summary>
    /// Decides what IsActivated starts and whether project events trigger ear-height runs; both
    /// constructors overwrite this initial value.
    /// </summary>
    private PressureCalculatorMode calcMode = PressureCalculatorMode.AudienceAreaPegel;
    #endregion

    #region Backgroundworkers
    private BackgroundWorker backgroundWorkerAudienceAreas = null;
    /// <summary>
    /// Created on first access with both handlers wired and cancellation enabled;
    /// StopMappingBitmapCalculationBW nulls the field, so the next access builds a fresh worker.
    /// </summary>
    private BackgroundWorker BackgroundWorkerAudienceAreas
    {
      get
      {
        if (backgroundWorkerAudienceAreas == null)
        {
          backgroundWorkerAudienceAreas = new BackgroundWorker();
          backgroundWorkerAudienceAreas.DoWork += new DoWorkEventHandler(backgroundWorkerAudienceAreas_DoWork);
          backgroundWorkerAudienceAreas.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerAudienceAreas_RunWorkerCompleted);
          backgroundWorkerAudienceAreas.WorkerSupportsCancellation = true;
          backgroundWorkerAudienceAreas.WorkerReportsProgress = false;
        }
        return backgroundWorkerAudienceAreas;
      }
    }

    private BackgroundWorker backgroundWorkerBitmaps = null;
    private BackgroundWorker BackgroundWorkerBitmaps
    {
      get
      {
        if (backgroundWorkerBitmaps == null)
        {
          backgroundWorkerBitmaps = new BackgroundWorker();
          backgroundWorkerBitmaps.DoWork += new DoWorkEventHandler(backgroundWorkerBitmaps_DoWork);
          backgroundWorkerBitmaps.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerBitmaps_RunWorkerCompleted);
          backgroundWorkerBitmaps.WorkerSupportsCancellation = true;
          backgroundWorkerBitmaps.WorkerReportsProgress = false;
        }
        return backgroundWorkerBitmaps;
      }
    }

    /// <summary>
    /// Set when StartEarheightCalculations finds the worker busy; while it is set, further starts
    /// return at once, so at most one restart is queued for the completed handler.
    /// </summary>
    private bool isWaitingForCancellation = false;
    /// <summary>
    /// Bitmap counterpart of the flag above; StartMappingBitmapCalculationBW sets it again on every
    /// call made while the worker is busy.
    /// </summary>
    private bool isWaitingForBitmapCancellation = false;
    /// <summary>
    /// Set at the end of every bitmap DoWork run, whether it finished, was cancelled or failed.
    /// </summary>
    private AutoResetEvent _resetEvent = new AutoResetEvent(false);
    
    #endregion

    #region Results Area Pegel
    private Thread _Thread;

    /// <summary>
    /// One array per audience area in project order, shaped [sample point along the area, frequency
    /// band], holding levels computed with the derived pre-EQ curve.
    /// </summary>
    private List<float[,]> levelOnEarheight;
    /// <summary>
    /// Same layout as levelOnEarheight, from the first pass computed without a pre-EQ curve.
    /// </summary>
    private List<float[,]> levelOnEarheightNoPreEQ;
    #endregion

    #region Results Bitmaps
    //Ergebnisbereich
    private RectangleF realArea;
    /// <summary>
    /// Indexed [pixel x, pixel y, band]; reallocated on every bitmap start, and only the pixels
    /// sampled by the finished passes hold computed values.
    /// </summary>
    private float[,,] mappingBitmapLevels;
    //Gerenderte Bitmap
    private Bitmap pressureBitmap;

    private double normingScale;
    /// <summary>
    /// Written and read by the ear-height worker; the bitmap worker uses locals of the same names
    /// and only clears these fields.
    /// </summary>
    private cArray2D array2D;
    private Box theBox;

    #endregion

    /// <summary>
    /// A value of -1 means no size is set yet; the bitmap start and getPressureBitmap return early
    /// until both sizes are set.
    /// </summary>
    private int bitmapwidth = -1;
    private int bitmapheight = -1;
    private int bitmapResolutionLevel = 0;

    /// <summary>
    /// Subscribes to no project events, so a calculator built this way recomputes only when the
    /// caller starts a run.
    /// </summary>
    public PressureCalculator(BW1Project aProject)
    {
      this.myProject = aProject;
      lastResolutionLevel = -1;
      calcMode = PressureCalculatorMode.PressureBitmap;
    }

    /// <summary>
    /// Both subscribed handlers start work only when the mode is AllAudienceAreaPegel.
    /// </summary>
    public PressureCalculator(BW1Project aProject, PressureCalculatorMode aMode)
    {
      this.myProject = aProject;
      lastResolutionLevel = -1;
      calcMode = aMode;
      myProject.AudioPropertiesChangedEvent += new AudioPropertiesChangedEventHandler(OnAudioPropertiesChanged);
      myProject.SBPropertyChangedEvent += new SBPropertyChangedEventHandler(OnAudienceAreaChanged);
      levelOnEarheight = null;
    }

    /// <summary>
    /// Success needs a result that was neither cancelled nor failed; any other outcome clears the
    /// stored lists and hasResult, so readers never see levels from an older configuration.
    /// </summary>
    private void backgroundWorkerAudienceAreas_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if ((!e.Cancelled)
        && (e.Error == null)
        && (e.Result != null))
      {
        try
        {
          AudienceAreaLevelsResults result = (AudienceAreaLevelsResults)e.Result;
          this.levelOnEarheight = result.LevelsWithPreEQ;
          this.levelOnEarheightNoPreEQ = result.LevelsWithoutPreEQ;
          this.hasResult = true;
          RaisePressureCalculatorEvent();
        }
        catch
        {
        }
      }
      else
      {
        this.hasResult = false;
        if (levelOnEarheight != null)
          levelOnEarheight.Clear();
        if (levelOnEarheightNoPreEQ != null)
          levelOnEarheightNoPreEQ.Clear();
      }
      // Runs after either outcome, so a restart queued by StartEarheightCalculations always
      // follows the cancelled run.
      if (this.isWaitingForCancellation)
      {
        this.isWaitingForCancellation = false;
        StartEarheightCalculations();
      }
    }

    /// <summary>
    /// Carries both ear-height passes from the worker thread back to the completed handler through
    /// e.Result.
    /// </summary>
    private class AudienceAreaLevelsResults
    {
      public List<float[,]> LevelsWithPreEQ;
      public List<float[,]> LevelsWithoutPreEQ;

      internal AudienceAreaLevelsResults(List<float[,]> levelsWithPreEQ, List<float[,]> levelsWithoutPreEQ)
      {
        this.LevelsWithoutPreEQ = levelsWithoutPreEQ;
        this.LevelsWithPreEQ = levelsWithPreEQ;
      }
    }

    /// <summary>
    /// Copies each lobe's parameters into an RHColumnDataLobe and passes the list, the catalogue
    /// index of the fixing object type and the pre-EQ curve to
    /// RHCommunicationBase.getMaxFIRScaling, whose value becomes the norming scale for
    /// AddBoxWithFilter.
    /// </summary>
    internal static double getNormingScaleForMaxFIR(LineArray array, float[] preeq)
    {
      List<RHColumnDataLobe> reflexhornLobes = new List<RHColumnDataLobe>();
      for (int i = 0; i < array.LobeParameter.LobeCount; i++)
      {
        RHColumnDataLobe lobe = new RHColumnDataLobe();
        lobe.LobeSize = array.LobeParameter.Lobes[i].LobeSize;
        lobe.BeamCenter = array.LobeParameter.Lobes[i].BeamCenter;
        lobe.IsAngleControlled = array.LobeParameter.Lobes[i].IsAngleControlled;
        lobe.Degrees = array.LobeParameter.Lobes[i].BeamAngle;
        lobe.RelativeLevel = array.LobeParameter.Lobes[i].RelativeLevel;
        lobe.FocalPointX = array.LobeParameter.Lobes[i].FocalPoint.X;
        lobe.FocalPointY = array.LobeParameter.Lobes[i].FocalPoint.Y;
        lobe.FocalPointColor = array.LobeParameter.Lobes[i].FocalPointColor;
        reflexhornLobes.Add(lobe);
      }

      return RHCommunicationBase.getMaxFIRScaling(reflexhornLobes, Katalog.GetIndexOf(array.FixingObject.FixingObjectType), preeq);
    }
    /// <summary>
    /// Uses the array's current PreEQ, which is null during the ear-height worker's first pass.
    /// </summary>
    internal static double getNormingScaleForMaxFIR(LineArray array)
    {
      return getNormingScaleForMaxFIR(array, array.PreEQ);
    }
    /// <summary>
    /// Berechnung der PreEQ kurve. Die PreEQ liegt im Referenzgebiet unter allen anderen Pegeln. 
    /// Darüber hinaus ist das Maximum an FIR für das reflexhorn nicht überschritten, insbesondere im ganzen Arbeitsbereich.
    /// Voraussetzung ist, dass alle Berechungen mit einer NormingScale von 1 erfolgt sind und auch die Referenzebenen hinterlegt sind.
    /// </summary>
    public bool GetPreEQ(List<float[,]> arealevels, out float[] average, out float[] preeq)
    {
      // Any failure, including a NaN value, returns false with two empty arrays instead of
      // throwing.
      try
      {
        // average holds one entry per computed band; preeq spans 31 band indices, which
        // getExtrapolatedAverage maps onto the computed bands.
        average = new float[Box.nFrequencies];
        preeq = new float[31];
        int nrow = 0;
        // Sums the level values of every sample row of every given area, so areas with more sample
        // points weigh more in the arithmetic mean.
        for (int i = 0; i < arealevels.Count; i++)
        {
          float[,] areaLevels = arealevels[i];
          int ni = areaLevels.GetLength(0);
          nrow += ni;
          for (int n = 0; n < Box.nFrequencies; n++)
          {
            for (int j = 0; j < ni; j++)
            {
              average[n] += areaLevels[j, n];
            }
          }
        }

        // With an empty list nrow is 0 and every average becomes NaN; that NaN spreads through max
        // into preeq and ends in the catch below.
        for (int n = 0; n < Box.nFrequencies; n++)
        {
          average[n] = average[n] / nrow;
        }

        // max is the smallest of average plus drop-off over the 31 bands, so every preeq value is
        // at most 0 and the limiting band gets exactly 0. Example: sums of 90, 85 and 88 give max
        // 85 and preeq -5, 0 and -3, which attenuates bands and never boosts them.
        float max = float.MaxValue;
        float[] dropOffs = LineArrayApplication.AutoEqCurveSettings.DropOffValues;
        for (int n = 0; n < 31; n++)
        {
          max = Math.Min(max, getExtrapolatedAverage(average, n) + dropOffs[n]);
        }

        for (int n = 0; n < 31; n++)
        {
          preeq[n] = max - getExtrapolatedAverage(average, n) - dropOffs[n];
          if (float.IsNaN(preeq[n])) throw new Exception();
        }

        return true;
      }
      catch
      {
        average = new float[0];
        preeq = new float[0];
        return false;
      }
    }

    /// <summary>
    /// Maps a 31-band index onto the computed bands by subtracting Box.firstFrequency and clamps
    /// outside that range. Example with firstFrequency 3 and 20 bands: index 1 gives averages[0],
    /// index 10 gives averages[7], index 25 gives averages[19].
    /// </summary>
    private float getExtrapolatedAverage(float[] averages, int index)
    {
      if (index < Box.firstFrequency) return averages[0];
      if (index >= Box.firstFrequency + Box.nFrequencies) return averages[Box.nFrequencies - 1];
      return averages[index - Box.firstFrequency];
    }

    private List<float[,]> getResultLevelsOnEarHeight(BackgroundWorker myWorker, Box theBox, BW1Project theProject, cArray2D array2D)
    {
      float tempDeltaX = 0.1f; //Äquidistanter Abstand der Punkte für die Berechung in Metern
      List<float[,]> results = new List<float[,]>();
      // Returns null as soon as cancellation is pending, checked before each area and each sample
      // point; callers treat null as cancelled.
      for (int audienceAreaIndex = 0; audienceAreaIndex < theProject.AudienceAreaCount; audienceAreaIndex++)
      {
        if (myWorker != null && myWorker.CancellationPending)
          return null;
        AudienceArea area = theProject.GetAudienceArea(audienceAreaIndex);
        // Spacing is the larger of 5 cm and a 400th of the area length.
        tempDeltaX = (float)Math.Max(0.05, area.Length / 400d);
        // Rounds the sample count up to a power of two plus one, so both end points are included.
        // Example: 10 m gives a spacing of 0.05, a ratio of 200, ceil(log2) 8 and 257 points; 40 m
        // gives 0.1, 400, 9 and 513 points.
        int nLevels = (int)Math.Ceiling(Math.Log(area.Length / tempDeltaX) / Math.Log(2.0));
        int nDim = (int)Math.Pow(2.0, nLevels) + 1;
        float[,] results2 = new float[nDim, Box.nFrequencies];
        for (int indexMeasurement = 0; indexMeasurement < nDim; indexMeasurement++)
        {
          if (myWorker != null && myWorker.CancellationPending)
            return null;
          // Interpolates linearly from P1 at index 0 to P2 at index nDim-1 and raises y by the
          // area's ear height.
          float xMeasurement = area.P1.X + (area.P2.X - area.P1.X) * indexMeasurement / (nDim - 1);
          float yMeasurement = area.P1.Y + (area.P2.Y - area.P1.Y) * indexMeasurement / (nDim - 1) + area.EarHeight;
          float[] pressureAtMeasurement = array2D.CalcPressureAt(xMeasurement, yMeasurement);
          for (int frequencyIndex = 0; frequencyIndex < Box.nFrequencies; frequencyIndex++)
            results2[indexMeasurement, frequencyIndex] = pressureAtMeasurement[frequencyIndex];
        }
        results.Add(results2);
      }
      return results;
    }

    #region Calculation Backgroundworkers

    private void backgroundWorkerBitmaps_DoWork(object sender, DoWorkEventArgs e)
    {
      // Per run, so a cancelled worker that is still finishing cannot null them under a new run.
      cArray2D array2D;
      Box theBox;
      try
      {
        // Stays false on every path; success shows only through lastResolutionLevel and the raised
        // events.
        e.Result = false;
        BackgroundWorker myWorker = sender != null ? (BackgroundWorker)sender : null;
        if (LineArrayApplication.DisableCalculations)
          return;
        if (!this.myProject.AutoUpdate)
          return;

        //Falls eine PreEQ aktiv und nocht nicht bestimmt worden ist die PreEQ abgearteiten.
        if (this.myProject.Array.WithPreEQ)
        {
          if (this.myProject.Array.PreEQ == null)
          {
            while (this.myProject.Array.PreEQ == null)
            {
              Thread.Sleep(10);
              Application.DoEvents();
              if (myWorker.CancellationPending)
              {
                e.Cancel = true;
                return;
              }
            }
          }
        }

        // Both workers lock the project while building their filter boxes, so the two builds never
        // run at the same time.
        lock (this.myProject)
        {
          array2D = new cArray2D(this.myProject.Temperature, this.myProject.AirPressure, this.myProject.Humidity);
          theBox = this.myProject.Array.GetBox();
          normingScale = PressureCalculator.getNormingScaleForMaxFIR(this.myProject.Array);
          theBox.AddBoxWithFilter(this.myProject.Array, array2D, normingScale);
        }
        // Runs passes 1 to 3, where intervall gives steps of 9, 3 and 1 pixels; each pass computes
        // one pixel at the centre of every step-by-step block. Example with width 20: pass 1
        // computes x 4 and 13, pass 2 computes 1, 4, … 19, and pass 3 computes every column,
        // recomputing the earlier ones.
        BitmapResolutionLevel = 1; //Init
        for (; BitmapResolutionLevel < 4; BitmapResolutionLevel++)
        {
          if (myWorker.CancellationPending)
          {
            e.Cancel = true;
            break;
          }
          // Real-world size of one pixel; the +0.5 below samples pixel centres.
          double deltaX = this.realArea.Width / this.bitmapwidth;
          double deltaY = this.realArea.Height / this.bitmapheight;
          int intervall2 = intervall[BitmapResolutionLevel];
          for (int x = intervall2, stepWidth = 2 * intervall2 + 1; x < this.bitmapwidth; x += stepWidth)
          {
            if (myWorker.CancellationPending)
            {
              e.Cancel = true;
              break;
            }
            float xCoordinate = (float)(this.realArea.X + (x + 0.5f) * deltaX);
            for (int y = intervall2; y < this.bitmapheight; y += stepWidth)
            {
              if (myWorker.CancellationPending)
              {
                e.Cancel = true;
                break;
              }
              float yCoordinate = (float)(this.realArea.Y + (y + 0.5f)  * deltaY);
              float[] levelsAtXY = array2D.CalcPressureAt(xCoordinate, yCoordinate);
              for (int f = 0; f < Box.nFrequencies; f++)
              {
                // This break leaves only the band loop; the outer checks then stop the remaining
                // loops.
                if (myWorker.CancellationPending)
                {
                  e.Cancel = true;
                  break;
                }
                this.mappingBitmapLevels[x, y, f] = levelsAtXY[f];
              }
            }
          }
          // A cancelled pass leaves lastResolutionLevel at the last completed pass.
          if (myWorker.CancellationPending)
          {
            e.Cancel = true;
            break;
          }
          // Publishing the level after each complete pass lets getPressureBitmap draw at that
          // block size; the event handlers run on this worker thread.
          this.lastResolutionLevel = this.BitmapResolutionLevel;
          RaisePressureCalculatorEvent();
        }
        this.theBox = null;
        this.array2D = null;
        if (myWorker.CancellationPending)
        {
          e.Cancel = true;
        }
      }
      catch (Exception)
      {
        e.Cancel = true;
      }
      if (this.array2D != null)
      {
        this.array2D = null;
        this.theBox = null;
      }
      this._resetEvent.Set(); //resetEvent.Set() soll immer auftreten!!!!!!
    }

    /// <summary>
    /// A cancelled run resets lastResolutionLevel to -1, so getPressureBitmap draws nothing from
    /// the partly filled buffer; a queued start then begins a new run.
    /// </summary>
    void backgroundWorkerBitmaps_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Cancelled)
      {
        this.lastResolutionLevel = -1;
      }
      if (this.isWaitingForBitmapCancellation)
      {
        this.isWaitingForBitmapCancellation = false;
        StartMappingBitmapCalculationBW();
      }
    }

    private void backgroundWorkerAudienceAreas_DoWork(object sender, DoWorkEventArgs e)
    {
      e.Result = false;
      BackgroundWorker myWorker = sender != null ? (BackgroundWorker)sender : null;
      // Uses the project passed to RunWorkerAsync if there is one, otherwise this calculator's
      // project, but the lock below is always taken on this calculator's project.
      BW1Project theProject = e.Argument != null ? (BW1Project)e.Argument : this.myProject;
      if (!theProject.AutoUpdate)
        return;
      List<float[,]> resultsPreEQ = null;
      List<float[,]> results = null;
      // Clearing the curve makes the first pass use a null pre-EQ, and makes a bitmap worker with
      // pre-EQ enabled wait until the new curve is assigned below.
      theProject.Array.PreEQ = null;
      lock (this.myProject)
      {
        array2D = new cArray2D(theProject.Temperature, theProject.AirPressure, theProject.Humidity);
        Box theBox = theProject.Array.GetBox();
        double normingScale2 = PressureCalculator.getNormingScaleForMaxFIR(theProject.Array);
        Console.WriteLine("normingScale no preeq="+normingScale2);
        theBox.AddBoxWithFilter(theProject.Array, array2D, normingScale2);
        // The first pass gives the levels without pre-EQ that the curve is derived from.
        results = getResultLevelsOnEarHeight(myWorker, theBox, theProject, this.array2D);
        if (results == null) //Abgebrochen!!!
        {
          e.Cancel = true;
          return;
        }
        
        //Jetzt die PreEQ bestimmen, falls die PreEQ zugeschaltet ist.
        List<int> areaIndices = new List<int>(theProject.Array.PreEQAreas);
        if (areaIndices.Count == 0)
        {
          for (int i = 0; i < theProject.AudienceAreaCount; i++) //Falls nichts in den PreEQ Areas steht, dann alle Areas nehmen.
          {
            areaIndices.Add(i);
          }
        }
        if(areaIndices.Count>0)
        {
          List<float[,]> areaLevels = new List<float[,]>();
          // Collects the selected areas in project order; listed indices beyond the area count are
          // ignored.
          for (int i = 0; i < theProject.AudienceAreaCount; i++)
          {
            if (areaIndices.Contains(i))
              areaLevels.Add(results[i]);
          }

          float[] average;
          float[] preeq;
          GetPreEQ(areaLevels, out average, out preeq);
          theProject.Array.PreEQ = preeq; //Jetzt die neu bestimmte PreEQ zuweisen

          //und Energie mit der neuen PreEQ berechnen
          array2D = new cArray2D(theProject.Temperature, theProject.AirPressure, theProject.Humidity);
          theBox = theProject.Array.GetBox();
          double normingScale = PressureCalculator.getNormingScaleForMaxFIR(theProject.Array);
          Console.WriteLine("normingScale with preeq=" + normingScale);
          theBox.AddBoxWithFilter(theProject.Array, array2D, normingScale);

          resultsPreEQ = getResultLevelsOnEarHeight(myWorker, theBox, theProject, this.array2D);
          if (!theProject.Array.WithPreEQ)
          {
            theProject.Array.PreEQ = null;
          }
          this.array2D = null;
          if (resultsPreEQ == null) //Abgebrochen!!!
          {
            e.Cancel = true;
            return;
          }
        }
      }
      // Argument order is the pre-EQ levels first, then the levels without pre-EQ.
      e.Result = new AudienceAreaLevelsResults(resultsPreEQ, results);
    }

    #endregion

    /// <summary>
    /// Returns the matching areas in project order rather than the order of the areas argument, and
    /// null until an ear-height run has succeeded.
    /// </summary>
    public List<float[,]> GetEarheightLevels(List<AudienceArea> areas, bool withPreEQ)
    {
      if (!HasResult)
        return null;
      List<float[,]> results = new List<float[,]>();
      for (int i = 0; i < this.myProject.AudienceAreaCount; i++)
        if (areas.Contains(this.myProject.GetAudienceArea(i)))
          if (withPreEQ)
            results.Add(this.levelOnEarheight[i]);
          else
            results.Add(this.levelOnEarheightNoPreEQ[i]);
      return results;
    }


    /// <summary>
    /// Index into intervall; the bitmap worker steps it from 1 to 3, and a full run leaves it one
    /// past the last pass.
    /// </summary>
    public int BitmapResolutionLevel
    {
      get
      {
        return bitmapResolutionLevel;
      }
      set
      {
        bitmapResolutionLevel = value;
      }
    }

    /// <summary>
    /// Half-widths of the block that each computed pixel stands for; the step between sampled
    /// pixels is 2*i+1, giving 27, 9, 3 and 1 pixels.
    /// </summary>
    public static int[] intervall = { 13, 4, 1, 0 };

    #region Event Handlers, Raise Event, Thread Handling
    /// <summary>
    /// Any audience-area property other than the identifier, delete and selection changes restarts
    /// the ear-height run.
    /// </summary>
    public void OnAudienceAreaChanged(string property, object sender)
    {
      if (this.myProject.AutoUpdate)
      {
        if (this.calcMode == PressureCalculatorMode.AllAudienceAreaPegel)
        {
          if (property != "AudienceArea.Identifier" && property != "AudienceArea.delete" && property != "AudienceArea.Selected")
            StartEarheightCalculations();
        }
      }
    }

    /// <summary>
    /// Clears the pre-EQ curve on every audio change, even when no run starts, so a bitmap run with
    /// pre-EQ enabled waits until an ear-height run assigns a new one.
    /// </summary>
    public void OnAudioPropertiesChanged(Object sender)
    {
      this.myProject.Array.PreEQ = null;

      if (myProject.AutoUpdate)
      {
        if (!myProject.Array.AutoUpdateDisabled)
        {
          if (calcMode == PressureCalculatorMode.AllAudienceAreaPegel)
          {
            StartEarheightCalculations();
          }
        }
      }
    }

    public event PressureCalculatorDelegate PressureCalculatorEvent;

    public void RaisePressureCalculatorEvent()
    {
      // Any non-zero suspend count drops the event rather than deferring it.
      if (LineArrayApplication.SuspendEvents != 0) return;
      if (PressureCalculatorEvent != null)
      {
        PressureCalculatorEvent();
      }
    }

    public event PressureCalculatorProgressDelegate PressureCalculatorProgressEvent;

    public void RaisePressureCalculatorProgressEvent(int level, int proz)
    {
      if (LineArrayApplication.SuspendEvents != 0) return;
      if (PressureCalculatorProgressEvent != null)
        PressureCalculatorProgressEvent(level, proz);
    }

    public void StartMappingBitmapCalculation(int width, int height, RectangleF aRealArea)
    {
    }

    /// <summary>
    /// Cancels and disposes the worker and nulls the field, so the next start builds a new worker;
    /// clearing the waiting flag stops the old worker's completed handler from starting another
    /// run.
    /// </summary>
    public void StopMappingBitmapCalculationBW()
    {
      try
      {
        if (backgroundWorkerBitmaps != null)
        {
          if (BackgroundWorkerBitmaps.IsBusy)
          {
            if (!BackgroundWorkerBitmaps.CancellationPending)
              BackgroundWorkerBitmaps.CancelAsync();
          }
          backgroundWorkerBitmaps.Dispose();
        }
        backgroundWorkerBitmaps = null;
        this.isWaitingForBitmapCancellation = false;
        this.mappingBitmapLevels = null;
        if(this.pressureBitmap!=null)
          this.pressureBitmap.Dispose();
        this.pressureBitmap = null;
      }
      catch
      {
      }
    }

    public void StartMappingBitmapCalculationBW()
    {
      if (LineArrayApplication.DisableCalculations)
        return;
      if (!this.myProject.AutoUpdate)
        return;
      // Checks run in order: global disable, project auto-update, activation, then both pixel
      // sizes, which must not be negative.
      lock (this.BackgroundWorkerBitmaps)
      {
        if (!IsActivated)
          return;
        if (bitmapwidth < 0 || bitmapheight < 0)
          return;
        try
        {
          if (BackgroundWorkerBitmaps.IsBusy)
          {
            // A busy worker is only asked to cancel; the completed handler starts the new run.
            isWaitingForBitmapCancellation = true;
            if (!BackgroundWorkerBitmaps.CancellationPending)
            {
              BackgroundWorkerBitmaps.CancelAsync();
            }
            return;
          }
          // Nothing is drawable until the new run completes its first pass.
          this.lastResolutionLevel = -1;
          if (this.mappingBitmapLevels != null)
            this.mappingBitmapLevels = null;
          // A fresh buffer for each start.
          this.mappingBitmapLevels = new float[bitmapwidth, bitmapheight, Box.nFrequencies];
          BackgroundWorkerBitmaps.RunWorkerAsync();
        }
        catch
        {
        }
      }
    }

    public void StartEarheightCalculations()
    {
      if (LineArrayApplication.DisableCalculations || this.isWaitingForCancellation) return;
      if (!this.myProject.AutoUpdate)
        return;
      try
      {
        while (BackgroundWorkerAudienceAreas.IsBusy)
        {
          isWaitingForCancellation = true;
          if (!BackgroundWorkerAudienceAreas.CancellationPending)
            BackgroundWorkerAudienceAreas.CancelAsync();
          return;
        }
        backgroundWorkerAudienceAreas.RunWorkerAsync();
      }
      catch
      {
      }
    }
    #endregion

    /// <summary>
    /// Reuses and draws over the cached bitmap while the size, band and averaging are unchanged;
    /// otherwise it allocates a new bitmap.
    /// </summary>
    public Bitmap getPressureBitmap(int FrequencyIndex, int Averaging)
    {
      if(bitmapwidth<0 || bitmapheight<=0) return null;
      int x;
      if (this.pressureBitmap == null || this.pressureBitmap.Width != bitmapwidth || this.pressureBitmap.Height != bitmapheight || FrequencyIndex != lastFrequencyIndex || Averaging!=this.lastAveraging)
      {
        this.pressureBitmap = new Bitmap(bitmapwidth, bitmapheight);
      }
      // Colour limits are refreshed from the settings on every call, so setting changes apply at
      // the next redraw.
      Katalog.MappingSpectrum.MinValue = LineArrayApplication.Settings.MappingLowerLimit;
      Katalog.MappingSpectrum.MaxValue = LineArrayApplication.Settings.MappingUpperLimit;
      Color col;
      double deltaX2 = this.realArea.Width / bitmapwidth;
      double deltaY2 = this.realArea.Height / bitmapheight;
      Graphics grf = Graphics.FromImage(this.pressureBitmap);
      try
      {
        if (lastResolutionLevel > -1) //Damit später das Bild schon gezeigt wird bevor erst die höchste Res Level berechnet worden ist.
        {
          int intervall2 = intervall[lastResolutionLevel];
          int stepWidth = 2 * intervall2 + 1;
          int trueWidth = stepWidth;
          int trueHeight = stepWidth;
          for (x = intervall2; x < bitmapwidth; x += stepWidth)
          {
            float xCoordinate = (float)(realArea.X + (x + 0.5f) * deltaX2);
            // Widens the last block in a row or column to reach the bitmap edge. Example with
            // width 20 at step 9: x 13 gets width 20-13+4 = 11, covering columns 9 to 19 instead
            // of 9 to 17.
            if (x + stepWidth >= bitmapwidth && x + intervall2 < bitmapwidth)
              trueWidth = bitmapwidth - x + intervall2;
            else
              trueWidth = stepWidth;
            for (int y = intervall2; y < bitmapheight; y += stepWidth)
            {
              if (y + stepWidth > bitmapheight && y + intervall2 < bitmapheight)
                trueHeight = bitmapheight - y + intervall2;
              else
                trueHeight = stepWidth;
              float yCoordinate = (float)(realArea.Y + (y + 0.5f) * deltaY2);
              double summ = 0;
              // The branch depends on the global SelectedMappingAveragingIndex, while the window
              // width comes from the Averaging argument; bands outside 0..nFrequencies-1 are
              // skipped.
              if (SBTools.SelectedMappingAveragingIndex < SBTools.MappingAveraging.Length)
              {
                for (int w = -SBTools.MappingAveragingCount[Averaging]; w <= SBTools.MappingAveragingCount[Averaging]; w++)
                {
                  int f = FrequencyIndex + w;
                  if (f >= 0 && f < Box.nFrequencies)
                  {
                    double w2 = BwBase.Acoustics.Acoustics.GetWeighted(mappingBitmapLevels[x, y, f], f, SBTools.AWeighted);
                    // Adds the bands as energies and converts back to dB below. Example: two bands
                    // at 80 dB give 2·10^8 and 83.0 dB.
                    summ += Math.Pow(10, w2 / 10);
                  }
                }
              }
              else
              {
                //Anzahl der Frequenzen die gemittelt werden sollen, atm nur ganze oktaven
                for (int w = SBTools.SelectedFrequencyIndex; w <= SBTools.SelectedFrequencyIndex + SBTools.SelectedMappingAveragingIndex - SBTools.MappingAveraging.Length + 1; w++)
                {
                  int f = Math.Max(w, 0);
                  if (f >= 0 && f < Box.nFrequencies)
                  {
                    double w2 = BwBase.Acoustics.Acoustics.GetWeighted(mappingBitmapLevels[x, y, f], f, SBTools.AWeighted);
                    summ += Math.Pow(10, w2 / 10);
                  }
                }
              }
              summ = 10 * Math.Log10(summ);
              col = Katalog.MappingSpectrum.GetColor((float)summ);
              // The finest pass sets single pixels; coarser passes fill the whole block around
              // each sampled pixel.
              if (intervall2 == 0)
                pressureBitmap.SetPixel(x, y, col);
              else
                grf.FillRectangle(new SolidBrush(col), x - intervall2, y - intervall2, trueWidth, trueHeight);
            }
          }
          // Updated only after drawing, so a call made while nothing was drawable forces a new
          // bitmap next time.
          lastFrequencyIndex = FrequencyIndex;
          lastAveraging = Averaging;
        }
        grf.Dispose();
      }
      catch (Exception ex)
      {
        // After a logged failure the bitmap is returned partly drawn.
        SBTools.Log2File("[PressureCalculator.getPressureBitmap] " + ex.Message + Environment.NewLine + "StackTrace=" + ex.StackTrace + Environment.NewLine + "In CATCH bei PressureCalculator!?");
      }
      return this.pressureBitmap;
    }

    /// <summary>
    /// Runs one synchronous pass at the current BitmapResolutionLevel on the caller's thread and
    /// writes into the existing buffer, which a bitmap start must have allocated. Progress is the
    /// percentage of columns done, for example x 104 of 200 gives 52, and (-1, -1) marks the end.
    /// </summary>
    public void calculateMappingBitmaps()
    {
      if (LineArrayApplication.DisableCalculations)
        return;
      if (!this.myProject.AutoUpdate)
        return;
      this.stopped = false;

      Box theBox = this.myProject.Array.GetBox();
      cArray2D array2D = new cArray2D(this.myProject.Temperature, this.myProject.AirPressure, this.myProject.Humidity);

      double normingScale = PressureCalculator.getNormingScaleForMaxFIR(this.myProject.Array);
      theBox.AddBoxWithFilter(this.myProject.Array, array2D, normingScale);
      
      double deltaX = this.realArea.Width / this.bitmapwidth;
      double deltaY = this.realArea.Height / this.bitmapheight;
      int intervall2 = intervall[BitmapResolutionLevel];
      int stepWidth = 2 * intervall2 + 1;
      for (int x = intervall2; x < this.bitmapwidth; x += stepWidth)
      {
        RaisePressureCalculatorProgressEvent(BitmapResolutionLevel, (100 * x) / this.bitmapwidth);
        float xCoordinate = (float)(this.realArea.X + (x + 0.5f) * deltaX);
        if (stopped)
          break;
        for (int y = intervall2; y < this.bitmapheight; y += stepWidth)
        {
          if (stopped)
            break;
          float yCoordinate = (float)(this.realArea.Y + (y + 0.5f) * deltaY);
          float[] levelsAtXY = array2D.CalcPressureAt(xCoordinate, yCoordinate);
          for (int f = 0; f < Box.nFrequencies; f++)
            this.mappingBitmapLevels[x, y, f] = levelsAtXY[f];
        }
      }
      // A stopped pass marks the buffer as not drawable instead of publishing a partial level.
      if (!stopped)
      {
        this.lastResolutionLevel = BitmapResolutionLevel;
        RaisePressureCalculatorEvent();
      }
      else
      {
        this.lastResolutionLevel = -1;
      }
      RaisePressureCalculatorProgressEvent(-1, -1);
    }

    /// <summary>
    /// Waits at most one second for _Thread and then clears the flag again, so a later run is not
    /// aborted at once.
    /// </summary>
    public void Kill()
    {
      if (_Thread == null || !_Thread.IsAlive)
        return;
      stopped = true;
      try
      {
        if (_Thread != null)
          _Thread.Join(1000);
      }
      catch
      {
      }
      stopped = false;
    }

    public RectangleF RealArea
    {
      get
      {
        return this.realArea;
      }
      set
      {
        this.realArea = value;
      }
    }

    public int PixelWidth
    {
      get
      {
        return this.bitmapwidth;
      }
      set
      {
        this.bitmapwidth = value;
      }
    }

    public int PixelHeight
    {
      get
      {
        return this.bitmapheight;
      }
      set
      {
        this.bitmapheight = value;
      }
    }

    private bool isActivated = false;
    /// <summary>
    /// Acts only when the value changes; deactivating calls Kill and clears hasResult, which makes
    /// the level getters return empty results while the lists are kept.
    /// </summary>
    public bool IsActivated
    {
      get { return isActivated; }
      set
      {
        if (isActivated != value)
        {
          isActivated = value;
          if (isActivated)
          {
            if (calcMode == PressureCalculatorMode.PressureBitmap)
              StartMappingBitmapCalculation(bitmapwidth, bitmapheight, this.realArea);
            else if (calcMode == PressureCalculatorMode.AllAudienceAreaPegel)
              StartEarheightCalculations();
          }
          else
          {
            Kill();
            this.hasResult = false;
          }
        }
      }
    }

    /// <summary>
    /// True only between a successful ear-height run and the next cancellation, failure or
    /// deactivation.
    /// </summary>
    private bool hasResult = false;
    public bool HasResult
    {
      get { return this.hasResult; }
    }

    /// <summary>
    /// -1 means no completed bitmap pass; the last band and averaging decide whether
    /// getPressureBitmap can reuse its bitmap.
    /// </summary>
    private int lastResolutionLevel = -1;
    private int lastFrequencyIndex = -1;
    private int lastAveraging = -1;

	/// <summary>
	/// Matches the area by Equals against the project's list and returns an empty array when it is
	/// not found.
	/// </summary>
	public float[] getLevelForAudienceArea(AudienceArea anAudienceArea, bool withPreEQ, int FrequencyIndex, int Averaging, bool aweighted)
	{
		for (int i = 0; i < this.myProject.AudienceAreaCount; i++)
		{
			if (this.myProject.GetAudienceArea(i).Equals(anAudienceArea))
			{
				return getAudienceAreaPegel(i, withPreEQ, FrequencyIndex, Averaging, aweighted);
			}
		}
		return new float[0];
	}
	/// <summary>
	/// Returns one level per sample point along the area, energy-summed over a band window and
	/// weighted when aweighted is set.
	/// </summary>
	public float[] getAudienceAreaPegel(int AudienceAreaIndex, bool withPreEQ, int FrequencyIndex, int Averaging, bool aweighted)
    {
      try
      {
        if (!this.hasResult)
        {
          return new float[0];
        }
        float[,] levels = withPreEQ ? this.levelOnEarheight[AudienceAreaIndex] : this.levelOnEarheightNoPreEQ[AudienceAreaIndex];
        float[] retvals = new float[levels.GetLength(0)];
        int start = 0;
        int end = Box.nFrequencies - 1;
        // Small averaging indices give a symmetric window clipped to the band range; larger ones
        // count upward from FrequencyIndex. Example with 5 averaging entries, Averaging 7 and band
        // 10: bands 10 to 13.
        if (Averaging < SBTools.MappingAveraging.Length)
        {
          start = Math.Max(0, FrequencyIndex - SBTools.MappingAveragingCount[Averaging]);
          end = Math.Min(Box.nFrequencies - 1, FrequencyIndex + SBTools.MappingAveragingCount[Averaging]);
        }
        else
        {
          start = Math.Max(0, FrequencyIndex);
          end = Math.Min(Box.nFrequencies - 1, FrequencyIndex + Averaging - SBTools.MappingAveraging.Length + 1);
        }
        for (int j = 0; j < retvals.Length; j++)
        {
          double summ = 0;
          for (int f = start; f <= end; f++)
          {
            double w = BwBase.Acoustics.Acoustics.GetWeighted(levels[j, f], f, aweighted);
            summ += Math.Pow(10, w / 10);
          }
          summ = 10 * Math.Log10(summ);
          retvals[j] = (float)summ;
        }
        // Checked again so that a result cleared while the sums ran is not returned.
        if (!this.hasResult)
        {
          return new float[0];
        }
        return retvals;
      }
      catch
      {
        return new float[0];
      }
    }
  }
}
