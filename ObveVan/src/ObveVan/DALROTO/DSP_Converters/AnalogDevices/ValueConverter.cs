using System;

namespace ObveVan.DALROTO.DSP_Converters.AnalogDevices
{
	/// <summary>
	/// Converts between the DSP's 5.23 fixed-point numbers and its 28-bit register words, which
	/// travel as hex strings.
	/// </summary>
	public static class ValueConverter
	{
		public static string FromInt32To280String(int value)
		{
			// Only the low 28 bits are a register word, so -1 gives "FFFFFFF".
			return (value & 0x0FFFFFFF).ToString("X");
		}

		public static string From523To280(double value)
		{
			// 23 fraction bits: 1.0 gives "800000", -1.0 gives "F800000".
			return FromInt32To280String((int)Math.Round(value * 0x800000));
		}

		public static double From280To523(int value)
		{
			// Bit 27 is the sign, so it is carried into the top four bits first.
			return ((value << 4) >> 4) / (double)0x800000;
		}
	}
}
