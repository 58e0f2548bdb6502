using System;
using System.Drawing;

namespace SB
{
    /// <summary>
    /// Objects shared by the whole program.
    /// </summary>
    public static class Commons
    {
        public static Random Random = new Random();

        public static StringFormat StringFormatCenterCenter = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
    }
}
