/*
 * Validates and copies a count-prefixed list of doubles for a router block. Encode and Decode
 * share the same checks and output, so element 0 comes back as the count, followed by that many
 * doubles. Entries beyond the count are dropped. Null is returned for an empty array, a non-int
 * count or a non-double gain.
 */
using System;

namespace DALROTOProtocolController.CobraNet_DSP.SignalRouting
{
    public static class CNRouter
    {

        public static object[] Encode(object[] args)
        {
            //[0]	Int32	Number of Inputs
            //[1..x]	Double	Channel Gain
            if (args.Length < 1)
                return null;

            int nGains;

            if (args[0] is int)
            {
                nGains = (int)args[0];

                // The count must leave room for that many doubles after element 0: {3, 1.0, 2.0}
                // has length 3, so 3 >= 3 gives null. A count of 0 returns just {0}.
                if (nGains < 0 || nGains >= args.Length)
                    return null;

                for (int index = 1; index <= nGains; index++)
                    if (!(args[index] is double))
                        return null;
            }
            else
                return null;

            object[] returnObject = new object[nGains + 1];
            returnObject[0] = nGains;


            for (int index = 1; index <= nGains; index++)
            {
                double vol = (double)args[index];
                returnObject[index] = vol;
            }

            return returnObject;
        }

        public static object[] Decode(object[] args)
        {

            //[0]	Int32	Number of Inputs
            //[1..x]	Double	Channel Gain

            if (args.Length < 1)
                return null;

            int nGains;

            if (args[0] is int)
            {
                nGains = (int)args[0];

                if (nGains < 0 || nGains >= args.Length)
                    return null;

                for (int index = 1; index <= nGains; index++)
                    if (!(args[index] is double))
                        return null;
            }
            else
                return null;


            // The output length follows the count, so {1, -6.0, 2.0} yields {1, -6.0}.
            object[] returnObject = new object[nGains + 1];
            returnObject[0] = nGains;


            for (int index = 1; index <= nGains; index++)
            {
                double vol = (double)args[index];
                returnObject[index] = vol;
            }


            return returnObject;


        }

}
}
