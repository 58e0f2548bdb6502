/*
 * Picks the data template for each settings entry by its view-model type, falling back to
 * DefaultTemplate.
 */
using ObveVan.DALROTO.Views.Settings.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Settings
{
    sealed class SettingTemplateSelector : DataTemplateSelector 
    {

        public DataTemplate BeamWareSettingTemplate { get; set; }
        public DataTemplate ThemeSettingTemplate { get; set; }
        public DataTemplate GeneralSettingTemplate { get; set; }
        public DataTemplate AdvancedSettingTemplate { get; set; }
        public DataTemplate DDMSettingTemplate { get; set; }
        public DataTemplate DefaultTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
             // An item that is not a SettingViewController becomes null here, matches no test
             // below and gets DefaultTemplate.
             var viewModel = item as SettingViewController;
            
             // Tests run in this order and the first match wins, so a view model deriving from two
             // of these types would get the template of the earlier test.
             if (viewModel is ThemeSettingViewController)
                 return ThemeSettingTemplate;
             else if (viewModel is BeamWareSettingViewController)
                 return BeamWareSettingTemplate;
             else if (viewModel is GeneralSettingViewController)
                 return GeneralSettingTemplate;
             else if (viewModel is AdvancedSettingViewController)
                 return AdvancedSettingTemplate;
             else if (viewModel is DDMSettingViewController)
                 return DDMSettingTemplate;
             else
                 return DefaultTemplate;
        }
    }
}
