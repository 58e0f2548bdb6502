using System.Collections.Generic;

namespace ObveVan.DALROTO.Settings
{
    /// <summary>
    /// All the program's settings as one list of named values; the settings service keeps it in
    /// one file.
    /// </summary>
    public class SettingsConfig
    {
        public SettingsConfig()
        {
            Items = new List<SettingItem>();
        }

        public List<SettingItem> Items { get; set; }
    }

    /// <summary>
    /// One named setting. Value holds whatever the page stored: a bool, a number, an enum, a
    /// date or an object such as the application theme.
    /// </summary>
    public class SettingItem
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
