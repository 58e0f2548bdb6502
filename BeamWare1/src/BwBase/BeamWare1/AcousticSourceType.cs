using System;

namespace BwBase.BeamWare1
{
    /// <summary>
    /// One loudspeaker's balloon in the vertical plane: for each calculation band, level (dB SPL
    /// at 1 m) and phase (degrees) at 72 angles in 5 degree steps, counted upward from the front
    /// axis; and four maximum levels per band.
    /// </summary>
    public class AcousticSourceType
    {
        private readonly double[,] re;
        private readonly double[,] im;

        public AcousticSourceType(string key, float[,] maxSPL, float[,] level, float[,] phase)
        {
            Key = key;
            MaxSPL = maxSPL;
            re = new double[level.GetLength(0), 72];
            im = new double[level.GetLength(0), 72];
            for (int f = 0; f < level.GetLength(0); f++)
            {
                for (int a = 0; a < 72; a++)
                {
                    double amplitude = Math.Pow(10, level[f, a] / 20.0);
                    re[f, a] = amplitude * Math.Cos(phase[f, a] * Math.PI / 180.0);
                    im[f, a] = amplitude * Math.Sin(phase[f, a] * Math.PI / 180.0);
                }
            }
        }

        public string Key { get; private set; }

        public float[,] MaxSPL { get; private set; }

        public int BandCount { get { return re.GetLength(0); } }

        /// <summary>
        /// The complex pressure at 1 m (in units of 20 micropascal) at an angle in radians from
        /// the front axis, interpolated between the two nearest stored angles.
        /// </summary>
        public void GetResponse(int band, double angle, out double real, out double imaginary)
        {
            double pos = angle * 180.0 / Math.PI / 5.0;
            pos = pos - 72 * Math.Floor(pos / 72);
            int i0 = (int)pos % 72;
            int i1 = (i0 + 1) % 72;
            double w = pos - Math.Floor(pos);
            real = re[band, i0] * (1 - w) + re[band, i1] * w;
            imaginary = im[band, i0] * (1 - w) + im[band, i1] * w;
        }
    }
}
