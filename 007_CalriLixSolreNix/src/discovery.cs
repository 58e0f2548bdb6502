using System.Runtime.InteropServices;
namespace CalriLix.SolreNix
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class Device
	{
		protected internal unsafe Device(pa.cn.device_t* device)
		{
			this.device = device;
		}

		public unsafe Device()
		{
			this.device = null;
		}

		public unsafe bool valid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// valid is the only way callers can tell a real device. A default Device, or one
				// returned after a failed step, reports false.
				return this.device != null;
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

		public unsafe Device device_next(Device previous_device)
		{
			pa.cn.device_t* value = null;
			// Native code is called only when both the adapter and the previous device hold
			// handles. Otherwise the result is an invalid Device.
			if (this.adapter != null && previous_device != null && previous_device.GetDevice() != null)
			{
				value = SolreNix.pa_cn_adapter_device_next(this.adapter, previous_device.GetDevice());
			}
			// A wrapper is always returned, never null, so COM callers test valid instead of
			// checking for null.
			return new Device(value);
		}

		protected internal unsafe void close()
		{
			pa.cn.adapter_t* a = this.adapter;
			if (a != null)
			{
				pa.cn.adapter_t* ptr = a;
				// Close runs before delete so the native adapter is shut down while its memory is
				// still allocated.
				SolreNix.pa_cn_adapter_close(ptr);
				SolreNix.delete(ptr);
			}
		}

		private unsafe pa.cn.adapter_t* adapter;
	}
}
