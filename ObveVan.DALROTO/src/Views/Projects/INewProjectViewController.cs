/*
 * A view controller contract whose only addition is a project name that can be read and set.
 */
using ObveVan.DALROTO.Framework.Wpf;

namespace ObveVan.DALROTO.Views.Projects
{
    public interface INewProjectViewController : IViewController
    {
        string ProjectName { get; set; }
    }
}
