using System;

namespace ObveVan.DALROTO.Utilities
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Rounds to the given number of places before the units: 1234 with 2 places gives 1200,
        /// 1250 gives 1300 (halves round away from zero).
        /// </summary>
        public static int RoundOff(this int value, int places)
        {
            double unit = Math.Pow(10, places);
            return (int)(Math.Round(value / unit, MidpointRounding.AwayFromZero) * unit);
        }
    }
}
