namespace ObveVan.DALROTO.DSP_Converters.D2Audio.Filters
{
  using System;
  using System.Globalization;
  using System.Linq;
  using ObveVan.DALROTO.Objects;

  /// <summary>
  /// EQ filter uP controller
  /// !! IMPORTANT !! EACH VALUE PER PACKAET! SEND VALUE TO TABLE CONVERSION 
  /// IS DONE BEFORE WRITING BY BY AVB_Device.WriteNodes()
  /// (maybe there could be an issue with multiple values per packet)
  /// frequency       20,0Hz  -   20,0kHz
  /// q               0,0     -   10,0
  /// s               -36dB   -   36dB
  /// </summary>
  public static class D2EQFilter
  {
    /// <summary>
    /// ENCODE
    /// </summary>
    /// <param name="args">format: int : frequency, double : q, double : gain, bool : active</param>
    /// <returns></returns>
    public static object[] Encode(object[] args)
    {
      // Any count other than four returns null.
      if (args.Length != 4)
        return null;

      int frequency;
      double q, gain;
      bool is_active = false;
      // Any parse failure returns null instead of throwing. int.TryParse rejects "1000.5", and
      // bool.TryParse accepts only "True" or "False" in any case, not "1".
      if (int.TryParse(args[0].ToString(), out frequency)
        && double.TryParse(args[1].ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out q)
        && double.TryParse(args[2].ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out gain)
        && bool.TryParse(args[3].ToString(), out is_active))
      {
        string write = "";

        // center freq & q
        write += frequency.ToString() + " " + q.ToString() + " ";

        // gain
        // bandwidth ->octave(rho(octave))
        double bandwidth = Math.Min(10, Math.Round(Math.Sqrt(Math.Pow(2, gain)) / (Math.Pow(2, gain) - 1), 1));
        // ToString uses the current culture, so the separator may be a comma; the float cast
        // limits the digits to single precision.
        write += ((float)bandwidth).ToString() + " ";

        // active
        write += (is_active ? 255 : 0).ToString();
        return new object[] { write };
      }
      return null;
    }

    /// <summary>
    /// DECODE
    /// !! IMPORTANT !! EACH VALUE PER PACKAET! SEND VALUE TO TABLE CONVERSION 
    /// IS DONE BEFORE WRITING BY BY AVB_Device.WriteNodes()
    /// (maybe there could be an issue with multiple values per packet)
    /// frequency       20,0Hz  -   20,0kHz
    /// q               0,0     -   10,0
    /// s               -36dB   -   36dB
    /// </summary>
    /// <param name="args">format: int : frequency, double : q, double : gain</param>
    /// <returns>format: int : frequency, double : q, double : gain, bool : active</returns>
    public static object[] Decode(object[] args)
    {
      if (args.Length == 3)
      {
        if(args[0] is string &&
          args[1] is string &&
          args[2] is string)
        {
          // frequency
          int frequency = (int)Math.Round(Convert.ToDouble(args[0], CultureInfo.CurrentCulture), MidpointRounding.AwayFromZero);

          // Q
          double q = Convert.ToDouble(args[1], CultureInfo.CurrentCulture);

          // bandwidth -> octave
          double bandwidth = Convert.ToDouble(args[2], CultureInfo.CurrentCulture);

          // S        -> gain
          double s = 1 / (2 * bandwidth);
          // This is the inverse of the encoder's formula: gain = 2/ln2 * asinh(1/(2*bandwidth)).
          // Example: 0.7 gives s ≈ 0.714 and gain ≈ 1.92, returned as 1.9, so a round trip from 2
          // dB drifts by 0.1; a bandwidth of 10 comes back as 0.1.
          double x = 2 / Math.Log(2) * Math.Log(s + Math.Sqrt(s * s + 1));

          // With three values, active defaults to true.
          return new object[] { frequency, Math.Round(q, 1), Math.Round(x, 1), true };
        }
      }
      else if (args.Length == 4
        && args[0] is string
        && args[1] is string
        && args[2] is string
        && args[3] is string)
      {
        // frequency
        int frequency = (int)Math.Round(Convert.ToDouble(args[0], CultureInfo.CurrentCulture), MidpointRounding.AwayFromZero);

        // Q
        double q = Convert.ToDouble(args[1], CultureInfo.CurrentCulture);

        // bandwidth -> octave
        double bandwidth = Convert.ToDouble(args[2], CultureInfo.CurrentCulture);
        // Only exactly 255 counts as active; 1 or 254 are inactive.
        bool is_active = Convert.ToDouble(args[3], CultureInfo.CurrentCulture) == 255 ? true : false;

        // S        -> gain
        double s = 1 / (2 * bandwidth);
        double gain = 2 / Math.Log(2) * Math.Log(s + Math.Sqrt(s * s + 1));

        return new object[] { frequency, Math.Round(q, 1), Math.Round(gain, 1), is_active };
      }
      return null;
    }
  }
}
