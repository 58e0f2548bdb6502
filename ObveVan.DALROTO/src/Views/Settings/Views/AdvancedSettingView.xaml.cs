/*
 * Handles the firmware-update checkbox click. When the box becomes checked, it prompts for a
 * password and asks CryptographyManager to extract a timestamp from it. The box stays checked only
 * if that timestamp lies strictly within one hour of current UTC. Any other outcome, including
 * cancel, empty input or an exception, shows an error and unchecks the box. Clicks that uncheck it
 * do nothing here.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Framework;

namespace ObveVan.DALROTO.Views.Settings.Views
{
    /// <summary>
    /// Interaction logic for AdvancedSettingView.xaml
    /// </summary>
    public partial class AdvancedSettingView : UserControl
    {
        public AdvancedSettingView()
        {
            this.InitializeComponent();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkbx = sender as CheckBox;
            if (chkbx != null)
            {
                if (chkbx.IsChecked == true)
                {
                    //create a prompt string
                    string strPrompt = "Enter the password to enable firmware update for the next 24 hours:";

                    //show the input box
                    string strAnswer = Interaction.InputBox(strPrompt, "DALROTO", "");

                    // Any exception from extracting or parsing falls through to the failure
                    // message below.
                    try
                    {
                        // Validate 1-hour password
                        if (!string.IsNullOrEmpty(strAnswer))
                        {
                            CultureInfo usCulture = new CultureInfo("en-US");
                            DateTime d;

                            // The TryParse result is ignored. If the parse fails, d stays
                            // DateTime.MinValue, the hour difference becomes huge, and the
                            // password is rejected.
                            DateTime.TryParse(CryptographyManager.ExtractDateTime(strAnswer).ToString(usCulture), usCulture, DateTimeStyles.None, out d);
                            DateTime d2;

                            DateTime.TryParse(DateTime.UtcNow.ToString(usCulture), usCulture, DateTimeStyles.None, out d2);
                            // For example, an extracted 10:30 against a current 11:10 gives 0.67
                            // hours and is accepted, while 12:40 gives 2.17 and is rejected. Both
                            // values went through the same en-US round trip, so fractional seconds
                            // are dropped from each.
                            double hours = (d2 - d).TotalHours;
                            if (hours > -1.00 && hours < 1.00)
                            {
                                MessageBox.Show("Enabled firmware update for the next 24 hours!", "DALROTO");
                                // Returning here skips the message and uncheck that follow.
                                return;
                            }
                        }
                    }
                    catch
                    {
                        //ignore
                    }

                    MessageBox.Show("Wrong or expried 1-hour password!", "DALROTO");
                    // Reverts the checkbox so it matches the failed check.
                    chkbx.IsChecked = false;

                }
            }
        }

    }
}
