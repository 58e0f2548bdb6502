using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObveVan.Tests.BeamSteering
{
    /// <summary>
    /// The column microcontrollers of one loudspeaker unit, as the AECP peer hands them the
    /// vendor-unique frames (52 48, column at byte 2, command at byte 5): they keep the steering
    /// metadata written to working memory (FF) and presets 00-09, the FIR blocks and the written
    /// flags, and answer the reads from them. Memory never written reads as erased (all FF).
    /// </summary>
    sealed class SimulatedUnit
    {
        /// <summary>Metadata by (column, memory, 0 lobe / 1 audience / 2 focal point).</summary>
        public readonly Dictionary<(int, int, int), byte[]> Metadata = new Dictionary<(int, int, int), byte[]>();
        /// <summary>FIR blocks by (column, block), and how many uploads each column began.</summary>
        public readonly Dictionary<(int, int), byte[]> Fir = new Dictionary<(int, int), byte[]>();
        public readonly Dictionary<int, int> Uploads = new Dictionary<int, int>();

        readonly int firFlagBytes;
        readonly Dictionary<int, int> metadataWritten = new Dictionary<int, int>();
        readonly Dictionary<int, byte[]> firWritten = new Dictionary<int, byte[]>();

        /// <param name="firFlagBytes">8 on Iconyx units (48 blocks of 252 bytes a column), 12 on
        /// Mini units (94 blocks of 256 bytes).</param>
        public SimulatedUnit(int firFlagBytes)
        {
            this.firFlagBytes = firFlagBytes;
        }

        public byte[] Answer(byte[] f)
        {
            if (f.Length < 8 || f[0] != 0x52 || f[1] != 0x48) return new byte[0];
            int column = f[2];
            lock (this)
            {
                switch (f[5])
                {
                    case 0x30: // microcontroller version: firmware, serial and assembly numbers
                        return Reply(column, 0xB0, Text("v1.00.05", 8).Concat(Text("SN" + column, 32)).Concat(Text("A1", 32)));
                    case 0x31: // amplifier serial number
                        return Reply(column, 0xB1, Text("AMP" + column, 16));
                    case 0x36: // read metadata
                        byte[] data;
                        if (!Metadata.TryGetValue((column, f[6], f[7]), out data)) data = Enumerable.Repeat((byte)0xFF, 256).ToArray();
                        return Reply(column, 0xB6, new[] { f[6], f[7] }.Concat(data));
                    case 0x3A: // write metadata: what the frame carries, into a 256-byte slot
                        byte[] slot = Enumerable.Repeat((byte)0xFF, 256).ToArray();
                        f.Skip(8).Take(System.Math.Min(256, f.Length - 10)).ToArray().CopyTo(slot, 0);
                        Metadata[(column, f[6], f[7])] = slot;
                        metadataWritten[column] = (metadataWritten.ContainsKey(column) ? metadataWritten[column] : 0) | 1 << f[7];
                        break;
                    case 0x39: // write a FIR block; block 0 begins an upload
                        int block = f[7];
                        if (block == 0)
                        {
                            firWritten[column] = new byte[firFlagBytes];
                            Uploads[column] = (Uploads.ContainsKey(column) ? Uploads[column] : 0) + 1;
                        }
                        Fir[(column, block)] = f.Skip(8).Take(f.Length - 10).ToArray();
                        firWritten[column][firFlagBytes - 1 - block / 8] |= (byte)(1 << (block % 8));
                        break;
                    case 0x3F: // which metadata and FIR blocks were written
                        int meta = metadataWritten.ContainsKey(column) ? metadataWritten[column] : 0;
                        byte[] fir = firWritten.ContainsKey(column) ? firWritten[column] : new byte[firFlagBytes];
                        return Reply(column, 0xBF, new[] { (byte)(meta >> 8), (byte)meta }.Concat(fir));
                }
            }
            return new byte[0];
        }

        /// <summary>A reply frame: the length counts the command byte and the body; CRC last.</summary>
        static byte[] Reply(int column, byte command, IEnumerable<byte> body)
        {
            byte[] b = body.ToArray();
            int length = b.Length + 1;
            return new byte[] { 0x52, 0x48, (byte)column, (byte)(length >> 8), (byte)length, command }.Concat(b).Concat(new byte[2]).ToArray();
        }

        static IEnumerable<byte> Text(string s, int width)
        {
            return Encoding.ASCII.GetBytes(s).Concat(Enumerable.Repeat((byte)0xFF, width)).Take(width);
        }
    }
}
