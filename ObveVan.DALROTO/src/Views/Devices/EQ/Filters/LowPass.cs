/*
 * Computes the magnitude response in dB of a low-pass band for Butterworth, Linkwitz-Riley or
 * Bessel alignments, chosen by the Type string and Order. CalculateResponse dispatches on Type.
 * The Bessel path divides the frequency by the phase-match factor before choosing a formula for
 * the order. Each formula normalizes by CenterFrequency, so it returns about 0 dB well below the
 * corner and falls above it.
 */
using System;
using System.Linq;

namespace ObveVan.DALROTO.Views.Devices.EQ.Filters
{
    public class LowPass : Filter
    {
        double _gain;
        int _order;
        string _type;

        public LowPass()
        {
            this.CenterFrequency = 8000;
            this.Order = 3;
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
            // |H| = 1/√(1 + x²ⁿ). With the defaults, order 3 and CenterFrequency 8000, Frequency
            // 16000 gives x = 2 and 1/√65, about -18.13 dB.
            return 20 * Math.Log10(1 / (Math.Sqrt(1 + Math.Pow(normalizedFrequency, 2 * this.Order))));
        }

        private double CalculateLRResponse(int Frequency)
        {            
            double order = this.Order;
            double normalizedFrequency = (double)Frequency / (double)this.CenterFrequency;
            // An odd order is raised to the next even number and then halved, so orders 3 and 4
            // both become a squared second-order Butterworth.
            if (order % 2 != 0)
                order++;
            order /= 2;
            // Squaring doubles the dB value, so the corner sits at -6.02 dB.
            return 20 * Math.Log10(Math.Pow(1 / (Math.Sqrt(1 + Math.Pow(normalizedFrequency, 2 * order))), 2));
        }

        private double CalculateBesselResponse(int Frequency)
        {
            // Dividing by the phase-match factor mirrors the high-pass scaling. Order 2 at
            // Frequency = CenterFrequency gives x = 1.732, and 3/√(9 + 9 + 9) = 0.577, about -4.77
            // dB. Order 0 divides by 0, which gives an infinite frequency and -Infinity dB.
            double frequency = Frequency * (1 / Bessel_R_phasematch[this.Order]);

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
                    // Only order 0 reaches this branch, because other out-of-range orders throw in
                    // the table lookup.
                    return CalculateFirstOrderBesselResponse(frequency);
            }
        }

        private double CalculateFirstOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10(1 / Math.Sqrt(Math.Pow(normalizedFrequency, 2) + 1));
        }

        private double CalculateSecondOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            // Orders 1–6 use the squared magnitude of the Bessel polynomial already expanded in x.
            // Orders 7 and 8 write it as real and imaginary parts instead.
            return 20 * Math.Log10(3 / Math.Sqrt(Math.Pow(normalizedFrequency, 4) + 3 * Math.Pow(normalizedFrequency, 2) + 9));
        }

        private double CalculateThirdOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10(15 / Math.Sqrt(Math.Pow(normalizedFrequency, 6) + 6 * Math.Pow(normalizedFrequency, 4) + 45 * Math.Pow(normalizedFrequency, 2) + 225));
        }

        private double CalculateFourthOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10(105 / Math.Sqrt(Math.Pow(normalizedFrequency, 8) + 10 * Math.Pow(normalizedFrequency, 6) + 135 * Math.Pow(normalizedFrequency, 4) + 1575 * Math.Pow(normalizedFrequency, 2) + 11025));
        }

        private double CalculateFifthOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10(945 / Math.Sqrt(Math.Pow(normalizedFrequency, 10) + 15 * Math.Pow(normalizedFrequency, 8) + 315 * Math.Pow(normalizedFrequency, 6) + 6300 * Math.Pow(normalizedFrequency, 4) + 99225 * Math.Pow(normalizedFrequency, 2) + 893025));
        }

        private double CalculateSixthOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10(10395 / Math.Sqrt(Math.Pow(normalizedFrequency, 12) + 21 * Math.Pow(normalizedFrequency, 10) + 630 * Math.Pow(normalizedFrequency, 8) + 18900 * Math.Pow(normalizedFrequency, 6) + 496125 * Math.Pow(normalizedFrequency, 4) + 9823275 * Math.Pow(normalizedFrequency, 2) + 108056025));
        }

        private double CalculateSeventhOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            // The real and imaginary parts of the seventh-order polynomial at jx are each squared
            // and summed under the root.
            return 20 * Math.Log10(135135 / Math.Sqrt(Math.Pow(3150 * Math.Pow(normalizedFrequency, 4) - 28 * Math.Pow(normalizedFrequency, 6) - 62370 * Math.Pow(normalizedFrequency, 2) + 135135, 2) + Math.Pow(378 * Math.Pow(normalizedFrequency, 5) - Math.Pow(normalizedFrequency, 7) + 135135 * normalizedFrequency - 17325 * Math.Pow(normalizedFrequency, 3), 2)));
        }

        private double CalculateEighthOrderBesselResponse(double Frequency)
        {
            double normalizedFrequency = (double)Frequency / this.CenterFrequency;
            return 20 * Math.Log10(2027025 / Math.Sqrt(Math.Pow(Math.Pow(normalizedFrequency, 8) - 630 * Math.Pow(normalizedFrequency, 6) + 51975 * Math.Pow(normalizedFrequency, 4) - 945945 * Math.Pow(normalizedFrequency, 2) + 2027025, 2) + Math.Pow(6930 * Math.Pow(normalizedFrequency, 5) - 36 * Math.Pow(normalizedFrequency, 7) - 270270 * Math.Pow(normalizedFrequency, 3) + 2027025 * normalizedFrequency, 2)));
        }
    }
}
