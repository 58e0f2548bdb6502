/*
 * Computes the magnitude response in dB of a high-pass band, using Butterworth, Linkwitz-Riley or
 * Bessel math chosen by the Type string and Order. CalculateResponse dispatches on Type. The
 * Bessel path first rescales the frequency with the base class phase-match table, then picks a
 * formula for the order. Each formula divides the frequency by CenterFrequency and returns
 * 20·log10 of the gain ratio, so the result nears 0 dB far above the corner and falls below it.
 */
using System;
using System.Linq;

namespace ObveVan.DALROTO.Views.Devices.EQ.Filters
{
    class HighPass : Filter
    {
        double _gain;
        int _order;
        string _type;

        public HighPass()
        {
            this.CenterFrequency = 80;
            this.Order = 1;
            this.Type = "Butterworth";
        }

        public double Gain
        {
            get { return _gain; }
            // Values outside -18 to 12 are ignored, and the previous gain is kept.
            set { if (value >= -18 && value <= 12) _gain = value; }
        }

        public int Order
        {
            get { return _order; }
            // Order is not range-checked here, but the Bessel path needs 0–8 for its table lookup.
            set { _order = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public override double CalculateResponse(int Frequency)
        {
            // Type is matched exactly and case-sensitively. An unknown or null Type gives a flat 0
            // dB.
            switch (Type)
            {
                case "Bessel":
                    return CalculateBesselResponse(Frequency);
                case "B'worth":
                case "Butterworth":
                    return CalculateButterworthResponse(Frequency);
                case "L-R":
                case "Linkwitz-Riley":
                    return CalculateLRResponse(Frequency);
                default:
                    return 0;
            }
        }

        private double CalculateButterworthResponse(int Frequency)
        {
            double normalizedFrequency = (double)Frequency / (double)this.CenterFrequency;
            // |H| = xⁿ / √(1 + x²ⁿ) with x = Frequency / CenterFrequency, which gives -3.01 dB at
            // x = 1 for any order. Example: order 1, CenterFrequency 80, Frequency 40 gives x =
            // 0.5, and 0.5/√1.25 = 0.447, about -6.99 dB.
            return 20 * Math.Log10(Math.Pow(normalizedFrequency, (double)this.Order) / Math.Sqrt(1 + Math.Pow(normalizedFrequency, 2 * this.Order)));
        }

        private double CalculateLRResponse(int Frequency)
        {
            double order = this.Order;
            double normalizedFrequency = (double)Frequency / (double)this.CenterFrequency;
            // An odd order is raised to the next even number and then halved. So orders 3 and 4
            // both become a squared second-order Butterworth, and order 1 becomes a squared
            // first-order one.
            if (order % 2 != 0)
                order++;
            order /= 2;
            // Squaring the Butterworth magnitude doubles its dB value, so the corner lands at
            // -6.02 dB instead of -3.01 dB.
            return 20 * Math.Log10(Math.Pow(Math.Pow(normalizedFrequency, order) / Math.Sqrt(1 + Math.Pow(normalizedFrequency, 2 * order)), 2));
        }

        private double CalculateBesselResponse(int Frequency)
        {
            // The phase-match factor for the order shifts the curve. Order 2 uses 0.57735, so at
            // Frequency 80 with CenterFrequency 80 the formula sees 46.19 Hz. Order 0 gives a
            // factor of 0, a frequency of 0 and so -Infinity dB.
            double frequency = Frequency * Bessel_R_phasematch[this.Order];
            
            switch (Order)
            {
                case 1:
                    return CalculateFirstOrderBesselResponse(frequency);
                case 2:
                    return CalculateSecondOrderBesselResponse(frequency);
                case 3:
                    return CalculateThirdOrderBesselResponse(frequency);
                case 4:
                    return CalculateFourthOrderBesselResponse(frequency);
                case 5:
                    return CalculateFifthOrderBesselResponse(frequency);
                case 6:
                    return CalculateSixthOrderBesselResponse(frequency);
                case 7:
                    return CalculateSeventhOrderBesselResponse(frequency);
                case 8:
                    return CalculateEighthOrderBesselResponse(frequency);
                default:
                    // Only order 0 reaches this branch, because other out-of-range orders already
                    // throw in the table lookup above.
                    return CalculateFirstOrderBesselResponse(frequency);
            }
        }

        private double CalculateFirstOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            // First-order high-pass magnitude: x / √(x² + 1).
            return 20 * Math.Log10(normalizedFrequency / Math.Sqrt(Math.Pow(normalizedFrequency, 2) + 1));
        }

        private double CalculateSecondOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            // Each Bessel formula divides the constant coefficient times xⁿ by the magnitude of
            // the denominator polynomial at jx, taken as √(real² + imaginary²). Continuing the
            // order 2 example: x = 0.577 gives 3x² = 1, a real part of 0 and an imaginary part of
            // 1.732, so the ratio is 0.577, about -4.77 dB.
            return 20 * Math.Log10((3 * Math.Pow(normalizedFrequency, 2)) / Math.Sqrt(Math.Pow(1 - 3 * Math.Pow(normalizedFrequency, 2), 2) + Math.Pow(3 * normalizedFrequency, 2)));
        }

        private double CalculateThirdOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10((15 * Math.Pow(normalizedFrequency, 3)) / Math.Sqrt(Math.Pow(1 - 15 * Math.Pow(normalizedFrequency, 2), 2) + Math.Pow(6 * normalizedFrequency - 15 * Math.Pow(normalizedFrequency, 3), 2)));
        }

        private double CalculateFourthOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10((105 * Math.Pow(normalizedFrequency, 4)) / Math.Sqrt(Math.Pow(1 - 45 * Math.Pow(normalizedFrequency, 2) + 105 * Math.Pow(normalizedFrequency, 4), 2) + Math.Pow(10 * normalizedFrequency - 105 * Math.Pow(normalizedFrequency, 3), 2)));
        }

        private double CalculateFifthOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10((945 * Math.Pow(normalizedFrequency, 5)) / Math.Sqrt(Math.Pow(1 - 105 * Math.Pow(normalizedFrequency, 2) + 945 * Math.Pow(normalizedFrequency, 4), 2) + Math.Pow(15 * normalizedFrequency - 420 * Math.Pow(normalizedFrequency, 3) + 945 * Math.Pow(normalizedFrequency, 5), 2)));
        }

        private double CalculateSixthOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10((10395 * Math.Pow(normalizedFrequency, 6)) / Math.Sqrt(Math.Pow(1 - 210 * Math.Pow(normalizedFrequency, 2) + 4725 * Math.Pow(normalizedFrequency, 4) - 10395 * Math.Pow(normalizedFrequency, 6), 2) + Math.Pow(21 * normalizedFrequency - 1260 * Math.Pow(normalizedFrequency, 3) + 10395 * Math.Pow(normalizedFrequency, 5), 2)));
        }

        private double CalculateSeventhOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10((135135 * Math.Pow(normalizedFrequency, 7)) / Math.Sqrt(Math.Pow(1 - 378 * Math.Pow(normalizedFrequency, 2) + 17325 * Math.Pow(normalizedFrequency, 4) - 135135 * Math.Pow(normalizedFrequency, 6), 2) + Math.Pow(28 * normalizedFrequency - 3150 * Math.Pow(normalizedFrequency, 3) + 62370 * Math.Pow(normalizedFrequency, 5) - 135135 * Math.Pow(normalizedFrequency, 7), 2)));
        }

        private double CalculateEighthOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10((2027025 * Math.Pow(normalizedFrequency, 8)) / Math.Sqrt(Math.Pow(1 - 630 * Math.Pow(normalizedFrequency, 2) + 51975 * Math.Pow(normalizedFrequency, 4) - 945945 * Math.Pow(normalizedFrequency, 6) + 2027025 * Math.Pow(normalizedFrequency, 8), 2) + Math.Pow(36 * normalizedFrequency - 6930 * Math.Pow(normalizedFrequency, 3) + 270270 * Math.Pow(normalizedFrequency, 5) - 2027025 * Math.Pow(normalizedFrequency, 7), 2)));
        }
    }
}
