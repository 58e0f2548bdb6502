// Stand-in for AMS.Profile.Ini: reads and writes a real INI file through the ini-parser package,
// with the members that BeamWare calls.
using System.IO;
using IniParser;
using IniParser.Model;

namespace AMS.Profile
{
    public class Ini
    {
        private readonly string name;
        private readonly FileIniDataParser parser = new FileIniDataParser();

        public Ini(string fileName)
        {
            name = fileName;
        }

        public string Name { get { return name; } }

        private IniData Read()
        {
            return File.Exists(name) ? parser.ReadFile(name) : new IniData();
        }

        /// <summary>The value of an entry, or defaultValue when the section or entry is missing.</summary>
        public string GetValue(string section, string entry, string defaultValue)
        {
            IniData data = Read();
            if (!data.Sections.ContainsSection(section) || !data[section].ContainsKey(entry)) return defaultValue;
            return data[section][entry];
        }

        public void SetValue(string section, string entry, string value)
        {
            IniData data = Read();
            if (!data.Sections.ContainsSection(section)) data.Sections.AddSection(section);
            data[section][entry] = value;
            parser.WriteFile(name, data);
        }

        public void SetValue(string section, string entry, int value)
        {
            SetValue(section, entry, value.ToString());
        }

        public void RemoveSection(string section)
        {
            IniData data = Read();
            if (data.Sections.RemoveSection(section)) parser.WriteFile(name, data);
        }
    }
}
