/*
 * Serial protocol whose message table is a list of named byte rules, built once in the
 * constructor. Rules come in two shapes: a complete fixed byte sequence, or a leading sequence, a
 * count and a trailing sequence. In this table, Send names are only ever fixed sequences, and most
 * Receive names use the three-part shape. Every sequence here begins with 0xAA and ends in 0xCC.
 */
using System;

namespace ObveVan.DALROTO.Objects
{
    /// <summary>
    /// Registered as a type in SystemRegistry's constructor, alongside Protocol_Serial_Iconyx.
    /// </summary>
    public class Protocol_Serial_NonIconyx : Protocol
    {
        public Protocol_Serial_NonIconyx()
        {
            // A fresh Format replaces whatever the base constructor left, so only the rules added
            // below are in it.
            _Format = new Format();
            // The eight send rules differ only in their third byte, which runs from 0xD0 to 0xD7
            // in On/Off pairs, with the All pair last.
            _Format.AddRule(new Protocol.Format.Rule("SendMute.1.On", new byte[] { 0xAA, 0x01, 0xD0, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("SendMute.1.Off", new byte[] { 0xAA, 0x01, 0xD1, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("SendMute.2.On", new byte[] { 0xAA, 0x01, 0xD2, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("SendMute.2.Off", new byte[] { 0xAA, 0x01, 0xD3, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("SendMute.3.On", new byte[] { 0xAA, 0x01, 0xD4, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("SendMute.3.Off", new byte[] { 0xAA, 0x01, 0xD5, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("SendMute.All.On", new byte[] { 0xAA, 0x01, 0xD6, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("SendMute.All.Off", new byte[] { 0xAA, 0x01, 0xD7, 0xCC }));

            // Uses header 0xAA 0x01, the same two bytes that open the fixed send frames above.
            _Format.AddRule(new Protocol.Format.Rule("ReceiveTemperature", new byte[] { 0xAA, 0x01 }, 2, new byte[] { 0xCC }));

            // These rules share a header and count and differ only in the byte just before 0xCC,
            // here 0xA0 against 0xA1.
            _Format.AddRule(new Protocol.Format.Rule("ReceivePower.High", new byte[] { 0xAA, 0x02 }, 1, new byte[] { 0xA0, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceivePower.Low", new byte[] { 0xAA, 0x02 }, 1, new byte[] { 0xA1, 0xCC }));

            _Format.AddRule(new Protocol.Format.Rule("ReceiveSampleRate.48K", new byte[] { 0xAA, 0x04 }, 1, new byte[] { 0xA4, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveSampleRate.96K", new byte[] { 0xAA, 0x04 }, 1, new byte[] { 0xA5, 0xCC }));

            // The numbered mute pairs share header 0xAA 0x05. Their On bytes run 0xA6 to 0xA8 and
            // their Off bytes 0xA9 to 0xAB, so On and Off for the same number are always three
            // apart.
            _Format.AddRule(new Protocol.Format.Rule("ReceiveMute.1.On", new byte[] { 0xAA, 0x05 }, 1, new byte[] { 0xA6, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveMute.1.Off", new byte[] { 0xAA, 0x05 }, 1, new byte[] { 0xA9, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveMute.2.On", new byte[] { 0xAA, 0x05 }, 1, new byte[] { 0xA7, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveMute.2.Off", new byte[] { 0xAA, 0x05 }, 1, new byte[] { 0xAA, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveMute.3.On", new byte[] { 0xAA, 0x05 }, 1, new byte[] { 0xA8, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveMute.3.Off", new byte[] { 0xAA, 0x05 }, 1, new byte[] { 0xAB, 0xCC }));
            // The All pair moves to header 0xAA 0x06, the same header the boot-flash rules further
            // down use inside fixed five-byte frames.
            _Format.AddRule(new Protocol.Format.Rule("ReceiveMute.All.On", new byte[] { 0xAA, 0x06 }, 1, new byte[] { 0xAC, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveMute.All.Off", new byte[] { 0xAA, 0x06 }, 1, new byte[] { 0xAD, 0xCC }));

            // Has the same byte 0xAD as ReceiveMute.All.Off but sits on header 0xAA 0x07, so only
            // the header keeps the two apart.
            _Format.AddRule(new Protocol.Format.Rule("ReceiveADC.Overload", new byte[] { 0xAA, 0x07 }, 1, new byte[] { 0xAD, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveADC.OverloadStop", new byte[] { 0xAA, 0x07 }, 1, new byte[] { 0xAE, 0xCC }));

            // The password and serial replies share the header 0xAA 0x09. They can only be told
            // apart by payload length, 14 against 10 bytes. The shorter rule goes first: a serial
            // reply followed by a four-byte frame would otherwise end where a password does.
            _Format.AddRule(new Protocol.Format.Rule("ReceiveFetchSerial", new byte[] { 0xAA, 0x09 }, 10, new byte[] { 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveFetchPassword", new byte[] { 0xAA, 0x09 }, 14, new byte[] { 0xCC }));

            _Format.AddRule(new Protocol.Format.Rule("ReceiveStatus", new byte[] { 0xAA, 0x0A }, 33, new byte[] { 0xCC }));

            // Both group rules have a count of 64 and are kept apart only by their second header
            // byte, 0x0B against 0x0C.
            _Format.AddRule(new Protocol.Format.Rule("ReceiveFetchGroups", new byte[] { 0xAA, 0x0B }, 64, new byte[] { 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveFetchGroups.2", new byte[] { 0xAA, 0x0C }, 64, new byte[] { 0xCC }));

            _Format.AddRule(new Protocol.Format.Rule("ReceiveStartedUp", new byte[] { 0xAA, 0x0D }, 1, new byte[] { 0xB7, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveDAC.vol", new byte[] { 0xAA, 0x0F }, 1, new byte[] { 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveDAC.Fetch", new byte[] { 0xAA, 0x0E }, 2, new byte[] { 0xCC }));


            _Format.AddRule(new Protocol.Format.Rule("ReceiveDAC.vol.Thermal", new byte[] { 0xAA, 0x14 }, 1, new byte[] { 0xCC }));

            _Format.AddRule(new Protocol.Format.Rule("ReceiveInputMode.AESEBU", new byte[] { 0xAA, 0x10 }, 1, new byte[] { 0xB8, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveInputMode.Analog", new byte[] { 0xAA, 0x10 }, 1, new byte[] { 0xB9, 0xCC }));

            // Header 0xAA 0x11 is shared by the pad, alarm, fault and protection rules below. Each
            // has count 1 and its own byte before 0xCC, ranging from 0xBB to 0xD8.
            _Format.AddRule(new Protocol.Format.Rule("ReceivePad.On", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xBB, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceivePad.Off", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xBC, 0xCC }));

            #region Status
            _Format.AddRule(new Protocol.Format.Rule("ReceiveAlarm.FetchAlarmNotConnected", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xD2, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveAlarm.FetchAlarmHigh", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xD3, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveAlarm.FetchAlarmLow", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xD4, 0xCC }));

            _Format.AddRule(new Protocol.Format.Rule("ReceiveAlarm.High", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xBE, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveAlarm.Low", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xBD, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveFault.On", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xD0, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveFault.Off", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xD1, 0xCC }));
            // A fixed four-byte frame on the same 0xAA 0x11 header, with 0xDD where the three-part
            // rules carry their distinguishing byte.
            _Format.AddRule(new Protocol.Format.Rule("ReceiveVolUp", new byte[] { 0xAA, 0x11, 0xDD, 0xCC }));

            _Format.AddRule(new Protocol.Format.Rule("ReceiveLFProtect.On", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xD5, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveLFProtect.Off", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xD6, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveMFHFProtect.On", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xD7, 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveMFHFProtect.Off", new byte[] { 0xAA, 0x11 }, 1, new byte[] { 0xD8, 0xCC }));
            #endregion

            // Fixed frames whose two middle bytes are the ASCII codes of the letters shown; that
            // letter pair is all that separates the three rules.
            _Format.AddRule(new Protocol.Format.Rule("ReceiveBootFlashAck.True", new byte[] { 0xAA, 0x06, Convert.ToByte('F'), Convert.ToByte('P'), 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveBootFlashAck.False", new byte[] { 0xAA, 0x06, Convert.ToByte('F'), Convert.ToByte('F'), 0xCC }));
            _Format.AddRule(new Protocol.Format.Rule("ReceiveBootFlashAck.Fail", new byte[] { 0xAA, 0x06, Convert.ToByte('W'), Convert.ToByte('F'), 0xCC }));

            // The last two rules use counts of 2 and 4 on headers of their own, 0xAA 0x12 and 0xAA
            // 0x13.
            _Format.AddRule(new Protocol.Format.Rule("ReceiveFetchRelay", new byte[] { 0xAA, 0x12 }, 2, new byte[] { 0xCC }));

            _Format.AddRule(new Protocol.Format.Rule("ReceiveFetchDelay", new byte[] { 0xAA, 0x13 }, 4, new byte[] { 0xCC }));


        }


    }
}
