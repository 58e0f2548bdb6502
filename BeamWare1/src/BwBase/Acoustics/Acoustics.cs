using System;
using BeamWare1;

namespace BwBase.Acoustics
{
    public static class Acoustics
    {
        /// <summary>
        /// Centre frequencies of the 31 third-octave bands from 20 Hz to 20 kHz that the filter
        /// data uses; the 21 calculation bands are entries Box.firstFrequency on.
        /// </summary>
        public static readonly double[] FilterFrequency = new double[] {
            20, 25, 31.5, 40, 50, 63, 80, 100, 125, 160, 200, 250, 315, 400, 500, 630, 800,
            1000, 1250, 1600, 2000, 2500, 3150, 4000, 5000, 6300, 8000, 10000, 12500, 16000, 20000 };

        /// <summary>
        /// The level of calculation band frequencyIndex (0 is 100 Hz), A-weighted if asked.
        /// </summary>
        public static double GetWeighted(float level, int frequencyIndex, bool aWeighted)
        {
            if (!aWeighted)
                return level;
            return level + AWeighting(FilterFrequency[frequencyIndex + Box.firstFrequency]);
        }

        /// <summary>
        /// The A-weighting of IEC 61672 in dB.
        /// </summary>
        public static double AWeighting(double f)
        {
            double f2 = f * f;
            double ra = 12194.0 * 12194.0 * f2 * f2
                / ((f2 + 20.6 * 20.6) * Math.Sqrt((f2 + 107.7 * 107.7) * (f2 + 737.9 * 737.9)) * (f2 + 12194.0 * 12194.0));
            return 20 * Math.Log10(ra) + 2.0;
        }

        /// <summary>
        /// Level (dB) and phase (degrees) of a second-order Butterworth high-pass at
        /// highPassFrequency, for each of the 31 FilterFrequency bands.
        /// </summary>
        public static void CalculateTransferFunction(float highPassFrequency, ref double[] L, ref double[] P)
        {
            L = new double[FilterFrequency.Length];
            P = new double[FilterFrequency.Length];
            for (int i = 0; i < FilterFrequency.Length; i++)
            {
                // H(jx) = -x^2 / (1 - x^2 + j*sqrt(2)*x) with x = f / fc.
                double x = FilterFrequency[i] / highPassFrequency;
                L[i] = 20 * Math.Log10(x * x / Math.Sqrt(1 + x * x * x * x));
                P[i] = (Math.PI - Math.Atan2(Math.Sqrt(2) * x, 1 - x * x)) * 180.0 / Math.PI;
            }
        }
    }
}
