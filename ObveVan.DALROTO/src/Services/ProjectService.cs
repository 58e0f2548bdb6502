namespace ObveVan.DALROTO.Services
{
    /// <summary>
    /// The project service the container hands out. The control center does the project work
    /// (new, open, save, report) on the registry itself, so the service has no members of its
    /// own.
    /// </summary>
    public interface IProjectService
    {
    }

    public class ProjectService : IProjectService
    {
    }
}
