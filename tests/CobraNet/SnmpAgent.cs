using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SnmpLibrary;

namespace ObveVan.Tests.CobraNet
{
    /// <summary>
    /// A small SNMP v1 agent on 127.0.0.1 that answers get, get-next and set from its own table,
    /// the way a unit's agent does (noSuchName for a missing variable, badValue for a wrong type).
    /// </summary>
    public sealed class SnmpAgent : IDisposable
    {
        private readonly UdpClient _Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        private readonly SortedDictionary<string, Tuple<byte, byte[]>> _Variables =
            new SortedDictionary<string, Tuple<byte, byte[]>>(Comparer<string>.Create(CompareOids));
        private readonly Dictionary<string, int> _Requests = new Dictionary<string, int>();

        public SnmpAgent()
        {
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_Udp.Client.LocalEndPoint).Port;

        public void Set(string oid, int value) => Store(oid, Ber.Integer(value));
        public void Set(string oid, string value) => Store(oid, Ber.Tlv(Ber.OctetString, Ber.Latin1.GetBytes(value)));

        public string Value(string oid)
        {
            lock (_Variables)
            {
                var variable = _Variables[oid];
                return Ber.ToText(variable.Item1, variable.Item2);
            }
        }

        public int Requests(string oid)
        {
            lock (_Variables)
                return _Requests.TryGetValue(oid, out int count) ? count : 0;
        }

        private void Store(string oid, byte[] tlv)
        {
            int position = 0;
            byte[] content = Ber.Read(tlv, ref position, out byte tag);
            lock (_Variables)
                _Variables[oid] = Tuple.Create(tag, content);
        }

        private static int CompareOids(string a, string b)
        {
            uint[] x = a.Split('.').Select(uint.Parse).ToArray(), y = b.Split('.').Select(uint.Parse).ToArray();
            for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
                if (x[i] != y[i])
                    return x[i].CompareTo(y[i]);
            return x.Length.CompareTo(y.Length);
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    IPEndPoint from = null;
                    Ber.Pdu request = Ber.ParseMessage(_Udp.Receive(ref from));
                    if (request == null)
                        continue;
                    byte[] response = Answer(request);
                    _Udp.Send(response, response.Length, from);
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
        }

        private byte[] Answer(Ber.Pdu request)
        {
            var bindings = new List<Tuple<string, byte[]>>();
            int error = 0, error_index = 0;
            lock (_Variables)
            {
                for (int i = 0; i < request.Bindings.Count && error == 0; i++)
                {
                    string oid = request.Bindings[i].Item1;
                    _Requests[oid] = Requests(oid) + 1;
                    if (request.Type == Ber.GetNextRequest)
                        oid = _Variables.Keys.FirstOrDefault(key => CompareOids(key, oid) > 0);
                    if (oid == null || !_Variables.ContainsKey(oid))
                        error = Ber.NoSuchName;
                    else if (request.Type == Ber.SetRequest && request.Bindings[i].Item2 != _Variables[oid].Item1)
                        error = Ber.BadValue;
                    else
                    {
                        if (request.Type == Ber.SetRequest)
                            Store(oid, request.Bindings[i].Item4);
                        bindings.Add(Tuple.Create(oid, Ber.Tlv(_Variables[oid].Item1, _Variables[oid].Item2)));
                    }
                    if (error != 0)
                        error_index = i + 1;
                }
            }
            if (error != 0)
                bindings = request.Bindings.Select(b => Tuple.Create(b.Item1, b.Item4)).ToList();
            return Ber.Message(request.Community, Ber.GetResponse, request.RequestId, error, error_index, bindings);
        }

        public void Dispose() => _Udp.Close();
    }
}
