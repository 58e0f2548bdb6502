/*
 * Checks and copies a count-prefixed list of double values. Element 0 is an int count, and the
 * next count elements must be doubles. Encode and Decode run identical checks and build identical
 * output. Either one returns the count followed by those doubles and drops any entries past the
 * count. Either one returns null when the shape or types do not match.
 */
using System;

namespace DALROTOProtocolController.CobraNet_DSP.Bundles
{
    public static class CNBundles
    {

        public static object[] Encode(object[] args)
        {
            //[0]	Int32	Number of Inputs
            //[1..x]	Double	Channel Gain
            if (args.Length < 1)
                return null;

            int nBundles;

            if (args[0] is int)
            {
                nBundles = (int)args[0];

                // The count must fit inside the array after element 0: {3, 1.0, 2.0} has length 3,
                // so 3 >= 3 yields null, while {2, 1.0, 2.0} passes.
                if (nBundles < 0 || nBundles >= args.Length)
                    return null;

                for (int index = 1; index <= nBundles; index++)
                    if (!(args[index] is double))
                        return null;
            }
            else
                return null;

            // The result is sized from the count, not the input, so {1, 0.5, 9.0} returns {1,
            // 0.5}.
            object[] returnObject = new object[nBundles + 1];
            returnObject[0] = nBundles;


            for (int index = 1; index <= nBundles; index++)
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

            int nBundles;

            if (args[0] is int)
            {
                nBundles = (int)args[0];

                if (nBundles < 0 || nBundles >= args.Length)
                    return null;

                for (int index = 1; index <= nBundles; index++)
                    if (!(args[index] is double))
                        return null;
            }
            else
                return null;


            object[] returnObject = new object[nBundles + 1];
            returnObject[0] = nBundles;


            for (int index = 1; index <= nBundles; index++)
            {
                double vol = (double)args[index];
                returnObject[index] = vol;
            }


            return returnObject;


        }
    }
    internal class CNRxBundles
    {
        public CNRxBundles()
        { 
        
        }
    }

    internal class CNTxBundles
    {

    }
}
