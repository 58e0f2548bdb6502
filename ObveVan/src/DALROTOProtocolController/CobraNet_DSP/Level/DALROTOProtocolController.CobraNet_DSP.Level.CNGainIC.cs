/*
 * Validates a double, double, bool triple and returns the second double, floored at -99, together
 * with the bool.
 */
namespace DALROTOProtocolController.CobraNet_DSP.Level
{
    public static class CNGainIC
    {

        public static object[] Decode(object[] args)
        {

            if (args.Length != 3)
                return null;

            if (!(args[0] is double) || !(args[1]is double) || !(args[2] is bool))
                return null;

            double target = (double)args[1];
            bool rampDone = (bool)args[2];


            // -150 becomes -99; values above -99 pass unchanged.
            if (target < -99)
                target = -99;


            return new object[] { target, rampDone };


        }

    }
}
