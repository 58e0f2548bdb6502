namespace BeamWare2.Communication
{
    /// <summary>
    /// A 24-bit word as the columns take it: the value modulo 2^24, and its three bytes, most
    /// significant first.
    /// </summary>
    public class tribyte
    {
        public readonly int dezimal;
        public readonly byte b1, b2, b3;

        public tribyte(int value)
        {
            dezimal = value & 0xFFFFFF;
            b1 = (byte)(dezimal >> 16);
            b2 = (byte)(dezimal >> 8);
            b3 = (byte)dezimal;
        }

        /// <summary>
        /// Six hex digits, e.g. "040600".
        /// </summary>
        public override string ToString()
        {
            return dezimal.ToString("X6");
        }
    }
}
