/*
 * Converts ducker settings between user units and fixed-point words. Encode takes attack, sample
 * rate, block size, on flag, hold, release and depth, and returns six ints: attack, on, soft,
 * hold, release and depth. Decode takes sample rate and block size first, then six doubles in that
 * order. It returns attack, on, hold and release in milliseconds plus depth, each clamped. Both
 * directions derive a block rate as sample rate over block size, so they need the same pair.
 */
using System;

namespace DALROTOProtocolController.CobraNet_DSP.Dynamics
{
    public static class CNNewDucker
    {

        #region Public Methods

        public static object[] Encode(object[] args)
        {

            if (args.Length != 7)
                return null;

            if (!(args[0] is double) || !(args[1] is int) ||
                !(args[2] is int) || !(args[3] is bool) || !(args[4] is double) ||
                !(args[5] is double) || !(args[6] is double))
                return null;

            double attackMS = (double)args[0];
            int sampleRate = (int)args[1];
            int blockSize = (int)args[2];
            bool on = (bool)args[3];
            double holdTimeMS = (double)args[4];
            double releaseMS = (double)args[5];
            double depth = (double)args[6];

            // Depth is floored at -45 before scaling; there is no upper bound here, though Decode
            // caps it at 0.
            if (depth < -45)
                depth = -45;

            int encodedAttack = EncodeAttackCalc(attackMS, sampleRate, blockSize);
            int encodedOn = on ? 1 : 0;
            int encodedSoft = on ? 1 : 0;
            int encodedHoldTime = EncodeHoldTimeCalc(holdTimeMS, sampleRate, blockSize);
            int encodedRelease = EncodeReleaseCalc(releaseMS, sampleRate, blockSize);
            // Depth is stored with 23 fractional bits: -20 becomes -20 × 8388608 = -167772160.
            int encodedDepth = Convert.ToInt32(depth * Math.Pow(2.0, 23.0));

            return new object[] { encodedAttack, encodedOn, encodedSoft, encodedHoldTime, encodedRelease, encodedDepth };

        }

        public static object[] Decode(object[] args)
        {

            if (args.Length != 8)
                return null;

            if (!(args[0] is int) || !(args[1] is int) ||
                !(args[2] is double) || !(args[3] is double) || !(args[4] is double) ||
                !(args[5] is double) || !(args[6] is double) || !(args[7] is double))
                return null;


            int sampleRate = (int)args[0];
            int blockSize = (int)args[1];
            double attackVal = (double)args[2];
            double onVal = (double)args[3];
            double softVal = (double)args[4];
            double holdVal = (double)args[5];
            double releaseVal = (double)args[6];
            double depth = (double)args[7];

            //Compute local display values
            double blockFrequency = sampleRate / blockSize;

            // Inverts the attack coefficient. At 750 blocks per second a word of about 0.1248 ×
            // 2^31 gives -1/(750 × ln 0.8752) ≈ 0.01 s, which is rounded to three places and
            // scaled to 10 ms.
            double attack = Math.Round(-1.0 / (blockFrequency * Math.Log(1.0 - (attackVal / Math.Pow(2.0, 31.0)))), 3) * 1000.0;

            if (attack < 1.0)
                attack = 1.0;
            if (attack > 1000)
                attack = 1000;

            // True only when both the on and soft words are exactly 1.0, which Encode produces by
            // writing the same value to each.
            bool on = (onVal == 1.0 && softVal == 1.0);

            // Hold is a block count: 375 blocks at 750 blocks per second is 0.5 s, or 500 ms, then
            // clamped to 100..10000.
            double hold = Math.Round((holdVal / blockFrequency), 3) * 1000.0;

            if (hold < 100)
                hold = 100;
            if (hold > 10000)
                hold = 10000;

            double release = Math.Round(-1.0 / (blockFrequency * Math.Log(1.0 - (releaseVal / Math.Pow(2.0, 31.0)))), 3) * 1000.0;

            if (release < 10)
                release = 10;
            if (release > 30000)
                release = 30000;

            double d = depth / Math.Pow(2.0, 23.0);

            if (d < -45)
                d = -45;

            if (d > 0)
                d = 0;

            return new object[] { attack, on, hold, release, d };
        }
        #endregion

        #region Private Methods

        private static int EncodeAttackCalc(double attackTime, int sampleRate, int blockSize)
        {
            // With 48000 and 64 this is 750 blocks per second. A 10 ms attack gives exponent
            // -1000/7500 ≈ -0.133 and a coefficient of about 0.1248 × 2^31.
            double blockFrequency = sampleRate / blockSize;
            // Coefficient for a one-pole smoother with the time constant in blocks; the time is
            // in milliseconds, so 1000 blocks per second over it gives the exponent.
            return (Convert.ToInt32((1.0 - Math.Exp(-1000.0 / (attackTime * blockFrequency))) * Math.Pow(2.0, 31.0)));

        }


        private static int EncodeHoldTimeCalc(double holdTime, int sampleRate, int blockSize)
        {
            double blockFrequency = sampleRate / blockSize;
            return (Convert.ToInt32((holdTime / 1000.0) * blockFrequency));
        }

        private static int EncodeReleaseCalc(double releaseTime, int sampleRate, int blockSize)
        {
            double blockFrequency = sampleRate / blockSize;
            // Uses the same coefficient form as attack, so Decode inverts both with the same
            // logarithm.
            return (Convert.ToInt32((1.0 - Math.Exp(-1000.0 / (releaseTime * blockFrequency))) * Math.Pow(2.0, 31.0)));
        }

        #endregion
    }
}
