/*
 * Represents one themed colour resource: its key, type and value, a selection flag used by the
 * editor's Revert, and an override value that ignores the shared ItemOverrideDefaultValue
 * instance. The display name is derived from ItemName through ThemeColorKeys.
 */
using Unity;
using ObveVan.DALROTO.Framework.Wpf;
using System;
using System.ComponentModel;
using System.Windows.Media;
using ObveVan.DALROTO.ObjectModel;
using ObveVan.DALROTO.ObjectModel.Themes;
namespace ObveVan.DALROTO.Views.Settings.ViewModels
{
    public class ThemeItemViewModel : ViewModelBase
    {
        #region Static Properties

        public static object ItemOverrideDefaultValue = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));

        #endregion

        #region Fields

        private object _override;
        private bool _isSelected;

        #endregion // Fields

        #region Constructor

        public ThemeItemViewModel(IUnityContainer container)
            : base(container)
        {
        }

        #endregion // Constructor



        #region Properties

        public string ItemName { get; set; }
        public Type ItemType { get; set; }
        public Object ItemValue { get; set; }

        public string ItemDisplayName
        {
            get
            {
                // Enum.Parse is case-sensitive here, so ItemName must match a ThemeColorKeys
                // member exactly; a null or unknown name throws.
                return ((ThemeColorKeys)Enum.Parse(typeof(ThemeColorKeys), this.ItemName)).Description<ThemeColorKeys>();
            }
        }

        public object ItemOverrideValue 
        { 
            get
            {
                return _override;
            }
            set
            {
                // Both checks compare object references. Assigning the exact
                // ItemOverrideDefaultValue instance is ignored. A boxed Color is a new object each
                // time, so setting the same colour again still raises the notification.
                if (value != _override)
                {
                    if (value != ItemOverrideDefaultValue)
                    {
                        _override = value;
                        this.OnPropertyChanged("ItemOverrideValue");
                    }
                }
            }
        }


        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }
        #endregion // Properties

    }
}
