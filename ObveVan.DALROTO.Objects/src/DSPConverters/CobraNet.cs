using System;
using System.Globalization;
using System.Windows.Data;

namespace ObveVan.DALROTO.Objects.DSPConverters.CobraNet
{
	/// <summary>
	/// Value conversions of the CobraNet DSP variables (PAPoller2 variables, read as text). A gain
	/// variable is a linear factor whose sign is the polarity; a frequency is a fraction of the
	/// sample rate; a meter is a linear amplitude, full scale 1.
	/// </summary>
	internal static class Values
	{
		public const double Floor = -100;

		public static double Number(object _value)
		{
			return Convert.ToDouble(_value, CultureInfo.InvariantCulture);
		}

		public static string Text(double _value)
		{
			return _value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static double ToDecibel(double _factor)
		{
			_factor = Math.Abs(_factor);
			return _factor > 0 ? Math.Max(Floor, 20 * Math.Log10(_factor)) : Floor;
		}

		public static double FromDecibel(double _decibel)
		{
			return Math.Pow(10, _decibel / 20);
		}
	}

	/// <summary>
	/// {factor} to {level in dB, polarity inverted}, and back.
	/// </summary>
	public class GainConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double factor = Values.Number(((object[])value)[0]);
			return new object[] { Values.ToDecibel(factor), factor < 0 };
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object[] values = (object[])value;
			double factor = Values.FromDecibel(Values.Number(values[0]));
			return new object[] { Values.Text(System.Convert.ToBoolean(values[1]) ? -factor : factor) };
		}
	}

	/// <summary>
	/// {frequency, gain factor, bandwidth} to {Hz, dB, octaves}, and back; the parameter is the
	/// sample rate.
	/// </summary>
	public class EQConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object[] values = (object[])value;
			return new double[] { Values.Number(values[0]) * Values.Number(parameter), Values.ToDecibel(Values.Number(values[1])), Values.Number(values[2]) };
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double[] values = (double[])value;
			return new object[] { Values.Text(values[0] / Values.Number(parameter)), Values.Text(Values.FromDecibel(values[1])), Values.Text(values[2]) };
		}
	}

	/// <summary>
	/// {frequency, gain factor} to {Hz, dB}, and back; the parameter is the sample rate.
	/// </summary>
	public class ShelfConverter : IValueConverter
	{
		/// <summary>
		/// A high and a low shelf convert alike.
		/// </summary>
		public ShelfConverter(bool _high)
		{
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object[] values = (object[])value;
			return new object[] { (int)Math.Round(Values.Number(values[0]) * Values.Number(parameter)), Values.ToDecibel(Values.Number(values[1])) };
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double[] values = (double[])value;
			return new object[] { Values.Text(values[0] / Values.Number(parameter)), Values.Text(Values.FromDecibel(values[1])) };
		}
	}

	/// <summary>
	/// A meter's RMS amplitude to whole dB full scale.
	/// </summary>
	public class MeterLevelConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (int)Math.Round(Values.ToDecibel(Values.Number(value)));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Values.Text(Values.FromDecibel(Values.Number(value)));
		}
	}

	/// <summary>
	/// A meter's peak amplitude to whole dB full scale.
	/// </summary>
	public class MeterPeakConverter : MeterLevelConverter
	{
	}
}
