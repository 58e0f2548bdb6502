using System;
using System.Globalization;
using System.Linq;

namespace ObveVan.DALROTO.DSP_Converters.AnalogDevices.SignalRouting
{
	/// <summary>
	/// The router word holds one bit per input, 1 to 8, for each input routed at unity gain.
	/// Encode and Decode return null when the argument count or types do not match.
	/// </summary>
	public static class ADInputRouter
	{
		/// <param name="args">string: the eight input gains, separated by spaces</param>
		public static object[] Encode(object[] args)
		{
			if (args.Length != 1 || !(args[0] is string))
				return null;
			string[] gains = ((string)args[0]).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (gains.Length != 8)
				return null;
			int routes = 0;
			// Any gain other than 0 routes its input.
			for (int i = 0; i < 8; i++)
				if (Convert.ToDouble(gains[i], CultureInfo.CurrentCulture) != 0)
					routes |= 1 << i;
			return new object[] { ValueConverter.FromInt32To280String(routes) };
		}

		/// <returns>double: the gain of each of the eight inputs, 1 or 0</returns>
		public static object[] Decode(object[] args)
		{
			if (args.Length != 1 || !(args[0] is int))
				return null;
			int routes = (int)args[0];
			return Enumerable.Range(0, 8).Select(i => (object)(((routes >> i) & 1) == 1 ? 1.0 : 0.0)).ToArray();
		}
	}
}
