/*
 * Checks how message layouts are parsed from format strings, and how the shared message table
 * recognizes received frames by those layouts. Each test adds a message through AddMessage and
 * sets one layout string, which has a Tx part, an Rx part or both. It then inspects the parsed
 * Format or passes bytes to RecognizeMessage. RecognizeMessage returns the matching message's
 * name, content bytes and frame length, or null when no layout fits or the frame is incomplete.
 * The tests cover literal bytes, escaped end bytes, length headers counted in words inside bit
 * fields, and contents of open length.
 */
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Objects.SystemDictionaries;
using Xunit;
using static ObveVan.DALROTO.Objects.Device;

namespace ObveVan.Tests.Objects
{
    /// <summary>
    /// The message table is process-wide: each test adds messages under its own names, with frames
    /// that no other test's layouts match.
    /// </summary>
    public class DeviceMessageTests
    {
        private static Message AddMessage(string _name)
        {
            // The message is read back from the table by name, so the test works on the entry that
            // the table holds.
            DeviceMessages.SystemDictionary.Add(new Message(_name));
            return DeviceMessages.SystemDictionary[_name];
        }

        [Fact]
        public void A_format_string_is_parsed_into_literal_bytes_and_contents()
        {
            var message = AddMessage("Parse test.Read Delay");
            // Setting a Format_ property parses the string into the Formats slot for that type,
            // where the lines below read it.
            message.Format_NonIconyx = "Tx:AA,08,E0,CC,Rx:AA,13,{Chip Delay}*4,CC";
            message.Format_Iconyx_7 = "Tx:52,48,{Column Index}*1,00,01,27,{CRC16}*2";

            Message.Format non_iconyx = message.Formats[(int)Message.FormatType.NonIconyx];
            Assert.Equal(new byte?[] { 0xAA, 0x08, 0xE0, 0xCC }, non_iconyx.TxFormat);
            // A content takes one null slot in the layout whatever its length, while its Index is
            // its byte offset: 2, after AA and 13.
            Assert.Equal(new byte?[] { 0xAA, 0x13, null, 0xCC }, non_iconyx.RxFormat);
            Assert.Equal("Chip Delay", non_iconyx.RxContents[0].Name);
            Assert.Equal(2, non_iconyx.RxContents[0].Index);
            Assert.Equal(4, non_iconyx.RxContents[0].Length);
            // In NonIconyx frames CC ends a frame, and FC placed before a CC makes that CC a data
            // byte, as the escape test shows.
            Assert.Equal(new byte[] { 0xFC, 0xCC }, non_iconyx.SpecialBytes);
            Assert.False(non_iconyx.IsAsynchronous);

            Message.Format iconyx_7 = message.Formats[(int)Message.FormatType.Iconyx_7];
            Assert.Equal(new byte?[] { 0x52, 0x48, null, 0x00, 0x01, 0x27, null }, iconyx_7.TxFormat);
            // Column Index sits at byte 2 and is one byte long, so CRC16 starts at byte 6, after
            // 00, 01 and 27.
            Assert.Equal(new int?[] { 2, 6 }, iconyx_7.TxContents.ConvertAll(content => content.Index).ToArray());
            Assert.Null(iconyx_7.RxFormat);
            // This layout has no Rx part and counts as asynchronous; the NonIconyx layout above
            // has an Rx part and does not.
            Assert.True(iconyx_7.IsAsynchronous);
            // The Iconyx 7 layout also serves the Mini units.
            Assert.Equal(iconyx_7.FormatString, message.Formats[(int)Message.FormatType.Mini].FormatString);
        }

        [Fact]
        public void A_received_frame_is_recognized_by_its_layout_and_its_contents_read()
        {
            AddMessage("Recognize test.Read Delay").Format_NonIconyx = "Tx:AA,08,E0,CC,Rx:AA,31,{Chip Delay}*4,CC";

            // The frame is followed by the start of the next one.
            byte[] received = { 0xAA, 0x31, 0x00, 0x00, 0x01, 0xF4, 0xCC, 0xAA, 0x31 };
            // The content bytes 00 00 01 F4 read as 500, and the length of 7 stops before the
            // trailing AA 31, where the next frame starts.
            Message.Format.Data data = DeviceMessages.SystemDictionary.RecognizeMessage(received, Message.FormatType.NonIconyx);

            Assert.Equal("Recognize test.Read Delay", data.MessageName);
            Assert.Equal(new byte[] { 0x00, 0x00, 0x01, 0xF4 }, data.ContentValues["Chip Delay"]);
            Assert.Equal(7, data.MessageLength);

            // Four bytes are too few for the seven-byte layout, and this message has no Iconyx_7
            // layout, so both calls give null.
            Assert.Null(DeviceMessages.SystemDictionary.RecognizeMessage(new byte[] { 0xAA, 0x31, 0x00, 0x01 }, Message.FormatType.NonIconyx));
            Assert.Null(DeviceMessages.SystemDictionary.RecognizeMessage(received, Message.FormatType.Iconyx_7));
        }

        [Fact]
        public void An_escaped_end_byte_in_a_NonIconyx_frame_is_read_as_data_and_counted_as_two_bytes()
        {
            AddMessage("Escape test.Read Delay").Format_NonIconyx = "Rx:AA,32,{Chip Delay}*4,CC";

            // The pair FC CC inside the content becomes one CC data byte, so the 4-byte content
            // spans five received bytes and the whole frame spans eight.
            byte[] received = { 0xAA, 0x32, 0x00, 0xFC, 0xCC, 0x01, 0x02, 0xCC };
            Message.Format.Data data = DeviceMessages.SystemDictionary.RecognizeMessage(received, Message.FormatType.NonIconyx);

            Assert.Equal(new byte[] { 0x00, 0xCC, 0x01, 0x02 }, data.ContentValues["Chip Delay"]);
            Assert.Equal(received.Length, data.MessageLength);
        }

        [Fact]
        public void A_length_in_words_over_bit_fields_gives_the_message_length_and_a_short_frame_waits()
        {
            var message = AddMessage("Length test.AVB Status");
            message.Format_AVB_UDP = "Rx:{xx}*2b,#Message Length#W!*14b,05,B3,{AVB Status}*2,{MAC Address}*6";

            Message.Format format = message.Formats[(int)Message.FormatType.AVB_UDP];
            // RxContents[1] is parsed from #Message Length#W!*14b as a word count that gives the
            // message length; the 2-bit placeholder before it makes BitOffset 2.
            var length = (Message.Format.LengthContent)format.RxContents[1];
            Assert.Equal("Message Length", length.Name);
            Assert.Equal("Words", length.LengthContentType);
            Assert.True(length.IsMessageLength);
            Assert.Equal(2, length.BitOffset);
            Assert.Same(length, format.FormatLengthContent);
            // The 2 + 14 bits fill bytes 0–1 and the literals 05 B3 take bytes 2–3, so AVB Status
            // starts at byte 4.
            Assert.Equal(4, format.RxContents[2].Index);
            Assert.True(message.IsMulticast);

            // Top two bits 10, then 3 words: 12 bytes in all.
            byte[] received = { 0x80, 0x03, 0x05, 0xB3, 0x00, 0x01, 0x00, 0x1C, 0xAB, 0x00, 0x00, 0x07 };
            Message.Format.Data data = DeviceMessages.SystemDictionary.RecognizeMessage(received, Message.FormatType.AVB_UDP);
            Assert.Equal("Length test.AVB Status", data.MessageName);
            Assert.Equal(12, data.MessageLength);
            // The stored length keeps only its 14 bits, 00 03, without the 10 prefix.
            Assert.Equal(new byte[] { 0x00, 0x03 }, data.ContentValues["Message Length"]);
            Assert.Equal(new byte[] { 0x00, 0x1C, 0xAB, 0x00, 0x00, 0x07 }, data.ContentValues["MAC Address"]);

            // 0x8004 declares 4 words, or 16 bytes, but only 12 are here, so Recognize returns
            // null to wait for the rest.
            Assert.Null(format.Recognize(new byte[] { 0x80, 0x04, 0x05, 0xB3, 0x00, 0x01, 0x00, 0x1C, 0xAB, 0x00, 0x00, 0x07 }));
        }

        [Fact]
        public void A_content_of_open_length_ends_where_the_declared_length_leaves_room_for_the_fixed_contents_after_it()
        {
            // B!1 counts the length in bytes plus one, and {I2C Data}*? takes whatever room the
            // fixed contents after it leave.
            AddMessage("Open length test.Read I2C").Format_AVB_TCP =
                "Tx:07,02,{I2C Device Address}*1,{I2C Data Address}*3,{Read Count}*1,Rx:#Message Length#B!1*1,33,{Read I2C Data Address}*2,{I2C Data}*?,{RxCRC}*1";

            // Length byte 6 plus the one extra byte: 7 bytes, then the next frame.
            byte[] received = { 0x06, 0x33, 0x00, 0x10, 0xAB, 0xCD, 0x5A, 0x06, 0x33 };
            Message.Format.Data data = DeviceMessages.SystemDictionary.RecognizeMessage(received, Message.FormatType.AVB_TCP);

            Assert.Equal(new byte[] { 0x00, 0x10 }, data.ContentValues["Read I2C Data Address"]);
            // Seven bytes, less the length byte, 33, two address bytes and the CRC, leave two data
            // bytes: AB CD.
            Assert.Equal(new byte[] { 0xAB, 0xCD }, data.ContentValues["I2C Data"]);
            Assert.Equal(new byte[] { 0x5A }, data.ContentValues["RxCRC"]);
            Assert.Equal(7, data.MessageLength);
        }
    }
}
