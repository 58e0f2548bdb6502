using System.Windows;
using System.Windows.Controls;
using ObveVan.DALROTO.Views.Dashboard;

namespace ObveVan.DALROTO.Layouts
{
    public class MainLayoutContentTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the data template to use in a dashboard.
        /// </summary>
        /// <value>The dashboard data template.</value>
        public DataTemplate DashboardDataTemplate { get; set; }

        /// <summary>
        /// Dashboard controllers get DashboardDataTemplate. Everything else gets the base result,
        /// null, which leaves WPF to its usual template lookup.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is DashboardViewController)
            {
                return this.DashboardDataTemplate;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
