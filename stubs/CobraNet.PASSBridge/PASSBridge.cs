// Stand-in for the outside library CobraNet.PASSBridge: the serial tunnel from a PC's network
// adapter to a CobraNet unit's microcontroller. It serves simulated adapters and units, as a
// test's own simulate_* calls define them. Bytes sent on a unit's serial link are cut into
// microcontroller frames (52 48 ... with the payload length in bytes 3-4 and 7 bytes around it,
// or AA ... CC); the unit answers each frame it holds an answer for, and the answer waits in the
// link's receive buffer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CobraNet.PASSBridge
{
	public class StringVector
	{
		private readonly string[] values;

		internal StringVector(string[] values)
		{
			this.values = values;
		}

		public int length
		{
			get { return values.Length; }
		}

		public string at(int index)
		{
			return values[index];
		}
	}

	public class Manager
	{
		private static readonly Dictionary<string, string> simulated_adapters = new Dictionary<string, string>();
		private static readonly Dictionary<string, Unit> simulated_units = new Dictionary<string, Unit>();

		/// <summary>Defines a simulated network adapter by its name and MAC (12 hex digits).</summary>
		public static void simulate_adapter(string name, string mac)
		{
			lock (simulated_adapters)
				simulated_adapters[name] = mac;
		}

		/// <summary>The simulated unit with this MAC, created on first use.</summary>
		public static Unit simulate_unit(string mac)
		{
			lock (simulated_units)
			{
				Unit unit;
				if (!simulated_units.TryGetValue(mac, out unit))
					simulated_units[mac] = unit = new Unit();
				return unit;
			}
		}

		internal static Unit find_unit(string mac)
		{
			lock (simulated_units)
			{
				Unit unit;
				simulated_units.TryGetValue(mac, out unit);
				return unit;
			}
		}

		public StringVector adapters
		{
			get
			{
				lock (simulated_adapters)
					return new StringVector(simulated_adapters.Keys.ToArray());
			}
		}

		/// <summary>An adapter that is not simulated has an empty MAC and reaches no unit.</summary>
		public Adapter adapter_get(string name)
		{
			string mac;
			lock (simulated_adapters)
				simulated_adapters.TryGetValue(name ?? "", out mac);
			return new Adapter(mac ?? "", mac != null);
		}

		public void close()
		{
		}
	}

	public class Adapter
	{
		private readonly bool simulated;

		internal Adapter(string mac, bool simulated)
		{
			this.mac = mac;
			this.simulated = simulated;
		}

		public string mac { get; }

		/// <summary>Opens a serial link to the unit with the given MAC behind this adapter.</summary>
		public Serial Create(string unit_mac)
		{
			return new Serial(simulated ? unit_mac : null);
		}
	}

	public class Serial
	{
		private readonly string unit_mac;
		private readonly List<byte> tx_pending = new List<byte>();
		private readonly List<byte> rx = new List<byte>();

		internal Serial(string unit_mac)
		{
			this.unit_mac = unit_mac;
			baud_rate = 19200;
		}

		public int baud_rate { get; set; }
		public int tx_buf_size { get; set; }
		public int read_interval_timeout { get; set; }
		public int read_total_timeout_constant { get; set; }
		public int read_total_timeout_multiplier { get; set; }

		public int rx_depth
		{
			get
			{
				lock (rx)
					return rx.Count;
			}
		}

		public void rx_flush()
		{
			lock (rx)
				rx.Clear();
		}

		/// <summary>Takes up to count received bytes.</summary>
		public byte[] receive(int count)
		{
			lock (rx)
			{
				byte[] bytes = rx.Take(count).ToArray();
				rx.RemoveRange(0, bytes.Length);
				return bytes;
			}
		}

		/// <summary>Sends the bytes to the unit; returns the number of bytes sent.</summary>
		public int send(byte[] bytes)
		{
			Unit unit = unit_mac == null ? null : Manager.find_unit(unit_mac);
			lock (tx_pending)
			{
				tx_pending.AddRange(bytes);
				byte[] frame;
				while ((frame = take_frame()) != null)
				{
					byte[] answer = unit == null ? null : unit.answer_to(frame);
					if (answer != null)
						lock (rx)
							rx.AddRange(answer);
				}
			}
			return bytes.Length;
		}

		private byte[] take_frame()
		{
			while (tx_pending.Count > 0 && tx_pending[0] != 0x52 && tx_pending[0] != 0xAA)
				tx_pending.RemoveAt(0);
			int length = 0;
			if (tx_pending.Count >= 5 && tx_pending[0] == 0x52 && tx_pending[1] == 0x48)
				length = ((tx_pending[3] << 8) + tx_pending[4]) + 7;
			else if (tx_pending.Count > 0 && tx_pending[0] == 0xAA)
			{
				// An AA frame ends at the first CC that is not stuffed as FC CC.
				for (int i = 1; i < tx_pending.Count && length == 0; i++)
					if (tx_pending[i] == 0xCC && tx_pending[i - 1] != 0xFC)
						length = i + 1;
			}
			if (length == 0 || tx_pending.Count < length)
				return null;
			byte[] frame = tx_pending.Take(length).ToArray();
			tx_pending.RemoveRange(0, length);
			return frame;
		}
	}

	/// <summary>
	/// A simulated unit's microcontroller: the frames it answers and the answer to each.
	/// </summary>
	public class Unit
	{
		private readonly Dictionary<string, byte[]> answers = new Dictionary<string, byte[]>();

		public void answer(byte[] request, byte[] reply)
		{
			lock (answers)
				answers[BitConverter.ToString(request)] = reply;
		}

		internal byte[] answer_to(byte[] frame)
		{
			byte[] reply;
			lock (answers)
				answers.TryGetValue(BitConverter.ToString(frame), out reply);
			return reply;
		}
	}
}
