using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Animation;

namespace ObveVan.DALROTO
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow : Window
    {
        public SplashWindow()
        {
            InitializeComponent();

            // Get version and copyright information from the executing assembly's attributes
            var assembly = Assembly.GetExecutingAssembly();
            var titleAttr = (AssemblyTitleAttribute)assembly.GetCustomAttributes(
                typeof(AssemblyTitleAttribute), false)[0];
            // Indexing [0] throws IndexOutOfRangeException if the assembly lacks the attribute.
            var copyrightAttr = (AssemblyCopyrightAttribute)assembly.GetCustomAttributes(
                typeof(AssemblyCopyrightAttribute), false)[0];
                        
            var version = assembly.GetName().Version;

            //assume version is: major version . minor version . increment rev# . date in the form of a number

            var partialVersionStr = "v" + version.Major.ToString() + "." + version.Minor.ToString() +
                "." + version.Build.ToString();

            var nightlyString = "";

            // A revision of 0 or less shows only major.minor.build. Revisions 1 to 10000 are
            // appended as a fourth part. Larger ones are read as a date, so the version text stays
            // three parts.
            if (version.Revision > 0)
            {
                if (version.Revision < 10001)
                {
                    partialVersionStr = partialVersionStr + "." + version.Revision.ToString();
                }
                else
                {
                    var fullDate = version.Revision;
                    // For revision 12345: days = 345 and year = (12345 - 345) / 1000 = 12, i.e.
                    // day 345 of year 2000 + 12.
                    var days = fullDate % 1000;
                    var year = (fullDate - days) / 1000;

                    var mydate = new System.DateTime(2000 + year, 1, 1);
                    // AddDays(days - 1) makes day 1 map to January 1 itself.
                    nightlyString = "(" + mydate.AddDays(days - 1).ToShortDateString() + " NIGHTLY)"; 
                }
            }

            this.versionText.Text = partialVersionStr;
            this.nightlyText.Text = nightlyString;
            this.copyText.Text = copyrightAttr.Copyright;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Unsubscribing first lets the second Close() from the animation's Completed handler
            // go through; otherwise every close would be cancelled and restart the fade.
            Closing -= Window_Closing;
            if (WindowStyle != WindowStyle.None) {
                return;
            }

            // Cancelling keeps the window open while opacity animates from its current value to 0.
            e.Cancel = true;
            // use our fade animation
            var fadeOut = new
                DoubleAnimation(0, TimeSpan.FromSeconds(3));
            fadeOut.Completed += (s, _) => Close();
            BeginAnimation(OpacityProperty, fadeOut);
        }
    }

}
