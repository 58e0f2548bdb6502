using System.Collections;

namespace ObveVan.DALROTO.Objects
{
	/// <summary>
	/// A manager related to a device that can check and update one of its firmwares.
	/// </summary>
	public interface IFirmwareManager
	{
		void CheckCurrentFirmware();
		void UpdateFirmware();
		IEnumerable GetFirmwareVersions_All();
		IEnumerable GetFirmwareVersions_Compatible();
	}
}
