/*
 * Builds shelving-filter values through ValueConverter. Encode turns a gain and the value in
 * channel, used as a frequency against sampleRate, into biquad coefficients normalised by a0,
 * picking the high- or low-shelf set by highShelf; a set toggle emits fixed pass-through cells
 * instead. Decode reads back only channel, gain and the toggle flag.
 */
using System;

namespace ObveVan.DALROTO.DSP_Converters.AnalogDevices.Filters
{
	public static class ADShelfFilter
	{
		public static object[] Encode(object[] args)
		{
			if (args.Length != 5) 
			{
				return null;
			}
			if (args[0] is int && args[1] is double && args[2] is bool && args[3] is int && args[4] is bool)
			{
				int channel = (int) args[0];
				double gain = (double) args[1];
				bool toggle = (bool) args[2];
				int sampleRate = (int) args[3];
				bool highShelf = (bool) args[4];
				// slope stays 0, so dbGain is 10^0 = 1 and leaves the numerator cells unscaled.
				double slope = 0;
				if (!toggle)
				{
					// A = 10^(gain/40), so gain 6 gives A ≈ 1.413; channel 1000 at 48000 gives w0
					// ≈ 0.1309 rad. With Q = 1, (1/Q − 1) is zero, so alpha reduces to
					// sin(w0)/2·√2.
					double Q = 1, A = Math.Pow(10, gain / 40), w0 = (2 * Math.PI * ((double)channel / (double)sampleRate)), dbGain = Math.Pow(10, slope / 20),  
						alpha = Math.Sin(w0) / 2 * Math.Sqrt((A + (1 / A)) * ((1 / Q) - 1) + 2);

					if (highShelf) // HS Filter
					{
						// cell0 and cell1 are the negated feedback terms −a1/a0 and −a2/a0; cell2
						// to cell4 are b0 to b2 over a0.
						double b0 = A * ((A + 1) + ((A - 1) * Math.Cos(w0)) + 2 * Math.Sqrt(A) * alpha),
							b1 = -2 * A * ((A - 1) + ((A + 1) * Math.Cos(w0))),
							b2 = A * ((A + 1) + ((A - 1) * Math.Cos(w0)) - 2 * Math.Sqrt(A) * alpha),
							a0 = (A + 1) - ((A - 1) * Math.Cos(w0)) + 2 * Math.Sqrt(A) * alpha,
							a1 = 2 * ((A - 1) - ((A + 1) * Math.Cos(w0))),
							a2 = (A + 1) - ((A - 1) * Math.Cos(w0)) - 2 * Math.Sqrt(A) * alpha,
							cell0 = -a1 / a0,
							cell1 = -a2 / a0,
							cell2 = (b0 * dbGain) / a0,
							cell3 = (b1 * dbGain) / a0,
							cell4 = (b2 * dbGain) / a0;

						// The third value, 0, marks the filter active; the pass-through branch
						// writes 1 there.
						return new object[] 
						{ 
							ValueConverter.FromInt32To280String(channel), 
							ValueConverter.From523To280(gain), 
							ValueConverter.FromInt32To280String(0), 
							ValueConverter.From523To280(cell0),
							ValueConverter.From523To280(cell1), 
							ValueConverter.From523To280(cell2), 
							ValueConverter.From523To280(cell3), 
							ValueConverter.From523To280(cell4)
						};
					}

					else // LS Filter
					{         
						// Differs from the high-shelf set only in the signs of its cosine terms
						// and of b1 and a1.
						double b0 = A * ((A + 1) - ((A - 1) * Math.Cos(w0)) + 2 * Math.Sqrt(A) * alpha),
							b1 = 2 * A * ((A - 1) - ((A + 1) * Math.Cos(w0))),
							b2 = A * ((A + 1) - ((A - 1) * Math.Cos(w0)) - 2 * Math.Sqrt(A) * alpha),
							a0 = (A + 1) + ((A - 1) * Math.Cos(w0)) + 2 * Math.Sqrt(A) * alpha,
							a1 = -2 * ((A - 1) + ((A + 1) * Math.Cos(w0))),
							a2 = (A + 1) + ((A - 1) * Math.Cos(w0)) - 2 * Math.Sqrt(A) * alpha,
							cell0 = -a1 / a0,
							cell1 = -a2 / a0,
							cell2 = (b0 * dbGain) / a0,
							cell3 = (b1 * dbGain) / a0,
							cell4 = (b2 * dbGain) / a0; 

						return new object[] 
						{ 
							ValueConverter.FromInt32To280String(channel), 
							ValueConverter.From523To280(gain), 
							ValueConverter.FromInt32To280String(0), 
							ValueConverter.From523To280(cell0),
							ValueConverter.From523To280(cell1), 
							ValueConverter.From523To280(cell2), 
							ValueConverter.From523To280(cell3), 
							ValueConverter.From523To280(cell4)
						};
					}
				}
				else
				{
					// Pass-through coefficients: cell2 (b0) of 1 and all others 0, with the toggle
					// flag written as 1.
					return new object[]
					{ 
						ValueConverter.FromInt32To280String(channel), 
						ValueConverter.From523To280(gain), 
						ValueConverter.FromInt32To280String(1), 
						ValueConverter.From523To280(0),
						ValueConverter.From523To280(0), 
						ValueConverter.From523To280(1), 
						ValueConverter.From523To280(0), 
						ValueConverter.From523To280(0)
					};
				}
			}
			return null;
		}

		public static object[] Decode(object[] args)
		{
			// Any count other than three, or a non-int argument, yields null.
			if (args.Length != 3)
			{
				return null;
			}
			if (args[0] is int && args[1] is int && args[2] is int)
			{
				var channel = (int) args[0];
				// Only gain goes through From280To523; the flag is on only when exactly 1, and no
				// coefficient cells are decoded.
				var gain = (double) ValueConverter.From280To523((int) args[1]);
				var toggle = (int) args[2] == 1;
				return new object[] {channel, gain, toggle};
			}
			return null;
		}
	}
}
