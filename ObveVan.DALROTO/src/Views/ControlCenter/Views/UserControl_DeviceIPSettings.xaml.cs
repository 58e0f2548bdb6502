/*
 * Sets a device's IP address from a text box and, after a delay, confirms it and asks the Core to
 * refresh that device. IPValidationRule checks the text for four dot-separated parts that each
 * parse as a byte. The delay depends on the dynamic radio button.
 */
#region namespaces

using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Globalization;

using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.ObjectsViewModel;

#endregion

namespace ObveVan.DALROTO.Views.ControlCenter.Views
{
	/// <summary>
	/// Interaction logic for UserControl_DeviceIPSettings.xaml
	/// </summary>
	public partial class UserControl_DeviceIPSettings : UserControl
	{
		public UserControl_DeviceIPSettings()
		{
			this.DataContextChanged += UserControl_DeviceIPSettings_DataContextChanged;
			this.InitializeComponent();
		}

		/// <summary>
		/// Each DataContext change queues another InitializeComponent call at Background priority,
		/// after pending higher-priority work.
		/// </summary>
		void UserControl_DeviceIPSettings_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			this.Dispatcher.BeginInvoke(DispatcherPriority.Background,
										 new Action(() =>
										{
											this.InitializeComponent();
										}));
		}
		private void RadioButton_Checked(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Does nothing unless the DataContext is a RegistryObject holding a Device.Configuration
		/// and the text passes IPValidationRule.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			if ((this.DataContext is ObveVan.DALROTO.Objects.RegistryObject) == false)
			{
				return;
			}

			if ((this.DataContext as ObveVan.DALROTO.Objects.RegistryObject).Data is ObveVan.DALROTO.Objects.Device.Configuration)
			{
				Device.Configuration configuration = (this.DataContext as ObveVan.DALROTO.Objects.RegistryObject).Data as ObveVan.DALROTO.Objects.Device.Configuration;

				IPValidationRule validation_rule = new IPValidationRule();

				System.Windows.Controls.ValidationResult result = validation_rule.Validate(this.TextBox_IP.Text, null);
				if (result.IsValid == true)
				{
					// The confirmation waits 15000 ms when the dynamic option is checked and 5000
					// ms otherwise.
					int sleep = 0;
					if (RadioButton_Dynamic.IsChecked == true)
						sleep = 15000;
					else
						sleep = 5000;
					
					configuration.IP = this.TextBox_IP.Text;

					// The timer runs on this control's dispatcher, so Tick runs on the UI thread.
					// Stopping it at the start of Tick makes it fire once.
					DispatcherTimer timer = new DispatcherTimer(DispatcherPriority.Normal, this.Dispatcher);
					timer.Interval = TimeSpan.FromMilliseconds(sleep);
					timer.Tick += (timer_sender, timer_e) =>
					{
						timer.Stop();

						MessageBox.Show("New IP Address is set.", "DALROTO");

						// The Core is the first object registered under "Core".
						Core core = (ObveVan.DALROTO.Objects.SystemRegistry.Instance["Core"][0].Data as Core);
						core.RefreshDevice(configuration);
					};
					timer.Start();
				}
			}
		}
	}


	public class IPValidationRule : System.Windows.Controls.ValidationRule
	{

		public override System.Windows.Controls.ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			try
			{
				string[] splitValues = value.ToString().Split('.');
				if (splitValues.Length == 4)
				{
					for (int i = 0; i < 4; i++)
					{
						byte ipRange = Convert.ToByte(splitValues[i]);
						if (ipRange < 0 || ipRange > 255)
						{
							return new System.Windows.Controls.ValidationResult(false, "Incorrect format of IP address");
						}
					}
				}
				else
				{
					return new System.Windows.Controls.ValidationResult(false, "Incorrect format of IP address");
				}
			}
			catch (OverflowException)
			{
				return new System.Windows.Controls.ValidationResult(false, "Incorrect format of IP address");
			}
			catch (FormatException)
			{
				return new System.Windows.Controls.ValidationResult(false, "Incorrect format of IP address");
			}

			return System.Windows.Controls.ValidationResult.ValidResult;
		}
	}
}
