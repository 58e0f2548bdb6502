/*
 * Wraps native adapter and device handles in COM-visible classes (AutoDual), so callers use
 * properties and methods instead of pointers. Each getter forwards to a matching SolreNix native
 * call when its handle is non-null, and otherwise returns "", 0 or false; setters and start do
 * nothing on a null handle. Devices are walked by calling device_first and then device_next with
 * the previous Device, stopping once the returned Device reports valid as false.
 */
using System.Runtime.InteropServices;
namespace CalriLix.SolreNix
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class Device
	{
		/// <summary>
		/// Stores the native handle as given, null included; Device has no code of its own that
		/// releases it.
		/// </summary>
		protected internal unsafe Device(pa.cn.device_t* device)
		{
			this.device = device;
		}

		/// <summary>
		/// The parameterless constructor builds an invalid Device, so every getter returns "" or 0.
		/// </summary>
		public unsafe Device()
		{
			this.device = null;
		}

		/// <summary>
		/// A false result marks the end of a device_first/device_next walk.
		/// </summary>
		public unsafe bool valid
		{
			// U1 marshals the bool as a single byte for COM callers.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.device != null;
			}
		}

		public unsafe string mac
		{
			get
			{
				return this.device != null ? SolreNix.pa_cn_device_mac(this.device) : "";
			}
		}

		public unsafe string ip
		{
			get
			{
				return this.device != null ? SolreNix.pa_cn_device_ip(this.device) : "";
			}
		}

		public unsafe int age
		{
			get
			{
				return this.device != null ? SolreNix.pa_cn_device_age(this.device) : 0;
			}
		}

		protected internal unsafe pa.cn.device_t* GetDevice()
		{
			return this.device;
		}

		private unsafe pa.cn.device_t* device;
	}

	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class Adapter
	{
		/// <summary>
		/// Holds the handle as given; each member below tests it for null before any native call.
		/// </summary>
		protected internal unsafe Adapter(pa.cn.adapter_t* adapter)
		{
			this.adapter = adapter;
		}

		public unsafe Adapter()
		{
			this.adapter = null;
		}

		public unsafe void start()
		{
			if (this.adapter != null)
			{
				SolreNix.pa_cn_adapter_start(this.adapter);
			}
		}

		public unsafe string ip
		{
			get
			{
				return this.adapter != null ? SolreNix.pa_cn_adapter_ip(this.adapter) : "";
			}
		}

		public unsafe string ip_subnet
		{
			get
			{
				return this.adapter != null ? SolreNix.pa_cn_adapter_ip_subnet(this.adapter) : "";
			}
		}

		public unsafe bool autoassign
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.adapter != null ? SolreNix.pa_cn_adapter_autoassign(this.adapter) : false;
			}
			set
			{
				if (this.adapter != null)
				{
					SolreNix.pa_cn_adapter_set_autoassign(this.adapter, value);
				}
			}
		}

		public unsafe bool send_reservation
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.adapter != null ? SolreNix.pa_cn_adapter_send_reservation(this.adapter) : false;
			}
			set
			{
				if (this.adapter != null)
				{
					SolreNix.pa_cn_adapter_set_send_reservation(this.adapter, value);
				}
			}
		}

		/// <summary>
		/// ip_start and ip_end are read and written through the native adapter; ip_start_default
		/// and ip_end_default are read-only.
		/// </summary>
		public unsafe string ip_start
		{
			get
			{
				return this.adapter != null ? SolreNix.pa_cn_adapter_ip_start(this.adapter) : "";
			}
			set
			{
				if (this.adapter != null)
				{
					SolreNix.pa_cn_adapter_set_ip_start(this.adapter, value);
				}
			}
		}

		public unsafe string ip_end
		{
			get
			{
				return this.adapter != null ? SolreNix.pa_cn_adapter_ip_end(this.adapter) : "";
			}
			set
			{
				if (this.adapter != null)
				{
					SolreNix.pa_cn_adapter_set_ip_end(this.adapter, value);
				}
			}
		}

		public unsafe string ip_start_default
		{
			get
			{
				return this.adapter != null ? SolreNix.pa_cn_adapter_ip_start_default(this.adapter) : "";
			}
		}

		public unsafe string ip_end_default
		{
			get
			{
				return this.adapter != null ? SolreNix.pa_cn_adapter_ip_end_default(this.adapter) : "";
			}
		}

		/// <summary>
		/// A Device is always returned; with no adapter handle it is invalid and the walk ends at
		/// once.
		/// </summary>
		public unsafe Device device_first()
		{
			pa.cn.device_t* value = null;
			if (this.adapter != null)
			{
				value = SolreNix.pa_cn_adapter_device_first(this.adapter);
			}
			return new Device(value);
		}

		public unsafe Device device_next(Device previous_device)
		{
			pa.cn.device_t* value = null;
			// A null previous Device, or one with a null handle, gives an invalid Device, so no
			// null handle is passed to the native next call.
			if (this.adapter != null && previous_device != null && previous_device.GetDevice() != null)
			{
				value = SolreNix.pa_cn_adapter_device_next(this.adapter, previous_device.GetDevice());
			}
			return new Device(value);
		}

		/// <summary>
		/// Closes the adapter before deleting it, because close still uses the handle that delete
		/// frees.
		/// </summary>
		protected internal unsafe void close()
		{
			pa.cn.adapter_t* a = this.adapter;
			if (a != null)
			{
				SolreNix.pa_cn_adapter_close(a);
				SolreNix.delete(a);
			}
		}

		private unsafe pa.cn.adapter_t* adapter;
	}
}
