using System;
using System.Collections.Generic;
using BeamWare1;
using BwBase.BeamWare1;
using AC = BwBase.Acoustics.Acoustics;

namespace MagicLibrary
{
    /// <summary>
    /// Sound field of a set of point sources in the vertical plane. Each source has a position, a
    /// front axis, a balloon and a complex drive per calculation band; the pressure at a point is
    /// their complex sum with spreading, the air's propagation delay and its absorption.
    /// </summary>
    public class cArray2D
    {
        private class Source
        {
            public double X, Y, Axis;
            public AcousticSourceType Type;
            public double[] Re, Im;
        }

        private readonly List<Source> sources = new List<Source>();
        private readonly double[] wavenumber = new double[Box.nFrequencies];
        private readonly double[] absorption = new double[Box.nFrequencies];

        /// <param name="temperature">Air temperature in degrees Celsius.</param>
        /// <param name="pressure">Air pressure in pascal.</param>
        /// <param name="humidity">Relative humidity in percent.</param>
        public cArray2D(float temperature, float pressure, float humidity)
        {
            double t = temperature + 273.15;
            SpeedOfSound = 331.3 * Math.Sqrt(t / 273.15);
            for (int f = 0; f < Box.nFrequencies; f++)
            {
                double frequency = AC.FilterFrequency[f + Box.firstFrequency];
                wavenumber[f] = 2 * Math.PI * frequency / SpeedOfSound;
                absorption[f] = AirAbsorption(frequency, t, pressure, humidity);
            }
        }

        public double SpeedOfSound { get; private set; }

        /// <summary>
        /// Attenuation of sound in air in dB per metre, after ISO 9613-1.
        /// </summary>
        public static double AirAbsorption(double f, double kelvin, double pressure, double humidity)
        {
            const double T0 = 293.15, T01 = 273.16, pr = 101325.0;
            double pa = pressure / pr;
            double psat = Math.Pow(10, -6.8346 * Math.Pow(T01 / kelvin, 1.261) + 4.6151);
            double h = humidity * psat / pa;
            double frO = pa * (24 + 4.04e4 * h * (0.02 + h) / (0.391 + h));
            double frN = pa * Math.Pow(kelvin / T0, -0.5) * (9 + 280 * h * Math.Exp(-4.170 * (Math.Pow(kelvin / T0, -1.0 / 3.0) - 1)));
            return 8.686 * f * f * (1.84e-11 / pa * Math.Sqrt(kelvin / T0)
                + Math.Pow(kelvin / T0, -2.5) * (0.01275 * Math.Exp(-2239.1 / kelvin) / (frO + f * f / frO)
                                                 + 0.1068 * Math.Exp(-3352.0 / kelvin) / (frN + f * f / frN)));
        }

        /// <summary>
        /// Adds a source at (x, y) whose front axis points axis radians above the horizontal. re
        /// and im are its drive per calculation band.
        /// </summary>
        public void AddSource(double x, double y, double axis, AcousticSourceType type, double[] re, double[] im)
        {
            sources.Add(new Source { X = x, Y = y, Axis = axis, Type = type, Re = re, Im = im });
        }

        /// <summary>
        /// Sound pressure level in dB at (x, y) for each calculation band.
        /// </summary>
        public float[] CalcPressureAt(float x, float y)
        {
            double[] re = new double[Box.nFrequencies], im = new double[Box.nFrequencies];
            foreach (Source s in sources)
            {
                double dx = x - s.X, dy = y - s.Y;
                double r = Math.Max(0.05, Math.Sqrt(dx * dx + dy * dy));
                double angle = Math.Atan2(dy, dx) - s.Axis;
                for (int f = 0; f < Box.nFrequencies; f++)
                {
                    double br, bi;
                    s.Type.GetResponse(Math.Min(f, s.Type.BandCount - 1), angle, out br, out bi);
                    // Drive times balloon, then spreading, absorption and the propagation delay.
                    double dr = s.Re[f] * br - s.Im[f] * bi, di = s.Re[f] * bi + s.Im[f] * br;
                    double amplitude = Math.Exp(-absorption[f] * r * Math.Log(10) / 20.0) / r;
                    double c = amplitude * Math.Cos(wavenumber[f] * r), sn = -amplitude * Math.Sin(wavenumber[f] * r);
                    re[f] += dr * c - di * sn;
                    im[f] += dr * sn + di * c;
                }
            }
            float[] result = new float[Box.nFrequencies];
            for (int f = 0; f < Box.nFrequencies; f++)
                result[f] = (float)(10 * Math.Log10(re[f] * re[f] + im[f] * im[f] + 1e-20));
            return result;
        }
    }
}
