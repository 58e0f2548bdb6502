/*
 * Lets the user override the brush colours of one ApplicationTheme. Setting Theme rebuilds
 * EditableThemeColors with one ThemeItemViewModel per SolidColorBrush resource, each carrying its
 * override colour or the UnsetColor sentinel. Revert returns the selected items to the sentinel.
 * Save collects every item not at the sentinel into a new override dictionary for the theme, and
 * Delete removes the theme through ThemeManager and navigates back.
 */
using Unity;
using ObveVan.DALROTO.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ObveVan.DALROTO.ObjectModel;
using ObveVan.DALROTO.ObjectModel.Themes;
using ObveVan.DALROTO.Themes;

namespace ObveVan.DALROTO.Views.Settings.ViewModels
{
    [ViewModelBinder(View = typeof(Views.ThemeEditorView))]
    public class ThemeEditorViewController : ViewController
    {
        #region Fields

        /// <summary>
        /// This is the sentinel for "no override": items get it when the theme has no override,
        /// Revert assigns it, and onSave leaves out any item whose colour equals it.
        /// ThemeItemViewModel.ItemOverrideDefaultValue is a brush built from the same ARGB values,
        /// so the two compare equal by colour.
        /// </summary>
        private static System.Windows.Media.Color UnsetColor = System.Windows.Media.Color.FromArgb(1, 0, 0, 0);

        private ApplicationTheme _theme = null;

        #endregion // Fields

        #region Constructor

        public ThemeEditorViewController(IUnityContainer container)
            : base(container)
        {
            this.EditableThemeColors = new ObservableCollection<ThemeItemViewModel>();
            this.SaveCommand = new DelegateCommand(this.onSave);
            this.RevertCommand = new DelegateCommand(this.onRevert);
            this.DeleteCommand = new DelegateCommand(this.onDelete);
        }

        #endregion // Constructor

        #region Properties

        public ApplicationTheme Theme
        {
            get
            {
                return _theme;
            }
            set
            {
                // The list is rebuilt only when a different theme object is assigned, so
                // reassigning the same theme keeps the current unsaved edits. Assigning null when
                // a theme is already set makes the rebuild throw.
                if (_theme != value)
                {
                    _theme = value;
                    this.updateEditableColors();
                }
            }
        }

        public ObservableCollection<ThemeItemViewModel> EditableThemeColors { get; set; }

        public ICommand DeleteCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand RevertCommand { get; set; }

        #endregion // Properties

        #region Methods

        private void onSave(object obj)
        {
            // A new dictionary replaces all of the theme's previous overrides, so an item reverted
            // to the sentinel is dropped instead of being kept from the last save.
            ResourceDictionary overrideDictionary = new ResourceDictionary();

            foreach (ThemeItemViewModel item in this.EditableThemeColors)
            {
                if (item.ItemOverrideValue != null && item.ItemOverrideValue != DependencyProperty.UnsetValue)
                {
                    // Brushes are stored as they are, colours are wrapped in a new
                    // SolidColorBrush, and any other value type is skipped.
                    if(item.ItemOverrideValue is SolidColorBrush)
                    {
                        overrideDictionary[item.ItemName] = item.ItemOverrideValue;
                    }
                    else if (item.ItemOverrideValue is Color)
                    {
                        Color itemColor = (Color)item.ItemOverrideValue;
                        if (itemColor != UnsetColor)
                        {
                            overrideDictionary[item.ItemName] = new SolidColorBrush(itemColor);
                        }
                    }
                   
                }
            }
            
            this.Theme.OverrideResourceDictionary = overrideDictionary;
            this.Theme.Save();
            this.Theme.Load();
        }

        private void updateEditableColors()
        {
            this.EditableThemeColors.Clear();

            List<ThemeItemViewModel> list = new List<ThemeItemViewModel>();

            // Keys must be strings, or the foreach cast throws. Resources that are not
            // SolidColorBrush values get no item.
            foreach (string key in _theme.ResourceDictionary.Keys)
            {
                object resourceValue = _theme.ResourceDictionary[key] as object;
                if (resourceValue is SolidColorBrush)
                {
                    SolidColorBrush overrideValue = null; 

                    if (this.Theme.OverrideResourceDictionary != null)
                    {
                        if (this.Theme.OverrideResourceDictionary.Contains(key))
                        {
                            // An override stored under a brush key must be a SolidColorBrush; any
                            // other type leaves brush null, and brush.Color then throws. Both
                            // branches end in a colour. A sentinel brush maps to
                            // ItemOverrideDefaultValue, whose colour equals UnsetColor, so the
                            // item still receives UnsetColor.
                            SolidColorBrush brush = this.Theme.OverrideResourceDictionary[key] as SolidColorBrush;
                            if (brush.Color == UnsetColor)
                            {
                                overrideValue = ThemeItemViewModel.ItemOverrideDefaultValue as SolidColorBrush;
                            }
                            else
                            {
                                overrideValue = brush; 
                            }
                        }
                    }

                    ThemeItemViewModel item = this.Container.Resolve<ThemeItemViewModel>();
                    item.ItemName = key;
                    item.ItemType = resourceValue.GetType();
                    item.ItemValue = resourceValue;
                    item.ItemOverrideValue = overrideValue != null ? overrideValue.Color : UnsetColor;
                    list.Add(item);
                }
            }

            // Items are gathered first and then added in display-name order, so the bound
            // collection is filled already sorted. Every ItemName must parse as a ThemeColorKeys
            // member, or this throws.
            var sortedByDisplayName = list.OrderBy(i => i.ItemDisplayName);
            foreach (ThemeItemViewModel itemVM in sortedByDisplayName)
            {
                this.EditableThemeColors.Add(itemVM);
            }
        }

        private void onRevert(object obj)
        {
            // ToList fixes the selection first, so clearing IsSelected in the second pass cannot
            // change which items are reverted.
            var selectedItems = this.EditableThemeColors.Where(i => i.IsSelected).ToList();
            selectedItems.ForEach(i => i.ItemOverrideValue = UnsetColor);
            selectedItems.ForEach(i => i.IsSelected = false);
        }

        private void onDelete(object obj)
        {
            if (ThemeManager.Instance.IsDefaultTheme(this.Theme))
            {
                MessageBox.Show(string.Format("Cannot delete default theme {0}", this.Theme.Name));
            }
            else
            {
                MessageBoxResult result = MessageBox.Show(string.Format("Delete {0} ?", this.Theme.Name), "Delete Confirmation", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    ThemeManager.Instance.DeleteTheme(this.Theme);
                    this.NavigationService.GoBack();
                    MessageBox.Show(string.Format("{0} deleted successfully.", this.Theme.Name));
                }
            }
        }
        #endregion //Methods
    }
}
