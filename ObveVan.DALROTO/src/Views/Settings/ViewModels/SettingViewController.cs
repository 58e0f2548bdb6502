/*
 * Base class for the settings pages, giving each one a name and an overridable apply hook. It also
 * provides helpers that update, add or remove a named item in a settings configuration.
 */
using Unity;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Services;
using ObveVan.DALROTO.Settings;
using System.Linq;

namespace ObveVan.DALROTO.Views.Settings.ViewModels
{
    /// <summary>
    /// abstract setting view controller
    /// </summary>
    /// <remarks>
    /// inheritance and polymorpy
    /// </remarks>
    internal class SettingViewController : ViewController
    {
        public SettingViewController(IUnityContainer container)
            : base(container)
        {

        }

        public virtual string Name { get; set; }

        protected virtual void onApplySettings(object obj) { }

        /// <summary>
        /// Sets Value on the first item in config whose name matches exactly; if none matches, a
        /// new item is handed to service.AddSettingItem.
        /// </summary>
        protected void applySetting(ISettingsService service, SettingsConfig config, string itemName, object itemValue)
        {
            var setting = config.Items.FirstOrDefault(i => i.Name == itemName);
            if (setting != null)
                setting.Value = itemValue;
            else
            {
                setting = new SettingItem { Name = itemName, Value = itemValue };
                service.AddSettingItem(setting);
            }
        }

        /// <summary>
        /// Removes the first item with a matching name through the service, and does nothing if
        /// there is no match.
        /// </summary>
        protected void removeSetting(ISettingsService service, SettingsConfig config, string itemName)
        {
            var setting = config.Items.FirstOrDefault(i => i.Name == itemName);
            if (setting != null)
                service.RemoveSettingItem(setting);
        }



    }
}
