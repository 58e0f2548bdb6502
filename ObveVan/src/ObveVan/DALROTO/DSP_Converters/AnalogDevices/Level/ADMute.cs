namespace ObveVan.DALROTO.DSP_Converters.AnalogDevices.Level
{
	/// <summary>
	/// A mute is a gain word of 0 (muted) or 1.0 (passing). Encode and Decode return null when
	/// the argument count or types do not match.
	/// </summary>
	public static class ADMute
	{
		public static object[] Encode(object[] args)
		{
			if (args.Length != 1 || !(args[0] is bool))
				return null;
			return new object[] { ValueConverter.From523To280((bool)args[0] ? 0 : 1) };
		}

		public static object[] Decode(object[] args)
		{
			if (args.Length != 1 || !(args[0] is int))
				return null;
			return new object[] { ValueConverter.From280To523((int)args[0]) == 0 };
		}
	}
}
