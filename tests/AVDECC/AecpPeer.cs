using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ObveVan.Tests.AVDECC
{
    /// <summary>
    /// A small IEEE 1722.1 AECP entity for the tests, on 127.0.0.1:17221 (the port AVDECC_UDP
    /// talks to). Each datagram is a 4-byte sequence prefix and an AECPDU. It answers
    /// READ_DESCRIPTOR (ENTITY, one CONFIGURATION, CONTROL), GET/SET_CONTROL, SET_NAME and
    /// vendor-unique commands from the state below, or nothing while Silent.
    /// </summary>
    sealed class AecpPeer : IDisposable
    {
        public sealed class Control
        {
            public string Name;
            public ushort ValueType; // 1 linear uint8, 3 linear uint16, 8 linear float
            public double Min, Max, Step;
            public double[] Values;
        }

        public string EntityName = "Column 1", GroupName = "Stage", Firmware = "v1.02.12 17300", Serial = "SN-0042";
        public uint ModelId = 0x00010203;
        public List<Control> Controls = new List<Control>();
        public volatile bool Silent;
        /// <summary>Where set, commands to this entity get no answer.</summary>
        public ulong SilentTarget;
        public int Received;
        /// <summary>Where set, only commands to this entity are counted in Received.</summary>
        public ulong CountedTarget;
        public ulong LastTarget, LastProtocolId;
        /// <summary>The payload of the vendor-unique reply, made from the command's payload.</summary>
        public Func<byte[], byte[]> VendorReply = p => p.Reverse().ToArray();
        /// <summary>Where set, the configuration descriptor is cut short, too short to read.</summary>
        public bool ShortConfiguration;

        readonly UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 17221));
        readonly Thread thread;
        volatile bool stop;

        public AecpPeer()
        {
            udp.Client.ReceiveTimeout = 100;
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            stop = true;
            thread.Join(2000);
            udp.Close();
        }

        void Serve()
        {
            while (!stop)
            {
                IPEndPoint from = null;
                byte[] req;
                try { req = udp.Receive(ref from); }
                catch (SocketException) { continue; }
                if (CountedTarget == 0 || (req.Length >= 16 && Get(req, 8, 8) == CountedTarget))
                    Interlocked.Increment(ref Received);
                if (Silent || req.Length < 28 || (SilentTarget != 0 && Get(req, 8, 8) == SilentTarget)) continue;
                byte[] reply;
                // A request the unit cannot answer (a control it does not hold, stray traffic from
                // the stations of other tests) gets no answer; an exception here would end the run.
                try { lock (this) reply = Answer(req); }
                catch (Exception) { continue; }
                if (reply != null) udp.Send(reply, reply.Length, from);
            }
        }

        byte[] Answer(byte[] req)
        {
            LastTarget = Get(req, 8, 8);
            int messageType = req[5] & 0x0F;
            if (messageType == 6) // VENDOR_UNIQUE_COMMAND: protocol id at 26, payload at 32
            {
                LastProtocolId = Get(req, 26, 6);
                return Reply(req, 32, VendorReply(req.Skip(32).ToArray()));
            }
            ushort command = (ushort)Get(req, 26, 2);
            switch (command)
            {
                case 0x0004: // READ_DESCRIPTOR
                    return Reply(req, 32, Descriptor((ushort)Get(req, 32, 2), (int)Get(req, 34, 2)));
                case 0x0018: // SET_CONTROL
                case 0x0019: // GET_CONTROL
                    {
                        Control c = Controls[(int)Get(req, 30, 2)];
                        int width = Width(c);
                        for (int i = 0; command == 0x0018 && i < c.Values.Length; i++)
                            c.Values[i] = Decode(c, req, 32 + i * width);
                        return Reply(req, 32, c.Values.SelectMany(v => Encode(c, v)).ToArray());
                    }
                case 0x0010: // SET_NAME: name index at 32, name at 36
                    string name = Encoding.UTF8.GetString(req, 36, 64).TrimEnd('\0');
                    if (Get(req, 32, 2) == 0) EntityName = name; else GroupName = name;
                    return Reply(req, 100, new byte[0]);
            }
            return null;
        }

        byte[] Descriptor(ushort type, int index)
        {
            if (type == 0x0000) // ENTITY
            {
                byte[] d = new byte[312];
                Put(d, 4, 0x0011223344556677, 8);
                Put(d, 16, ModelId, 4);
                PutString(d, 48, EntityName);
                PutString(d, 116, Firmware);
                PutString(d, 180, GroupName);
                PutString(d, 244, Serial);
                Put(d, 308, 1, 2); // configurations_count
                return d;
            }
            if (type == 0x0001) // CONFIGURATION: one descriptor count, of CONTROLs
            {
                byte[] d = new byte[78];
                Put(d, 0, 1, 2);
                Put(d, 2, (ulong)index, 2);
                Put(d, 70, 1, 2);
                Put(d, 72, 74, 2);
                Put(d, 74, 0x001A, 2);
                Put(d, 76, (ulong)Controls.Count, 2);
                return ShortConfiguration ? d.Take(40).ToArray() : d;
            }
            Control c = Controls[index]; // CONTROL: value details at 104, one linear entry a value
            int entry = 5 * Width(c) + 4;
            byte[] cd = new byte[104 + entry * c.Values.Length];
            Put(cd, 0, 0x001A, 2);
            Put(cd, 2, (ulong)index, 2);
            PutString(cd, 4, c.Name);
            Put(cd, 0x50, c.ValueType, 2);
            Put(cd, 0x5E, 104, 2);
            Put(cd, 0x60, (ulong)c.Values.Length, 2);
            for (int i = 0; i < c.Values.Length; i++)
            {
                byte[] e = new[] { c.Min, c.Max, c.Step, c.Min, c.Values[i] }.SelectMany(v => Encode(c, v)).ToArray();
                e.CopyTo(cd, 104 + i * entry);
            }
            return cd;
        }

        /// <summary>
        /// The request's first headerLength bytes as a response (message type + 1, status 0),
        /// followed by body, with the control data length counted after the 12-byte header.
        /// </summary>
        static byte[] Reply(byte[] req, int headerLength, byte[] body)
        {
            byte[] r = new byte[headerLength + body.Length];
            Array.Copy(req, r, Math.Min(headerLength, req.Length));
            body.CopyTo(r, headerLength);
            r[5] = (byte)(req[5] | 1);
            Put(r, 6, (ulong)(r.Length - 16), 2);
            return r;
        }

        static int Width(Control c) => c.ValueType == 1 ? 1 : c.ValueType == 3 ? 2 : 4;

        static byte[] Encode(Control c, double v)
        {
            byte[] b = new byte[Width(c)];
            Put(b, 0, c.ValueType == 8 ? BitConverter.ToUInt32(BitConverter.GetBytes((float)v), 0) : (ulong)v, b.Length);
            return b;
        }

        static double Decode(Control c, byte[] buf, int pos)
        {
            ulong raw = Get(buf, pos, Width(c));
            return c.ValueType == 8 ? BitConverter.ToSingle(BitConverter.GetBytes((uint)raw), 0) : raw;
        }

        static ulong Get(byte[] buf, int pos, int size)
        {
            ulong v = 0;
            for (int i = 0; i < size; i++) v = (v << 8) | buf[pos + i];
            return v;
        }

        static void Put(byte[] buf, int pos, ulong v, int size)
        {
            for (int i = size - 1; i >= 0; i--, v >>= 8) buf[pos + i] = (byte)v;
        }

        static void PutString(byte[] buf, int pos, string s) => Encoding.UTF8.GetBytes(s).CopyTo(buf, pos);
    }
}
