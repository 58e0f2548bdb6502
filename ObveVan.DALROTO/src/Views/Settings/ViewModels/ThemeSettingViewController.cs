/*
 * Drives the Themes settings page. It lists the themes available from ThemeManager, keeps
 * SelectedTheme in step with ThemeManager.CurrentTheme, and offers commands to edit, apply and
 * copy the selected theme. Applying loads the theme and writes it into the "Theme" setting, and
 * copying creates a numbered user theme.
 */
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Services;
using ObveVan.DALROTO.Settings;
using ObveVan.DALROTO.Themes;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ObveVan.DALROTO.Views.Settings.ViewModels
{
    internal sealed class ThemeSettingViewController : SettingViewController
    {
        #region Fields

        private ApplicationTheme _selectedTheme = null;

        #endregion // Fields

        #region Constructor

        public ThemeSettingViewController(IUnityContainer container)
            : base(container)
        {
            this.AvailableThemes = ThemeManager.Instance.AvailableThemes.Value;
            this.ApplyThemeCommand = new DelegateCommand(this.onApplyTheme);
            this.EditThemeCommand = new DelegateCommand(this.onEditTheme);
            this.SaveThemeAsCommand = new DelegateCommand(this.onSaveThemeAs);
            // Registers the editor so Unity injects its IUnityContainer through the "container"
            // constructor. It is one editor for every theme, because the navigation service shows
            // its view again with the controller it was first shown with.
            this.Container.RegisterType<ThemeEditorViewController>(new ContainerControlledLifetimeManager(), new InjectionConstructor(typeof(IUnityContainer)));
            // The field starts null, so a non-null current theme always passes the setter's check
            // and is written back to ThemeManager. A null current theme leaves SelectedTheme null,
            // and Load then throws.
            this.SelectedTheme = ThemeManager.Instance.CurrentTheme;
            this.SelectedTheme.Load();
        }

        #endregion // Constructor

        public override string Name 
        { 
            get
            {
                return "Themes";
            }
        }

        #region Properties

        public ApplicationTheme SelectedTheme 
        { 
            get
            {
                return _selectedTheme;
            }
            set
            {
                if (_selectedTheme != value)
                {
                    _selectedTheme = value;
                    this.OnPropertyChanged("SelectedTheme");
                    // Selecting a theme makes it current in ThemeManager at once; storing it in
                    // the settings is left to ApplyThemeCommand.
                    ThemeManager.Instance.CurrentTheme = _selectedTheme;
                }
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ApplicationTheme> AvailableThemes { get; set; }

        public DelegateCommand ApplyThemeCommand { get; set; }
        public DelegateCommand EditThemeCommand { get; set; }
        public DelegateCommand SaveThemeAsCommand { get; set; }


        #endregion // Properties

        #region Methods

        private void onEditTheme(object obj)
        {
            ThemeEditorViewController editorViewController = this.Container.Resolve<ThemeEditorViewController>();
            // The editor's Theme setter rebuilds the colour list only when this theme differs from
            // the one it last edited.
            editorViewController.Theme = this.SelectedTheme;
            this.ShowViewController(editorViewController);
        }

        private void onApplyTheme(object obj)
        {
            this.SelectedTheme.Load();

            ISettingsService settingsService = this.Container.Resolve<ISettingsService>();
            Task<SettingsConfig> task = settingsService.GetAllAsync();
            // Wait blocks the calling thread until the settings are read, and a failure surfaces
            // here as an AggregateException.
            task.Wait();

            SettingsConfig config = task.Result;
            // The name match is exact and case-sensitive. When no entry matches, a new "Theme"
            // item is created and added through the service before saving.
            SettingItem itemTheme = config.Items.FirstOrDefault(i => i.Name == "Theme");
            if (itemTheme != null)
            {
                itemTheme.Value = this.SelectedTheme;
            }
            else
            {
                itemTheme = new SettingItem();
                itemTheme.Name = "Theme";
                itemTheme.Value = this.SelectedTheme;
                settingsService.AddSettingItem(itemTheme);
            }

            settingsService.SaveSettingsAsync();
        }

        private void onSaveThemeAs(object obj)
        {
            // The suffix is the number of names containing "user theme" in any case, plus one. For
            // example, with "User Theme 1" and "User Theme 2" present, the count is 2 and the new
            // name is "User Theme 3.xaml". A null copy adds nothing to the list.
            int count = ThemeManager.Instance.AvailableThemes.Value.Where(t => t.Name.ToUpper().Contains("USER THEME")).Count();
            int suffix = count + 1;
            string newThemeName = string.Format("User Theme {0}.xaml", suffix);

            ApplicationTheme newTheme = ThemeManager.Instance.CopyTheme(this.SelectedTheme, newThemeName);
            if (newTheme != null)
            {
                this.AvailableThemes.Add(newTheme);
            }

        }

        #endregion // Methods
    }
}
