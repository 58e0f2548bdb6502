/*
 * Models one peaking band. CalculateResponse returns a bandpass-shaped curve that equals Gain at
 * CenterFrequency and falls toward 0 away from it, and Minus3dB_Frequencies gives the two edges of
 * that band. Both get Q from Bandwidth in octaves by the same formula.
 */
using System;

namespace ObveVan.DALROTO.Views.Devices.EQ.Filters
{
    class ParametricEQ : Filter
    {
        double _bandwidth;
        double _gain;
        double _gainmin = -30;
        double _gainmax = 12;
        double _bandwidthmax = 3.0;
      
        public ParametricEQ()
        {
            this.Bandwidth = 1;
            this.CenterFrequency = 1000;
            this.Gain = 0;
        }

        public double Bandwidth
        {
            get { return _bandwidth; }
            // Bandwidth must stay between 0.1 and BandwidthMax. Lowering BandwidthMax does not
            // shrink a Bandwidth already stored.
            set { if (value <= _bandwidthmax && value >= 0.1) _bandwidth = value; }
        }

        public double BandwidthMax
        {
            get { return _bandwidthmax; }
            set { if (value >= 0.1) _bandwidthmax = value; }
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

        /// <summary>
        /// Calculates the response at the given frequency
        /// </summary>
        public override double CalculateResponse(int Frequency)
        {
            double w = 2 * Math.PI * Frequency;
            // Q = 1/(2^(N/2) − 2^(−N/2)) for N octaves, so N = 1 gives Q ≈ 1.414.
            double Q = 1 / (Math.Pow(2, this.Bandwidth / 2) - Math.Pow(2, -this.Bandwidth / 2));
            double beta = Q / w;
            double G = this.Gain / beta;
            double w0 = 2 * Math.PI * this.CenterFrequency;
            double x;

            x = Math.Sqrt(Math.Pow(Math.Pow(w, 2) - Math.Pow(w0, 2), 2) + (Math.Pow((w * w0) / Q, 2)));
            // This works out to Gain·w·w0/(Q·x). At w = w0, x = w0²/Q, so the result is exactly
            // Gain, and Gain 0 gives 0 everywhere.
            return (w0 / x) * G;
        }

        /// <summary>
        /// gets the -3dB frequencies for the parametric eq band.
        /// These are the end frequencies for the Q'
        /// </summary>
        /// <returns>int[2] low frequency is index 0, high frequency is index 1</returns>
        public int[] Minus3dB_Frequencies() {

            double Q = 1 / (Math.Pow(2, this.Bandwidth / 2) - Math.Pow(2, -this.Bandwidth / 2));
            
            int[] ret = new int[2];

            double mid = Math.Sqrt((1 + (1 / (4 * Math.Pow(Q, 2)))));

            // These solve |w² − w0²| = w·w0/Q, where the response is Gain/√2, and the casts
            // truncate. Example: CenterFrequency 1000 and Bandwidth 1 give 1/(2Q) = 0.354 and mid
            // = √1.125 = 1.061, so the edges are 707 and 1414.
            ret[0] = (int)(CenterFrequency * (mid - (1 / (2 * Q))));
            ret[1] = (int)(CenterFrequency * (mid + 1 / (2 * Q)));

            return ret;
        }
    }
}
