using System;
using System.Collections.Generic;
using BwBase.BeamWare1;
using BwBase.BeamWare2.Communication;
using AC = BwBase.Acoustics.Acoustics;

namespace MagicLibrary
{
    /// <summary>
    /// Turns the lobes of a column into the drive of its sources: each lobe adds its filter, its
    /// level and the delays that steer it to its angle. getImpResponse gives the FIR filters the
    /// columns run; the side view calculation uses the same source responses directly.
    /// </summary>
    public static class RHFilterDLLHelper
    {
        public const int FIRLength = 501;
        public const double SampleRate = 48000;
        /// <summary>
        /// The columns steer for air at 20 degrees C, whatever the room.
        /// </summary>
        public const double SteeringSpeedOfSound = 343.2;
        /// <summary>
        /// Delay every FIR starts with, so that filter phase and steering fit in the taps.
        /// </summary>
        private const double BulkDelay = 0.0025;

        /// <summary>
        /// The steering delay in seconds of a source for a lobe: sources further along the beam
        /// direction wait for the others. The lobe's center source has none.
        /// </summary>
        public static double SteeringDelay(IRHColumnDataLobe lobe, Point3D[] points, int centers, int source)
        {
            double a = lobe.Degrees * Math.PI / 180.0;
            Point3D reference = points[CenterSource(lobe.BeamCenter, points.Length, centers)];
            Point3D p = points[source];
            return ((p.Y - reference.Y) * Math.Cos(a) + (p.Z - reference.Z) * Math.Sin(a)) / SteeringSpeedOfSound;
        }

        /// <summary>
        /// The source a center stands for, when a column has more sources than centers.
        /// </summary>
        public static int CenterSource(int center, int sources, int centers)
        {
            return Math.Max(0, Math.Min(sources - 1, center * sources / Math.Max(1, centers)));
        }

        /// <summary>
        /// Complex response of one source at a frequency, summed over the lobes.
        /// </summary>
        public static void GetSourceResponse(IList<IRHColumnDataLobe> lobes, IList<FilterDataContainer> filters, Point3D[] points, int centers,
            int source, double frequency, double extraDelay, out double re, out double im)
        {
            re = 0;
            im = 0;
            for (int l = 0; l < lobes.Count; l++)
            {
                FilterDataContainer f = filters[l];
                int row = Math.Min(source, f.Delay.Length - 1);
                double amplitude = Math.Pow(10, (lobes[l].RelativeLevel + BandValue(f.Level, row, frequency)) / 20.0);
                double delay = f.Delay[row] / 1000.0 + SteeringDelay(lobes[l], points, centers, source) + extraDelay;
                double phase = BandValue(f.Phase, row, frequency) * Math.PI / 180.0 - 2 * Math.PI * frequency * delay;
                re += amplitude * Math.Cos(phase);
                im += amplitude * Math.Sin(phase);
            }
        }

        /// <summary>
        /// A value of the 31 bands at any frequency, linear in log frequency between the band
        /// centres and constant outside them.
        /// </summary>
        private static double BandValue(float[,] data, int row, double frequency)
        {
            double[] bands = AC.FilterFrequency;
            if (frequency <= bands[0])
                return data[row, 0];
            for (int i = 1; i < bands.Length; i++)
            {
                if (frequency <= bands[i])
                {
                    double w = Math.Log(frequency / bands[i - 1]) / Math.Log(bands[i] / bands[i - 1]);
                    return data[row, i - 1] * (1 - w) + data[row, i] * w;
                }
            }
            return data[row, bands.Length - 1];
        }

        /// <summary>
        /// One FIR of FIRLength taps at 48 kHz per center: [center, tap]. A center runs the filter
        /// of the source it stands for. offset is a gain in dB applied to all.
        /// </summary>
        public static float[,] getImpResponse(List<IRHColumnDataLobe> lobes, int centers, Point3D[] points, List<FilterDataContainer> fdc, int arrayTypeBW1index, double offset)
        {
            int n = FIRLength;
            int bins = n / 2 + 1;
            double gain = Math.Pow(10, offset / 20.0);
            double shift = 0;
            for (int l = 0; l < lobes.Count; l++)
                for (int s = 0; s < points.Length; s++)
                    shift = Math.Max(shift, -SteeringDelay(lobes[l], points, centers, s));

            double[] cos = new double[n], sin = new double[n];
            for (int i = 0; i < n; i++)
            {
                cos[i] = Math.Cos(2 * Math.PI * i / n);
                sin[i] = Math.Sin(2 * Math.PI * i / n);
            }

            float[,] fir = new float[centers, n];
            double[] re = new double[bins], im = new double[bins];
            for (int c = 0; c < centers; c++)
            {
                int source = CenterSource(c, points.Length, centers);
                for (int k = 0; k < bins; k++)
                    GetSourceResponse(lobes, fdc, points, centers, source, k * SampleRate / n, shift + BulkDelay, out re[k], out im[k]);
                for (int t = 0; t < n; t++)
                {
                    double sum = re[0];
                    for (int k = 1; k < bins; k++)
                    {
                        int idx = (int)((long)k * t % n);
                        sum += 2 * (re[k] * cos[idx] - im[k] * sin[idx]);
                    }
                    fir[c, t] = (float)(gain * sum / n);
                }
            }
            return fir;
        }
    }
}
