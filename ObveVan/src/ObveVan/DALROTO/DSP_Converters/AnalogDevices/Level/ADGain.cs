using System;

namespace ObveVan.DALROTO.DSP_Converters.AnalogDevices.Level
{
	/// <summary>
	/// Converts a gain in dB to the linear 5.23 register word and back. Encode and Decode return
	/// null when the argument count or types do not match.
	/// </summary>
	public static class ADGain
	{
		public static object[] Encode(object[] args)
		{
			if (args.Length != 1 || !(args[0] is double))
				return null;
			return new object[] { ValueConverter.From523To280(Math.Pow(10, (double)args[0] / 20)) };
		}

		public static object[] Decode(object[] args)
		{
			if (args.Length != 1 || !(args[0] is int))
				return null;
			return new object[] { 20 * Math.Log10(ValueConverter.From280To523((int)args[0])) };
		}
	}
}
