using System;
using System.Collections.Generic;
using BeamWare2.Communication;
using BwBase.BeamWare1;
using BwBase.BeamWare2.Communication;
using MagicLibrary;

namespace BeamWare1
{
    /// <summary>
    /// A column of one box type, placed in a sound field with the filters of its array.
    /// </summary>
    public class Box
    {
        /// <summary>
        /// The calculation bands: 21 third octaves from 100 Hz to 10 kHz, which are the filter
        /// bands from firstFrequency on.
        /// </summary>
        public const int nFrequencies = 21;
        public const int firstFrequency = 7;

        public Box(BoxType boxType)
        {
            BoxType = boxType;
        }

        public BoxType BoxType { get; private set; }

        /// <summary>
        /// Adds every source of the box, where the array puts it, driven as the array's lobes with
        /// their filters, PreEQ and high-pass ask, raised by normingScale dB.
        /// </summary>
        public void AddBoxWithFilter(LineArray array, cArray2D target, double normingScale)
        {
            LobeParameter lp = array.LobeParameter;
            List<IRHColumnDataLobe> lobes = new List<IRHColumnDataLobe>();
            List<FilterDataContainer> filters = new List<FilterDataContainer>();
            for (int i = 0; i < lp.LobeCount; i++)
            {
                SingleLobeParameter lobe = lp.Lobes[i];
                FilterDataContainer f = lobe.Filter;
                float[,] level = (float[,])f.Level.Clone();
                float[,] phase = (float[,])f.Phase.Clone();
                RHCommunicationBase.applyPreEqToFilterLevel(ref level, array.PreEQ);
                if (lobe.HighPassFrequencyIndex >= 0)
                    RHCommunicationBase.applyHighPassFilter(SBTools.Frequency[lobe.HighPassFrequencyIndex], ref level, ref phase);
                lobes.Add(lobe);
                filters.Add(new FilterDataContainer(f.Delay, phase, level));
            }

            Point3D[] points = new Point3D[BoxType.SourceCount];
            for (int s = 0; s < points.Length; s++)
                points[s] = BoxType.getSourcePosition(s);

            double gain = Math.Pow(10, normingScale / 20.0);
            double axis = array.CradleAngle * Math.PI / 180.0;
            for (int s = 0; s < points.Length; s++)
            {
                double[] re = new double[nFrequencies], im = new double[nFrequencies];
                for (int f = 0; f < nFrequencies; f++)
                {
                    RHFilterDLLHelper.GetSourceResponse(lobes, filters, points, lp.NumberOfCenters, s,
                        BwBase.Acoustics.Acoustics.FilterFrequency[f + firstFrequency], 0, out re[f], out im[f]);
                    re[f] *= gain;
                    im[f] *= gain;
                }
                Point3D p = array.ToWorld(points[s]);
                target.AddSource(p.Y, p.Z, axis, BoxType.getSourceType(s), re, im);
            }
        }
    }
}
