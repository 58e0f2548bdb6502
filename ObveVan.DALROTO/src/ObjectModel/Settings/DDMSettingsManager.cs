/*
 * Keeps DDM server connection settings as one shared instance, which is loaded from the settings
 * service the first time Instance is read. ReadSettings blocks on GetAllAsync and copies each
 * named item it finds over the defaults. No method here writes values back. Status is never
 * loaded, so it exists only in memory.
 */
using System;
using System.Linq;
using System.Resources;
using System.Windows;
using ObveVan.DALROTO.Settings;
using ObveVan.DALROTO.Services;

namespace ObveVan.DALROTO.ObjectModel.Settings
{
    public class DDMSettingsManager
    {
        private static DDMSettingsManager instance;

        public static DDMSettingsManager Instance
        {
            get
            {
                // The first read creates the instance and blocks while settings load. An exception
                // from ReadSettings leaves instance null, so the next read tries again.
                if (instance == null)
                    instance = new DDMSettingsManager();
                return instance;
            }
        }

        /// <summary>
        /// The string fields start empty rather than null, which the Equals-based setters depend
        /// on. Assigning null stores it, and the next assignment then throws NullReferenceException
        /// from the Equals call.
        /// </summary>
        private String _CurrentDDM = "";
        /// <summary>
        /// Auto-discovery starts on and manual starts off. Nothing here keeps exactly one of the
        /// two set.
        /// </summary>
        private bool _Connection_AutoDiscovery = true;
        private bool _Connection_Manual = false;
        private String _DDMServerNameOrIP = "";
        private String _UserName = "";
        private String _Password = "";
        private String _Status = "";

        private DDMSettingsManager()
        {
            ReadSettings();
        }

        public string CurrentDDM
        {
            get { return _CurrentDDM; }
            set 
            {
                if (!_CurrentDDM.Equals(value))
                {
                    _CurrentDDM = value;
                }
            }
        }

        public Boolean Connection_AutoDiscovery
        {
            get { return _Connection_AutoDiscovery; }
            set
            {
                if (_Connection_AutoDiscovery != value)
                {
                    _Connection_AutoDiscovery = value;
                }
            }
        }

        public Boolean Connection_Manual
        {
            get { return _Connection_Manual; }
            set
            {
                if (_Connection_Manual != value)
                {
                    _Connection_Manual = value;
                }
            }
        }

        public String DDMServerNameOrIP
        {
            get { return _DDMServerNameOrIP; }
            set
            {
                if (!_DDMServerNameOrIP.Equals(value))
                {
                    _DDMServerNameOrIP = value;
                }
            }
        }

        public String UserName
        {
            get { return _UserName; }
            set
            {
                if (!_UserName.Equals(value))
                {
                    _UserName = value;
                }
            }
        }

        public String Password
        {
            get { return _Password; }
            set
            {
                if (!_Password.Equals(value))
                {
                    _Password = value;
                }
            }
        }

        public String Status
        {
            get { return _Status; }
            set
            {
                if (!_Status.Equals(value))
                {
                    _Status = value;
                }
            }
        }

        /// <summary>
        /// Only six names are looked up, and absent names keep their current values. String
        /// settings are taken through ToString without parsing. Both connection flags must read
        /// "True" or "False", or Boolean.Parse throws FormatException and stops the load. A null
        /// Value throws NullReferenceException, and task faults arrive as AggregateException from
        /// Wait.
        /// </summary>
        private void ReadSettings()
        {
            ISettingsService settingsService = new SettingsService();
            var settingsAsyncTask = settingsService.GetAllAsync();
            settingsAsyncTask.Wait();
            SettingsConfig config = settingsAsyncTask.Result;
            SettingItem item = config.Items.FirstOrDefault(i => i.Name == "CurrentDDM");
            if (item != null)
            {
                this.CurrentDDM = item.Value.ToString();
            }
            item = config.Items.FirstOrDefault(i => i.Name == "Connection_AutoDiscovery");
            if (item != null)
            {
                this.Connection_AutoDiscovery = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "Connection_Manual");
            if (item != null)
            {
                this.Connection_Manual = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "DDMServerNameOrIP");
            if (item != null)
            {
                this.DDMServerNameOrIP = item.Value.ToString();
            }
            item = config.Items.FirstOrDefault(i => i.Name == "UserName");
            if (item != null)
            {
                this.UserName = item.Value.ToString();
            }
            item = config.Items.FirstOrDefault(i => i.Name == "Password");
            if (item != null)
            {
                this.Password = item.Value.ToString();
            }
       }
    }
}
