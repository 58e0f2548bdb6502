/*
 * Computes a first-order low-shelf curve in dB that holds Gain well below CenterFrequency and goes
 * to 0 well above it, and turns a value at the corner back into shelf gain.
 */
using System;

namespace ObveVan.DALROTO.Views.Devices.EQ.Filters
{
    class LowShelf : Filter
    {
        double _gain;
        double _gainmin = -18;
        double _gainmax = 14;

        public LowShelf()
        {
            // Writes the fields directly, so the constructor skips the range checks in the
            // setters.
            _centerFrequency = 100;
            _gain = 0;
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
            // Zero gain returns early, which also avoids 0/0 in the sign factor.
            if (this.Gain == 0)
                return 0;

            double w0 = 2 * Math.PI;
            double fc = w0 * this.CenterFrequency;
            double f = w0 * Frequency;
            double G = Math.Pow(10, Math.Abs(this.Gain) / 20);

            // With r = (f/fc)², this is sign(Gain)·10·log10((G² + r)/(1 + r)). At f = fc it equals
            // the high shelf's (1 + G²)/2.
            return (Math.Abs(this.Gain) / this.Gain) * 10 * Math.Log10((Math.Pow(G, 2) + Math.Pow(f, 2) / Math.Pow(fc, 2)) / (1 + Math.Pow(f, 2) / Math.Pow(fc, 2)));
        }

        public double CalculateGainFromCFResponse(double cfGain)
        {
            if (cfGain == 0)
                return 0;

            int signum = cfGain > 0 ? 1 : -1;
            // Same inversion as the high shelf: cfGain -3 gives 4.76 dB, which the signum then
            // negates.
            double calculatedGain = 10 * Math.Log10(2 * Math.Pow(10, cfGain / (10 * signum)) - 1);

            return calculatedGain * signum;
        }
    }
}
