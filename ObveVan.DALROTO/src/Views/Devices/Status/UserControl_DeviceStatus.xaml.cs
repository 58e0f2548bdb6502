/*
 * Code-behind for the device status control. Unlike the sibling views, it builds its XAML content
 * synchronously inside the constructor, so named elements exist as soon as construction finishes.
 */
using Unity;
using System.Windows;
using System.Windows.Controls;
using static ObveVan.DALROTO.Objects.Device;
using System.Xml.XPath;
using ObveVan.DALROTO.ObjectModel.Settings;
using ObveVan.DALROTO.ObjectModel;
using ObveVan.DALROTO.ObjectsViewModel;

namespace ObveVan.DALROTO.Views.Devices.Status
{
    /// <summary>
    /// Interaction logic for UserControl_DeviceStatus.xaml
    /// </summary>
    public partial class UserControl_DeviceStatus : UserControl
    {
        #region Methods

        public UserControl_DeviceStatus()
        {
            InitializeComponent();
        }

        #endregion
    }
}
