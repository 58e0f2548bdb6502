/*
 * Computes a CRC-32 through the HashAlgorithm pipeline: Initialize loads the register, HashCore
 * folds in each byte with one lookup in a 256-entry table, and HashFinal inverts the register and
 * packs it.
 */
using System.Security.Cryptography;

namespace BwBase
{
    /// <summary>
    /// The common CRC-32 (reflected polynomial 0xEDB88320, start and final value 0xFFFFFFFF). The
    /// hash is the four bytes of the CRC, most significant first.
    /// </summary>
    public class CRC32 : HashAlgorithm
    {
        private static readonly uint[] table = CreateTable();
        private uint crc;

        public CRC32()
        {
            HashSizeValue = 32;
            // Sets the start value so the first hash begins from it.
            Initialize();
        }

        private static uint[] CreateTable()
        {
            uint[] t = new uint[256];
            // Entry i is the register after byte i has been shifted through eight bit steps, which
            // lets HashCore handle one byte per lookup.
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[i] = c;
            }
            return t;
        }

        public override void Initialize()
        {
            crc = 0xFFFFFFFFu;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (int i = ibStart; i < ibStart + cbSize; i++)
                crc = table[(crc ^ array[i]) & 0xFF] ^ (crc >> 8);
        }

        protected override byte[] HashFinal()
        {
            uint value = crc ^ 0xFFFFFFFFu;
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }
    }
}
