/*
 * Turns a single int status word into a one-element boolean array; any count or type mismatch
 * gives null.
 */
namespace DALROTOProtocolController.CobraNet_DSP.SignalDetect
{
    public static class CNSignalPresence
    {

        public static object[] Decode(object[] args)
        {

            if (args.Length != 1)
                return null;

            if (!(args[0] is int))
                return null;

            bool presence = DecodeCalc((int)args[0]);

            return new object[] { presence };

        }



        #region Private Methods

        private static bool DecodeCalc(int val)
        {

            // Only exactly 1 means present; 0, 2 or -1 all give false.
            return (val == 1);

        }
        #endregion
    }
}
