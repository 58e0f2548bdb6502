using ObveVan.DALROTO.Objects;

namespace ObveVan.Tests
{
    /// <summary>
    /// Stands for Core's registry entry, which the modules and the log read (IsBusy, Engineering,
    /// LogFile, LogLevel); one for the whole test run, registered as Core registers itself, and
    /// found by the name "Core". Nothing is logged unless a test lowers the level.
    /// </summary>
    public class Core
    {
        public static readonly Core Instance = Create();

        public bool IsBusy { get; set; }
        public bool Engineering { get; set; }
        public string LogFile { get; set; }
        public LogRecord.LogLevel LogLevel { get; set; } = LogRecord.LogLevel.None;

        private static Core Create()
        {
            SystemRegistry.Instance.AddType(typeof(Core));
            var core = new Core();
            new RegistryObject(core);
            return core;
        }

        public static Core Register()
        {
            return Instance;
        }
    }
}
