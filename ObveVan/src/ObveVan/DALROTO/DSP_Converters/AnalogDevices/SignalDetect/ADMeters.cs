using System;

namespace ObveVan.DALROTO.DSP_Converters.AnalogDevices.SignalDetect
{
	/// <summary>
	/// Turns the two level words of a meter, RMS then peak, into dB. Decode returns null when the
	/// argument count or types do not match.
	/// </summary>
	public static class ADMeters
	{
		public static object[] Decode(object[] args)
		{
			if (args.Length != 2 || !(args[0] is int) || !(args[1] is int))
				return null;
			return new object[] { ToDecibels((int)args[0]), ToDecibels((int)args[1]) };
		}

		private static double ToDecibels(int value)
		{
			// Silence and very low readings show as -99, like the CobraNet gain readings.
			double level = ValueConverter.From280To523(value);
			return level <= 0 ? -99 : Math.Max(-99, Math.Round(20 * Math.Log10(level), 1));
		}
	}
}
