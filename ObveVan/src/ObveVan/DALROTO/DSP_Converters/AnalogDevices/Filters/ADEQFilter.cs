using System;

namespace ObveVan.DALROTO.DSP_Converters.AnalogDevices.Filters
{
	/// <summary>
	/// Converts a peaking equalizer band to register values and back. Encode and Decode return
	/// null when the argument count or types do not match.
	/// </summary>
	public static class ADEQFilter
	{
		/// <param name="args">int: frequency, double: Q, double: gain [dB], bool: toggle (pass-through), int: sample rate</param>
		public static object[] Encode(object[] args)
		{
			if (args.Length != 5)
				return null;
			if (args[0] is int && args[1] is double && args[2] is double && args[3] is bool && args[4] is int)
			{
				int frequency = (int)args[0];
				double Q = (double)args[1];
				double gain = (double)args[2];
				bool toggle = (bool)args[3];
				int sampleRate = (int)args[4];
				double A = Math.Pow(10, gain / 40), w0 = 2 * Math.PI * frequency / sampleRate, alpha = Math.Sin(w0) / (2 * Q),
					b0 = 1 + alpha * A, b1 = -2 * Math.Cos(w0), b2 = 1 - alpha * A,
					a0 = 1 + alpha / A, a1 = -2 * Math.Cos(w0), a2 = 1 - alpha / A;

				// Order: frequency, Q, linear gain, toggle flag, then the feedback terms and the
				// feed-forward terms, all divided by a0. The gain is kept linear so that the whole
				// -18 to +12 dB range fits the 5.23 format. A toggled band passes the signal
				// through unchanged.
				return new object[]
				{
					ValueConverter.FromInt32To280String(frequency),
					ValueConverter.From523To280(Q),
					ValueConverter.From523To280(Math.Pow(10, gain / 20)),
					ValueConverter.FromInt32To280String(toggle ? 1 : 0),
					ValueConverter.From523To280(toggle ? 0 : -a1 / a0),
					ValueConverter.From523To280(toggle ? 0 : -a2 / a0),
					ValueConverter.From523To280(toggle ? 1 : b0 / a0),
					ValueConverter.From523To280(toggle ? 0 : b1 / a0),
					ValueConverter.From523To280(toggle ? 0 : b2 / a0)
				};
			}
			return null;
		}

		/// <returns>int: frequency, double: Q, double: gain [dB], bool: toggle</returns>
		public static object[] Decode(object[] args)
		{
			if (args.Length != 4)
				return null;
			if (args[0] is int && args[1] is int && args[2] is int && args[3] is int)
			{
				double q = Math.Round(ValueConverter.From280To523((int)args[1]), 2);
				double gain = Math.Round(20 * Math.Log10(ValueConverter.From280To523((int)args[2])), 1);
				return new object[] { (int)args[0], q, gain, (int)args[3] == 1 };
			}
			return null;
		}
	}
}
