// Stand-in for the outside library SnmpLibrary (SNMPManager, SNMPVariable), which is not served:
// a small SNMP v1 client over UDP (get, get-next, set; BER encoded). The caller gives the agent's
// address with each call; the agent's port is 161 unless the environment variable SNMP_AGENT_PORT
// names another (tests point it at their own agent on 127.0.0.1).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;

[assembly: InternalsVisibleTo("ObveVan.Tests")]

namespace SnmpLibrary
{
	/// <summary>
	/// One variable as the agent answered it; valid is false when the agent gave an error or no
	/// answer. type is the value's BER tag (2 = INTEGER, 4 = OCTET STRING).
	/// </summary>
	public class SNMPVariable
	{
		public string ip { get; set; }
		public string name { get; set; }
		public string value { get; set; }
		public bool valid { get; set; }
		public int type { get; set; }
	}

	public class SNMPManager
	{
		/// <summary>The value of a variable the agent answered noSuchName for.</summary>
		private const string NoSuchVariable = "SNMP: Variable does not exist";

		private const int timeout_ms = 1000;

		public SNMPVariable get(string ip, string oid)
		{
			return Request(ip, "public", Ber.GetRequest, new[] { oid }, null)[0];
		}

		public SNMPVariable[] get(string ip, string[] oids)
		{
			return Request(ip, "public", Ber.GetRequest, oids, null);
		}

		public SNMPVariable get_next(string ip, string oid)
		{
			return Request(ip, "public", Ber.GetNextRequest, new[] { oid }, null)[0];
		}

		public SNMPVariable set(string ip, string oid, int value)
		{
			return Request(ip, "private", Ber.SetRequest, new[] { oid }, Ber.Integer(value))[0];
		}

		public SNMPVariable set(string ip, string oid, string value)
		{
			return Request(ip, "private", Ber.SetRequest, new[] { oid }, Ber.Tlv(Ber.OctetString, Ber.Latin1.GetBytes(value)))[0];
		}

		private static int _RequestId = Environment.TickCount & 0xFFFF;

		private SNMPVariable[] Request(string ip, string community, byte pdu_type, string[] oids, byte[] set_value)
		{
			var variables = oids.Select(oid => new SNMPVariable { ip = ip, name = oid }).ToArray();
			int request_id = System.Threading.Interlocked.Increment(ref _RequestId);
			byte[] request = Ber.Message(community, pdu_type, request_id, 0, 0,
				oids.Select(oid => Tuple.Create(oid, set_value ?? Ber.Tlv(Ber.Null, new byte[0]))).ToList());

			string port_setting = Environment.GetEnvironmentVariable("SNMP_AGENT_PORT");
			int port = string.IsNullOrEmpty(port_setting) ? 161 : int.Parse(port_setting);
			try
			{
				using (var udp = new UdpClient(AddressFamily.InterNetwork))
				{
					udp.Client.ReceiveTimeout = timeout_ms;
					udp.Connect(IPAddress.Parse(ip), port);
					udp.Send(request, request.Length);
					DateTime deadline = DateTime.UtcNow.AddMilliseconds(timeout_ms);
					while (DateTime.UtcNow < deadline)
					{
						IPEndPoint from = null;
						Ber.Pdu response = Ber.ParseMessage(udp.Receive(ref from));
						if (response == null || response.RequestId != request_id)
							continue;
						if (response.ErrorStatus == 0)
						{
							for (int i = 0; i < variables.Length && i < response.Bindings.Count; i++)
							{
								variables[i].name = response.Bindings[i].Item1;
								variables[i].type = response.Bindings[i].Item2;
								variables[i].value = response.Bindings[i].Item3;
								variables[i].valid = true;
							}
						}
						else if (response.ErrorStatus == Ber.NoSuchName)
						{
							// The agent names the failing variable by its 1-based index.
							int index = Math.Max(response.ErrorIndex, 1) - 1;
							if (index < variables.Length)
								variables[index].value = NoSuchVariable;
						}
						break;
					}
				}
			}
			catch (SocketException)
			{
				// No answer within the timeout: every variable stays invalid.
			}
			return variables;
		}
	}

	/// <summary>
	/// The BER subset that SNMP v1 messages use.
	/// </summary>
	internal static class Ber
	{
		public const byte Integer_ = 0x02, OctetString = 0x04, Null = 0x05, ObjectId = 0x06, Sequence = 0x30;
		public const byte IpAddress = 0x40, Counter = 0x41, Gauge = 0x42, TimeTicks = 0x43;
		public const byte GetRequest = 0xA0, GetNextRequest = 0xA1, GetResponse = 0xA2, SetRequest = 0xA3;
		public const int NoSuchName = 2, BadValue = 3;

		public static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		public class Pdu
		{
			public string Community;
			public byte Type;
			public int RequestId, ErrorStatus, ErrorIndex;
			/// <summary>OID, value tag, value as text, raw value TLV.</summary>
			public List<Tuple<string, int, string, byte[]>> Bindings = new List<Tuple<string, int, string, byte[]>>();
		}

		public static byte[] Tlv(byte tag, byte[] content)
		{
			var bytes = new List<byte> { tag };
			int length = content.Length;
			if (length < 0x80)
				bytes.Add((byte)length);
			else if (length < 0x100)
				bytes.AddRange(new byte[] { 0x81, (byte)length });
			else
				bytes.AddRange(new byte[] { 0x82, (byte)(length >> 8), (byte)length });
			bytes.AddRange(content);
			return bytes.ToArray();
		}

		public static byte[] Integer(long value, byte tag = Integer_)
		{
			var bytes = new List<byte>();
			do
			{
				bytes.Insert(0, (byte)value);
				value >>= 8;
			}
			while (!(value == 0 && bytes[0] < 0x80) && !(value == -1 && bytes[0] >= 0x80));
			return Tlv(tag, bytes.ToArray());
		}

		public static byte[] Oid(string oid)
		{
			uint[] arcs = oid.Split('.').Select(uint.Parse).ToArray();
			var bytes = new List<byte> { (byte)(arcs[0] * 40 + (arcs.Length > 1 ? arcs[1] : 0)) };
			foreach (uint arc in arcs.Skip(2))
			{
				var arc_bytes = new List<byte> { (byte)(arc & 0x7F) };
				for (uint rest = arc >> 7; rest != 0; rest >>= 7)
					arc_bytes.Insert(0, (byte)(0x80 | (rest & 0x7F)));
				bytes.AddRange(arc_bytes);
			}
			return Tlv(ObjectId, bytes.ToArray());
		}

		public static byte[] Message(string community, byte pdu_type, int request_id, int error_status, int error_index, List<Tuple<string, byte[]>> bindings)
		{
			byte[] varbinds = Tlv(Sequence, bindings.SelectMany(b => Tlv(Sequence, Oid(b.Item1).Concat(b.Item2).ToArray())).ToArray());
			byte[] pdu = Tlv(pdu_type, Integer(request_id).Concat(Integer(error_status)).Concat(Integer(error_index)).Concat(varbinds).ToArray());
			return Tlv(Sequence, Integer(0).Concat(Tlv(OctetString, Latin1.GetBytes(community))).Concat(pdu).ToArray());
		}

		/// <summary>Reads one TLV at position, returning its tag and content and moving past it.</summary>
		public static byte[] Read(byte[] data, ref int position, out byte tag)
		{
			tag = data[position++];
			int length = data[position++];
			if (length >= 0x80)
			{
				int count = length & 0x7F;
				length = 0;
				for (int i = 0; i < count; i++)
					length = (length << 8) | data[position++];
			}
			byte[] content = new byte[length];
			System.Array.Copy(data, position, content, 0, length);
			position += length;
			return content;
		}

		public static long ToInteger(byte[] content, bool unsigned_value)
		{
			long value = (!unsigned_value && content.Length > 0 && content[0] >= 0x80) ? -1 : 0;
			foreach (byte b in content)
				value = value * 256 + b;
			return value;
		}

		public static string ToOid(byte[] content)
		{
			var arcs = new List<ulong> { (ulong)(content[0] / 40), (ulong)(content[0] % 40) };
			ulong arc = 0;
			for (int i = 1; i < content.Length; i++)
			{
				arc = (arc << 7) | (ulong)(content[i] & 0x7F);
				if ((content[i] & 0x80) == 0)
				{
					arcs.Add(arc);
					arc = 0;
				}
			}
			return string.Join(".", arcs);
		}

		public static string ToText(byte tag, byte[] content)
		{
			switch (tag)
			{
				case Integer_: return ToInteger(content, false).ToString(CultureInfo.InvariantCulture);
				case Counter:
				case Gauge:
				case TimeTicks: return ToInteger(content, true).ToString(CultureInfo.InvariantCulture);
				case ObjectId: return ToOid(content);
				case IpAddress: return string.Join(".", content);
				case Null: return "";
				default: return Latin1.GetString(content);
			}
		}

		/// <summary>Parses an SNMP v1 message; null when it is not one.</summary>
		public static Pdu ParseMessage(byte[] data)
		{
			try
			{
				byte tag;
				int position = 0;
				byte[] message = Read(data, ref position, out tag);
				position = 0;
				Read(message, ref position, out tag);
				var pdu = new Pdu { Community = Latin1.GetString(Read(message, ref position, out tag)) };
				byte[] body = Read(message, ref position, out pdu.Type);
				position = 0;
				pdu.RequestId = (int)ToInteger(Read(body, ref position, out tag), false);
				pdu.ErrorStatus = (int)ToInteger(Read(body, ref position, out tag), false);
				pdu.ErrorIndex = (int)ToInteger(Read(body, ref position, out tag), false);
				byte[] varbinds = Read(body, ref position, out tag);
				for (position = 0; position < varbinds.Length;)
				{
					byte[] varbind = Read(varbinds, ref position, out tag);
					int inner = 0;
					string oid = ToOid(Read(varbind, ref inner, out tag));
					int value_start = inner;
					byte[] value = Read(varbind, ref inner, out tag);
					pdu.Bindings.Add(Tuple.Create(oid, (int)tag, ToText(tag, value), varbind.Skip(value_start).ToArray()));
				}
				return pdu;
			}
			catch (IndexOutOfRangeException)
			{
				return null;
			}
		}
	}
}
