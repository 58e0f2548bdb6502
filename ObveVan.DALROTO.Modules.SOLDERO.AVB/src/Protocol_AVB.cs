/*
 * Describes the messages of a device protocol as bit-field layouts, and uses them both to build
 * outgoing packets and to recognise incoming ones. Each Format is an ordered list of Content
 * fields, each with a bit width and optional fixed byte values; a null field stands for a run of
 * repeated sub-formats. To send, GetSendFormat clones a named template, the caller fills in each
 * field's Values, and ToByteArray packs them and fills any field named "CRC". To receive,
 * GetValidFormats tries the templates whose names the caller allows against the front of a byte
 * buffer, again and again. Format.Validate walks the fields while Content.Validate reads and
 * consumes bits, and the formats matched are returned in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Modules.SOLDERO.AVB
{
    /// <summary>
    /// Holds the send and receive templates built in the constructor; within this class they are
    /// only read after that, since GetSendFormat hands out copies and Validate builds new objects.
    /// </summary>
    public class Protocol_AVB
    {


        #region Format 
        /// <summary>
        /// A message layout whose fields are read and written most significant bit first, in the
        /// order of Contents; a Content is itself a Format, so a group of fields can be nested
        /// inside a field.
        /// </summary>
        public class Format : DALROTOObject
        {

            /// <summary>
            /// Compared by exact string in GetSendFormat and GetValidFormats; on Content objects
            /// the names "CRC" and "Stream Information" also change how ToByteArray and Validate
            /// treat the field.
            /// </summary>
            public string Name = null;
            /// <summary>
            /// Ordered fields, where a null entry marks the place where SubFormats are laid out.
            /// Leaf Content objects keep this null, so Length, ToByteArray and Validate must only
            /// be called on formats that have fields.
            /// </summary>
            public Content[] Contents = null;
            /// <summary>
            /// Repeated groups filled by Validate, one per counted stream entry; all of them are
            /// emitted at the position of the null field.
            /// </summary>
            public List<Format> SubFormats = new List<Format>();

            /// <summary>
            /// A null sub-format list keeps the empty list from the initializer, so SubFormats is
            /// not null after construction.
            /// </summary>
            public Format(string _name, Content[] _contents = null, List<Format> _sub_formats = null)
            {
                Name = _name;
                Contents = _contents;
                if (_sub_formats != null)
                {
                    SubFormats = _sub_formats;
                }
            }
            /// <summary>
            /// Total size in whole bytes: the fields are summed in bits and then rounded up.
            /// </summary>
            public int Length
            {
                get
                {
                    int _length = 0;
                    foreach (Content _content in Contents)
                    {
                        // A null field contributes all sub-formats, each measured in bytes and
                        // converted back to bits.
                        if (_content == null)
                        {
                            foreach (Format _sub_format in SubFormats)
                            {
                                _length += _sub_format.Length * 8;
                            }
                        }
                        else if(_content.BitLength > 0)
                        {
                            // A fixed width takes precedence even when Values holds more or fewer
                            // bits.
                            _length += _content.BitLength;
                        }
                        else if (_content.Values != null)
                        {
                            // A zero-width field is sized by its Values, so a 5-byte hostname adds
                            // 40 bits; with no Values it adds nothing.
                            _length += _content.Values.Length * 8;
                        }
                    }
                    // Round up to whole bytes: 176 bits give exactly 22 bytes, while 17 bits give
                    // 2 with a remainder, so 3 bytes.
                    if (_length % 8 == 0)
                    {
                        _length /= 8;
                    }
                    else
                    {
                        _length /= 8;
                        _length++;
                    }

                    return _length;
                }
            }

            /// <summary>
            /// Packs the fields into a new buffer of Length bytes. Every non-null field must have
            /// Values set, because its Values length is read unconditionally, and a CRC field needs
            /// at least four Values bytes to receive the checksum.
            /// </summary>
            public byte[] ToByteArray
            {
                get
                {
                    byte[] _byte_values = new byte[Length];

                    // _bit_index tracks the write position in bits; _byte_index is its floor in
                    // bytes and is where the next field's bytes start.
                    int _bit_index = 0;
                    int _byte_index = 0;
                    for (int _index = 0; _index < Contents.Length; _index++)
                    {
                        // Sub-formats are whole bytes, so they are copied byte for byte and the
                        // bit position is realigned to the byte after them.
                        if (Contents[_index] == null)
                        {
                            foreach (Format _format in SubFormats)
                            {
                                // Copies each sub-format's serialised bytes to consecutive
                                // positions starting at _byte_index.
                                for (int _value_index = 0; _value_index < _format.Length; _value_index++)
                                {
                                    byte[] _tmp = _format.ToByteArray;
                                    _byte_values[_byte_index + _value_index] = _tmp[_value_index];
                                }
                                _byte_index += _format.Length;
                            }
                            _bit_index = _byte_index * 8;
                        }
                        else
                        {
                            // The checksum covers only the bytes already written, 0 to
                            // _byte_index-1, so fields after it, such as a trailing source MAC,
                            // are not included.
                            if (Contents[_index].Name == "CRC")
                            {
                                uint _CRC = (uint)0;
                                // Bytes are summed as big-endian 32-bit words, with position 0 of
                                // each group of four going to the top byte; e.g. 00 04 05 53 adds
                                // 0x00040553. Overflow wraps in the default unchecked context.
                                for (int _value_index = 0; _value_index < _byte_index; _value_index++)
                                {
                                    uint _tmp = _byte_values[_value_index];
                                    switch (_value_index % 4)
                                    {
                                        case 0:
                                            _tmp <<= 24;
                                            break;
                                        case 1:
                                            _tmp <<= 16;
                                            break;
                                        case 2:
                                            _tmp <<= 8;
                                            break;
                                        case 3:
                                            break;
                                    }
                                    _CRC += _tmp;
                                }
                                // Two's complement negation, so the word sum plus the CRC is zero
                                // modulo 2^32; for the single word 0x00040553 the CRC is
                                // 0xFFFBFAAD.
                                _CRC = ~_CRC + 1;
                                for (int _value_index = 0; _value_index < 4; _value_index++)
                                {
                                    // Writes the CRC big-endian into this field's own Values,
                                    // overwriting whatever was there: shifting left by 8*i drops
                                    // the higher bytes and >>24 keeps the next one, giving FF FB
                                    // FA AD for the example.
                                    Contents[_index].Values[_value_index] = (byte)(_CRC << (8 * _value_index) >> 24);
                                }
                            }
                            // A field advances by BitLength, or by the size of its Values when the
                            // width is zero (variable length, such as a hostname).
                            int _bit_length = (Contents[_index].BitLength == 0 ? Contents[_index].Values.Length * 8 : Contents[_index].BitLength);
                            for (int _value_index = 0; _value_index < Contents[_index].Values.Length; _value_index++)
                            {
                                // Values are ORed in at the current byte without shifting by the
                                // bit offset, so a sub-byte field shares its byte with the fields
                                // after it. A 2-bit field with {0x40} followed by a 14-bit field
                                // with {0x00,0x04} yields 0x40 0x04, so Values must already sit
                                // where they belong in the shared word.
                                _byte_values[_byte_index + _value_index] |= Contents[_index].Values[_value_index];
                            }

                            // The byte index is recomputed from the bit count, so after a 2-bit
                            // field it stays 0, and after the following 14-bit field it becomes 2.
                            _bit_index += _bit_length;
                            _byte_index = _bit_index / 8;
                        }
                    }
                    return _byte_values;
                }
            }

            /// <summary>
            /// Matches this layout against the front of _data and returns a new Format holding the
            /// read fields, or null as soon as a fixed value differs or the data runs out. On
            /// success _data is replaced by the remaining bytes; on failure it may already be
            /// partly consumed, so GetValidFormats passes a copy of the reference.
            /// </summary>
            public Format Validate(ref byte[] _data)
            {
                // Bit offset, 0 to 7, inside the first unconsumed byte. Content.Validate consumes
                // only whole bytes, so a field ending mid-byte leaves that byte in _data and this
                // offset tells the next field where to start.
                byte _index_base = 0;
                // Fields read so far, kept in order; earlier entries also supply the lengths of
                // later variable-width fields.
                List<Content> _validated_contents = new List<Content>();
                List<Format> _validated_sub_formats = new List<Format>();

                for (int _index = 0; _index < Contents.Length; _index++)
                {
                    long _contents_length = 0;

                    // A zero width means the size is carried by a field already read from the
                    // data.
                    if (Contents[_index].BitLength == 0)
                    {
                        Content _tmp = null;
                        if (Contents[_index].Name == "Stream Information")
                        {
                            // For stream groups the count is taken from the eighth read field,
                            // which in both stream-information receive formats is the current
                            // stream count; fewer than eight read fields makes the indexer throw.
                            _tmp = _validated_contents[7];
                        }
                        else
                        {
                            // Otherwise the length is the field read just before, e.g. the
                            // hostname length field.
                            _tmp = _validated_contents.Last();
                        }

                        // Decodes the source field big-endian: {0x00,0x00,0x00,0x05} gives 5.
                        _contents_length = _tmp.Values[0];
                        for (int _value_index = 1; _value_index < _tmp.Values.Length; _value_index++)
                        {
                            _contents_length = (_contents_length << 8) | _tmp.Values[_value_index];
                        }

						// Doubled only when the source field has exactly this name, so 3 becomes
						// 6.
						if (_tmp.Name == "Number of channel pairs within the stream")
						    _contents_length *= 2;

                        if (Contents[_index].Name == "Stream Information")
                        {
                            // The group count is bounded by the remaining byte count before
                            // looping, so a corrupt count cannot drive a long loop.
                            if (_contents_length > _data.Length)
                            {
                                return null;
                            }
                            for (long _count = 0; _count < _contents_length; _count++)
                            {
                                // The cast makes this call Format.Validate on the nested group
                                // rather than Content.Validate, so each entry is parsed field by
                                // field and consumes its bytes from _data.
                                Format _tmp_format = ((Format)Contents[_index]).Validate(ref _data);
                                if (_tmp_format == null)
                                {
                                    return null;
                                }
                                else
                                {
                                    _validated_sub_formats.Add(_tmp_format);
                                }
                            }
                            // A null placeholder marks where the groups go, matching how Length
                            // and ToByteArray expand null fields. The bit offset is left
                            // unchanged, so the groups are taken to end on a byte boundary.
                            _validated_contents.Add(null);
                            continue;
                        }
                        else
                        {
                            // Byte lengths are padded up to a multiple of four, so a 5-byte
                            // hostname occupies 8 bytes, or 64 bits.
                            if (_contents_length % 4 > 0)
                            {
                                _contents_length += (4 - (_contents_length % 4));
                            }

                            // The padded size must fit in what is left of the data; the comparison
                            // is in bytes, before the conversion to bits.
                            if (_contents_length > _data.Length)
                            {
                                return null;
                            }

                            _contents_length *= 8;
                        }
                    }

                    // For fixed fields _contents_length is 0 and only the template width is used;
                    // for variable ones it is the derived bit count.
                    Content _validate = Contents[_index].Validate(ref _data, _index_base, (int)_contents_length);
                    if (_validate == null)
                    {
                        return null;
                    }
                    _validated_contents.Add(_validate);
                    // Advances the bit offset: after a 2-bit field it is 2, and after the next
                    // 14-bit field it is (2+14)%8 = 0.
                    _index_base = (byte)((_index_base + _validate.BitLength) % 8);
                }

                // The result keeps the template name and holds the read fields, so it can be
                // measured and serialised like any Format.
                return new Format(Name, _validated_contents.ToArray(), _validated_sub_formats);
            }

        }
        #endregion

        #region Content_Type
        /// <summary>
        /// A single field or, through the two-argument constructor, a named group of fields; being
        /// a Format, a group can be passed to Format.Validate for nested parsing.
        /// </summary>
        public class Content : Format
        {

            /// <summary>
            /// Width in bits. Zero means variable: the size comes from an earlier length field when
            /// parsing, or from Values when serialising.
            /// </summary>
            public int BitLength = 0;
            /// <summary>
            /// In a template, non-null Values are the exact bytes the field must hold when parsing.
            /// In a filled or parsed format they are the field's data, right-aligned when read.
            /// </summary>
            public byte[] Values = null;

            /// <summary>
            /// Builds a group: the fields go to Contents and BitLength stays 0, which Validate
            /// treats as variable.
            /// </summary>
            public Content(string _name, Content[] _contents) :
                base(_name, _contents) { }

            /// <summary>
            /// Field without a name; Name stays null.
            /// </summary>
            public Content(int _length = 0, byte[] _values = null) :
                this(null, _length, _values) { }

            /// <summary>
            /// Leaf field with no Contents of its own.
            /// </summary>
            public Content(string _name, int _length = 0, byte[] _values = null) :
                base(_name, null)
            {
                BitLength = _length;
                Values = _values;
            }

            /// <summary>
            /// Decodes Values big-endian into an int, so {0x05,0x53} gives 1363. Empty Values
            /// throws; four bytes with the top bit set give a negative number, and with more than
            /// four bytes the leading ones are shifted out.
            /// </summary>
            public int GetIntValue()
            {
                int _int_value = -1;
                _int_value = Values[0];
                for (int _index = 1; _index < Values.Length; _index++)
                {
                    _int_value = (_int_value << 8) | Values[_index];
                }

                return _int_value;
            }
            /// <summary>
            /// Joins the bytes as text in the given base, padding only base 16 to two digits;
            /// {0x0A,0xFF} with separator ":" gives "0a:ff".
            /// </summary>
            public string GetStringValue(string _separator = "", int _to_base = 16)
            {
                string _str_value = "";
                for (int _index = 0; _index < Values.Length; _index++)
                {
                    // Convert.ToString accepts only bases 2, 8, 10 and 16 and writes hex in
                    // lowercase.
                    string _value = Convert.ToString(Values[_index], _to_base);
                    if (_to_base == 16)
                    {
                        if (_value.Length < 2)
                        {
                            _value = "0" + _value;
                        }
                    }
                    _str_value += _value;
                    if (_index < Values.Length - 1)
                    {
                        _str_value += _separator;
                    }
                }

                return _str_value;
            }

            /// <summary>
            /// Reads this field from the start of _data, beginning _bit_index_offset bits into its
            /// first byte. Returns a new Content with the bits right-aligned, or null if the data
            /// is short or a fixed value differs; only the bytes the field fully uses are removed
            /// from _data.
            /// </summary>
            public Content Validate(ref byte[] _data, byte _bit_index_offset = 0, int _bit_length_value = 0)
            {
                // The total width is the template width plus any variable width supplied by
                // Format.Validate.
                int _bit_length = BitLength + _bit_length_value;
                int _bit_index = _bit_index_offset + _bit_length;
                // _bit_index is where the field ends, counted from the start of the first byte;
                // the data must hold at least that many bits.
                if ((_data.Length * 8) < _bit_index) return null;

                // Number of whole bytes the field covers; these are copied and later skipped.
                int _byte_length = _bit_index / 8;
                List<byte> _byte_array = new List<byte>();

                for (int _byte_index = 0, _byte_value_index = 0; _byte_index < _byte_length; _byte_index++, _byte_value_index += 8)
                {
                    byte _byte = _data[_byte_index];
                    //Content skip index offset bits / fiil most left bits
                    if (_byte_index == 0)
                    {
                        // Shifting left and back clears the bits that belonged to earlier fields,
                        // because the compound assignment casts back to byte and the shifted-out
                        // bits are lost; with offset 2, 0xFF becomes 0x3F.
                        _byte <<= _bit_index_offset;
                        _byte >>= _bit_index_offset;
                        if (_bit_length < 8 - _bit_index_offset)
                        {
                            _byte >>= 8 - _bit_index_offset - _bit_length;
                        }
                    }
                    _byte_array.Add(_byte);
                }
                // Bits of the final byte that belong to this field. That byte is shifted right so
                // they come out right-aligned, and it stays in _data for the next field; a 2-bit
                // field at offset 0 reads data[0]>>6.
                int _bit_shortage = _bit_index % 8;
                if (_bit_shortage > 0)
                {
                    byte _byte = _data[_byte_length];
                    _byte >>= 8 - _bit_shortage;
                    _byte_array.Add(_byte);
                }

                // Compares against the expected constants. For the 14-bit length field with
                // {0x00,0x04} at offset 2, data[0] with its top two bits cleared must be 0x00 and
                // data[1] must be 0x04.
                if (Values != null)
                {
                    for (int _index = 0; _index < Values.Length; _index++)
                    {
                        if (_byte_array[_index] != Values[_index])
                        {
                            return null;
                        }
                    }
                }

                // Drops only the whole bytes, so a partly used last byte remains and the next
                // field can read its low bits.
                _data = _data.Skip(_byte_length).ToArray();

                // The returned width includes the variable part, which Format.Validate uses to
                // advance its bit offset.
                return new Content(Name, _bit_length, _byte_array.ToArray());
            }
        }
        #endregion



        /// <summary>
        /// Templates for outgoing messages, searched by GetSendFormat and also tried by
        /// GetValidFormats.
        /// </summary>
        protected List<Format> _SendFormats = new List<Format>();
        /// <summary>
        /// Templates for incoming messages. Several share a name with a send template, and
        /// GetValidFormats filters both lists by name.
        /// </summary>
        protected List<Format> _ReceiveFormats = new List<Format>();

        /// <summary>
        /// Builds all templates: fields with byte values are fixed, fields with only a width carry
        /// data, and fields with no width are variable-length. Order within each list matters,
        /// because GetSendFormat and GetValidFormats take the first match.
        /// </summary>
        public Protocol_AVB()
        {
        
            // Matches exactly the four bytes DE AD BE EF and nothing else.
            _ReceiveFormats.Add(new Format("DEADBEEF", new Content[] { new Content("", 32, new byte[] { 0xde, 0xad, 0xbe, 0xef }) }));

            // 22 bytes in total (2+14+16+32+16+16+32+48 = 176 bits); the CRC covers the first 16
            // bytes, and the source MAC after it is not included.
            _SendFormats.Add(new Format("Get Module Information",
                new Content[]
			    {
				    new Content (_length:2),
				    new Content ("0x04", _length:14,		        		    new byte[] { 0x00,0x04}),
				    new Content ("0x552", _length:16,					    new byte[] { 0x05,0x53}),
				    new Content ("Mac address low byte(byte0-3)", _length:32 ),
				    new Content ("Mac address(byte4-5)", _length:16 ),
				    new Content (_length:16 ),
				    new Content ("CRC",_length:32 ),
                    new Content ("Source MAC Address", _length:48 )
			    }
            ));
            // The two leading constant 16-bit fields let Validate reject other messages within the
            // first four bytes. The Hostname field takes its size from the length field just
            // before it, padded to a multiple of four bytes.
            _ReceiveFormats.Add(new Format("Get Module Information",
                new Content[]
			    {
				    new Content ("0x552",_length:16,						new byte[] { 0x05,0x53}),
				    new Content ("0x5a1",_length:16,						new byte[] { 0x05,0xa1}),
				    new Content ("Destination MAC Address",_length:64),
				    new Content (_length:2 ),
                    new Content ("Message Length(N+2)",_length:14 ),
				    new Content ("Error Code",_length:16 ),
				    new Content ("Mac address (byte0-3)",_length:32 ),
				    new Content ("Mac address(byte4-5)",_length:16 ),
				    new Content ("AVB group",_length:8 ),
				    new Content ("Sampling rate",_length:8 ),
				    new Content ("IP address (3-0)",_length:32 ),
				    new Content ("Firmware version",_length:32 ),
				    new Content ("Max Out Stream",_length:8 ),
				    new Content ("Max In Stream",_length:8 ),
				    new Content ("Current Out Stream",_length:8 ),
				    new Content ("Current In Stream",_length:8 ),
				    new Content ("Out Channel",_length:8 ),
				    new Content ("In Channel",_length:8 ),
				    new Content ("Max Channel out",_length:8 ),
				    new Content ("Current Channel out",_length:8 ),
					new Content ("Length of hostname in byte",_length:32),
					new Content ("Hostname"),
				    new Content ("CRC",_length:32 ),
                    new Content ("Source MAC Address", _length:48 )
			    }
            ));
            // The same 22-byte layout as the Get Module Information request, differing only in the
            // fixed command value.
            _SendFormats.Add(new Format("Get Module Hostname",
               new Content[]
			    {
			       new Content (_length:2),
					new Content ("0x04",_length:14 ,	               	        		new byte[] { 0x00,0x04}),
				    new Content ("0x556",_length:16,					        	new byte[] { 0x05,0x56}),
				    new Content ("Mac address low byte(byte0-3)",_length:32 ),
				    new Content ("Mac address(byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("CRC",_length:32 ),
                    new Content ("Source MAC Address", _length:48 )
			    }
            ));
            _ReceiveFormats.Add(new Format("Get Module Hostname",
                new Content[]
			    {
				    new Content ("0x556",_length:16 ,							new byte[] { 0x05,0x56}),
				    new Content ("0x5a1",_length:16 ,							new byte[] { 0x05,0xa1}),
				    new Content ("Destination MAC Address",_length:64 ),
				    new Content (_length:2 ),
                    new Content ("Message length(N+2)",_length:14 ),
				    new Content ("Error Code",_length:16 ),
				    new Content ("Length of hostname",_length:32 ),
				    new Content ("Hostname"),
				    new Content ("CRC",_length:32 ),
                    new Content ("Source MAC Address", _length:48 )
			    }
            ));
            // Has no source MAC after the CRC. The Hostname field has no width, so ToByteArray
            // sizes it from its Values, and the length fields are filled in by the caller like any
            // other data.
            _SendFormats.Add(new Format("Set Module Hostname",
                new Content[]
			    {
				    new Content (_length:2 ), 
				    new Content ("Message length(N+2)",_length:14 ),
				    new Content ("0x557",_length:16,							new byte[] { 0x05,0x57}),
				    new Content ("Mac address low byte(byte0-3)",_length:32 ),
				    new Content ("Mac address(byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("Length of hostname",_length:32 ),
				    new Content ("Hostname"),
				    new Content ("CRC",_length:32 )
			    }
            ));
            // 8-byte reply: a 2+14-bit word fixed at 0x0002, a 16-bit error code and a 32-bit CRC.
            _ReceiveFormats.Add(new Format("Set Module Hostname",
                new Content[]
			    {
				    new Content (_length:2 ), 
				    new Content ("0x02",_length:14,						new byte[] { 0x00,0x02}),
				    new Content ("Error Code",_length:16 ),
				    new Content ("CRC",_length:32 )
			    }
            ));
            _SendFormats.Add(new Format("Get Talker Stream Information",
                new Content[]
			    {
				    new Content (_length:2 ), 
						new Content ("0x04",_length:14	,					new byte[] { 0x00,0x04}),
				    new Content ("0x55B",_length:16,						new byte[] { 0x05,0x5B}),
				    new Content ("Mac address (byte0-3)",_length:32 ),
				    new Content ("Mac address (byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("CRC",_length:32 ),
                    new Content ("Source MAC Address", _length:48 )
			    }
            ));
            // The Stream Information group repeats once per stream, counted by Current Out Stream
            // (read index 7). Inside each group the slot field takes its length from the channel
            // pair count, which Validate doubles, and pads it to four bytes.
            _ReceiveFormats.Add(new Format("Get Talker Stream Information",
                new Content[]
			    {	
				    new Content ("0x55B",_length:16 ,					new byte[] { 0x05,0x5B}), 
				    new Content ("0x5a1",_length:16 ,					new byte[] { 0x05,0xa1}),
				    new Content ("Destination MAC Address",_length:64 ),
				    new Content (_length:2 ),
                        new Content ("Message length(N+2)",_length:14 ),
				    new Content ("Error Code",_length:16 ),
				    new Content ("Max Out Stream",_length:16 ),
				    new Content ("Current Out Stream",_length:16 ),
				    new Content("Stream Information",new Content[]{
					    new Content ("Stream ID High Word",_length:32 ),
					    new Content ("Stream ID Low Word",_length:32 ),
					    new Content ("Listener Mac address (byte0-3)",_length:32),
                        new Content ("Listener Mac address (byte4-5)",_length:16),
					    new Content (_length:16),
					    new Content ("Number of channel pairs within the stream",_length:32),
					    new Content ("TalkerOut/ListenerIn Slots")
				    }
				    ),
				    new Content ("CRC",_length:32 ),
                    new Content ("Source MAC Address", _length:48 )
			    }
            ));
				
            _SendFormats.Add(new Format("Get Listener Stream Information",
                new Content[]
			    {
				    new Content (_length:2 ), 
				    new Content ("0x04",_length:14	,					new byte[] { 0x00,0x04}),
				    new Content ("0x561",_length:16	,					new byte[] { 0x05,0x61}),
				    new Content ("Mac address (byte0-3)",_length:32 ),
				    new Content ("Mac address (byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("CRC",_length:32 ),
                    new Content ("Source MAC Address", _length:48 )
			    }));
            // Same structure as the talker variant, with the group count taken from Current Input
            // Stream, also at read index 7.
            _ReceiveFormats.Add(new Format("Get Listener Stream Information",
                new Content[]
			    {
				    new Content ("0x561",_length:16,						new byte[] { 0x05,0x61}),
				    new Content ("0x5a1",_length:16,						new byte[] { 0x05,0xa1}),
				    new Content ("Destination MAC Address",_length:64 ),
				    new Content (_length:2 ),
                    new Content ("Message length(N+2)",_length:14 ),
				    new Content ("Error Code",_length:16 ),
				    new Content ("Max Input Stream",_length:16 ),
				    new Content ("Current Input Stream",_length:16 ),
				    new Content("Stream Information",new Content[]{
					    new Content ("Stream ID High Word",_length:32 ),
					    new Content ("Stream ID Low Word",_length:32 ),
					    new Content ("Talker Mac address (byte 0-3)",_length:32),
                        new Content ("Talker Mac address (byte 4-5)",_length:16),
					    new Content (_length:16),
					    new Content ("Number of channel pairs within stream",_length:32),
					    new Content ("TalkerOut/ListenerIn Slots")
				    }),
				    new Content ("CRC",_length:32 ),
                    new Content ("Source MAC Address", _length:48 )
			    }
            ));
				
            // ToByteArray sizes the slot field from its Values; the message length and the channel
            // pair count are data fields set by the caller.
            _SendFormats.Add(new Format("Create AVB Stream (two sided)",
                new Content[]
			    {
				    new Content (_length:2 ), 
				    new Content ("Message length(N+2)",_length:14 ),
				    new Content ("0x565",_length:16,						new byte[] { 0x05,0x65}),
				    new Content ("Talker Mac Address (byte0-3)",_length:32 ),
				    new Content ("Talker Mac Address (byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("Listener Mac Address (byte0-3)",_length:32 ),
				    new Content ("Listener Mac Address (byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("Number of channel pairs within stream",_length:32 ),
				    new Content ("TalkerOut/ListenerIn Slots"),
				    new Content ("CRC",_length:32 )
			    }));
            _ReceiveFormats.Add(new Format("Create AVB Stream (two sided)",
                new Content[]
			    {
				    new Content (_length:2 ), 
				    new Content ("0x04",_length:14 ,						new byte[] { 0x00,0x04}),
				    new Content ("Error Code",_length:16),
				    new Content ("Stream ID High Word",_length:32),
				    new Content ("Stream ID Low Word",_length:32 ),
				    new Content ("CRC",_length:32 )
			    }
			    ));
				
            // Length word fixed at 0x0006; the CRC covers the 20 bytes before it.
            _SendFormats.Add(new Format("Remove AVB Stream (two sided)",
                new Content[]
			    {
				    new Content (_length:2),
				    new Content ("0x06",_length:14,						new byte[] { 0x00,0x06}),
				    new Content ("0x566",_length:16,						new byte[] { 0x05,0x66}),
				    new Content ("Talker Mac Address (byte0-3)",_length:32 ),
				    new Content ("Talker Mac Address (byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("Stream ID High Word",_length:32 ),
				    new Content ("Stream ID Low Word",_length:32 ),
				    new Content ("CRC",_length:32 )
			    }));
            _ReceiveFormats.Add(new Format("Remove AVB Stream (two sided)",
                new Content[]
			    {
				    new Content (_length:2 ),
				    new Content ("0x02",_length:14,						new byte[] { 0x00,0x02}),
				    new Content ("Error Code",_length:16 ),
				    new Content ("CRC",_length:32 )
			    }
			    ));
				
            _SendFormats.Add(new Format("Pause a Talker Stream",
                new Content[]
			    {
				    new Content (_length:2 ),
				    new Content ("0x06",_length:14,						new byte[] { 0x00,0x06}),
				    new Content ("0x55E",_length:16	,					new byte[] { 0x05,0x5E}),
				    new Content ("Talker Mac Address (byte0-3)",_length:32 ),
				    new Content ("Talker Mac Address (byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("Stream ID High Word",_length:32 ),
				    new Content ("Stream ID Low Word",_length:32 ),
				    new Content ("CRC",_length:32 )
			    }));
            _ReceiveFormats.Add(new Format("Pause a Talker Stream",
                new Content[]
			    {
				    new Content (_length:2 ),
				    new Content ("0x02",_length:14,						new byte[] { 0x00,0x02}),
				    new Content ("Error Code",_length:16 ),
				    new Content ("CRC",_length:32 )
			    }
			    ));
				
            _SendFormats.Add(new Format("Resume a Talker Stream",
                new Content[]
			    {
				    new Content (_length:2 ),
				    new Content ("0x06",_length:14,						new byte[] { 0x00,0x06}),
				    new Content ("0x55F",_length:16 ,					new byte[] { 0x05,0x5f}),
				    new Content ("Talker Mac Address (byte0-3)",_length:32 ),
				    new Content ("Talker Mac Address (byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("Stream ID High Word",_length:32 ),
				    new Content ("Stream ID Low Word",_length:32 ),
				    new Content ("CRC",_length:32 )
			    }));
            _ReceiveFormats.Add(new Format("Resume a Talker Stream",
                new Content[]
			    {
				    new Content (_length:2 ),
				    new Content ("0x02",_length:14,						new byte[] { 0x00,0x02}),
				    new Content ("Error Code",_length:16 ),
				    new Content ("CRC",_length:32 )
			    }
			    ));
				
            _SendFormats.Add(new Format("Remove AVB Talker Stream (one sided)",
                new Content[]
			    {
				    new Content (_length:2 ),
				    new Content ("0x06",_length:14,						new byte[] { 0x00,0x06}),
				    new Content ("0x55D",_length:16,						new byte[] { 0x05,0x5D}),
				    new Content ("Talker Mac Address (byte0-3)",_length:32 ),
				    new Content ("Talker Mac Address (byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("Stream ID High Word",_length:32),
				    new Content ("Stream ID Low Word",_length:32 ),
				    new Content ("CRC",_length:32 )
			    }));
            _ReceiveFormats.Add(new Format("Remove AVB Talker Stream (one sided)",
                new Content[]
			    {
				    new Content (_length:2 ),
				    new Content ("0x02",_length:14,						new byte[] { 0x00,0x02}),
				    new Content ("Error Code",_length:16 ),
				    new Content ("CRC",_length:32 )
			    }
			    ));

            _SendFormats.Add(new Format("Remove AVB Listener Stream (one sided)",
                new Content[]
			    {
				    new Content (_length:2 ),
				    new Content ("0x06",_length:14	,					new byte[] { 0x00,0x06}),
				    new Content ("0x563",_length:16,						new byte[] { 0x05,0x63}),
				    new Content ("Listener Mac Address (byte0-3)",_length:32 ),
				    new Content ("Listener Mac Address (byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("Stream ID High Word",_length:32 ),
				    new Content ("Stream ID Low Word",_length:32 ),
				    new Content ("CRC",_length:32 )
			    }));
            _ReceiveFormats.Add(new Format("Remove AVB Listener Stream (one sided)",
                new Content[]
			    {
				    new Content (_length:2 ),
				    new Content ("0x02",_length:14,						new byte[] { 0x00,0x02}),
				    new Content ("Error Code",_length:16 ),
				    new Content ("CRC",_length:32 )
			    }
			    ));

            // Four header bytes, then a CRC over those four bytes, then a 6-byte source MAC
            // outside the checksum.
            _SendFormats.Add(new Format("Get Ethernet Status",
                new Content[]
			    {	
				    new Content (_length:2 ),
				    new Content ("0x02",_length:14	,					new byte[] { 0x00,0x02}),
				    new Content ("0x551",_length:16,						new byte[] { 0x05,0x51}),
				    new Content ("CRC",_length:32 ),
				    new Content ("Source MAC",_length:48 )
			    }));
            _ReceiveFormats.Add(new Format("Get Ethernet Status",
                new Content[]
			    {	
				    new Content ("0x551",_length:16,						new byte[] { 0x05,0x51}),
				    new Content ("0x5a1",_length:16,						new byte[] { 0x05,0xa1}),
				    new Content ("Destination MAC Address",_length:64 ),
				    new Content (_length:2 ),
				    new Content ("0x04",_length:14 	,					new byte[] { 0x00,0x04}),
				    new Content ("Error Code",_length:16 ),
				    new Content ("Ethernet Status",_length:32 ),
				    new Content ("IP address (3-0)",_length:32 ),
				    new Content ("CRC",_length:32 ),
                    new Content ("Source MAC", _length:48 )
			    }));
				
            // Carries one 32-bit value; the CRC covers the 8 bytes before it.
            _SendFormats.Add(new Format("Interrupt Control",
                new Content[]
			    {	
				    new Content (_length:2 ),
				    new Content ("0x03",_length:14 ,						new byte[] { 0x00,0x03}),
				    new Content ("0x783",_length:16 ,					new byte[] { 0x07,0x83}),
				    new Content ("Interrupt Control",_length:32),
				    new Content ("CRC",_length:32 )
			    }));
            _ReceiveFormats.Add(new Format("Interrupt Control",
                new Content[]
			    {	
				    new Content (_length:2 ),
				    new Content ("0x02",_length:14,						new byte[] { 0x00,0x02}),
				    new Content ("Error Code",_length:16 ),
				    new Content ("CRC",_length:32 )
			    }));
				
            // The field named "0x00" has no Values, so its 8 bytes must be filled before
            // ToByteArray.
            _SendFormats.Add(new Format("Clear Module List",
                new Content[]
			    {
				    new Content (_length:2 ),
				    new Content ("0x04",_length:14 ,						new byte[] { 0x00,0x04}),
				    new Content ("0x554",_length:16,						new byte[] { 0x05,0x54}),
				    new Content ("0x00",_length:64 ),
				    new Content ("CRC",_length:32 )
			    }
                ));
            _ReceiveFormats.Add(new Format("Clear Module List",
                new Content[]
			    {
				    new Content (_length:2 ),
				    new Content ("0x02",_length:14,						new byte[] { 0x00,0x02}),
				    new Content ("Error Code",_length:16 ),
				    new Content ("CRC",_length:32 )
			    }
                ));

            // No receive template has this name. Its replies are the notification layouts below,
            // so matching them needs their names in the list given to GetValidFormats.
            _SendFormats.Add(new Format("Get Notification Package",
                new Content[]
			    {	
				    new Content (_length:2 ),
				    new Content ("0x02",_length:14,						new byte[] { 0x00,0x02}),
				    new Content ("0x781",_length:16,						new byte[] { 0x07,0x81}),
				    new Content ("CRC",_length:32 )
			    }));
            // Starts with two 1-bit fields instead of one 2-bit field. The fixed value 0x05A2 sets
            // it apart from Module Updated, which has the same layout with 0x05A3.
            _ReceiveFormats.Add(new Format("New Module Connected",
                new Content[]
			    {
				    new Content ("NB",_length:1 ),
				    new Content (_length:1 ),
				    new Content ("Message BitLength",_length:14 ),
				    new Content ("Error Code",_length:16 ),
				    new Content ("AVB type",_length:16 ),
				    new Content ("0x5a2",_length:16,						new byte[] { 0x05,0xa2}),
				    new Content ("Mac address (byte0-3)",_length:32 ),
				    new Content ("Mac address(byte4-5)",_length:16 ),
				    new Content ("AVB group",_length:8 ),
				    new Content ("Sampling rate",_length:8 ),
				    new Content ("IP address (3-0)",_length:32 ),
				    new Content ("Firmware version",_length:32 ),
				    new Content ("Max Out Stream",_length:8 ),
				    new Content ("Max In Stream",_length:8 ),
				    new Content ("Current Out Stream",_length:8 ),
				    new Content ("Current In Stream",_length:8 ),
				    new Content ("Out Channel",_length:8 ),
				    new Content ("In Channel",_length:8 ),
				    new Content ("Max Channel out",_length:8 ),
				    new Content ("Current Channel out",_length:8 ),
					new Content ("BitLength of hostname in byte",_length:32),
					new Content ("Hostname"),
				    new Content ("CRC",_length:32 )
			    }
                ));

            _ReceiveFormats.Add(new Format("Module Updated",
                new Content[]
			    {
				    new Content ("NB",_length:1 ),
				    new Content (_length:1 ),
				    new Content ("Message BitLength",_length:14 ),
				    new Content ("Error Code",_length:16 ),
				    new Content ("AVB type",_length:16 ),
				    new Content ("0x5a3",_length:16,						new byte[] { 0x05,0xa3}),
				    new Content ("Mac address (byte0-3)",_length:32 ),
				    new Content ("Mac address(byte4-5)",_length:16 ),
				    new Content ("AVB group",_length:8 ),
				    new Content ("Sampling rate",_length:8 ),
				    new Content ("IP address (3-0)",_length:32 ),
				    new Content ("Firmware version",_length:32 ),
				    new Content ("Max Out Stream",_length:8 ),
				    new Content ("Max In Stream",_length:8 ),
				    new Content ("Current Out Stream",_length:8 ),
				    new Content ("Current In Stream",_length:8 ),
				    new Content ("Out Channel",_length:8 ),
				    new Content ("In Channel",_length:8 ),
				    new Content ("Max Channel out",_length:8 ),
				    new Content ("Current Channel out",_length:8 ),
					new Content ("BitLength of hostname in byte",_length:32),
					new Content ("Hostname"),
				    new Content ("CRC",_length:32 )
			    }
                ));

            // Shorter notification with the fixed value 0x05A4 and no variable fields.
            _ReceiveFormats.Add(new Format("Module Removed",
                new Content[]
			    {	
				    new Content ("NB",_length:1 ),
				    new Content (_length:1 ),
				    new Content ("Message BitLength",_length:14 ),
				    new Content ("Error Code",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("0x5a4",_length:16,						new byte[] { 0x05,0xa4}),
				    new Content ("Mac address (byte0-3)",_length:32),
				    new Content ("Mac address(byte4-5)",_length:16 ),
				    new Content (_length:16 ),
				    new Content ("CRC",_length:32 )
			    }
                ));


            // Fixed 72-byte layout (576 bits) with no variable fields and one constant, 0x05A0.
            // Its 8-bit Checksum is read like any data field, since Validate checks no sums.
            _ReceiveFormats.Add(
                new Format("Discovery Packet", 
                    new Content[] {
						new Content (_length:2),  
						new Content("Message BitLength",_length:14 ),
						new Content("0x5a0",_length:16,					    new byte[] { 0x05,0xA0}),
						new Content("AVB Status",_length:16 ),
						new Content("Source MAC Address",_length:48),
						new Content("Group ID",_length:8),
						new Content("Sampling Rate",_length:8),
						new Content("IP Address",_length:32),
						new Content("Firmware version",_length:32),
						new Content("Max Out Stream",_length:8),
						new Content("Max In Stream",_length:8),
						new Content("Current Out Stream",_length:8),
						new Content("Current In Stream",_length:8),
						new Content("Out Channel",_length:8),
						new Content("In Channel",_length:8),
						new Content("Max Channel out",_length:8),
						new Content("Current Channel out",_length:8),
						new Content("Checksum",_length:8),
						new Content("Running Time",_length:32),
						new Content("Name Length",_length:8),
						new Content("Name",_length:8*20),
						new Content("Group Name Length",_length:8),
						new Content("Group Name",_length:8*15)
                    }
                    )
                );


            // Set apart from the next variant only by the fixed length word, 0x0008 against
            // 0x000B; this one is 36 bytes long.
            _ReceiveFormats.Add(
                new Format("UDP Packet 0x5a6 8",
                    new Content[] {
						new Content (_length:2),
						new Content("Message BitLength",_length:14,				new byte[] { 0x00, 0x08}),
						new Content("0x5a6",_length:16,					    new byte[] { 0x05, 0xA6}),
						new Content("Data1",_length:64),
						new Content("MAC Address1",_length:48),
						new Content("Data2",_length:16),
						new Content("MAC Address2",_length:48),
						new Content("Data3",_length:32),
						new Content("MAC Address3",_length:48),
                    }
                    )
                );


            // 50 bytes long. Only one of the two variants can match a given message, because their
            // fixed length words differ.
            _ReceiveFormats.Add(
                new Format("UDP Packet 0x5a6 11",
                    new Content[] {
						new Content (_length:2),
						new Content("Message BitLength",_length:14,				new byte[] { 0x00, 0x0B}),
						new Content("0x5a6",_length:16,					    new byte[] { 0x05, 0xA6}),
						new Content("Data1",_length:64),
						new Content("MAC Address1",_length:48),
						new Content("Data2",_length:16),
						new Content("MAC Address2",_length:48),
						new Content("MAC Address3",_length:48),
						new Content("Data3",_length:16),
						new Content("MAC Address4",_length:48),
						new Content("Data4",_length:32),
						new Content("MAC Address5",_length:48),
                    }
                    )
                );




        }


        /// <summary>
        /// Returns a fresh copy of the first send template with this name, or null if there is
        /// none. Each top-level field is rebuilt from its Name, BitLength and a copied Values
        /// array, so filling values or computing the CRC on the copy leaves the template unchanged.
        /// </summary>
        public Format GetSendFormat(string _name)
        {
            foreach (Format _format in _SendFormats)
            {
                if (_format.Name == _name)
                {
                    Content[] _contents = new Content[_format.Contents.Length];
                    for (int _index = 0; _index < _format.Contents.Length; _index++)
                    {
                        byte[] _values = null;
                        if (_format.Contents[_index].Values != null)
                        {
                            // Copies the bytes so the copy and the template do not share a Values
                            // array.
                            _values = new byte[_format.Contents[_index].Values.Length];
                            for (int _value_index = 0; _value_index < _format.Contents[_index].Values.Length; _value_index++)
                            {
                                _values[_value_index] = _format.Contents[_index].Values[_value_index];
                            }
                        }
                        _contents[_index] = new Content(_format.Contents[_index].Name, _format.Contents[_index].BitLength, _values);
                    }
                    // Passing null leaves the copy with an empty SubFormats list.
                    return new Format(_format.Name, _contents, null);
                }
            }
            return null;
        }

        /// <summary>
        /// Parses as many consecutive messages from _data as possible, using only the named
        /// templates, and returns them in order; on return _data holds the unparsed rest.
        /// </summary>
        public List<Format> GetValidFormats(ref byte[] _data, List<string> _format_names)
        {
            List<Format> _validated_formats = new List<Format>();
            // Each pass can match one send template and then one receive template; the loop ends
            // when the data is used up or when neither list matches.
            while (_data.Length != 0)
            {
                bool _loop_ctrl = false;
                // Send templates are tried first, in list order, and the first match wins.
                foreach (Format _format in _SendFormats)
                {
                    if (!_format_names.Contains(_format.Name))
                    {
                        continue;
                    }

                    // Validate works on a copy of the reference, so a failed attempt leaves _data
                    // pointing at the unconsumed bytes.
                    byte[] _tmp = _data;
                    Format _validate = _format.Validate(ref _tmp);

                    if (_validate != null)
                    {
                        _loop_ctrl = true;
                        // The consumed data is committed only on success.
                        _data = _tmp;
                        _validated_formats.Add(_validate);
                        break;
                    }
                }

                // Receive templates are tried against what is left after a send match, so one pass
                // may consume two messages.
                foreach (Format _format in _ReceiveFormats)
                {
                    if (!_format_names.Contains(_format.Name))
                    {
                        continue;
                    }

                    byte[] _tmp = _data;
                    Format _validate = _format.Validate(ref _tmp);

                    if (_validate != null)
                    {
                        _loop_ctrl = true;
                        _data = _tmp;
                        _validated_formats.Add(_validate);
                        break;
                    }
                }

                // Stops when nothing matched, leaving unrecognised bytes in _data; with an empty
                // name list the result is empty at once.
                if (_loop_ctrl == false)
                {
                    break;
                }

            }

            return _validated_formats;

        }


    }
}
