/*
 * Holds one FIR register reading for a device: its MAC, a packed 32-bit register address and three
 * value bytes. It is registered in the system registry under RegisterAddress.
 */
using System.Collections.Generic;

namespace ObveVan.DALROTO.Objects
{
	public class FIRData : DALROTOObject
	{
#region Public Properties
		private string _MAC = null;
		public string MAC
		{
			get
			{
				return _MAC;
			}
		}

		private int _RegisterAddress = 0;
		public int RegisterAddress
		{
			get
			{
				return _RegisterAddress;
			}
			set
			{
				_RegisterAddress = value;
			}
		}

		public byte[] Values
		{
			get
			{
				return _Values;
			}

			set
			{
				_Values = value;
			}
		}

		private byte[] _Values = new byte[3];
#endregion

#region Constructors
		public FIRData(string _mac, byte _device_address, List<byte> _data)
		{
			_MAC = _mac;
			// _data needs at least six bytes. The device address and the first three data bytes
			// are packed big-endian, so 0x01 with 02 03 04 gives 0x01020304, and a device address
			// of 0x80 or more makes the int negative.
			_RegisterAddress = _device_address << 24 | _data[0] << 16 | _data[1] << 8 | _data[2];
			_Values[0] = _data[3];
			_Values[1] = _data[4];
			_Values[2] = _data[5];

			RegistryObject = new RegistryObject(this, "RegisterAddress", SystemRegistry.Instance);
		}
	}
	#endregion
}
