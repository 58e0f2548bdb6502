/*
 * Wraps a NetworkInterface and exposes its identity, link state and first IPv4 settings as plain
 * properties, registering the adapter in the system registry under its IP property. The
 * parameterless constructor leaves both the interface and the registry object unset, so the string
 * getters return null and IsLinked returns false. Saving forwards to related adapter objects,
 * loading does nothing, and every storage check passes.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Linq;

namespace ObveVan.DALROTO.Objects
{
	public class NetworkAdapter : DALROTOObject, IConfigurable
	{
		#region Constructor
		/// <summary>
		/// Without an interface, no registry object is created.
		/// </summary>
		public NetworkAdapter()
		{

		}

		public NetworkAdapter(NetworkInterface _network_interface)
		{
			_NetworkInterface = _network_interface;

			this.RegistryObject = new RegistryObject(this, "IP", SystemRegistry.Instance);
		}
		#endregion

		#region Public Properties
		NetworkInterface _NetworkInterface;
		public NetworkInterface TheNetworkInterface
		{
			get
			{
				return _NetworkInterface;
			}
		}

		public string Id
		{
			get
			{
				if (_NetworkInterface == null)
					return null;
				return _NetworkInterface.Id;
			}
		}

		public NetworkInterfaceType NetworkInterfaceType
		{
			get
			{
				if (_NetworkInterface == null)
					return NetworkInterfaceType.Unknown;
				return _NetworkInterface.NetworkInterfaceType;
			}
		}

		public IPAddress IPAddress
		{
			get
			{
				try
				{
					return _NetworkInterface.GetIPProperties().UnicastAddresses.First((UnicastIPAddressInformation unicast_address) => unicast_address.Address.AddressFamily == AddressFamily.InterNetwork).Address;
				}
				catch
				{
					return IPAddress.None;
				}
			}
		}

		public IPAddress SubnetMask
		{
			get
			{
				try
				{
					// Uses the mask of the same first IPv4 unicast address, with the same
					// IPAddress.None fallback.
					return _NetworkInterface.GetIPProperties().UnicastAddresses.First((UnicastIPAddressInformation unicast_address) => unicast_address.Address.AddressFamily == AddressFamily.InterNetwork).IPv4Mask;
				}
				catch
				{
					return IPAddress.None;
				}
			}
		}

		public string IP
		{
			get
			{
				if (_NetworkInterface == null)
					return null;
				return IPAddress.ToString();
			}
		}

		public string Mask
		{
			get
			{
				if (_NetworkInterface == null)
					return null;
				return SubnetMask.ToString();
			}
		}

		public PhysicalAddress PhysicalAddress
		{
			get
			{
				if (_NetworkInterface == null)
					return null;
				return _NetworkInterface.GetPhysicalAddress();
			}
		}

		public string MAC
		{
			get
			{
				if (_NetworkInterface == null)
					return null;
				// PhysicalAddress.ToString gives hex digits with no separators, such as
				// "001122334455".
				return PhysicalAddress.ToString();
			}
		}

		public string Name
		{
			get
			{
				if (_NetworkInterface == null)
					return null;
				return _NetworkInterface.Name;
			}
		}

		public string Description
		{
			get
			{
				if (_NetworkInterface == null)
					return null;
				return _NetworkInterface.Description;
			}
		}

		/// <summary>
		/// True while the adapter's link is up; false without an interface.
		/// </summary>
		public bool IsLinked
		{
			get
			{
				if (_NetworkInterface == null)
					return false;
				return _NetworkInterface.OperationalStatus == OperationalStatus.Up;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// _xml is not used; each related "SolreNix.Adapter" object is saved first, then its
		/// latest snapshot is linked to this adapter's latest snapshot.
		/// </summary>
		public void SaveStorageObject(bool _xml = false)
		{
			foreach (var related_object in RelatedObjects["SolreNix.Adapter"])
			{
				related_object.SaveStorageObject();
				// Needs RegistryObject, which only the NetworkInterface constructor sets.
				RegistryObject.LatestStorageObject.RelateObject(related_object.LatestStorageObject);
			}
		}

		/// <summary>
		/// Loading has no effect on this adapter.
		/// </summary>
		public void LoadStorageObject(RegistryObject.StorageObject _storage_object)
		{

		}

		/// <summary>
		/// Accepts every storage object, including null.
		/// </summary>
		public bool CheckStorageObject(RegistryObject.StorageObject _storage_object)
		{
			return true;
		}
		#endregion
	}
}
