/*
 * Converts between an all-pass filter's frequency and Q and a pair of coefficients scaled by 2^31.
 * Encode builds int words a and b from an int frequency, a double Q and the sample rate. Decode
 * takes a, b and the sample rate and returns an int frequency and a double derived from a and b.
 * Both public methods only check argument count and types, then hand the arithmetic to private
 * helpers.
 */
using System;

namespace DALROTOProtocolController.CobraNet_DSP.Filters
{
    public static class CNAllPassFilter
    {

        #region Public Methods
        public static object[] Encode(object[] args)
        {

            if (args.Length != 3)
                return null;

            if (!(args[0] is int) || !(args[1] is double) || !(args[2] is int))
                return null;

            int freq = (int)args[0];
            double Q = (double)args[1];
            int sampleRate = (int)args[2];

            object[] ab = EncodeCalc(freq, Q, sampleRate);

            return new object[] { ab[0], ab[1] };

        }

        public static object[] Decode(object[] args)
        {

            if (args.Length != 3)
                return null;

            if (!(args[0] is int) || !(args[1] is int) || !(args[2] is int))
                return null;

            int aVal = (int)args[0];
            int bVal = (int)args[1];
            int sampleRate = (int)args[2];

            object[] fq = DecodeCalc(aVal, bVal, sampleRate);

            return new object[] { fq[0], fq[1] };

        }
        #endregion

        #region Private Methods
        private static object[] EncodeCalc(int freq, double q, int sampleRate)
        {
            //Setup the filter constants a,b

            double w0 = 2.0 * Math.PI * (double)freq / (double)sampleRate;
            double sin_w0 = Math.Sin(w0);
            double cos_w0 = Math.Cos(w0);

            double _q = q;
            // Q is first turned into an angle theta. _q is then reused for a value computed from
            // theta and w0, and that value feeds coefficient a.
            double theta = (w0 * (Math.Sqrt(4.0 * _q * _q + 1.0) - 1.0)) / (_q + _q);
            _q = Math.Sin(theta) * sin_w0 / (2.0 * (Math.Cos(theta) - cos_w0));

            int a = Convert.ToInt32(((2.0 * _q - sin_w0) / (2.0 * _q + sin_w0)) * Math.Pow(2.0, 31.0));
            // b carries only the centre frequency: 12000 at a sample rate of 48000 gives w0 = π/2
            // and cos 0, so b = 0.
            int b = Convert.ToInt32(cos_w0 * Math.Pow(2.0, 31.0));

            return new object[] { a, b };
        }

        private static object[] DecodeCalc(int aVal, int bVal, int sampleRate)
        {
            double qVal, sinTheta, tanPhi, freqNorm;

            double twoPi = 2.0 * Math.PI;

            double a = (double)aVal; a /= Math.Pow(2, 31);
            double b = (double)bVal; b /= Math.Pow(2, 31);

            qVal = (1.0 + a) / (1.0 - a);

            double thetaVal = -Math.Asin(b * qVal / (Math.Sqrt(Math.Pow(qVal, 2) + 1)))
                + Math.Atan(qVal);

            freqNorm = Math.Acos(b);

            // Recovers frequency from b alone. b = 0 gives acos 0 = π/2, and π/2 × 48000 / 2π =
            // 12000, matching the Encode example.
            int freq = Convert.ToInt32(freqNorm * sampleRate / twoPi);

            sinTheta = thetaVal / freqNorm;

            tanPhi = sinTheta / (1.0 - Math.Pow(sinTheta, 2));

            return new object[] { freq, tanPhi };
        }

        #endregion
    }
}
