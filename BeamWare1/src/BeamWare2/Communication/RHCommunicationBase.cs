/*
 * Base class for talking to column units: most instance members do nothing or report success, so a
 * derived class overrides only what its hardware needs. WriteData and WritePreset run on a
 * BackgroundWorker, loop over the columns calling the virtual WriteColumn or WriteColumnPreset,
 * and build a text report. They then call StoreToEEPROM or BringUnitsAlive. The static filter code
 * loads each lobe's filter file, adds pre-EQ and high-pass curves, and asks RHFilterDLLHelper for
 * impulse responses twice: first at zero offset to find the peak, then with the level offset that
 * peak gives. Both getImpResponse overloads share calcLock, so only one of them runs at a time.
 */
using System;
using System.Collections.Generic;
using BeamWare2.Objects;
using MagicLibrary;
using SB;
using System.ComponentModel;
using BwBase.Acoustics;
using SD = System.Drawing;
using SWF = System.Windows.Forms;
using BeamWare1;
using BwBase.BeamWare1;
using BwBase.BeamWare2.Communication;

namespace BeamWare2.Communication
{
  public class RHCommunicationBase
  {
    private string port;
    /// <summary>
    /// Created in the constructor and used only for its InvokeRequired and BeginInvoke, so the
    /// connection events can be posted through it.
    /// </summary>
    protected SWF.Label myLabel;
    public int FirstID = 0;
    public int LastID = 255;

    public RHCommunicationBase()
    {
      myLabel = new SWF.Label();
    }
    
    public virtual void DoFirmwareBugfix()
    {
    }

    public virtual void DetectColumns(object sender, DoWorkEventArgs e)
    {
      e.Result = new List<RHColumnData>();
    }

    public virtual RHColumnData DetectColumnAt(int hwid)
    {
      return null;
    }

    /// <summary>
    /// The base version always reports OK at 99 without asking any hardware; overrides supply real
    /// values.
    /// </summary>
    public virtual void GetColumnState(int hwid, out ICConditionState state, out int tempFahrenheit)
    {
      tempFahrenheit = 99;
      state = ICConditionState.OK;
    }

    public virtual void PrepareForCanvas(object sender, DoWorkEventArgs e)
    {
      e.Result = "";
    }

    public virtual bool IsConnected
    {
      get { return true; }
    }

    /// <summary>
    /// Each lobe's 31-band level and phase table has one row per source of the array type. Delays
    /// are passed through as loaded. The lobes go in as their coded form, and the result is scaled
    /// so its largest absolute sample is 0.99.
    /// </summary>
    public static float[,] getImpResponse(List<RHColumnDataLobe> lobes, int arrayTypeBW1index, float[] preeq)
    {
      // Serializes this overload with the other getImpResponse overload through the one static
      // calcLock.
      lock (calcLock)
      {
        List<FilterDataContainer> fdc = new List<FilterDataContainer>();
        for (int ct = 0; ct < lobes.Count; ct++)
        {
          string filterName = SingleLobeParameter.getFilterFileName(arrayTypeBW1index, lobes[ct].LobeSize, lobes[ct].BeamCenter);
          float[,] filter_Level = new float[DCCReader.DCCSources[arrayTypeBW1index], 31];
          float[,] filter_Phase = new float[DCCReader.DCCSources[arrayTypeBW1index], 31];
          float[] filter_Delay = new float[DCCReader.DCCSources[arrayTypeBW1index]];
          LobeParameter.loadFilterFromFile(filterName, ref filter_Delay, ref filter_Level, ref filter_Phase);

          // Corrective PreEQ as defined in the Project Settings
          RHCommunicationBase.applyPreEqToFilterLevel(ref filter_Level, preeq);

          // High Pass Filter as defined in the Lobe Settings
          if (lobes[ct].HighPassFrequencyIndex >= 0)
          {
            RHCommunicationBase.applyHighPassFilter(SBTools.Frequency[lobes[ct].HighPassFrequencyIndex], ref filter_Level, ref filter_Phase);
          }
          
          fdc.Add(new FilterDataContainer(filter_Delay, filter_Phase, filter_Level));
        }
        int DCCCenter = DCCReader.DCCCenters[arrayTypeBW1index];
        int DCCSources = DCCReader.DCCSources[arrayTypeBW1index];
        Point3D[] points = new Point3D[DCCSources];

        // Source point list.
        BoxType temp = Katalog.GetBoxTypeAt(arrayTypeBW1index);
        for (int i1 = 0; i1 < DCCSources; i1++)
        {
          points[i1] = temp.getSourcePosition(i1);
        }

        // Each lobe steers as the column codes it (0.1 degree and 0.5 dB steps), so the filters
        // written, the ones checked and the ones rebuilt from a read all agree.
        List<IRHColumnDataLobe> ilobes = new List<IRHColumnDataLobe>();
        for (int i2 = 0; i2 < lobes.Count; i2++)
        {
          // GetCodedData rounds each lobe to the column's steps, so the response matches what a
          // read-back would rebuild.
          ilobes.Add(new RHColumnDataLobe(lobes[i2].GetCodedData(), 1, 2));
        }

        // The first pass at offset 0 exists only to measure the unscaled peak; the second pass
        // applies the offset that puts that peak at 0.99.
        float[,] firdata = RHFilterDLLHelper.getImpResponse(ilobes, DCCCenter, points, fdc, arrayTypeBW1index, 0);

        double offset = GetMaxLevelOffsetFromFIR(firdata);
        firdata = RHFilterDLLHelper.getImpResponse(ilobes, DCCCenter, points, fdc, arrayTypeBW1index, offset);

        return firdata;
      }
    }

    /// <summary>
    /// Same two-pass calculation, except the lobes are passed as given rather than coded. Every
    /// delay gets 0.02 added. FilterDelay is reassigned for each lobe, so the caller ends up with
    /// the last lobe's delays. That array is also the one held by the last container.
    /// </summary>
    public static float[,] getImpResponse(List<RHColumnDataLobe> lobes, int arrayTypeBW1index, float[] preeq, ref float[] FilterDelay)
    {
      lock (calcLock)
      {
      List<FilterDataContainer> fdc = new List<FilterDataContainer>();
      for (int ct = 0; ct < lobes.Count; ct++)
      {
        string filterName = SingleLobeParameter.getFilterFileName(arrayTypeBW1index, lobes[ct].LobeSize, lobes[ct].BeamCenter);
        float[,] filter_Level = new float[DCCReader.DCCSources[arrayTypeBW1index], 31];
        float[,] filter_Phase = new float[DCCReader.DCCSources[arrayTypeBW1index], 31];
        FilterDelay = new float[DCCReader.DCCSources[arrayTypeBW1index]];
        LobeParameter.loadFilterFromFile(filterName, ref FilterDelay, ref filter_Level, ref filter_Phase);

        // Corrective PreEQ as defined in the Project Settings
        RHCommunicationBase.applyPreEqToFilterLevel(ref filter_Level, preeq);

        // High Pass Filter as defined in the Lobe Settings
        if (lobes[ct].HighPassFrequencyIndex >= 0)
        {
          RHCommunicationBase.applyHighPassFilter(SBTools.Frequency[lobes[ct].HighPassFrequencyIndex], ref filter_Level, ref filter_Phase);
        }

        for (int ct1 = 0; ct1 < FilterDelay.Length; ct1++)
        {
          // Adds 0.02 to every source's delay before the container is built, so the filter helper
          // sees the shifted delays.
          FilterDelay[ct1] = FilterDelay[ct1] + 0.02f;
        }
        fdc.Add(new FilterDataContainer(FilterDelay, filter_Phase, filter_Level));
      }
      int DCCCenter = DCCReader.DCCCenters[arrayTypeBW1index];
      int DCCSources = DCCReader.DCCSources[arrayTypeBW1index];
      Point3D[] points = new Point3D[DCCSources];

      // Source point list.
      BoxType temp = Katalog.GetBoxTypeAt(arrayTypeBW1index);
      for (int i1 = 0; i1 < DCCSources; i1++)
      {
        points[i1] = temp.getSourcePosition(i1);
      }

      List<IRHColumnDataLobe> ilobes = new List<IRHColumnDataLobe>();
      for (int i2 = 0; i2 < lobes.Count; i2++)
      {
        ilobes.Add(lobes[i2]);
      }

      float[,] firdata = RHFilterDLLHelper.getImpResponse(ilobes, DCCCenter, points, fdc, arrayTypeBW1index, 0);

      double offset = GetMaxLevelOffsetFromFIR(firdata);
      firdata = RHFilterDLLHelper.getImpResponse(ilobes, DCCCenter, points, fdc, arrayTypeBW1index, offset);

      return firdata;
      }
    }

    /// <summary>
    /// Does nothing unless preeq has exactly 31 entries. Otherwise preeq[j] is added to band j of
    /// every source row. For example, preeq[3] = -2 lowers band 3 by 2 for all sources.
    /// </summary>
    public static void applyPreEqToFilterLevel(ref float[,] filterlevel, float[] preeq)
    {
      if (preeq != null && preeq.Length == 31)
      {
        for (int i = 0; i < filterlevel.GetLength(0); i++)
        {
          for (int j = 0; j < 31; j++)
          {
            filterlevel[i, j] += preeq[j];
          }
        }
      }
    }

    /// <summary>
    /// CalculateTransferFunction fills L and P for the given frequency. They are added to every
    /// source row across the table's full second dimension, so L and P need at least that many
    /// entries (31 here).
    /// </summary>
    public static void applyHighPassFilter(float highPassFrequency, ref float[,] filterlevel, ref float[,] filterphase)
    {
      Double[] L = null;
      Double[] P = null;
      Acoustics.CalculateTransferFunction(highPassFrequency, ref L, ref P);
      for (int i = 0; i < filterlevel.GetLength(0); i++)
      {
        for (int j = 0; j < filterlevel.GetLength(1); j++)
        {
          filterlevel[i, j] += (float)L[j];
          filterphase[i, j] += (float)P[j];
        }
      }
    }

    /// <summary>
    /// Same as getMaxFIRScaling with no pre-EQ applied; only the high-pass settings still shape the
    /// filters.
    /// </summary>
    public static double getMaxFIRScalingWithoutPreEQ(List<RHColumnDataLobe> lobes, int arrayTypeBW1index)
    {
      return getMaxFIRScaling(lobes, arrayTypeBW1index, null);
    }

    /// <summary>
    /// Runs only the zero-offset pass of the impulse calculation and returns the offset the
    /// getImpResponse overloads would apply. It does not take calcLock.
    /// </summary>
    public static double getMaxFIRScaling(List<RHColumnDataLobe> lobes, int arrayTypeBW1index, float[] preeq)
    {
      List<FilterDataContainer> fdc = new List<FilterDataContainer>();
      for (int ct = 0; ct < lobes.Count; ct++)
      {
        string filterName = SingleLobeParameter.getFilterFileName(arrayTypeBW1index, lobes[ct].LobeSize, lobes[ct].BeamCenter);
        float[,] filter_Level = new float[DCCReader.DCCSources[arrayTypeBW1index], 31];
        float[,] filter_Phase = new float[DCCReader.DCCSources[arrayTypeBW1index], 31];
        float[] filter_Delay = new float[DCCReader.DCCSources[arrayTypeBW1index]];
        LobeParameter.loadFilterFromFile(filterName, ref filter_Delay, ref filter_Level, ref filter_Phase);

        // Corrective PreEQ as defined in the Project Settings
        if (preeq != null)
          RHCommunicationBase.applyPreEqToFilterLevel(ref filter_Level, preeq);

        // High Pass Filter as defined in the Lobe Settings
        if (lobes[ct].HighPassFrequencyIndex >= 0)
        {
          RHCommunicationBase.applyHighPassFilter(SBTools.Frequency[lobes[ct].HighPassFrequencyIndex], ref filter_Level, ref filter_Phase);
        }

        fdc.Add(new FilterDataContainer(filter_Delay, filter_Phase, filter_Level));
      }
      int DCCCenter = DCCReader.DCCCenters[arrayTypeBW1index];
      int DCCSources = DCCReader.DCCSources[arrayTypeBW1index];
      Point3D[] points = new Point3D[DCCSources];

      // Source point list.
      BoxType temp = Katalog.GetBoxTypeAt(arrayTypeBW1index);
      for (int i1 = 0; i1 < DCCSources; i1++)
      {
        points[i1] = temp.getSourcePosition(i1);
      }

      List<IRHColumnDataLobe> ilobes = new List<IRHColumnDataLobe>();
      for (int i2 = 0; i2 < lobes.Count; i2++)
      {
        ilobes.Add(lobes[i2]);
      }

      float[,] firdata = RHFilterDLLHelper.getImpResponse(ilobes, DCCCenter, points, fdc, arrayTypeBW1index, 0);

      return GetMaxLevelOffsetFromFIR(firdata);

    }


    /// <summary>
    /// Scans every sample of both dimensions for the largest absolute value and returns the gain in
    /// dB that brings it to 0.99. For example, a peak of 0.5 gives 20·log10(1.98) ≈ +5.93, and a
    /// peak of 1.98 gives ≈ -6.02. An all-zero array leaves absmax at 0, so the result is positive
    /// infinity.
    /// </summary>
    public static double GetMaxLevelOffsetFromFIR(float[,] firdata)
    {
      int firLength = firdata.GetLength(0);
      int FIRs = firdata.GetLength(1);
      float absmax = 0f;
      for (int fir = 0; fir < firLength; fir++)
      {
        for (int source = 0; source < FIRs; source++)
        {
          if (firdata[fir, source] > absmax)
          {
            absmax = firdata[fir, source];
          }
          else
            if (-firdata[fir, source] > absmax)
          {
            absmax = -(firdata[fir, source]);
          }
        }
      }

      double factor = 0.99/absmax;
      return 20d*Math.Log10(factor);

    }

    private static object calcLock = new object();

    #region IRHPlatform Members

    /// <summary>
    /// The setter stores a new value only when it differs from the current one, and it raises no
    /// event. ToString returns this value.
    /// </summary>
    public virtual string Port
    {
      get
      {
        return port;
      }
      set
      {
        if (port != value)
        {
          port = value;
        }
      }
    }

    public virtual bool Connect()
    {
      return true;
    }

    public virtual bool Close()
    {
      return true;
    }

    #region write to Unit

    public virtual void WriteColumn(object sender, DoWorkEventArgs e)
    {
      e.Result = true;
    }

    /// <summary>
    /// The argument is an object array: [0] is the column list and [1] is the EEPROM flag. [3] sets
    /// anti-aliasing only when it is present and is a bool. The per-column arguments keep that
    /// order: column, EEPROM flag, anti-aliasing.
    /// </summary>
    public virtual void WriteData(object sender, DoWorkEventArgs e)
    {
      object[] param = (object[])e.Argument;
      List<RHColumn> column = (List<RHColumn>)param[0];
      bool StoreToEEprom = (bool)param[1];
      bool AntiAliasing = false;
      if (param.Length > 3)
      {
        if (param[3] is bool)
        {
          AntiAliasing = (bool)param[3];
        }
      }
      BackgroundWorker bw = (BackgroundWorker)sender;
      string result = "";
      DoWorkEventArgs e1 = null;
      bool SuccessAll = true;
      for (int currColumn = 0; currColumn < column.Count; currColumn++)
      {
        // Cancelling stops the loop but keeps SuccessAll. If every column written before the
        // cancel succeeded, StoreToEEPROM still runs.
        if (bw != null && bw.CancellationPending == true)
        {
          result +="Cancelled." + Environment.NewLine;
          break;
        }
        if (bw != null)
        {
          bw.ReportProgress(-1, "  Writing to \"" + column[currColumn].Array.Description + "\", Column " + column[currColumn].HardwareID);
        }
        e1 = new DoWorkEventArgs(new object[] { column[currColumn], StoreToEEprom, AntiAliasing });
        WriteColumn(sender, e1);
        // One failed column makes SuccessAll false for the rest of the loop, which sends the end
        // of the method to BringUnitsAlive instead of StoreToEEPROM.
        SuccessAll &= (bool)e1.Result;
        if ((bool)e1.Result)
        {
          result += "Column " + column[currColumn].HardwareID + " successfully written" + Environment.NewLine;
        }
        else
        {
          result += "Error writing to Column " + column[currColumn].HardwareID + "!" + Environment.NewLine;
        }
      }
      if (SuccessAll)
      {
        // e1 holds the arguments of the last column attempted. With an empty column list it is
        // still null when passed here.
        StoreToEEPROM(sender, e1);
      }
      else
      {
        BringUnitsAlive();
      }

      e.Result = result;
    }
    public virtual void WriteColumnPreset(object sender, DoWorkEventArgs e)
    {
      e.Result = true;
    }

    /// <summary>
    /// The argument holds [0] the preset ID, convertible to a byte, and [1] the column list. [2]
    /// (EEPROM store) and [3] (anti-aliasing) are optional and default to false. BringUnitsAlive is
    /// called at the end whether the writes succeeded or not.
    /// </summary>
    public virtual void WritePreset(object sender, DoWorkEventArgs e)
    {

      object[] param = (object[])e.Argument;
      byte presetID = Convert.ToByte(param[0]);
      List<RHColumn> column = (List<RHColumn>)param[1];
      bool StoreToEEprom = false;
      if (param.Length > 2)
        StoreToEEprom = (bool)param[2];
      bool AntiAliasing = false;
      if (param.Length > 3)
        AntiAliasing = (bool)param[3];

      BackgroundWorker bw = (BackgroundWorker)sender;
      string result = "";

      for (int currColumn = 0; currColumn < column.Count; currColumn++)
      {
        if (bw != null && bw.CancellationPending == true)
        {
          result += "Cancelled." + Environment.NewLine;
          break;
        }

        if (bw != null)
        {
          // ExtraID only changes the progress text; the preset sent stays presetID. Both tests
          // read the first column's array type. With "ICL", preset 5 shows as 15, and with
          // "Hybrid", 25 shows as 5. A type containing both shows preset 5 as 5, since the +10
          // comes before the modulo.
          int ExtraID = presetID;
          if ((column[0].Array.ArrayTypeStr.Contains("ICL")) && (presetID < 30))
            ExtraID += 10;
          if (column[0].Array.ArrayTypeStr.Contains("Hybrid"))
            ExtraID %= 10;
          bw.ReportProgress(-1, "  Writing Preset " + ExtraID + " to \"" + column[currColumn].Array.Description + "\", Column " + column[currColumn].HardwareID);
        }

        DoWorkEventArgs ev = new DoWorkEventArgs(new object[] { presetID, column[currColumn], StoreToEEprom, AntiAliasing});
        WriteColumnPreset(sender, ev);
        if ((bool)ev.Result)
        {
          result += "Column " + column[currColumn].HardwareID + " successfully written" + Environment.NewLine;
        }
        else
        {
          result += "Error writing to Column " + column[currColumn].HardwareID + "!" + Environment.NewLine;
        }

      }
      BringUnitsAlive();

      e.Result = result;
    }

    public virtual void BringUnitsAlive()
    {

    }

    public virtual void StoreToEEPROM(object sender, DoWorkEventArgs e)
    {
    }

    public virtual void WriteFIR(object sender, DoWorkEventArgs e)
    {
      e.Result = true;
    }

    /// <summary>
    /// Starts a Test Tone on the given Column and Frequency.
    /// </summary>
    /// <param name="column">The Column</param>
    /// <param name="frequency">The Test Tone Frequency</param>
    /// <param name="loudness">The Test Tone Level (0..31)</param>
    /// <returns>True if ok.</returns>
    public virtual bool StartTestTone(RHColumnData column, float frequency, float loudness)
    {
      return true;
    }

    /// <summary>
    /// Stops any Test Tone on the given Column.
    /// </summary>
    /// <param name="column">The Column</param>
    /// <returns>True if ok.</returns>
    public virtual bool StopTestTone(RHColumnData column)
    {
      return true;
    }

    /// <summary>
    /// DSPs 0 to 3 get the "B2" prefix and later ones "B4". Within each group of four, the DSP
    /// index picks a block of FIRLength words starting at 0x40600, and iFIR is the offset inside
    /// it. For example, DSP 5 with FIR 10 gives "B4" followed by the tribyte of 0x40600 + FIRLength
    /// + 10.
    /// </summary>
    public static string GetAddressFor(int iDSP, int iFIR)
    {
      string result = (iDSP < 4) ? "B2" : "B4";

      int position = 0x40600 + ((iDSP % 4) * RHFilterDLLHelper.FIRLength);
      return result + new tribyte(position + iFIR).ToString();
    }


    /// <summary>
    /// Starts a Test Tone on the given Array and Frequency. Must stop any other Test Tone by Calling StopTestTone() first.
    /// </summary>
    /// <param name="array">The Array</param>
    /// <param name="frequency">The Test Tone Frequency (If Frequency is negative, the test tone will be pink noise)</param>
    /// <param name="loudness">The Test Tone Level (0..31)</param>
    /// <returns>True if ok.</returns>
    public virtual bool StartTestTone(RHArray array, float frequency, float loudness)
    {
      return true;
    }
    /// <summary>
    /// Stops any Test Tone on the given Array.
    /// </summary>
    /// <param name="array">The Array</param>
    /// <returns>True if ok.</returns>
    public virtual bool StopTestTone(RHArray array)
    {
      return true;
    }
    #endregion write to Unit

    #endregion

    #region connection events
    public event SBPropertyChangedEventHandler ConnectionChanged;
    /// <summary>
    /// Calls the handlers directly when already on the label's thread. Otherwise it queues them
    /// with BeginInvoke and returns without waiting, passing the property name and this object.
    /// </summary>
    protected void RaiseConnectionChanged(string property)
    {
      if (ConnectionChanged != null)
      {
        if (myLabel.InvokeRequired)
        {
          myLabel.BeginInvoke(ConnectionChanged, property, this);
        }
        else
        {
          ConnectionChanged(property, this);
        }
      }
    }

    public event SBPropertyChangedEventHandler ConnectionError;
    /// <summary>
    /// Same marshalling as RaiseConnectionChanged, applied to the ConnectionError handlers.
    /// </summary>
    protected void RaiseConnectionError(string property)
    {
      if (ConnectionError != null)
      {
        if (myLabel.InvokeRequired)
        {
          myLabel.BeginInvoke(ConnectionError, property, this);
        }
        else
        {
          ConnectionError(property, this);
        }
      }
    }

    #endregion

    /// <summary>
    /// Returns the Port string, which is null until Port has been set.
    /// </summary>
    public override string ToString()
    {
      return this.Port;
    }
  }
}
