/*
 * Builds the device-message dictionary in two passes. The first pass creates one Device.Message
 * from each line of DeviceMessages.txt and adds it to
 * SystemDictionaries.DeviceMessages.SystemDictionary. The second pass looks up entries by key and
 * assigns their format strings. Each format string begins with "Tx:" or "Rx:" and is a
 * comma-separated list that mixes literal two-character hex tokens with brace-named fields, each
 * followed by an asterisk and either a count or a question mark. One key can receive several
 * Format_ properties, and a single string can hold a Tx part followed by an Rx part. The second
 * pass only works if the first pass created every key it names.
 */
using System;
using System.IO;

#region Using ObveVan.DALROTO.Objects;
	using ObveVan.DALROTO.Objects;
	using ObveVan.DALROTO.Objects.SystemDictionaries;
	using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;
#endregion

namespace ObveVan.DALROTO
{
	public partial class Core
	{
		#region Initialize *(new dictionary)
			/// <summary>
			/// The file must be loaded before the format assignments run. If the two regions were
			/// swapped, every lookup would target an entry that had not been created yet. This
			/// method only assigns the strings; it does not check their syntax.
			/// </summary>
			private void InitializeDictionary_DeviceMessages()
			{
				// The path is relative, so it resolves against the process's current working
				// directory, not necessarily the executable's folder. If the file is missing, the
				// StreamReader constructor throws FileNotFoundException and no entry is loaded.
				StreamReader oStreamReader = new StreamReader("DeviceMessages.txt");
				#region Get dictionary entries
					// EndOfStream is checked before every read. An empty file therefore adds no
					// entries, and a last line without a trailing newline is still read and added.
					while (!oStreamReader.EndOfStream)
					{
						// Every line, blank ones included, goes unfiltered to the Device.Message
						// constructor. That constructor alone decides the key each entry is stored
						// under. Every key used in the next region must match a key it derives
						// from some line.
						SystemDictionaries.DeviceMessages.SystemDictionary.Add(new Device.Message(oStreamReader.ReadLine()));
					}
					// The reader is released only after the loop has finished. The file stays open
					// while every entry is built and added.
					oStreamReader.Close();
					oStreamReader.Dispose();
					oStreamReader = null;
				#endregion
				#region Fill in constructed messages
					// From here on, each group first sets _sEntry to a key and then assigns one or
					// more format strings to that entry. The variable is reused throughout. A new
					// assignment inserted without resetting _sEntry would write to whatever key
					// was set last.
					string _sEntry = "AVB.Discovery";
					// This entry holds only an Rx part. Its first two items, {xx} and the #Message
					// Length# token, carry a trailing "b" after their count, which no other field
					// in this method has.
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Rx:{xx}*2b,#Message Length#W!*14b,05,A0,{AVB Status}*2,{MAC Address}*6,{Group ID}*1,{Sampling Rate}*1,{IP Address}*4,{Firmware Version}*4,{Streams.Out.Max}*1,{Streams.In.Max}*1,{Streams.Out.Current}*1,{Streams.In.Current}*1,{Channels.Out.Count}*1,{Channels.In.Count}*1,{Channels.Out.Max}*1,{Channels.Out.Current}*1,{Checksum}*1,{Running Time}*4,{Name Length}*1,{Name}*20,{Group Name Length}*1,{Group Name}*15";
					// The two "UDP Packet.0x5a6" entries differ in their second literal token and
					// in how many fields follow. The .8 entry has three Data fields and three MAC
					// Address fields. The .11 entry has four Data fields and five MAC Address
					// fields.
					_sEntry = "AVB.UDP Packet.0x5a6.8";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Rx:00,08,05,A6,{Data 1}*8,{MAC Address 1}*6,{Data 2}*2,{MAC Address 2}*6,{Data 3}*4,{MAC Address 3}*6";
					_sEntry = "AVB.UDP Packet.0x5a6.11";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Rx:00,11,05,A6,{Data 1}*8,{MAC Address 1}*6,{Data 2}*2,{MAC Address 2}*6,{MAC Address 3}*6,{Data 3}*2,{MAC Address 4}*6,{Data 4}*4,{MAC Address 5}*6";
					// Each talker and listener add command is split into two keys. The .Tx key
					// holds a request plus its inline reply. The .Rx key holds only a reply. Both
					// reply layouts end with the same variable-length {AVB.Added ... Stream
					// Information}*? field name.
					_sEntry = "AVB.Add AVB Talker Stream.Tx";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Tx:{New Message Length}*2,05,5C,{New Stream Information}*?,Rx:#Message Length#W!6*2,05,5C,{AVB.Added Talker Stream Information}*?,{RxCRC}*4,{MAC Address}*6";
					_sEntry = "AVB.Add AVB Talker Stream.Rx";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Rx:05,5C,05,A1,{Destination MAC Address}*6,00,00,#Message Length#W!18*2,{Error Code}*2,{AVB.Added Talker Stream Information}*?,{RxCRC}*4,{MAC Address}*6";
					// The listener pair mirrors the talker pair token for token, with two
					// differences: the command token after 05 is 62 instead of 5C, and the
					// stream-information field names change.
					_sEntry = "AVB.Add AVB Listener Stream.Tx";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Tx:{New Message Length}*2,05,62,{New Stream Information}*?,Rx:#Message Length#W!6*2,05,62,{AVB.Added Listener Stream Information}*?,{RxCRC}*4,{MAC Address}*6";
					_sEntry = "AVB.Add AVB Listener Stream.Rx";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Rx:05,62,05,A1,{Destination MAC Address}*6,00,00,#Message Length#W!18*2,{Error Code}*2,{AVB.Added Listener Stream Information}*?,{RxCRC}*4,{MAC Address}*6";
					// Both information queries send a fixed request around {MAC Address}. Their
					// reply carries a {Destination MAC Address} of count 8, whereas the add
					// replies above give that field a count of 6.
					_sEntry = "AVB.Talker Stream Information";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Tx:00,04,05,5B,{MAC Address}*6,00,00,Rx:05,5B,05,A1,{Destination MAC Address}*8,#Message Length#W!18*2,{Error Code}*2,{Talker Stream Information}*?,{RxCRC}*4,{MAC Address}*6";
					_sEntry = "AVB.Listener Stream Information";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Tx:00,04,05,61,{MAC Address}*6,00,00,Rx:05,61,05,A1,{Destination MAC Address}*8,#Message Length#W!18*2,{Error Code}*2,{Listener Stream Information}*?,{RxCRC}*4,{MAC Address}*6";
					// The two-sided create and remove replies use fixed 00,04 and 00,02 tokens
					// where the add entries use a #Message Length# token. Create returns {Error
					// Code} and {New Stream.Id}*8; remove returns only {Error Code}.
					_sEntry = "AVB.Create AVB Stream (two sided)";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Tx:{New Message Length}*2,05,65,{New Stream Information}*?,Rx:05,65,05,A1,{Destination MAC Address}*8,00,04,{Error Code}*2,{New Stream.Id}*8,{RxCRC}*4,{MAC Address}*6";
					_sEntry = "AVB.Remove AVB Stream (two sided)";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Tx:00,06,05,66,{MAC Address}*6,00,00,{Removed Stream.Id}*8,Rx:05,66,05,A1,{Destination MAC Address}*8,00,02,{Error Code}*2,{RxCRC}*4,{MAC Address}*6";
					// Pause, resume and the one-sided removals share one layout: a request with
					// {MAC Address} and an 8-count stream id, then a reply carrying only {Error
					// Code}. The entries differ in the command token after 05 and in the name of
					// the id field.
					_sEntry = "AVB.Pause a Talker Stream";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Tx:00,06,05,5E,{MAC Address}*6,00,00,{Paused Stream.Id}*8,Rx:05,5E,05,A1,{Destination MAC Address}*8,00,02,{Error Code}*2,{RxCRC}*4,{MAC Address}*6";
					_sEntry = "AVB.Resume a Talker Stream";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Tx:00,06,05,5F,{MAC Address}*6,00,00,{Resumed Stream.Id}*8,Rx:05,5F,05,A1,{Destination MAC Address}*8,00,02,{Error Code}*2,{RxCRC}*4,{MAC Address}*6";
					_sEntry = "AVB.Remove AVB Talker Stream (one sided)";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Tx:00,06,05,5D,{MAC Address}*6,00,00,{Removed Stream.Id}*8,Rx:05,5D,05,A1,{Destination MAC Address}*8,00,02,{Error Code}*2,{RxCRC}*4,{MAC Address}*6";
					// Despite the .Tx suffix, this string begins with Rx:. It repeats the request
					// tokens of the key above and ends with {RxCRC}*4 and {NIC MAC Address}*6.
					_sEntry = "AVB.Remove AVB Talker Stream (one sided).Tx";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Rx:00,06,05,5D,{MAC Address}*6,00,00,{Removed Stream.Id}*8,{RxCRC}*4,{NIC MAC Address}*6";
					_sEntry = "AVB.Remove AVB Listener Stream (one sided)";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Tx:00,06,05,63,{MAC Address}*6,00,00,{Removed Stream.Id}*8,Rx:05,63,05,A1,{Destination MAC Address}*8,00,02,{Error Code}*2,{RxCRC}*4,{MAC Address}*6";
					// This .Tx key follows the same pattern for the listener removal: an Rx-only
					// string whose command token is 63 rather than the talker's 5D.
					_sEntry = "AVB.Remove AVB Listener Stream (one sided).Tx";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Rx:00,06,05,63,{MAC Address}*6,00,00,{Removed Stream.Id}*8,{RxCRC}*4,{NIC MAC Address}*6";
					// The token before this request's command token is 07, where the other AVB UDP
					// requests use 05. The reply still begins by echoing 07,83.
					_sEntry = "AVB.Interrupt Control";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_UDP = "Tx:00,03,07,83,{Interrupt Control}*4,Rx:07,83,05,A1,{Destination MAC Address}*8,00,02,{Error Code}*2,{RxCRC}*4,{MAC Address}*6";
					// From here the AVB entries set Format_AVB_TCP instead of Format_AVB_UDP. None
					// of them ends with the {MAC Address}*6 field the UDP entries carry. Several
					// replies are a single one-count field such as {Success/Error}*1.
					_sEntry = "AVB.DEADBEEF";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_TCP = "Tx:DE,AD,BE,EF";
					// The first request item is a one-count length field named after this entry,
					// and the write data is *?. Read I2C below instead starts with the fixed
					// tokens 07,02.
					_sEntry = "AVB.Write I2C";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_TCP = "Tx:{AVB.Write I2C.Message Length}*1,01,{I2C Device Address}*1,{I2C Data Address}*3,{Write Data}*?,Rx:{Success/Error}*1";
					_sEntry = "AVB.Read I2C";
					// This reply's #Message Length# token uses B! with a count of 1. The UDP
					// entries use W! with a count of 2.
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_TCP = "Tx:07,02,{I2C Device Address}*1,{I2C Data Address}*3,{Read Count}*1,Rx:#Message Length#B!1*1,02,{Read I2C Data Address}*2,{I2C Data}*?,{RxCRC}*1";
					_sEntry = "AVB.Reset DSP";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_TCP = "Tx:02,03,Rx:{Success/Fail}*1";
					// The two block-13 writes differ only in their third literal token, 0D versus
					// 8D. The close entry sends 0D again and expects a reply ending in a literal
					// 0D.
					_sEntry = "AVB.Write EEPROM Block 13.1";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_TCP = "Tx:3F,06,0D,{EEPROM Block 13 Data}*?,Rx:{Success/Error}*1";
					_sEntry = "AVB.Write EEPROM Block 13.2";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_TCP = "Tx:3F,06,8D,{EEPROM Block 13 Data}*?,Rx:{Success/Error}*1";
					_sEntry = "AVB.Close EEPROM Block 13";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_TCP = "Tx:03,07,0D,Rx:{Close EEPROM Block.Length}*1,0D";
					// This entry follows the Write I2C pattern: a length field named after the
					// entry, then *? data. Its read counterpart below ends the reply with
					// {RxCRC}*4, not the *1 that Read I2C uses.
					_sEntry = "AVB.Set DSP Parameter";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_TCP = "Tx:{AVB.Set DSP Parameter.Message Length}*1,13,{DSP Data Address}*2,{DSP Data}*?,Rx:{Success/Error}*1";
					_sEntry = "AVB.Read DSP Parameter";
					DeviceMessages.SystemDictionary[_sEntry].Format_AVB_TCP = "Tx:06,14,{DSP Data Address}*2,{Read Count}*1,Rx:#Message Length#B!4*1,70,{DSP Data Address}*2,{Read DSP Data}*?,{RxCRC}*4";

					// Status is the first key given two formats. The _7 string is a fixed request
					// of eight literal tokens with no field, ending in two literal tokens instead
					// of a {CRC16}*2 field. The other string's reply lists mute, power, pad and
					// version fields and ends with a *? field before CC.
					_sEntry = "Status";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,03,2D,AC";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,09,E0,CC,Rx:AA,0A,{Microcontroller.Mute.1}*1,{Microcontroller.Mute.2}*1,{Microcontroller.Mute.3}*1,{Microcontroller.Power}*1,{Microcontroller.Pad}*1,{Microcontroller.Firmware Version}*5,{Hardware Version}*?,CC";
					// Status.1 to Status.4 are Rx-only keys. Each one adds one more
					// {ICStatus.Slave.N}*10 field after {ICStatus.Master}*17, and each has a
					// different fifth literal token.
					_sEntry = "Status.1";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Rx:52,48,00,00,12,83,{ICStatus.Master}*17,{rCRC16}*2";
					_sEntry = "Status.2";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Rx:52,48,00,00,1C,83,{ICStatus.Master}*17,{ICStatus.Slave.1}*10,{rCRC16}*2";
					_sEntry = "Status.3";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Rx:52,48,00,00,26,83,{ICStatus.Master}*17,{ICStatus.Slave.1}*10,{ICStatus.Slave.2}*10,{rCRC16}*2";
					_sEntry = "Status.4";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Rx:52,48,00,00,30,83,{ICStatus.Master}*17,{ICStatus.Slave.1}*10,{ICStatus.Slave.2}*10,{ICStatus.Slave.3}*10,{rCRC16}*2";
					// This Rx-only string joins five segments. The first starts with 00,12, and
					// each later segment follows a CC and starts with AA,00 and its own token.
					_sEntry = "Lost Status";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Rx:00,12,CC,AA,00,29,{ICCurrentPreset}*1,{ICPowerCheck}*1,CC,AA,00,2F,{ICAmpTemp}*2,CC,AA,00,31,{ICPowerSupplyTemp}*2,CC,AA,00,32,{ICDefaultPreset}*1,{ICFlags3}*1,CC";

					// Delay sets three formats, and all three use the same {Chip Delay}*4 field
					// name.
					_sEntry = "Delay";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,07,{Chip Delay}*4,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,05,0A,{Chip Delay}*4,{CRC16}*2";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,03,{Chip Delay}*4,CC";
					// Save Delay expects a fully literal reply. Read Delay's reply starts with the
					// same two tokens but carries {Chip Delay}*4 where Save Delay has fixed
					// tokens.
					_sEntry = "Save Delay";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,08,E1,CC,Rx:AA,13,00,DC,CC";
					_sEntry = "Read Delay";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,08,E0,CC,Rx:AA,13,{Chip Delay}*4,CC";

					// The two DAC volume keys are Rx-only, with one one-count field each. DAC.Save
					// is Tx-only and has no field.
					_sEntry = "DAC.Volume";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Rx:AA,0F,{DAC Volume}*1,CC";
					_sEntry = "DAC.Volume.Thermal";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Rx:AA,14,{DAC Volume Thermal}*1,CC";
					_sEntry = "DAC.Save";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,05,DE,CC";

					// Requests in this layout put {Column Index} third, and the reply names the
					// same position {Column Index Read}, so sent and received values use separate
					// field names. SetAmpSerialNumber has no Rx part.
					_sEntry = "GetAmpSerialNumber";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,01,31,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,11,B1,{Microcontroller.Amp Serial Number}*16,{CRC16}*2";
					_sEntry = "SetAmpSerialNumber";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,11,33,{Microcontroller.Amp Serial Number}*16,{CRC16}*2";

					_sEntry = "GetAmpDSPVersion";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,01,0F,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,03,8F,{Microcontroller.Amp DSP Version}*2,{CRC16}*2";
					// This is a second Rx-only layout for the same query. Its version field has a
					// count of 3 instead of 2, and its fifth literal token differs.
					_sEntry = "GetAmpDSPVersion.Rx2";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Rx:52,48,{Column Index Read}*1,00,04,8F,{Microcontroller.Amp DSP Version}*3,{CRC16}*2";
					_sEntry = "GetInputDSPVersion";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,02,73,05,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,06,F3,05,{Microcontroller.Input DSP Version}*4,{CRC16}*2";
					_sEntry = "Input DSP Restart";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,02,73,06,{CRC16}*2";
					// The data field has a fixed count of 128, not *?. Unlike most entries in this
					// layout, the Rx part reuses {Column Index} and {Input DSP.Flash Address}
					// instead of separate ...Read names.
					_sEntry = "Write Input DSP Block";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,86,73,04,{Input DSP.Flash Address}*2,00,80,{Input DSP.Flash Data}*128,{CRC16}*2,Rx:52,48,{Column Index}*1,00,05,F3,04,{Input DSP.Flash Address}*2,{Input DSP.Flash Status}*1,{CRC16}*2";

					_sEntry = "GetSerialNumber";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,08,DE,CC,Rx:AA,09,{Microcontroller.Serial Number}*10,CC";

					_sEntry = "Temperature";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Rx:AA,01,{Microcontroller.Temperature}*2,CC";

					// Power, fault, pad and AES entries each pair a _7 request with a second
					// string. For power and AES, that second string holds both a request and a
					// reply.
					_sEntry = "Power.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,13,{CRC16}*2";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,03,D9,CC,Rx:AA,02,00,A0,CC";
					_sEntry = "Power.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,02,12,01,{CRC16}*2";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,03,DA,CC,Rx:AA,02,00,A1,CC";

					// For Fault and Pad, the on and off strings assigned first begin with Rx:, so
					// under that property each describes only a received message. The matching _7
					// strings are requests.
					_sEntry = "Fault.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Rx:AA,11,00,D0,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,05,{CRC16}*2";
					_sEntry = "Fault.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Rx:AA,11,00,D1,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,04,{CRC16}*2";
					_sEntry = "Fault.Toggle";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,07,E0,CC";
					_sEntry = "Read Fault";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,07,E1,CC,Rx:AA,12,{Microcontroller.Default Fault}*1,{Microcontroller.Fault}*1,CC";

					// Each mute channel has its own on key and off key. Every reply in this group
					// shares its first three tokens and differs only in the fourth.
					_sEntry = "Mute.1.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,01,D0,CC,Rx:AA,06,00,A6,CC";
					_sEntry = "Mute.1.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,01,D1,CC,Rx:AA,06,00,A9,CC";
					_sEntry = "Mute.2.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,01,D2,CC,Rx:AA,06,00,A7,CC";
					_sEntry = "Mute.2.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,01,D3,CC,Rx:AA,06,00,AA,CC";
					_sEntry = "Mute.3.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,01,D4,CC,Rx:AA,06,00,A8,CC";
					_sEntry = "Mute.3.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,01,D5,CC,Rx:AA,06,00,AB,CC";
					// Only the All variants also get a _7 string, and both are fixed eight-token
					// requests ending in literal tokens rather than a {CRC16}*2 field. Mute.Toggle
					// sets a different property altogether.
					_sEntry = "Mute.All.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,01,D6,CC,Rx:AA,06,00,AC,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,07,EE,AD";
					_sEntry = "Mute.All.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,01,D7,CC,Rx:AA,06,00,AD,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,06,2E,6C";
					_sEntry = "Mute.Toggle";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,02,16,CC";

					// LED on and off put {Column Index} in their _7 requests, unlike Power and
					// Fault, which use a fixed 00. LED.Wink has only one format.
					_sEntry = "LED.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,01,27,{CRC16}*2";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,02,D7,CC";
					_sEntry = "LED.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,01,26,{CRC16}*2";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,02,D9,CC";
					_sEntry = "LED.Wink";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,02,D8,CC";

					_sEntry = "Pad.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Rx:AA,11,00,BB,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,09,{CRC16}*2";
					_sEntry = "Pad.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Rx:AA,11,00,BC,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,08,{CRC16}*2";
					_sEntry = "Pad.Toggle";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,07,DE,CC";

					// The AES on and off _7 strings differ only in the token before {CRC16}*2: 04
					// versus 00.
					_sEntry = "AESMode.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,0D,E3,CC,Rx:AA,10,00,B8,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,02,0B,04,{CRC16}*2";
					_sEntry = "AESMode.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,0D,E4,CC,Rx:AA,10,00,B9,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,02,0B,00,{CRC16}*2";

					// Restart DSP sets two formats. "Started up" is Rx-only and contains no field
					// at all.
					_sEntry = "Restart DSP";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,07,DF,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,24,{CRC16}*2";
					_sEntry = "Started up";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Rx:AA,0D,00,B7,CC";

					// The two sample-rate keys differ only in their third token, and neither has a
					// reply part.
					_sEntry = "Sample Rate.48kHz";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,04,DB,CC";
					_sEntry = "Sample Rate.96kHz";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,04,DC,CC";

					// The three read entries differ only in the token after {Preset} in the
					// request and the matching token after {Preset Read} in the reply. Each reply
					// carries a 256-count data field and ends in {rCRC16} rather than {CRC16}.
					_sEntry = "Beamsteering.Read Lobe Data";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,03,36,{Preset}*1,00,{CRC16}*2,Rx:52,48,{Column Index Read}*1,01,03,B6,{Preset Read}*1,00,{Microcontroller.Beamsteering Lobe Data}*256,{rCRC16}*2";
					_sEntry = "Beamsteering.Read Audience Data";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,03,36,{Preset}*1,01,{CRC16}*2,Rx:52,48,{Column Index Read}*1,01,03,B6,{Preset Read}*1,01,{Microcontroller.Beamsteering Audience Data}*256,{rCRC16}*2";
					_sEntry = "Beamsteering.Read Focal Point Data";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,03,36,{Preset}*1,02,{CRC16}*2,Rx:52,48,{Column Index Read}*1,01,03,B6,{Preset Read}*1,02,{Microcontroller.Beamsteering Focal Point Data}*256,{rCRC16}*2";

					_sEntry = "Start Open Coil Test";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,04,23,{Open Coil Test Frequency}*3,{CRC16}*2";

					// Lobe and audience data assign the identical string to two properties each.
					// Focal point and FIR data set a single third property.
					_sEntry = "Beamsteering.Lobe Data";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_Original = "Tx:AA,00,04,{Beamsteering Data Address}*1,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_6 = "Tx:AA,00,04,{Beamsteering Data Address}*1,CC";
					_sEntry = "Beamsteering.Audience Data";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_Original = "Tx:AA,00,09,{Beamsteering Data Address}*1,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_6 = "Tx:AA,00,09,{Beamsteering Data Address}*1,CC";
					_sEntry = "Beamsteering.Focal Point Data";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,0E,{Beamsteering Data Address}*1,CC";
					_sEntry = "Beamsteering.FIR Data";
					// The reply repeats both address fields under ...Sent names and carries a
					// 252-count data field.
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,2A,72,B9,{Beamsteering Data Address}*1,{Beamsteering FIR Data Address}*1,00,CC,Rx:AA,00,B9,{Beamsteering Data Address Sent}*1,{Beamsteering FIR Data Address Sent}*1,00,{Microcontroller.Beamsteering FIR Data Sent}*252,CC";
					_sEntry = "Beamsteering.FIR Data.All";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,2A,52,B2,04,06,00,CC";

					_sEntry = "Beamsteering.Send Lobe Data";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,03,{Beamsteering Data Address}*1,{Microcontroller.Beamsteering Lobe Data}*?,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,01,03,3A,{Preset}*1,00,{Microcontroller.Beamsteering Lobe Data}*256,{CRC16}*2";
					_sEntry = "Beamsteering.Send Audience Data";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,0A,{Beamsteering Data Address}*1,{Microcontroller.Beamsteering Audience Data}*?,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,01,03,3A,{Preset}*1,01,{Microcontroller.Beamsteering Audience Data}*256,{CRC16}*2";
					_sEntry = "Beamsteering.Send Focal Point Data";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,0D,{Beamsteering Data Address}*1,{Microcontroller.Beamsteering Focal Point Data}*?,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,01,03,3A,{Preset}*1,02,{Microcontroller.Beamsteering Focal Point Data}*256,{CRC16}*2";
					// Send FIR Data sets three formats whose data fields are *?, 252 and 256. The
					// _7 and Mini requests also differ in the two tokens before the command token
					// 39.
					_sEntry = "Beamsteering.Send FIR Data";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,2A,77,{Microcontroller.Beamsteering FIR Data}*?,CC,Rx:AA,00,30,03,{Microcontroller.Beamsteering FIR Data Sent}*1,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,FF,39,{Preset}*1,{Block}*1,{Microcontroller.Beamsteering FIR Data}*252,{CRC16}*2";
					DeviceMessages.SystemDictionary[_sEntry].Format_Mini = "Tx:52,48,{Column Index}*1,01,03,39,{Preset}*1,{Block}*1,{Microcontroller.Beamsteering FIR Data}*256,{CRC16}*2";
					// Both formats send the same request. Only the reply length tokens and the
					// data count, 252 versus 256, differ.
					_sEntry = "Beamsteering.Read FIR Data";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,03,70,06,{Block}*1,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,FF,F0,06,{Block Read}*1,{Microcontroller.Beamsteering FIR Data Read}*252,{rCRC16}*2";
					DeviceMessages.SystemDictionary[_sEntry].Format_Mini = "Tx:52,48,{Column Index}*1,00,03,70,06,{Block}*1,{CRC16}*2,Rx:52,48,{Column Index Read}*1,01,03,F0,06,{Block Read}*1,{Microcontroller.Beamsteering FIR Data Read}*256,{rCRC16}*2";
					_sEntry = "Beamsteering.Send FIR Data To Preset";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,2A,57,B8,{Beamsteering Data Address}*1,{Beamsteering FIR Data Address}*1,00,{Microcontroller.Beamsteering FIR Data}*?,CC";

					// The Mini reply has a FIR-written field of count 12, against 8 for _7. The
					// .Extended key is an Rx-only variant with a count of 24, an extra
					// {Beamsteering.Blocks To Write} field, and a metadata count of 1 instead of
					// 2.
					_sEntry = "Beamsteering.Check Written";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,01,3F,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,0B,BF,{Beamsteering.Metadata Written}*2,{Beamsteering.FIR Data Written}*8,{CRC16}*2";
					DeviceMessages.SystemDictionary[_sEntry].Format_Mini = "Tx:52,48,{Column Index}*1,00,01,3F,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,0F,BF,{Beamsteering.Metadata Written}*2,{Beamsteering.FIR Data Written}*12,{CRC16}*2";
					_sEntry = "Beamsteering.Check Written.Extended";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Rx:52,48,{Column Index Read}*1,00,1B,BF,{Beamsteering.Blocks To Write}*1,{Beamsteering.Metadata Written}*1,{Beamsteering.FIR Data Written}*24,{CRC16}*2";

					// Erase Sector and the listening, main-loop, ADC and display-dot keys all use
					// a five-item request: AA, 00, a third token, a fourth item, then CC. They
					// differ only in the third and fourth items.
					_sEntry = "Erase Sector";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,02,{Sector Id}*1,CC";

					_sEntry = "Command Listening.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,0B,02,CC";
					_sEntry = "Command Listening.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,0B,01,CC";

					_sEntry = "Main Loop.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,02,9B,CC";
					_sEntry = "Main Loop.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,02,9A,CC";

					_sEntry = "ADC.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,02,99,CC";
					_sEntry = "ADC.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,02,98,CC";

					_sEntry = "7-Segment Display Dots.On";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,02,94,CC";
					_sEntry = "7-Segment Display Dots.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,02,95,CC";

					_sEntry = "7-Segment Display.On";
					// The display on and off strings differ only in the token before {CRC16}*2.
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,11,{CRC16}*2";
					_sEntry = "7-Segment Display.Off";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,10,{CRC16}*2";

					_sEntry = "SaveToEEPROM";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,05,05,CC";

					// The two Rx-only beamsteering layouts differ only in the count of
					// {Microcontroller.Beamsteering Data}, 128 or 256, giving one key for each
					// size.
					_sEntry = "Beamsteering.128";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Rx:AA,00,03,{Preset}*1,{Microcontroller.Beamsteering Data}*128,CC";
					_sEntry = "Beamsteering.256";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Rx:AA,00,03,{Preset}*1,{Microcontroller.Beamsteering Data}*256,CC";

					// Preset.Select and Preset.Load use the same {Preset Address} field in their
					// _7 strings and differ only in the command token. Preset.Delete takes a start
					// address and an end address instead.
					_sEntry = "Preset.Select";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,02,{Preset Address}*1,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,02,41,{Preset Address}*1,{CRC16}*2";
					_sEntry = "Preset.Load";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx = "Tx:AA,00,02,90,CC";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,02,16,{Preset Address}*1,{CRC16}*2";
					_sEntry = "Preset.Save";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,02,17,{Preset Address}*1,{CRC16}*2";
					_sEntry = "Preset.Delete";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,03,14,{Preset Delete Start Address}*1,{Preset Delete End Address}*1,{CRC16}*2";

					_sEntry = "Auto Save";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,0F,{CRC16}*2";

					// Only Format_Undefined is set here. The request has a 3-count {MAC 3 bytes}
					// field in the position where other requests of this layout put a 1-count
					// {Column Index}.
					_sEntry = "Switch to Ethernet";
					DeviceMessages.SystemDictionary[_sEntry].Format_Undefined = "Tx:52,48,{MAC 3 bytes}*3,00,02,0E,01,{CRC16}*2";

					// The boot-loader entries use their own {Boot Loader.Column Index} field.
					// Their replies name it {Rx.Boot Loader.Column Index}, keeping it apart from
					// the other column-index names.
					_sEntry = "Switch to Boot Loader";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Boot Loader.Column Index}*1,00,01,25,{CRC16}*2";

					_sEntry = "Boot Loader.Get Status";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Boot Loader.Column Index}*1,00,02,72,00,{CRC16}*2,Rx:52,48,{Rx.Boot Loader.Column Index}*1,00,05,F2,00,{Boot Loader.Write Fail}*1,{Boot Loader.Flash Pass}*1,{Boot Loader.Checksum Valid}*1,{rCRC16}*2";
					_sEntry = "Boot Loader.Get Version";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Boot Loader.Column Index}*1,00,02,72,01,{CRC16}*2,Rx:52,48,{Rx.Boot Loader.Column Index}*1,00,07,F2,01,{Boot Loader.Version}*5,{rCRC16}*2";
					_sEntry = "Boot Loader.Erase Flash";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Boot Loader.Column Index}*1,00,02,72,02,{CRC16}*2";
					_sEntry = "Boot Loader.Write Flash";
					// Write Flash and Write ARM Flash have a 2-count {Boot Loader.Command Length}
					// where other boot-loader requests have fixed tokens, and both carry *? data.
					// The ARM variant widens the address from 2 to 3.
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Boot Loader.Column Index}*1,{Boot Loader.Command Length}*2,72,05,{Boot Loader.Address}*2,{Boot Loader.Data}*?,{CRC16}*2";
					_sEntry = "Boot Loader.Write ARM Flash";
					// The ARM reply reuses the {Boot Loader.Command Length} and {Boot
					// Loader.Address} names from its request and returns a 2-count {Boot
					// Loader.DataCRC}.
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Boot Loader.Column Index}*1,{Boot Loader.Command Length}*2,72,07,{Boot Loader.Address}*3,{Boot Loader.Data}*?,{CRC16}*2,Rx:52,48,{Rx.Boot Loader.Column Index}*1,{Boot Loader.Command Length}*2,F2,07,{Boot Loader.Address}*3,{Boot Loader.DataCRC}*2,{CRC16}*2";
					_sEntry = "Boot Loader.Start Application";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Boot Loader.Column Index}*1,00,02,72,03,{CRC16}*2";
					_sEntry = "Boot Loader.Check Application";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Boot Loader.Column Index}*1,00,02,72,06,{CRC16}*2";

					// The Undefined and _7 strings are identical. The .Extended key is an Rx-only
					// variant whose firmware version field grows from a count of 8 to 14.
					_sEntry = "Microcontroller Version";
					DeviceMessages.SystemDictionary[_sEntry].Format_Undefined = "Tx:52,48,{Column Index}*1,00,01,30,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,49,B0,{Microcontroller.Firmware Version}*8,{Microcontroller.Serial Number}*32,{Microcontroller.Assembly Version}*32,{rCRC16}*2";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,01,30,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,49,B0,{Microcontroller.Firmware Version}*8,{Microcontroller.Serial Number}*32,{Microcontroller.Assembly Version}*32,{rCRC16}*2";
					_sEntry = "Microcontroller Version.Extended";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Rx:52,48,{Column Index Read}*1,00,4F,B0,{Microcontroller.Firmware Version}*14,{Microcontroller.Serial Number}*32,{Microcontroller.Assembly Version}*32,{rCRC16}*2";

					// The three MAC-address queries differ only in their third token, 01 to 03, in
					// both parts. Each writes to its own {MAC Address.N} field.
					_sEntry = "Get MAC Address.1";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,01,00,01,20,{CRC16}*2,Rx:52,48,01,00,07,A0,{MAC Address.1}*6,{rCRC16}*2";
					_sEntry = "Get MAC Address.2";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,02,00,01,20,{CRC16}*2,Rx:52,48,02,00,07,A0,{MAC Address.2}*6,{rCRC16}*2";
					_sEntry = "Get MAC Address.3";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,03,00,01,20,{CRC16}*2,Rx:52,48,03,00,07,A0,{MAC Address.3}*6,{rCRC16}*2";
					_sEntry = "Test PASSBridge.Get MAC Address";
					// Three formats are set. The first two strings are identical and end their
					// request in two literal tokens. The third string's reply holds a MAC field
					// with a count of 2.
					DeviceMessages.SystemDictionary[_sEntry].Format_Undefined = "Tx:52,48,00,00,01,20,F4,ED,Rx:52,48,00,00,07,A0,{Test PASSBridge.MAC Address}*6,{rCRC16}*2";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,00,00,01,20,F4,ED,Rx:52,48,00,00,07,A0,{Test PASSBridge.MAC Address}*6,{rCRC16}*2";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Tx:AA,02,DA,CC,Rx:AA,11,{Test PASSBridge.MAC Address}*2,CC";

					// The reply is a fixed sequence of named counters, mostly 2-count, plus a few
					// 1-count error fields and an {Undefined data}*14 filler.
					_sEntry = "Get Reset Counters";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,02,70,25,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,43,F0,25,01,{Hardware Reset Count}*2,{Missed Clock Reset Count}*2,{Watchdog Reset Count}*2,{Software Reset Count}*2,{Compare0 Reset Count}*2,{CNVSTR0 Reset Count}*2,{HMI Error Count}*2,{I2C Error Count}*2,{SPI Error Count}*2,{Last 2 I2C Errors}*2,{UART 0 Overrun Count}*2,{UART 1 Overrun Count}*2,{Command Error Count}*2,{Current State Bytes}*2,{Current State Command}*2,{Previous State1 Bytes}*2,{Previous State1 Command}*2,{Previous State2 Bytes}*2,{Previous State2 Command}*2,{Undefined data}*14,{HMI Init Error}*1,{PIC Init Error}*1,{HMI Error Count}*2,{PIC Error Count}*2,{8420 Errors Count}*2,{r Valid}*2,{r Restart Type}*2,{rCRC16}*2";
					// The .Extended layout is Rx-only. It has a different counter set and two
					// fillers, {Undefined data}*4 and {Undefined data.2}*70.
					_sEntry = "Get Reset Counters.Extended";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Rx:52,48,{Column Index Read}*1,00,83,F0,25,02,{Hardware Reset Count}*2,{Loss of Lock Reset Count}*2,{Watchdog Reset Count}*2,{Missed Clock Reset Count}*2,{Low Voltage Reset Count}*2,{Low Leakage Reset Count}*2,{Stop Mode Error Reset Count}*2,{ExPort Reset Count}*2,{MDM-AP System Reset Count}*2,{Software Reset Count}*2,{Core Lockup Reset Count}*2,{JTAG Reset Count}*2,{Undefined data}*4,{I2C Error Count}*2,{SPI Error Count}*2,{Last 2 I2C Errors}*2,{UART Overrun Count}*2,{Command Error Count}*2,{Current State Bytes}*2,{Current State Command}*2,{Previous State1 Bytes}*2,{Previous State1 Command}*2,{Previous State2 Bytes}*2,{Previous State2 Command}*2,{Undefined data.2}*70,{PIC Init Error}*1,{Undef Error}*1,{PIC Error Count}*2,{r Valid}*2,{r Restart Type}*2,{rCRC16}*2";
					_sEntry = "Get I2C Error Counters";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,02,70,26,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,22,F0,26,{I2C 0x22 Error Count}*2,{I2C 0xD0 Error Count}*2,{I2C 0x26 Error Count}*2,{I2C 0x90 Error Count}*2,{I2C 0x92 Error Count}*2,{I2C 0xB2 Error Count}*2,{I2C 0xB4 Error Count}*2,{I2C 0xE6 Error Count}*2,{I2C 0xE8 Error Count}*2,{I2C 0xEA Error Count}*2,{I2C Und1 Error Count}*2,{I2C Und2 Error Count}*2,{I2C Und3 Error Count}*2,{I2C Und4 Error Count}*2,{I2C Und5 Error Count}*2,{I2C Unkn Error Count}*2,{rCRC16}*2";
					// This Rx-only variant keeps the same sixteen 2-count counters and adds one
					// {I2C -HD Error Count} field with a count of 32.
					_sEntry = "Get I2C Error Counters.Extended";
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Rx:52,48,{Column Index Read}*1,00,42,F0,26,{I2C 0x22 Error Count}*2,{I2C 0xD0 Error Count}*2,{I2C 0x26 Error Count}*2,{I2C 0x90 Error Count}*2,{I2C 0x92 Error Count}*2,{I2C 0xB2 Error Count}*2,{I2C 0xB4 Error Count}*2,{I2C 0xE6 Error Count}*2,{I2C 0xE8 Error Count}*2,{I2C 0xEA Error Count}*2,{I2C Und1 Error Count}*2,{I2C Und2 Error Count}*2,{I2C Und3 Error Count}*2,{I2C Und4 Error Count}*2,{I2C Und5 Error Count}*2,{I2C Unkn Error Count}*2,{I2C -HD Error Count}*32,{rCRC16}*2";
					_sEntry = "Get SPI Error Counters";
					// The SPI counters come back as one 64-count field rather than as named
					// counters.
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,02,70,27,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,42,F0,27,{SPI Error Counters}*64,{rCRC16}*2";
					_sEntry = "Get UART Error Counters";
					// The UART reply holds four named 2-count counters between the echoed command
					// tokens and {rCRC16}.
					DeviceMessages.SystemDictionary[_sEntry].Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,02,70,2A,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,0A,F0,2A,{UART 0 Overrun Count}*2,{UART 1 Overrun Count}*2,{Aborted UART Command Count}*2,{Aborted UART Response Count}*2,{rCRC16}*2";

					// The last entry is Rx-only: a literal 00, a field literally named {00} with a
					// count of 254, and a closing 00.
					_sEntry = "Invalid.00";
					DeviceMessages.SystemDictionary[_sEntry].Format_NonIconyx = "Rx:00,{00}*254,00";
				#endregion
			}
		#endregion
	}
}
