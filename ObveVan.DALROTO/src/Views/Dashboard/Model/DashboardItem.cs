/*
 * Plain data holder whose only state is a settable display Name.
 */
namespace ObveVan.DALROTO.Views.Dashboard.Model {
    public class DashboardItem {
        public string Name { get; set; }
    }
}
