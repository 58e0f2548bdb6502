/*
 * Computes a first-order high-shelf curve in dB that goes from 0 well below CenterFrequency to
 * Gain well above it, and turns a value at the corner back into shelf gain.
 */
using System;

namespace ObveVan.DALROTO.Views.Devices.EQ.Filters
{
    class HighShelf : Filter
    {
        double _gain;
        double _gainmin = -18;
        double _gainmax = 14;

        public HighShelf()
        {
            this.CenterFrequency = 8000;
            this.Gain = 0;
        }

        public double Gain
        {
            get { return _gain; }
            set { if (value >= _gainmin && value <= _gainmax) _gain = value; }
        }

        public double GainMin
        {
            get { return _gainmin; }
            set { if (value <= _gainmax) _gainmin = value; }
        }

        public double GainMax
        {
            get { return _gainmax; }
            set { if (value >= _gainmin) _gainmax = value; }
        }

        public override double CalculateResponse(int Frequency)
        {
            // Zero gain returns early, which also avoids 0/0 in the sign factor below.
            if (this.Gain == 0)
                return 0;

            double w0 = 2 * Math.PI;
            double fc = w0 * this.CenterFrequency;
            double f = w0 * Frequency;
            double G = Math.Pow(10, Math.Abs(this.Gain) / 20);

            // The 2π factors cancel, leaving sign(Gain)·10·log10((1 + G²r)/(1 + r)) with r =
            // (f/fc)². At f = fc this is 10·log10((1 + G²)/2).
            return (Math.Abs(this.Gain)/this.Gain) * 10 * Math.Log10((1 + Math.Pow(G, 2) * (Math.Pow(f,2)/Math.Pow(fc, 2))) / (1 + Math.Pow(f, 2) / Math.Pow(fc, 2)));
        }

        public double CalculateGainFromCFResponse(double cfGain)
        {
            if (cfGain == 0)
                return 0;

            int signum = cfGain > 0 ? 1 : -1;
            // Inverts the corner value: cfGain 3 gives 2·10^0.3 − 1 = 2.99, so 4.76 dB of shelf
            // gain. Negative input is mirrored through signum.
            double calculatedGain = 10 * Math.Log10(2 * Math.Pow(10, cfGain / (10 * signum)) - 1);

            return calculatedGain * signum;
        }
    }
}
