/*
 * Checks the dB curves that the EQ filter classes compute, all centred on 1 kHz: parametric peaks
 * and their half-power edges, the sampled response array, shelf symmetry and gain recovery, and
 * Butterworth, Linkwitz-Riley and Bessel pass filters. Each test sets a filter's properties in an
 * object initializer, then reads CalculateResponse or a helper. Many checks compare two filters
 * with each other by mirroring frequency f to Fc²/f, rather than comparing with fixed numbers.
 */
using System;
using ObveVan.DALROTO.Views.Devices.EQ.Filters;
using Xunit;

namespace ObveVan.Tests.Devices
{
    /// <summary>
    /// The EQ graph's filter responses (dB at a frequency), as the EQ screens draw them.
    /// </summary>
    public class EQFilterTests
    {
        /// <summary>
        /// Fc * Fc / f is a whole number for every test frequency below (for example 1000000 / 250
        /// = 4000), so the integer division in the mirror checks loses nothing.
        /// </summary>
        const int Fc = 1000;

        [Fact]
        public void A_parametric_band_peaks_at_its_gain_and_its_half_power_edges_span_its_bandwidth()
        {
            var eq = new ParametricEQ { CenterFrequency = Fc, Gain = 6, Bandwidth = 1 };

            Assert.Equal(6, eq.CalculateResponse(Fc), 6);
            // At 20 Hz, far below the band, the peak has died away to within 0.1 dB of flat.
            Assert.InRange(Math.Abs(eq.CalculateResponse(20)), 0, 0.1);
            // With a one-octave bandwidth the edges sit half an octave on either side: 1000 / √2 ≈
            // 707.1 and 1000 · √2 ≈ 1414.2, returned as whole hertz.
            Assert.Equal(new[] { 707, 1414 }, eq.Minus3dB_Frequencies());
        }

        [Fact]
        public void The_response_is_sampled_from_20_Hz_to_20_kHz_in_steps_that_grow_each_decade()
        {
            var eq = new ParametricEQ { CenterFrequency = Fc, Gain = 6 };
            eq.GenerateResponse();

            // The indices fit steps of 1, 10, 100 and 1000 Hz: 20–100 gives 81 points (0–80),
            // 110–1000 gives 90 (81–170), 1100–10000 gives 90 and 11000–20000 gives 10, which
            // makes 271 in all.
            Assert.Equal(271, eq.Response.Length);
            Assert.Equal(eq.CalculateResponse(20), eq.Response[0]);
            Assert.Equal(eq.CalculateResponse(1000), eq.Response[170]);
            Assert.Equal(eq.CalculateResponse(20000), eq.Response[270]);
        }

        [Fact]
        public void Shelves_reach_their_gain_on_their_side_mirror_each_other_and_a_cut_mirrors_a_boost()
        {
            var low = new LowShelf { CenterFrequency = Fc, Gain = 6 };
            var high = new HighShelf { CenterFrequency = Fc, Gain = 6 };

            Assert.InRange(low.CalculateResponse(20), 5.9, 6);
            Assert.InRange(low.CalculateResponse(20000), 0, 0.1);
            Assert.InRange(high.CalculateResponse(20000), 5.9, 6);
            // The low shelf at Fc²/f must equal the high shelf at f, for example low at 4000 Hz
            // against high at 250 Hz; f = 20 mirrors to 50000 Hz, above the graph.
            foreach (int f in new[] { 20, 250, 500, 2000, 4000 })
                Assert.Equal(low.CalculateResponse(Fc * Fc / f), high.CalculateResponse(f), 9);

            var cut = new HighShelf { CenterFrequency = Fc, Gain = -6 };
            // Negating the gain flips the curve, so the −6 dB shelf at 2 kHz is the exact negative
            // of the +6 dB one.
            Assert.Equal(-high.CalculateResponse(2000), cut.CalculateResponse(2000), 9);
            // Gain is left unset here, and a shelf with no boost gives exactly 0 dB.
            Assert.Equal(0, new LowShelf { CenterFrequency = Fc }.CalculateResponse(20));
        }

        [Fact]
        public void A_shelf_gain_is_found_again_from_its_response_at_the_centre_frequency()
        {
            var high = new HighShelf { CenterFrequency = Fc, Gain = 6 };
            var low = new LowShelf { CenterFrequency = Fc, Gain = -9 };

            // CalculateGainFromCFResponse inverts the response at the centre frequency for a cut
            // as well as a boost, and a 0 dB response maps back to zero gain.
            Assert.Equal(6, high.CalculateGainFromCFResponse(high.CalculateResponse(Fc)), 9);
            Assert.Equal(-9, low.CalculateGainFromCFResponse(low.CalculateResponse(Fc)), 9);
            Assert.Equal(0, high.CalculateGainFromCFResponse(0));
        }

        [Fact]
        public void Butterworth_passes_are_3_dB_down_and_Linkwitz_Riley_6_dB_down_at_the_corner()
        {
            for (int order = 1; order <= 8; order++)
            {
                // −3.0103 dB is 20·log10(1/√2), the half-power point, and it holds for every order
                // from 1 to 8; the spelling B'worth is accepted as Butterworth.
                Assert.Equal(-3.0103, new LowPass { CenterFrequency = Fc, Order = order, Type = "Butterworth" }.CalculateResponse(Fc), 4);
                Assert.Equal(-3.0103, new HighPass { CenterFrequency = Fc, Order = order, Type = "B'worth" }.CalculateResponse(Fc), 4);
                // −6.0206 dB is 20·log10(1/2): at the Linkwitz-Riley corner the magnitude is
                // halved.
                Assert.Equal(-6.0206, new LowPass { CenterFrequency = Fc, Order = order, Type = "L-R" }.CalculateResponse(Fc), 4);
            }
            // 6 dB per octave and order past the corner.
            Assert.Equal(-24, new LowPass { CenterFrequency = Fc, Order = 4, Type = "Butterworth" }.CalculateResponse(2 * Fc), 0);
        }

        [Fact]
        public void An_odd_Linkwitz_Riley_order_is_taken_as_the_next_even_one()
        {
            var third = new HighPass { CenterFrequency = Fc, Order = 3, Type = "Linkwitz-Riley" };
            var fourth = new HighPass { CenterFrequency = Fc, Order = 4, Type = "Linkwitz-Riley" };

            // This is exact equality with no tolerance, because order 3 is computed as order 4.
            Assert.Equal(fourth.CalculateResponse(500), third.CalculateResponse(500));
        }

        [Fact]
        public void Bessel_low_passes_are_flat_below_the_corner_and_fall_above_it()
        {
            for (int order = 1; order <= 8; order++)
            {
                var lowPass = new LowPass { CenterFrequency = Fc, Order = order, Type = "Bessel" };
                // At 20 Hz, fifty times below the corner, every order is within 0.1 dB below flat,
                // and above the corner each doubling of frequency lowers the response.
                Assert.InRange(lowPass.CalculateResponse(20), -0.1, 0);
                Assert.True(lowPass.CalculateResponse(4 * Fc) < lowPass.CalculateResponse(2 * Fc));
            }
        }

        [Theory]
        [InlineData("Bessel")]
        [InlineData("Butterworth")]
        [InlineData("Linkwitz-Riley")]
        public void Each_high_pass_mirrors_its_low_pass_about_the_corner(string type)
        {
            for (int order = 1; order <= 8; order++)
            {
                var lowPass = new LowPass { CenterFrequency = Fc, Order = order, Type = type };
                var highPass = new HighPass { CenterFrequency = Fc, Order = order, Type = type };
                // For f = 100 the high pass at 100 Hz is compared with the low pass at 10000 Hz,
                // to six decimals.
                foreach (int f in new[] { 100, 250, 500, 2000, 4000, 10000 })
                    Assert.Equal(lowPass.CalculateResponse(Fc * Fc / f), highPass.CalculateResponse(f), 6);
            }
        }

        [Fact]
        public void An_unknown_pass_type_draws_a_flat_line()
        {
            // An unrecognized Type string makes both pass filters return exactly 0 dB at any
            // frequency.
            Assert.Equal(0, new LowPass { CenterFrequency = Fc, Type = "Chebyshev" }.CalculateResponse(5000));
            Assert.Equal(0, new HighPass { CenterFrequency = Fc, Type = "Chebyshev" }.CalculateResponse(50));
        }
    }
}
