/*
 * Abstract base for DSP managers. On construction each one registers itself in the system registry
 * with an empty key, and it exposes the Device related at index 0. Creating, setting and
 * prioritising device attributes is left to subclasses, as are firmware checks, updates and
 * version listing.
 */
using System;
using System.Collections.Generic;

namespace ObveVan.DALROTO.Objects
{
	public abstract class DSPManager : DALROTOObject, IFirmwareManager
	{
		public DSPManager()
		{
			RegistryObject = new RegistryObject(this, "", SystemRegistry.Instance);
		}

		public Device Device
		{
			get
			{
				// Returns null instead of throwing when no Device is related at index 0.
				var related = GetRelatedObject(typeof(Device), 0);
				return related == null ? null : related.Data as Device;
			}
		}

		public Device.Attribute.Storage VariableAttributes
		{
			get;
			set;
		}
		
		public abstract void CreateDeviceAttribute(Device.Attribute _device_attribute);
		public abstract void SetDeviceAttributeValue(Device.Attribute _device_attribute);
		public abstract void CreateDeviceAttributes();
		public abstract void PrioritizeDeviceAttribute(Device.Attribute _device_attribute, bool _high_priority = true);
		public abstract void CheckCurrentFirmware();
		public abstract void UpdateFirmware();
		public abstract System.Collections.IEnumerable GetFirmwareVersions_All();
		public abstract System.Collections.IEnumerable GetFirmwareVersions_Compatible();
	}
}
