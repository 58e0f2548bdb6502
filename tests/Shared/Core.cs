using ObveVan.DALROTO.Objects;

namespace ObveVan.Tests
{
    /// <summary>
    /// Stands for Core's registry entry, which the modules read (IsBusy, Engineering); one for the
    /// whole test run, registered as Core registers itself, and found by the name "Core".
    /// </summary>
    public class Core
    {
        public bool IsBusy { get; set; }
        public bool Engineering { get; set; }

        public static void Register()
        {
            lock (typeof(Core))
            {
                SystemRegistry.Instance.AddType(typeof(Core));
                if (SystemRegistry.Instance[typeof(Core)].Count == 0)
                    new RegistryObject(new Core());
            }
        }
    }
}
