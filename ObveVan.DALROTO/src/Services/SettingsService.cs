using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ObveVan.DALROTO.Settings;

namespace ObveVan.DALROTO.Services
{
    public interface ISettingsService
    {
        Task<SettingsConfig> GetAllAsync();

        Task SaveSettingsAsync();

        void AddSettingItem(SettingItem item);

        void RemoveSettingItem(SettingItem item);
    }

    /// <summary>
    /// Keeps the settings in one JSON file. Each service reads the file once, on its first
    /// GetAllAsync, and hands out that same SettingsConfig, so values changed in place, and items
    /// added or removed through the service, are what SaveSettingsAsync writes back. A missing or
    /// unreadable file gives an empty list.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        /// <summary>
        /// The settings file, in the user's application data folder.
        /// </summary>
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ObveVan", "DALROTO", "Settings.json");

        /// <summary>
        /// Type names are written for values of object types, so a stored theme reads back as an
        /// ApplicationTheme; plain values (bool, number, text, date) read back as themselves.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, Formatting = Formatting.Indented };

        // One lock for every service, so a save is never read half written.
        private static readonly object FileLock = new object();

        private SettingsConfig _config;

        public Task<SettingsConfig> GetAllAsync()
        {
            if (_config == null)
            {
                lock (FileLock)
                {
                    try
                    {
                        if (File.Exists(FilePath))
                            _config = JsonConvert.DeserializeObject<SettingsConfig>(File.ReadAllText(FilePath), JsonSettings);
                    }
                    catch (Exception)
                    {
                    }
                }
                if (_config == null)
                    _config = new SettingsConfig();
            }
            return Task.FromResult(_config);
        }

        /// <summary>
        /// Writes at once, before the task is handed back, so a later read by any service sees
        /// the values saved here.
        /// </summary>
        public Task SaveSettingsAsync()
        {
            string text = JsonConvert.SerializeObject(GetAllAsync().Result, JsonSettings);
            lock (FileLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, text);
            }
            return Task.FromResult(true);
        }

        public void AddSettingItem(SettingItem item)
        {
            GetAllAsync().Result.Items.Add(item);
        }

        public void RemoveSettingItem(SettingItem item)
        {
            GetAllAsync().Result.Items.Remove(item);
        }
    }
}
