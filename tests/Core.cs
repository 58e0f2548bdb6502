using ObveVan.DALROTO.Objects;

namespace ObveVan.Tests
{
    /// <summary>
    /// Stands for Core's registry entry (part 011, not in this build), found by the name "Core":
    /// the module managers read its Engineering and devices raise its IsBusy. One entry serves every
    /// test class.
    /// </summary>
    public class Core
    {
        public bool Engineering { get; set; }
        public bool IsBusy { get; set; }

        public static void Register()
        {
            SystemRegistry.Instance.AddType(typeof(Core));
            lock (typeof(Core))
                if (SystemRegistry.Instance[typeof(Core)].Count == 0)
                    new RegistryObject(new Core());
        }
    }
}
