// Stand-in for the loudspeaker columns on a serial bus (RS-485 behind a COM port). Each simulated
// column has a hardware ID on a port and keeps the data blocks written to it; it answers reads of
// them, test tone and state requests. The set is read from a file (one line per column or block)
// and every write is saved back to it, so the columns keep their data between runs.
//
// File lines:  PORT HWID             a column, blank like a new unit
//              PORT HWID BLOCK HEX   a data block the column holds (BLOCK is one letter)
// Frames:      request  02 hwid cmd block len(2, little endian) payload sum
//              answer   06 len(2) payload sum          (sum: low byte of the sum of the bytes before)
// cmd 'R' reads a block, 'W' writes one, 'T' starts (8 bytes: frequency, level as floats) or, when
// empty, stops the test tone, 'S' answers the state byte and the temperature in degrees Fahrenheit.
// A request for a hardware ID that is not in the set gets no answer, as on a real bus.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RHColumns
{
    public class SimulatedColumn
    {
        public string Port;
        public int HardwareID;
        public Dictionary<char, byte[]> Blocks = new Dictionary<char, byte[]>();
        public float[] TestTone;
        public byte State = 0;
        public byte TemperatureFahrenheit = 95;

        /// <summary>
        /// A block as the column holds it; one never written reads as 256 bytes of 0xFF (an empty
        /// EEPROM).
        /// </summary>
        public byte[] GetBlock(char block)
        {
            byte[] data;
            if (Blocks.TryGetValue(block, out data)) return data;
            data = new byte[256];
            for (int i = 0; i < data.Length; i++) data[i] = 0xFF;
            return data;
        }
    }

    public static class SimulatedColumns
    {
        private static readonly object sync = new object();
        private static List<SimulatedColumn> columns = new List<SimulatedColumn>();
        private static string file;

        /// <summary>
        /// Opens the bus of a port, reading the set from the file first when it is another file
        /// than the one read before.
        /// </summary>
        public static Stream Open(string fileName, string port)
        {
            lock (sync)
            {
                if (file != fileName) Load(fileName);
                return new SimulatedBus(port);
            }
        }

        public static void Load(string fileName)
        {
            lock (sync)
            {
                file = fileName;
                columns = new List<SimulatedColumn>();
                if (!File.Exists(fileName)) return;
                foreach (string raw in File.ReadAllLines(fileName))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    SimulatedColumn c = Get(parts[0], int.Parse(parts[1]));
                    if (c == null)
                    {
                        c = new SimulatedColumn { Port = parts[0], HardwareID = int.Parse(parts[1]) };
                        columns.Add(c);
                    }
                    if (parts.Length >= 4) c.Blocks[parts[2][0]] = FromHex(parts[3]);
                }
            }
        }

        public static void Save()
        {
            lock (sync)
            {
                if (file == null) return;
                StringBuilder sb = new StringBuilder("# Simulated columns: PORT HWID [BLOCK HEX]\n");
                foreach (SimulatedColumn c in columns)
                {
                    sb.Append(c.Port).Append(' ').Append(c.HardwareID).Append('\n');
                    foreach (KeyValuePair<char, byte[]> b in c.Blocks)
                    {
                        sb.Append(c.Port).Append(' ').Append(c.HardwareID).Append(' ').Append(b.Key).Append(' ').Append(BitConverter.ToString(b.Value).Replace("-", "")).Append('\n');
                    }
                }
                File.WriteAllText(file, sb.ToString());
            }
        }

        public static SimulatedColumn Get(string port, int hardwareID)
        {
            lock (sync)
            {
                return columns.Find(c => c.Port == port && c.HardwareID == hardwareID);
            }
        }

        private static byte[] FromHex(string hex)
        {
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++) data[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return data;
        }

        /// <summary>
        /// Answers one request frame; null when no column answers.
        /// </summary>
        internal static byte[] Answer(string port, byte[] frame)
        {
            if (frame.Length < 7 || frame[0] != 0x02 || Sum(frame, frame.Length - 1) != frame[frame.Length - 1]) return null;
            byte[] payload = new byte[frame[4] | frame[5] << 8];
            Array.Copy(frame, 6, payload, 0, payload.Length);
            lock (sync)
            {
                SimulatedColumn c = Get(port, frame[1]);
                if (c == null) return null;
                byte[] answer = new byte[0];
                switch ((char)frame[2])
                {
                    case 'R':
                        answer = c.GetBlock((char)frame[3]);
                        break;
                    case 'W':
                        c.Blocks[(char)frame[3]] = payload;
                        Save();
                        break;
                    case 'T':
                        c.TestTone = payload.Length >= 8 ? new float[] { BitConverter.ToSingle(payload, 0), BitConverter.ToSingle(payload, 4) } : null;
                        break;
                    case 'S':
                        answer = new byte[] { c.State, c.TemperatureFahrenheit };
                        break;
                    default:
                        return null;
                }
                byte[] result = new byte[answer.Length + 4];
                result[0] = 0x06;
                result[1] = (byte)answer.Length;
                result[2] = (byte)(answer.Length >> 8);
                answer.CopyTo(result, 3);
                result[result.Length - 1] = Sum(result, result.Length - 1);
                return result;
            }
        }

        internal static byte Sum(byte[] data, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++) sum += data[i];
            return (byte)sum;
        }
    }

    /// <summary>
    /// The bus of one port: frames written to it are answered by the simulated columns, and the
    /// answers are read back. A read with no answer pending returns 0 bytes at once.
    /// </summary>
    public class SimulatedBus : Stream
    {
        private readonly string port;
        private readonly List<byte> request = new List<byte>();
        private readonly Queue<byte> answers = new Queue<byte>();

        public SimulatedBus(string port)
        {
            this.port = port;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            for (int i = 0; i < count; i++) request.Add(buffer[offset + i]);
            // A complete frame is answered at once.
            while (request.Count >= 7)
            {
                int length = 7 + (request[4] | request[5] << 8);
                if (request.Count < length) break;
                byte[] answer = SimulatedColumns.Answer(port, request.GetRange(0, length).ToArray());
                request.RemoveRange(0, length);
                if (answer != null) foreach (byte b in answer) answers.Enqueue(b);
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int n = 0;
            while (n < count && answers.Count > 0) buffer[offset + n++] = answers.Dequeue();
            return n;
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
