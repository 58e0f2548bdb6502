// Stand-in for the native CobraNet discovery library that CalriLix.SolreNix wraps (the pa_cn_*
// functions and the pa.cn.adapter_t / pa.cn.device_t structs). It serves a simulated network:
// adapters and the CobraNet units seen on them, as a test's own simulate_* calls define them.
// Adapter settings (auto-assign, address range, reservation) are kept and read back; the
// stand-in assigns no addresses itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;

namespace pa.cn
{
	public struct adapter_t
	{
		public int network;
	}

	public struct device_t
	{
		public int network;
		public int unit;
	}
}

namespace CalriLix.SolreNix
{
	public static unsafe class SolreNix
	{
		private class Unit
		{
			public string mac, ip;
			public DateTime seen;
			public bool removed;
			public pa.cn.device_t* handle;
		}

		private class Network
		{
			public string name, ip, subnet, ip_start = "", ip_end = "";
			public bool started, autoassign, send_reservation;
			public List<Unit> units = new List<Unit>();
		}

		private static readonly List<Network> networks = new List<Network>();

		/// <summary>Defines (or redefines) a simulated adapter.</summary>
		public static void simulate_adapter(string name, string ip, string subnet)
		{
			lock (networks)
			{
				Network network = networks.FirstOrDefault(n => n.name == name);
				if (network == null)
					networks.Add(network = new Network { name = name });
				network.ip = ip;
				network.subnet = subnet;
			}
		}

		/// <summary>A unit announces itself on the named adapter with its MAC and IP, and goes on announcing itself until it is taken away.</summary>
		public static void simulate_unit(string adapter_name, string mac, string ip)
		{
			lock (networks)
			{
				int index = networks.FindIndex(n => n.name == adapter_name);
				Unit unit = networks[index].units.FirstOrDefault(u => u.mac == mac);
				if (unit == null)
				{
					unit = new Unit { mac = mac, handle = (pa.cn.device_t*)Marshal.AllocHGlobal(sizeof(pa.cn.device_t)) };
					*unit.handle = new pa.cn.device_t { network = index, unit = networks[index].units.Count };
					networks[index].units.Add(unit);
				}
				unit.ip = ip;
				unit.seen = DateTime.UtcNow;
				unit.removed = false;
			}
		}

		/// <summary>The unit is taken away from the named adapter: it announces itself no more, and ages from now on.</summary>
		public static void simulate_unit_removed(string adapter_name, string mac)
		{
			lock (networks)
			{
				Unit unit = networks.First(n => n.name == adapter_name).units.First(u => u.mac == mac);
				unit.seen = DateTime.UtcNow;
				unit.removed = true;
			}
		}

		private static Network network_of(pa.cn.adapter_t* adapter)
		{
			lock (networks)
				return networks[adapter->network];
		}

		private static Unit unit_of(pa.cn.device_t* device)
		{
			lock (networks)
				return networks[device->network].units[device->unit];
		}

		/// <summary>Opens a console window on Windows; a process here has its console already.</summary>
		public static void AllocConsole()
		{
		}

		public static string[] pa_cn_adapters()
		{
			lock (networks)
				return networks.Select(n => n.name).ToArray();
		}

		/// <summary>Null when no adapter has that name.</summary>
		public static pa.cn.adapter_t* pa_cn_adapter_open(string name)
		{
			int index;
			lock (networks)
				index = networks.FindIndex(n => n.name == name);
			if (index < 0)
				return null;
			var adapter = (pa.cn.adapter_t*)Marshal.AllocHGlobal(sizeof(pa.cn.adapter_t));
			adapter->network = index;
			return adapter;
		}

		public static void pa_cn_adapter_start(pa.cn.adapter_t* adapter)
		{
			network_of(adapter).started = true;
		}

		public static void pa_cn_adapter_close(pa.cn.adapter_t* adapter)
		{
			network_of(adapter).started = false;
		}

		public static void delete(pa.cn.adapter_t* adapter)
		{
			Marshal.FreeHGlobal((IntPtr)adapter);
		}

		/// <summary>Units are seen only on a started adapter; null ends the walk.</summary>
		public static pa.cn.device_t* pa_cn_adapter_device_first(pa.cn.adapter_t* adapter)
		{
			Network network = network_of(adapter);
			lock (networks)
				return network.started && network.units.Count > 0 ? network.units[0].handle : null;
		}

		public static pa.cn.device_t* pa_cn_adapter_device_next(pa.cn.adapter_t* adapter, pa.cn.device_t* previous_device)
		{
			Network network = network_of(adapter);
			lock (networks)
				return network.started && previous_device->unit + 1 < network.units.Count ? network.units[previous_device->unit + 1].handle : null;
		}

		public static string pa_cn_adapter_ip(pa.cn.adapter_t* adapter) { return network_of(adapter).ip; }
		public static string pa_cn_adapter_ip_subnet(pa.cn.adapter_t* adapter) { return network_of(adapter).subnet; }
		public static bool pa_cn_adapter_autoassign(pa.cn.adapter_t* adapter) { return network_of(adapter).autoassign; }
		public static void pa_cn_adapter_set_autoassign(pa.cn.adapter_t* adapter, bool value) { network_of(adapter).autoassign = value; }
		public static bool pa_cn_adapter_send_reservation(pa.cn.adapter_t* adapter) { return network_of(adapter).send_reservation; }
		public static void pa_cn_adapter_set_send_reservation(pa.cn.adapter_t* adapter, bool value) { network_of(adapter).send_reservation = value; }
		public static string pa_cn_adapter_ip_start(pa.cn.adapter_t* adapter) { return network_of(adapter).ip_start; }
		public static void pa_cn_adapter_set_ip_start(pa.cn.adapter_t* adapter, string value) { network_of(adapter).ip_start = value; }
		public static string pa_cn_adapter_ip_end(pa.cn.adapter_t* adapter) { return network_of(adapter).ip_end; }
		public static void pa_cn_adapter_set_ip_end(pa.cn.adapter_t* adapter, string value) { network_of(adapter).ip_end = value; }

		/// <summary>The default range is the adapter's subnet less its first and last address.</summary>
		public static string pa_cn_adapter_ip_start_default(pa.cn.adapter_t* adapter) { return subnet_address(network_of(adapter), false); }
		public static string pa_cn_adapter_ip_end_default(pa.cn.adapter_t* adapter) { return subnet_address(network_of(adapter), true); }

		private static string subnet_address(Network network, bool last)
		{
			byte[] ip = IPAddress.Parse(network.ip).GetAddressBytes(), mask = IPAddress.Parse(network.subnet).GetAddressBytes();
			for (int i = 0; i < 4; i++)
				ip[i] = (byte)(last ? ip[i] | ~mask[i] : ip[i] & mask[i]);
			ip[3] = (byte)(last ? ip[3] - 1 : ip[3] + 1);
			return new IPAddress(ip).ToString();
		}

		public static string pa_cn_device_mac(pa.cn.device_t* device) { return unit_of(device).mac; }
		public static string pa_cn_device_ip(pa.cn.device_t* device) { return unit_of(device).ip; }

		/// <summary>Milliseconds since the unit last announced itself: none while it is there, as it announces itself all the time.</summary>
		public static int pa_cn_device_age(pa.cn.device_t* device)
		{
			Unit unit = unit_of(device);
			return unit.removed ? (int)(DateTime.UtcNow - unit.seen).TotalMilliseconds : 0;
		}
	}
}
