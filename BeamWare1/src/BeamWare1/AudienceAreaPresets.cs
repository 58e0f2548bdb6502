using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace BeamWare1
{
    /// <summary>
    /// Named sets of audience areas. The presets file is text: a line "[name]" starts a preset,
    /// and each line "area name;x1;y1;x2;y2" (metres, distance and height) adds an area to it.
    /// Empty lines and lines starting with '#' are skipped.
    /// </summary>
    public class AudienceAreaPresets
    {
        private class Preset
        {
            public string Name;
            public List<string> Names = new List<string>();
            public List<float[]> Areas = new List<float[]>();
        }

        private readonly List<Preset> presets = new List<Preset>();

        public AudienceAreaPresets()
        {
        }

        /// <summary>
        /// A missing file gives no presets.
        /// </summary>
        public AudienceAreaPresets(string filename)
        {
            if (!File.Exists(filename))
                return;
            Preset current = null;
            foreach (string raw in File.ReadAllLines(filename))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new Preset { Name = line.Substring(1, line.Length - 2) };
                    presets.Add(current);
                    continue;
                }
                string[] parts = line.Split(';');
                if (current == null || parts.Length != 5)
                    throw new FormatException(filename + ": invalid line \"" + line + "\"");
                float[] area = new float[4];
                for (int i = 0; i < 4; i++)
                    area[i] = float.Parse(parts[i + 1], CultureInfo.InvariantCulture);
                current.Names.Add(parts[0].Trim());
                current.Areas.Add(area);
            }
        }

        public int Count
        {
            get { return presets.Count; }
        }

        public void addPreset(string name, string[] names, float[] x1, float[] y1, float[] x2, float[] y2)
        {
            Preset preset = new Preset { Name = name };
            for (int i = 0; i < names.Length; i++)
            {
                preset.Names.Add(names[i]);
                preset.Areas.Add(new float[] { x1[i], y1[i], x2[i], y2[i] });
            }
            presets.Add(preset);
        }

        public string getPresetName(int preset)
        {
            return presets[preset].Name;
        }

        public int getAreaCount(int preset)
        {
            return presets[preset].Areas.Count;
        }

        public string getAreaName(int preset, int area)
        {
            return presets[preset].Names[area];
        }

        /// <summary>
        /// x1, y1, x2, y2 of an area.
        /// </summary>
        public float[] getAreaProperties(int preset, int area)
        {
            return (float[])presets[preset].Areas[area].Clone();
        }
    }
}
