/*
 * Converts compressor settings to and from ValueConverter form. Encode maps eight typed settings
 * to seven values: attack and release times become per-sample coefficients scaled by sample rate,
 * and decibel levels become linear ratios. Decode reverses each formula from eight ints, the last
 * being the sample rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObveVan.DALROTO.DSP_Converters.AnalogDevices.Dynamics
{
	public static class ADCompressor
	{
		public static object[] Encode(object[] args)
		{
			if (args.Length != 8)
			{
				return null;
			}
			
			if (args[0] is int && args[1] is int && args[2] is int && args[3] is int && args[4] is double && args[5] is bool && args[6] is double && args[7] is int)
			{
				int attackTime = (int) args[0];
				int attackTimeGraph = (int) args[1];
				int releaseTime = (int) args[2];
				int releaseTimeGraph = (int) args[3];
				double threshold = (double) args[4];
				bool link = (bool) args[5];
				double makeupGain = (double) args[6];
				int sampleRate = (int) args[7];

				// The sample rate is used but not emitted. For attackTime 10 at 48000 Hz:
				// 20000/(10·ln10) ≈ 868.59, divided by 96·48000 gives about 1.885e-4; a threshold
				// of -20 dB becomes 0.1.
				return new List<object>
					{
						ValueConverter.From523To280((20000.0/(attackTime*Math.Log(10)))/(96*sampleRate)),
						ValueConverter.FromInt32To280String(attackTimeGraph),
						ValueConverter.From523To280((20000.0/(releaseTime*Math.Log(10)))/(96*sampleRate)),
						ValueConverter.FromInt32To280String(releaseTimeGraph),
						ValueConverter.From523To280(Math.Pow(10, threshold/20.0)),
						ValueConverter.FromInt32To280String(link ? 1 : 0),
						ValueConverter.From523To280(Math.Pow(10,makeupGain/20.0))
					}.ToArray();
			}

			return null;
		}

		public static object[] Decode(object[] args)
		{
			if (args.Length != 8)
			{
				return null;
			}
			if (args[0] is int && args[1] is int && args[2] is int && args[3] is int && args[4] is int &&
				args[5] is int && args[6] is int && args[7] is int)
			{
				var attackTimeGraph = (int) args[1];
				var releaseTimeGraph = (int) args[3];
				var threshold = 20 * Math.Log10(ValueConverter.From280To523((int) args[4]));
				var link = (int) args[5] == 1;
				var makeupGain = 20 * Math.Log10(ValueConverter.From280To523((int) args[6]));
				var sampleRate = (int) args[7];

				// Inverts the Encode formula, so 1.885e-4 at 48000 Hz returns 10; the cast
				// truncates toward zero.
				var attackTime = (int)((20.0 / (ValueConverter.From280To523((int)args[0]) * 96.0 * sampleRate * Math.Log(10))) * 1000);
				var releaseTime = (int)((20.0 / (ValueConverter.From280To523((int)args[2]) * 96.0 * sampleRate * Math.Log(10))) * 1000);
				return new object[] { attackTime, attackTimeGraph, releaseTime, releaseTimeGraph, threshold, link, makeupGain };
			}
			// A type mismatch yields a one-element array holding false, not null.
			return new object[] { false };
		}
	}
}
