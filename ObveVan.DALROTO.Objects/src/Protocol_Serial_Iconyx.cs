/*
 * Builds the Iconyx serial rule set. Every fixed command frame starts 0xAA 0x00 and ends 0xCC, and
 * three receive rules match a prefix, a fixed payload length and a 0xCC terminator. Order matters
 * because GetResults keeps the first match, and ReceiveDeviceStatus, which needs only a leading
 * 0xAA, is placed last.
 */
namespace ObveVan.DALROTO.Objects
{
	public class Protocol_Serial_Iconyx : Protocol
	{
		public Protocol_Serial_Iconyx()
		{
			_Format = new Format();
			_Format.AddRule(new Format.Rule("ToggleMute", new byte[] { 0xAA, 0x00, 0x02, 0x16, 0xCC }));
			_Format.AddRule(new Format.Rule("SetPreset0", new byte[] { 0xAA, 0x00, 0x02, 0x80, 0xCC }));
			_Format.AddRule(new Format.Rule("SetPreset4", new byte[] { 0xAA, 0x00, 0x02, 0x84, 0xCC }));
			_Format.AddRule(new Format.Rule("ExecutePreset", new byte[] { 0xAA, 0x00, 0x02, 0x90, 0xCC }));
			_Format.AddRule(new Format.Rule("TurnDotsOn", new byte[] { 0xAA, 0x00, 0x02, 0x94, 0xCC }));
			_Format.AddRule(new Format.Rule("TurnDotsOff", new byte[] { 0xAA, 0x00, 0x02, 0x95, 0xCC }));
			_Format.AddRule(new Format.Rule("DisableMainLoop", new byte[] { 0xAA, 0x00, 0x02, 0x9A, 0xCC }));
			_Format.AddRule(new Format.Rule("EnableMainLoop", new byte[] { 0xAA, 0x00, 0x02, 0x9B, 0xCC }));
			_Format.AddRule(new Format.Rule("ReadAllFIRFilters", new byte[] { 0xAA, 0x00, 0x2A, 0x52, 0xB2, 04, 06, 0x00, 0xCC }));
			_Format.AddRule(new Format.Rule("GetDeviceStatus", new byte[] { 0xAA, 0x00, 0x01, 0x02, 0xCC }));
			// Matches 10 bytes: a 3-byte prefix, six payload bytes (the count FIRData's
			// constructor reads) and 0xCC.
			_Format.AddRule(new Format.Rule("ReceiveFIRDataB2", new byte[] { 0xAA, 0x00, 0xB2 }, 6, new byte[] { 0xCC }));
			_Format.AddRule(new Format.Rule("ReceiveFIRDataB4", new byte[] { 0xAA, 0x00, 0xB4 }, 6, new byte[] { 0xCC }));
			// Matches 43 bytes: 0xAA, 41 payload bytes and a final 0xCC.
			_Format.AddRule(new Format.Rule("ReceiveDeviceStatus", new byte[] { 0xAA }, 41, new byte[] { 0xCC }));
		}
	}
}
