using System;

namespace ObveVan.DALROTO.DSP_Converters.AnalogDevices.Filters
{
	/// <summary>
	/// Converts a second-order Butterworth high or low pass to register values and back. Encode
	/// and Decode return null when the argument count or types do not match.
	/// </summary>
	public static class ADPassFilter
	{
		/// <param name="args">int: cutoff, bool: toggle (pass-through), int: sample rate, bool: high pass</param>
		public static object[] Encode(object[] args)
		{
			if (args.Length != 4)
				return null;
			if (args[0] is int && args[1] is bool && args[2] is int && args[3] is bool)
			{
				int cutoff = (int)args[0];
				bool toggle = (bool)args[1];
				int sampleRate = (int)args[2];
				bool highPass = (bool)args[3];
				double Q = 1 / Math.Sqrt(2), w0 = 2 * Math.PI * cutoff / sampleRate, alpha = Math.Sin(w0) / (2 * Q),
					b1 = highPass ? -(1 + Math.Cos(w0)) : 1 - Math.Cos(w0), b0 = Math.Abs(b1) / 2,
					a0 = 1 + alpha, a1 = -2 * Math.Cos(w0), a2 = 1 - alpha;

				// Order: cutoff, resonance, high pass flag, toggle flag, then the feedback terms
				// and the feed-forward terms, all divided by a0. A toggled filter passes the signal
				// through unchanged.
				return new object[]
				{
					ValueConverter.FromInt32To280String(cutoff),
					ValueConverter.From523To280(Q),
					ValueConverter.FromInt32To280String(highPass ? 1 : 0),
					ValueConverter.FromInt32To280String(toggle ? 1 : 0),
					ValueConverter.From523To280(toggle ? 0 : -a1 / a0),
					ValueConverter.From523To280(toggle ? 0 : -a2 / a0),
					ValueConverter.From523To280(toggle ? 1 : b0 / a0),
					ValueConverter.From523To280(toggle ? 0 : b1 / a0),
					ValueConverter.From523To280(toggle ? 0 : b0 / a0)
				};
			}
			return null;
		}

		/// <summary>
		/// Restores the cutoff and the toggle. Resonance and filter kind are fixed by the DSP cell,
		/// so they come back as "_skip_" and leave the type and slope settings untouched.
		/// </summary>
		public static object[] Decode(object[] args)
		{
			if (args.Length != 4)
				return null;
			if (args[0] is int && args[1] is int && args[2] is int && args[3] is int)
				return new object[] { (int)args[0], "_skip_", "_skip_", (int)args[3] == 1 };
			return null;
		}
	}
}
