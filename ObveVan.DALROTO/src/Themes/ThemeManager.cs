using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using ObveVan.DALROTO.Services;
using ObveVan.DALROTO.Settings;

namespace ObveVan.DALROTO.Themes
{
    /// <summary>
    /// The themes are the resource dictionaries in the Themes folder beside the program, one file
    /// each, named after the file; a theme's overrides sit beside it as "Override" + its name.
    /// Themes whose name holds "User Theme" are the user's copies; the others ship with the
    /// program and cannot be deleted.
    /// </summary>
    public class ThemeManager
    {
        private const string ThemeFolder = "Themes";
        private const string OverridePrefix = "Override";

        private static ThemeManager instance;

        public static ThemeManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new ThemeManager();
                return instance;
            }
        }

        private ApplicationTheme _currentTheme;

        private ThemeManager()
        {
            AvailableThemes = new Lazy<ObservableCollection<ApplicationTheme>>(loadThemes);
        }

        public Lazy<ObservableCollection<ApplicationTheme>> AvailableThemes { get; private set; }

        /// <summary>
        /// At first the theme stored under the setting "Theme", or the first theme when none is
        /// stored or it no longer exists.
        /// </summary>
        public ApplicationTheme CurrentTheme
        {
            get
            {
                if (_currentTheme == null)
                {
                    SettingsConfig config = new SettingsService().GetAllAsync().Result;
                    SettingItem item = config.Items.FirstOrDefault(i => i.Name == "Theme");
                    if (item != null)
                        _currentTheme = AvailableThemes.Value.FirstOrDefault(t => t.Equals(item.Value));
                    if (_currentTheme == null)
                        _currentTheme = AvailableThemes.Value.FirstOrDefault();
                }
                return _currentTheme;
            }
            set { _currentTheme = value; }
        }

        public bool IsDefaultTheme(ApplicationTheme theme)
        {
            return !theme.Name.ToUpper().Contains("USER THEME");
        }

        /// <summary>
        /// Copies the theme's file and overrides under the new name and loads the copy; the caller
        /// adds it to the list. Gives null when the source file is missing or the name is taken.
        /// </summary>
        public ApplicationTheme CopyTheme(ApplicationTheme theme, string name)
        {
            string source = Path.Combine(ThemeFolder, theme.Name);
            string target = Path.Combine(ThemeFolder, name);
            if (!File.Exists(source) || File.Exists(target))
                return null;
            File.Copy(source, target);
            if (File.Exists(Path.Combine(ThemeFolder, OverridePrefix + theme.Name)))
                File.Copy(Path.Combine(ThemeFolder, OverridePrefix + theme.Name), Path.Combine(ThemeFolder, OverridePrefix + name));
            return loadTheme(target);
        }

        /// <summary>
        /// Deletes the theme's file and overrides and takes it off the list; the shipped themes
        /// stay.
        /// </summary>
        public void DeleteTheme(ApplicationTheme theme)
        {
            if (IsDefaultTheme(theme))
                return;
            File.Delete(Path.Combine(ThemeFolder, theme.Name));
            File.Delete(Path.Combine(ThemeFolder, OverridePrefix + theme.Name));
            AvailableThemes.Value.Remove(theme);
            if (theme.Equals(_currentTheme))
                _currentTheme = null;
        }

        private ObservableCollection<ApplicationTheme> loadThemes()
        {
            var themes = new ObservableCollection<ApplicationTheme>();
            if (Directory.Exists(ThemeFolder))
            {
                foreach (string file in Directory.GetFiles(ThemeFolder, "*.xaml").OrderBy(f => f))
                {
                    if (!Path.GetFileName(file).StartsWith(OverridePrefix))
                        themes.Add(loadTheme(file));
                }
            }
            return themes;
        }

        private static ApplicationTheme loadTheme(string file)
        {
            var theme = new ApplicationTheme { Name = Path.GetFileName(file), ResourceDictionary = readDictionary(file) };
            string overrideFile = Path.Combine(ThemeFolder, OverridePrefix + theme.Name);
            if (File.Exists(overrideFile))
                theme.OverrideResourceDictionary = readDictionary(overrideFile);
            return theme;
        }

        private static ResourceDictionary readDictionary(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                return (ResourceDictionary)XamlReader.Load(stream);
            }
        }
    }
}
