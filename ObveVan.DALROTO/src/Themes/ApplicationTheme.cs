/*
 * Holds a named theme made of a full resource dictionary plus an optional override dictionary.
 * Load swaps them into the running application's merged resources, and Save writes only the
 * override to disk as XAML. Only Name is serialized to JSON, so after deserializing, the two
 * dictionaries are null until other code assigns them.
 */
using System;
using System.Windows;
using System.IO;
using System.Windows.Markup;
using Newtonsoft.Json;


namespace ObveVan.DALROTO.Themes
{
    /// <summary>
    /// This is a collection of 2 resources, Theme and Override
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ApplicationTheme
    {
        #region "Properties"
        [JsonProperty]
        public string Name { get; set; }

        // This is the entire Theme resource
        public ResourceDictionary ResourceDictionary { get; set; }
        // This is the Override resource
        public ResourceDictionary OverrideResourceDictionary { get; set; }
        #endregion "Properties"

        public void Load()
        {
            // Clearing first drops the previous theme. The override is added after the base so
            // that WPF, which searches merged dictionaries from last to first, finds its keys
            // before the theme's.
            Application.Current.Resources.MergedDictionaries.Clear();
            Application.Current.Resources.MergedDictionaries.Add(ResourceDictionary);

            if (OverrideResourceDictionary != null)
            {
                Application.Current.Resources.MergedDictionaries.Add(OverrideResourceDictionary);
            }
        }

        public override bool Equals(object obj)
        {
            ApplicationTheme appTheme = obj as ApplicationTheme;
            if (appTheme == null)
                return false;
            return appTheme.Name.Equals(this.Name);
        }

        internal void Save()
        {
            if (OverrideResourceDictionary != null)
            {
                // The path is relative to the current working directory and has no extension; for
                // example, Name "Dark" gives Themes\OverrideDark. FileMode.Create overwrites any
                // existing file.
                string themeXaml = String.Format(@"Themes\Override{0}", Name);

                FileStream fStream = new FileStream(@themeXaml, FileMode.Create);
                XamlWriter.Save(OverrideResourceDictionary, fStream);
                fStream.Close();
            }
        }
    }
}
