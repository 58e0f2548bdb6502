/*
 * Builds the list of input choices for a device from eight bound values: an id, four type flags, a
 * model, a flag read as useCl and an IC flag. It returns null if there are not exactly eight
 * values or a required value is null. AD, digital and Cobra are checked in that order, and the
 * first true one picks the list. If none is true, the list is two analog inputs. A non-null
 * parameter changes the list, mostly by adding a leading "None" entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ObveVan.DALROTO.Views.Devices.InputSource
{
	class AvailableInputsConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values.Length != 8)
				return null;
			if (values[0] == null)
				return null;
			string deviceId = (string)values[0];
			if (values[1] == null)
				return null;
			bool isDigital = (bool)values[1];
			if (values[2] == null)
				return null;
			bool isAd = (bool)values[2];
			if (values[3] == null)
				return null;
			bool isCobra = (bool)values[3];
			if (values[4] == null)
				return null;
			bool isDante = (bool)values[4];
			// Group ids may have no model, and the useCl value is only required for digital
			// devices.
			if (values[5] == null && !deviceId.Contains("Group"))
				return null;
			string deviceModel = (string)values[5];
			if (values[6] == null && isDigital)
				return null;
			// Convert.ToBoolean turns null into false, so a non-digital device with no useCl value
			// gets false.
			bool useCl = System.Convert.ToBoolean(values[6]);
			if (values[7] == null)
				return null;
			bool isIC = (bool)values[7];

			List<IOListItem> inputList = new List<IOListItem>();
			if (isAd)
			{
				List<string> inputs = new List<string>();
				// Without a parameter, the AD list hides presence on each item. IC devices drop
				// "Analog 2", so an IC device gets three entries and any other device gets four.
				if (parameter == null)
				{
					inputs.Add("Analog 1");
					if (!isIC)
					{
						inputs.Add("Analog 2");
					}
					inputs.Add("AES/EBU 1");
					inputs.Add("AES/EBU 2");
					foreach (string input in inputs)
					{
						IOListItem item = new IOListItem(input);
						item.Presence.Visibility = Visibility.Collapsed;
						inputList.Add(item);
					}
				}
				else if (isIC == true)
				{
					//If it is a ICLive or ICSquared but an array set to set a subarray and not a full array then only Analog 1, AES 1, AES 2 should be present. Like also ICSquaredR and ICLiveR
					inputs.Add("Analog 1");
					inputs.Add("AES/EBU 1");
					inputs.Add("AES/EBU 2");
					inputList.Add(new IOListItem("None"));

					foreach (string input in inputs)
					{
						IOListItem item = new IOListItem(input);
						item.Presence.Visibility = Visibility.Collapsed;
						inputList.Add(item);

					}
				}
			}//End if isAd
			else if (isDigital)
			{
				List<string> inputs = new List<string>();
				// An array group id sets the model from its prefix, so the Dante check below
				// treats it as ICSquaredR or ICLiveR.
				if (deviceId.Contains("Array Group"))
				{
					if (deviceId.StartsWith("IC²"))
					{
						deviceModel = "ICSquaredR";
					}
					else if (deviceId.StartsWith("ICL"))
					{
						deviceModel = "ICLiveR";
					}
				}

				// Non-Dante devices, and these two models even with Dante, get four inputs chosen
				// by useCl. Other Dante devices get all six.
				if (!isDante || (deviceModel == "ICLiveR" || deviceModel == "ICSquaredR"))
				{
					if (useCl)
					{
						inputs.Add("CobraNet 1");
						inputs.Add("CobraNet 2");
						inputs.Add("AES/EBU 1");
						inputs.Add("AES/EBU 2");
					}
					else
					{
						inputs.Add("Analog 1");
						inputs.Add("Analog 2");
						inputs.Add("CobraNet 1");
						inputs.Add("CobraNet 2");
					}
				}
				else
				{
					inputs.Add("Analog 1");
					inputs.Add("Analog 2");
					inputs.Add("CobraNet 1");
					inputs.Add("CobraNet 2");
					inputs.Add("AES/EBU 1");
					inputs.Add("AES/EBU 2");
				}
				// "None" goes first, ahead of the real inputs.
				if (parameter != null)
				{
					inputList.Add(new IOListItem("None"));
				}
				foreach (string input in inputs)
				{
					IOListItem item = new IOListItem(input);
					inputList.Add(item);
				}
			}
			else if (isCobra)
			{
				List<string> inputs = new List<string>();
				inputs.Add("Analog 1");
				// An IC Cobra device lists five inputs, or six when "None" is added.
				if (!isIC)
				{
					inputs.Add("Analog 2");
				}
				inputs.Add("AES/EBU 1");
				inputs.Add("AES/EBU 2");
				inputs.Add("Dante Rx 1");
				inputs.Add("Dante Rx 2");
				if (parameter != null)
				{
					inputList.Add(new IOListItem("None"));
				}
				foreach (string input in inputs)
				{
					IOListItem item = new IOListItem(input);
					inputList.Add(item);
				}
			}
			else
			{
				// A device with none of the type flags falls back to two analog inputs, with
				// presence hidden.
				List<string> inputs = new List<string>();
				inputs.Add("Analog 1");
				inputs.Add("Analog 2");
				foreach (string input in inputs)
				{
					IOListItem item = new IOListItem(input);
					item.Presence.Visibility = Visibility.Collapsed;
					inputList.Add(item);
				}
			}
			return inputList;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// The list is display-only, so the binding must be one-way.
			throw new NotSupportedException("Cannot convert back");
		}

		#endregion
	}
}
