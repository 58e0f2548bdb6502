using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using BeamWare2.Objects;

namespace BeamWare2.Communication
{
    /// <summary>
    /// Talks to the columns on one serial port. Each request goes to one hardware ID as a frame
    /// 02 hwid cmd block len(2) payload sum and is answered with 06 len(2) payload sum (sum: low
    /// byte of the sum of the bytes before); a column that is not there does not answer. cmd 'R'
    /// reads and 'W' writes a data block: 'L' lobe data (RHColumnData.Encode), 'F' focal points,
    /// 'A' the array's extra data, 'C' the FIR coefficients as 7-byte records (address, 24-bit
    /// value), 'K' the Canvas array number; 'T' starts (frequency and level as floats) or, empty,
    /// stops the test tone; 'S' reads the state and temperature.
    /// When the environment variable RH_SIMULATED_COLUMNS names a file, the port is the simulated
    /// column set of that file (see stubs/RHColumns) instead of the serial port.
    /// </summary>
    public class RHCommunication : RHCommunicationBase
    {
        /// <summary>
        /// Milliseconds a column has to answer.
        /// </summary>
        public static int AnswerTimeout = 200;

        private SerialPort serial;
        private Stream stream;

        public RHCommunication(string port, int firstID, int lastID)
        {
            Port = port;
            FirstID = firstID;
            LastID = lastID;
        }

        public override bool IsConnected
        {
            get { return stream != null; }
        }

        public override bool Connect()
        {
            if (stream != null) return true;
            try
            {
                string simulated = Environment.GetEnvironmentVariable("RH_SIMULATED_COLUMNS");
                if (!string.IsNullOrEmpty(simulated))
                {
                    stream = RHColumns.SimulatedColumns.Open(simulated, Port);
                }
                else
                {
                    serial = new SerialPort(Port, 38400, Parity.None, 8, StopBits.One);
                    serial.ReadTimeout = AnswerTimeout;
                    serial.WriteTimeout = 1000;
                    serial.Open();
                    stream = serial.BaseStream;
                }
            }
            catch (Exception ex)
            {
                serial = null;
                RaiseConnectionError("Cannot open port " + Port + ": " + ex.Message);
                return false;
            }
            RaiseConnectionChanged("Connected");
            return true;
        }

        public override bool Close()
        {
            if (stream == null) return true;
            if (serial != null) serial.Close();
            serial = null;
            stream = null;
            RaiseConnectionChanged("Disconnected");
            return true;
        }

        /// <summary>
        /// Sends one request and returns the payload of the answer, or null without an answer.
        /// </summary>
        private byte[] Request(int hwid, char cmd, char block, byte[] payload)
        {
            lock (this)
            {
                if (!Connect()) return null;
                payload = payload ?? new byte[0];
                byte[] frame = new byte[payload.Length + 7];
                frame[0] = 0x02;
                frame[1] = (byte)hwid;
                frame[2] = (byte)cmd;
                frame[3] = (byte)block;
                frame[4] = (byte)payload.Length;
                frame[5] = (byte)(payload.Length >> 8);
                payload.CopyTo(frame, 6);
                frame[frame.Length - 1] = Sum(frame, frame.Length - 1);
                try
                {
                    if (serial != null) serial.DiscardInBuffer();
                    stream.Write(frame, 0, frame.Length);
                    byte[] head = ReadExactly(3);
                    if (head == null || head[0] != 0x06) return null;
                    byte[] rest = ReadExactly((head[1] | head[2] << 8) + 1);
                    if (rest == null) return null;
                    byte[] answer = new byte[rest.Length + 3];
                    head.CopyTo(answer, 0);
                    rest.CopyTo(answer, 3);
                    if (Sum(answer, answer.Length - 1) != answer[answer.Length - 1]) return null;
                    byte[] result = new byte[rest.Length - 1];
                    Array.Copy(rest, result, result.Length);
                    return result;
                }
                catch (TimeoutException)
                {
                    return null;
                }
                catch (IOException ex)
                {
                    RaiseConnectionError("Error on port " + Port + ": " + ex.Message);
                    Close();
                    return null;
                }
            }
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int got = 0;
            while (got < count)
            {
                int n = stream.Read(buffer, got, count - got);
                if (n == 0) return null;
                got += n;
            }
            return buffer;
        }

        private static byte Sum(byte[] data, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++) sum += data[i];
            return (byte)sum;
        }

        #region scan

        /// <summary>
        /// Reads what the column at a hardware ID holds, or null when none answers.
        /// </summary>
        public override RHColumnData DetectColumnAt(int hwid)
        {
            byte[] lobeData = Request(hwid, 'R', 'L', null);
            if (lobeData == null) return null;
            RHColumnData data = new RHColumnData(lobeData);
            data.HardwareID = hwid;
            data.COMPort = Port;
            byte[] focalPoints = Request(hwid, 'R', 'F', null);
            if (focalPoints != null && focalPoints.Length == 256) data.DecodeFP(focalPoints);
            data.FIRTestValues = GetTestValues(Request(hwid, 'R', 'C', null) ?? new byte[0]);
            return data;
        }

        /// <summary>
        /// Scans the hardware IDs FirstID to LastID; the result is the list of the columns found.
        /// </summary>
        public override void DetectColumns(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            List<RHColumnData> found = new List<RHColumnData>();
            for (int hwid = FirstID; hwid <= LastID && Connect(); hwid++)
            {
                if (bw != null && bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                if (bw != null) bw.ReportProgress(100 * (hwid - FirstID) / Math.Max(1, LastID - FirstID + 1), "  " + Port + ": ID " + hwid);
                RHColumnData data = DetectColumnAt(hwid);
                if (data != null)
                {
                    found.Add(data);
                    if (bw != null) bw.ReportProgress(-1, "  Column " + data.IdentifierStr + " found at " + Port + ", ID " + hwid);
                }
            }
            e.Result = found;
        }

        /// <summary>
        /// The array's extra data (RHArray.EncodeExtra) a column holds, or null without an answer.
        /// </summary>
        public byte[] ReadExtraData(int hwid)
        {
            return Request(hwid, 'R', 'A', null);
        }

        public override void GetColumnState(int hwid, out ICConditionState state, out int tempFahrenheit)
        {
            byte[] answer = Request(hwid, 'S', 'S', null);
            if (answer == null || answer.Length < 2)
            {
                base.GetColumnState(hwid, out state, out tempFahrenheit);
                return;
            }
            state = (ICConditionState)answer[0];
            tempFahrenheit = answer[1];
        }

        #endregion

        #region write

        /// <summary>
        /// Writes the column's data, the focal points, the array's extra data and the FIR filters
        /// of the column's position, then reads the column back. Argument: [column, store to
        /// EEPROM, anti-aliasing]; the result tells whether all was written.
        /// </summary>
        public override void WriteColumn(object sender, DoWorkEventArgs e)
        {
            RHColumn column = (RHColumn)((object[])e.Argument)[0];
            RHArray array = column.Array;
            float[,] impResponse = getImpResponse(array.Lobes, array.ArrayTypeBeamWare1Index, array.PreEQ);
            column.ExtractCurrentTestFIR(impResponse);
            RHColumnData data = column.OfflineData;
            int hwid = column.HardwareID;
            bool ok = Request(hwid, 'W', 'L', data.Encode(true)) != null
                && Request(hwid, 'W', 'F', data.EncodeFP()) != null
                && Request(hwid, 'W', 'A', array.EncodeExtra(true)) != null
                && Request(hwid, 'W', 'C', EncodeFIR(impResponse, column.PosInArray)) != null;
            if (ok)
            {
                column.OnlineData = DetectColumnAt(hwid);
                ok = column.OnlineData != null;
            }
            e.Result = ok;
        }

        /// <summary>
        /// Writes column data as it is, e.g. a new ICID and column type, and reads the column back.
        /// </summary>
        public RHColumnData WriteColumnData(RHColumnData data)
        {
            if (Request(data.HardwareID, 'W', 'L', data.Encode(true)) == null) return null;
            return DetectColumnAt(data.HardwareID);
        }

        /// <summary>
        /// The eight FIRs of the column at a position as records of the address (GetAddressFor)
        /// and the 24-bit coefficient.
        /// </summary>
        public static byte[] EncodeFIR(float[,] impResponse, int posInArray)
        {
            List<byte> bytes = new List<byte>();
            for (int ch = 0; ch < 8; ch++)
            {
                int source = ch + (posInArray - 1) * 8;
                if (source >= impResponse.GetLength(0)) break;
                for (int tap = 0; tap < impResponse.GetLength(1); tap++)
                {
                    bytes.AddRange(AddressBytes(ch, tap));
                    tribyte value = new tribyte(RHColumn.ToCoefficient(impResponse[source, tap]));
                    bytes.Add(value.b1);
                    bytes.Add(value.b2);
                    bytes.Add(value.b3);
                }
            }
            return bytes.ToArray();
        }

        private static byte[] AddressBytes(int ch, int tap)
        {
            return BitConverter.GetBytes(uint.Parse(GetAddressFor(ch, tap), NumberStyles.HexNumber));
        }

        /// <summary>
        /// The coefficients at RHColumnData.FIRTestRegisters out of FIR records.
        /// </summary>
        public static List<int> GetTestValues(byte[] fir)
        {
            Dictionary<uint, int> values = new Dictionary<uint, int>();
            for (int i = 0; i + 7 <= fir.Length; i += 7)
            {
                int value = fir[i + 4] << 16 | fir[i + 5] << 8 | fir[i + 6];
                values[BitConverter.ToUInt32(fir, i)] = (value << 8) >> 8;
            }
            List<int> result = new List<int>();
            for (int ch = 0; ch < RHColumnData.FIRTestRegisters.Length; ch++)
            {
                int value;
                if (values.TryGetValue(BitConverter.ToUInt32(AddressBytes(ch, RHColumnData.FIRTestRegisters[ch]), 0), out value)) result.Add(value);
            }
            return result;
        }

        #endregion

        #region Canvas and test tone

        /// <summary>
        /// Gives each array of the argument (a list of arrays, in order) the next Canvas number
        /// and writes it to the array's columns on this port. The result is a report.
        /// </summary>
        public override void PrepareForCanvas(object sender, DoWorkEventArgs e)
        {
            List<RHArray> arrays = (List<RHArray>)e.Argument;
            string result = "";
            for (int i = 0; i < arrays.Count && i < 8; i++)
            {
                RHArray array = arrays[i];
                array.CanvasID = i;
                bool ok = true;
                foreach (RHColumn column in array.getColumns())
                {
                    if (column != null && column.COMPort == Port)
                        ok &= Request(column.HardwareID, 'W', 'K', new byte[] { (byte)i }) != null;
                }
                result += "\"" + array.Description + "\" " + (ok ? "prepared as " + array.CanvasArray : "could not be prepared") + Environment.NewLine;
            }
            e.Result = result;
        }

        private static byte[] Tone(float frequency, float loudness)
        {
            byte[] payload = new byte[8];
            BitConverter.GetBytes(frequency).CopyTo(payload, 0);
            BitConverter.GetBytes(loudness).CopyTo(payload, 4);
            return payload;
        }

        public override bool StartTestTone(RHColumnData column, float frequency, float loudness)
        {
            return Request(column.HardwareID, 'T', 'T', Tone(frequency, loudness)) != null;
        }

        public override bool StopTestTone(RHColumnData column)
        {
            return Request(column.HardwareID, 'T', 'T', null) != null;
        }

        public override bool StartTestTone(RHArray array, float frequency, float loudness)
        {
            bool ok = true;
            foreach (RHColumn column in array.getColumns())
            {
                if (column != null && column.IsOnline && column.COMPort == Port) ok &= StartTestTone(column.OnlineData, frequency, loudness);
            }
            return ok;
        }

        public override bool StopTestTone(RHArray array)
        {
            bool ok = true;
            foreach (RHColumn column in array.getColumns())
            {
                if (column != null && column.IsOnline && column.COMPort == Port) ok &= StopTestTone(column.OnlineData);
            }
            return ok;
        }

        #endregion
    }
}
