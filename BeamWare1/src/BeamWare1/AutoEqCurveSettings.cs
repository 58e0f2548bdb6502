using System;
using System.Globalization;
using System.IO;

namespace BeamWare1
{
    /// <summary>
    /// The target curve of the automatic PreEQ: how many dB each of the 31 filter bands may lie
    /// below the loudest. The file has one line "frequency drop-off" per band, lowest first;
    /// lines starting with '#' are skipped. Without the file the curve is flat.
    /// </summary>
    public class AutoEqCurveSettings
    {
        public AutoEqCurveSettings(string filename)
        {
            DropOffValues = new float[31];
            if (!File.Exists(filename))
                return;
            int band = 0;
            foreach (string raw in File.ReadAllLines(filename))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (band >= DropOffValues.Length || parts.Length != 2)
                    throw new FormatException(filename + ": invalid line \"" + line + "\"");
                DropOffValues[band++] = float.Parse(parts[1], CultureInfo.InvariantCulture);
            }
        }

        public float[] DropOffValues { get; private set; }
    }
}
