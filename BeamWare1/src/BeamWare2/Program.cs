using System;
using System.Windows.Forms;
using BeamWare1;
using BwBase;
using Microsoft.Win32;

namespace BeamWare2
{
    /// <summary>
    /// Start of the standalone editor BeamWare II.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Program settings (ports, options). Read from the registry key that FormBeamWare2 writes
        /// them back to when it closes.
        /// </summary>
        public static SBProperties Settings = LoadSettings("Software\\ObveVan\\RH BeamWare II\\Settings");

        private static SBProperties LoadSettings(string subKey)
        {
            SBProperties settings = new SBProperties();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(subKey))
            {
                if (key != null)
                {
                    foreach (string name in key.GetValueNames())
                        settings.setValue(name, key.GetValue(name).ToString());
                }
            }
            return settings;
        }

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            FormBeamWare2 form = new FormBeamWare2();
            // The editor sets EndApplication when it cannot work (no filters, a failed setup).
            if (!LineArrayApplication.EndApplication)
                Application.Run(form);
        }
    }
}
