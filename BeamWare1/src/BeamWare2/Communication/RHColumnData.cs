/*
 * Holds one column's configuration (identity, array placement, position and angles, label and beam
 * lobes) and converts it between three forms: a 128-byte hardware block that may be followed by a
 * 128-byte high-pass block, an ini section, and a copy built from an RHColumn.
 * LoadFromHardwareData and Encode use the same field offsets, a four-byte timestamp followed by a
 * CRC, and an escape step that removes zero bytes from the block; newer versions also remove
 * carriage-return bytes. Lobe words and high-pass indices are delegated to RHColumnDataLobe.
 * GetChecksum runs Encode, so the checksum that writeToIni stores and ValueEquals compares is
 * derived from the encoded content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AMS.Profile;
using BeamWare2.Objects;
using System.IO.Ports;


namespace BeamWare2.Communication
{
    public class RHColumnData
    {

        #region Member Variables

        /// <summary>
        /// Set only by loadFromIni, from the stored value or -1 when the key is missing; every
        /// other path leaves it 0.
        /// </summary>
        public long Checksum;
        public float X;
        public float Y;
        public float Z;
        /// <summary>
        /// H, V and R are degrees; the hardware block stores them as signed 16-bit counts of 0.0001
        /// radian, so roughly ±187.7° (32767 × 0.0001 rad) is the representable range.
        /// </summary>
        public float H;
        public float V;
        public float R;
        /// <summary>
        /// Stays DateTime.MinValue until LoadFromHardwareData decodes a block; Clone and
        /// loadFromIni don't set it.
        /// </summary>
        public DateTime Timestamp;

        /// <summary>
        /// Not part of the hardware block or ini section; only the RHColumn constructor, Clone and
        /// FIRTestValuesEquals touch it.
        /// </summary>
        internal List<Int32> FIRTestValues;

        /// <summary>
        /// Zero means unset (see IsInitialized); IdentifierStr formats it for display.
        /// </summary>
        public uint Identifier = 0;
        public RHColumnType ColumnType = RHColumnType.Unknown;
        public uint ArrayID = 0;
        private string arrayLabel = "noname";
        /// <summary>
        /// Packed into 3 bits (0–7) for array types below 30 and into 4 bits (0–15) for types 30
        /// and above.
        /// </summary>
        public int PosInArray = 0;
        /// <summary>
        /// Types below 30 fit the 5-bit field of version 1.x blocks; from 30 upward Encode switches
        /// to the version 2 layout, where the type is 30 + sub × 16 + the low nibble of byte 6.
        /// </summary>
        public RHArrayType ArrayType = RHArrayType.Undefined;
        /// <summary>
        /// -1 until assigned; writeToIni names its ini section "HWID_" plus this number and
        /// loadFromIni reads it back from that name.
        /// </summary>
        public int HardwareID = -1;
        public string COMPort = "";
        public bool IsCompatible = true;
        public List<RHColumnDataLobe> lobes = new List<RHColumnDataLobe>();

        #endregion

        #region C'tor

        public RHColumnData()
        {
            Identifier = 0;
            PosInArray = 0;
            HardwareID = -1;
            ArrayType = RHArrayType.Undefined;
            ArrayID = 0;
            ColumnType = RHColumnType.Unknown;
            X = 0;
            Y = 0;
            Z = 0;
            V = 0;
            H = 0;
            R = 0;
            // Overrides the field initializer's true; the RHColumn constructor then copies the
            // real value, while the byte-array constructor skips this constructor and keeps true.
            IsCompatible = false;
            ArrayLabel = "noname";
            Checksum = 0;
            lobes = new List<RHColumnDataLobe>();
            Timestamp = DateTime.MinValue;
            FIRTestValues = new List<Int32>();
        }

        /// <summary>
        /// Starts from the defaults above, then copies identity from basis; placement, angles,
        /// label and lobes are copied only when basis has an Array, otherwise they keep the
        /// defaults.
        /// </summary>
        public RHColumnData(RHColumn basis)
            : this()
        {
            this.Identifier = basis.Identifier;
            this.PosInArray = basis.PosInArray;
            this.HardwareID = basis.HardwareID;
            this.COMPort = basis.COMPort;
            this.ColumnType = basis.ColumnType;
            this.IsCompatible = basis.IsCompatible;
            if (basis.Array != null)
            {
                this.ArrayType = basis.Array.ArrayType;
                this.ArrayID = basis.Array.ID;
                this.X = basis.Array.X;
                this.Y = basis.Array.Y;
                this.Z = basis.Array.Z;
                this.H = basis.Array.H;
                this.V = basis.Array.V;
                this.R = basis.Array.R;
                this.ArrayLabel = basis.Array.Description;
                // Lobes are cloned rather than shared, so later edits here don't change the lobes
                // of basis's array.
                lobes.Clear();
                for (int i = 0; i < basis.Array.Lobes.Count; i++)
                {
                    lobes.Add(basis.Array.Lobes[i].Clone());
                }
            }
            // A new list, so this object and basis can change their FIR values independently.
            this.FIRTestValues = new List<Int32>(basis.OfflineFIRTestValues);
        }

        public RHColumnData(byte[] fromHardware)
        {
            // Only the FIR test values are set here; the default constructor would also mark the
            // column incompatible, which would keep it from being initialized.
            FIRTestValues = new List<Int32>();
            // The result is ignored; when the block is rejected Identifier stays 0, so
            // IsInitialized reports false.
            LoadFromHardwareData(fromHardware);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Works in three steps: undoes the escape bytes in place, verifies the CRC, then reads the
        /// fields. It returns false for an unknown version or a CRC mismatch, with no field
        /// assigned but the array already unescaped. Byte 5 holds the version, high nibble main and
        /// low nibble sub, so 0x12 is 1.2. At least 128 bytes are required; a 256-byte array also
        /// carries high-pass indices.
        /// </summary>
        public bool LoadFromHardwareData(byte[] fromHardware)
        {
            byte main = (byte)(fromHardware[5] >> 4);
            byte sub = (byte)(fromHardware[5] & 0x0F);
            int checksumPos = 118;


            // Version 1.0 uses one escape byte, at 127, standing for 0x00; its timestamp is at
            // 119–122 and its CRC follows at 123.
            if (main == 1 && sub == 0)
            {
                //version 1.0
                byte zeroEscape = fromHardware[127];
                for (int i = 0; i < 127; i++)
                {
                    if (fromHardware[i] == zeroEscape)
                        fromHardware[i] = 0x00;
                }
                checksumPos = 119;
            }
            else if ((main == 1 && (sub == 1 || sub == 2)) ||
                main > 1)
            {
                //version 1.1, 1.2, 2.0...
                byte zeroEscape = fromHardware[126];
                // Versions 1.1, 1.2 and 2.x keep a zero escape at 126 and a carriage-return escape
                // at 127; the timestamp is at 118–121 and the CRC follows at 122.
                byte crEscape = fromHardware[127];
                // Only bytes 0–125 are restored, because 126 and 127 hold the escape values
                // themselves.
                for (int i = 0; i < 126; i++)
                {
                    if (fromHardware[i] == zeroEscape)
                        fromHardware[i] = 0x00;
                    else if (fromHardware[i] == crEscape)
                        fromHardware[i] = 13; // 0x0d = 13
                }
                checksumPos = 118;
            }
            else
                return false;


            // The CRC covers bytes 0 to checksumPos − 1, everything before the timestamp, and is
            // stored right after the four timestamp bytes.
            byte[] checksum = getChecksum(fromHardware, 0, checksumPos);
            // make sure all checksum bytes are the same:
            for (int i = 0; i < checksum.Length; i++)
            {
                if (checksum[i] != fromHardware[checksumPos + 4 + i])
                    return false;
            }

            // Layout: identifier 0–3, column type 4, version 5, position/type 6, array ID 7–10,
            // X/Y/Z floats 11–22, H/V/R 23–28, lobe count 29, lobe words from 30.
            Identifier = BitConverter.ToUInt32(fromHardware, 0);
            ColumnType = (RHColumnType)fromHardware[4];
            // Version 2 packs the position into the high nibble and a type offset into the low
            // nibble, and sub selects a block of 16 types; sub 1 with low nibble 1 gives type 30 +
            // 16 + 1 = 47.
            if (main == 2)
            {
                //IC LIVE
                PosInArray = fromHardware[6] >> 4;
                byte j = (byte)(fromHardware[6] & 0x0F);
                int i = sub * 16;
                ArrayType = (RHArrayType)(30 + i + j);
            }
            else
            {
                // Version 1.x packs the position into the top 3 bits and the type into the low 5
                // bits; byte 0x43 gives position 2 and type 3.
                PosInArray = fromHardware[6] >> 5;
                ArrayType = (RHArrayType)(fromHardware[6] & 0x1F);
            }
            ArrayID = BitConverter.ToUInt32(fromHardware, 7);
            X = BitConverter.ToSingle(fromHardware, 11);
            Y = BitConverter.ToSingle(fromHardware, 15);
            Z = BitConverter.ToSingle(fromHardware, 19);

            Int16 h = BitConverter.ToInt16(fromHardware, 23);
            Int16 v = BitConverter.ToInt16(fromHardware, 25);
            Int16 r = BitConverter.ToInt16(fromHardware, 27);
            // Converts 0.0001-radian steps to degrees; 15708 gives 1.5708 rad, about 90.0°.
            H = (float)(h * 0.0001 * 180 / Math.PI);
            V = (float)(v * 0.0001 * 180 / Math.PI);
            R = (float)(r * 0.0001 * 180 / Math.PI);

            // Each lobe is one 32-bit word decoded with this block's version, because the angle
            // scale differs between versions.
            int numLobes = fromHardware[29];
            lobes = new List<RHColumnDataLobe>();
            for (int i = 0; i < numLobes; i++)
            {
                uint coded = BitConverter.ToUInt32(fromHardware, 30 + i * 4);
                lobes.Add(new RHColumnDataLobe(coded, main, sub));
            }



            // With 3 lobes the words occupy 30–41 and the label starts at 42.
            int LabelStartsAt = 30 + numLobes * 4;

            string label = "";
            // The label ends at the timestamp or at the first zero byte; each byte becomes one
            // char, so only single-byte characters survive a round trip.
            for (int i = LabelStartsAt; i < checksumPos; i++)
            {
                if (fromHardware[i] == 0x00)
                    break;
                label += ((Char)fromHardware[i]).ToString();
            }
            ArrayLabel = label;

            // The stored value counts whole seconds from the Ticks2006 reference; adding the
            // reference back and multiplying by 10^7 gives DateTime ticks.
            Timestamp =
                new DateTime(
                    10000000L*(BitConverter.ToUInt32(fromHardware,
                                                     checksumPos) + Ticks2006));

            // A 256-byte block carries one high-pass index per lobe from byte 128, ended by 0xFF.
            // The indices are applied only when their count equals the lobe count and is nonzero;
            // otherwise every lobe keeps its default of -1.
            if (fromHardware.Length == 256)
            {
                //High Pass Filter
                int filled = 0;
                for (int i = 128; i < 256; i++)
                {
                    if (fromHardware[i] != 255)
                        ++filled;
                    else
                        break;
                }
                if (filled == lobes.Count && filled > 0)
                {
                    //load
                    for (int i = 0; i < filled; i++)
                    {
                        lobes[i].HighPassFrequencyIndex = fromHardware[128 + i];
                        // Encode writes 254 for "no high-pass" because 255 is read as the end
                        // marker; here it becomes -1 again.
                        if (lobes[i].HighPassFrequencyIndex == 254)
                            lobes[i].HighPassFrequencyIndex = -1;

                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Eight hex digits split into byte pairs. Colons are inserted right to left so earlier
        /// positions don't shift: 0x1A2B3C4D becomes 1A2B3C:4D, then 1A2B:3C:4D, then 1A:2B:3C:4D.
        /// </summary>
        public string IdentifierStr 
        { 
            get {
                string ret = String.Format("{0:X8}", Identifier);
                ret = ret.Insert(6, ":");
                ret = ret.Insert(4, ":");
                ret = ret.Insert(2, ":");
                return ret;
            } 
        }

        #region Encode
        /// <summary>
        /// Builds a version 1.0 block. Fields come in the same order as in Encode, but byte 6
        /// always uses the 3+5-bit layout, the label pads to offset 119, the timestamp occupies
        /// 119–122, the CRC starts at 123, and only zero bytes are escaped, through byte 127.
        /// </summary>
        public byte[] EncodeV10()
        {
            List<byte> temp = new List<byte>();
            temp.AddRange(BitConverter.GetBytes(Identifier));
            temp.Add((byte)ColumnType);
            byte version = (1 * 16) + 0;
            temp.Add(version);

            temp.Add((byte)((PosInArray << 5) + ((int)ArrayType)));
            temp.AddRange(BitConverter.GetBytes(ArrayID));
            temp.AddRange(BitConverter.GetBytes(this.X));
            temp.AddRange(BitConverter.GetBytes(this.Y));
            temp.AddRange(BitConverter.GetBytes(this.Z));

            // Degrees back to rounded 0.0001-radian steps; 90° gives 15708.
            Int16 h = (Int16)Math.Round(this.H * Math.PI / 180 * 10000);
            Int16 v = (Int16)Math.Round(this.V * Math.PI / 180 * 10000);
            Int16 r = (Int16)Math.Round(this.R * Math.PI / 180 * 10000);

            temp.AddRange(BitConverter.GetBytes(h));
            temp.AddRange(BitConverter.GetBytes(v));
            temp.AddRange(BitConverter.GetBytes(r));

            temp.Add((byte)lobes.Count);
            for (int i = 0; i < lobes.Count; i++)
            {
                temp.AddRange(BitConverter.GetBytes(lobes[i].GetCodedData()));
            }

            char[] theChars = ArrayLabel.ToCharArray();
            Int32 temp2 = temp.Count;
            // Label bytes fill the gap up to offset 119, padded with zeros; a longer label is cut
            // at the gap's end.
            for (int i = 0; i < (119 - temp2); i++)
            {
                if (theChars.Length > i)
                    temp.Add((byte)theChars[i]);
                else
                    temp.Add((byte)0);
            }

            // Seconds since the Ticks2006 reference, wrapped into 31 bits.
            uint ticks =
                (uint) (((DateTime.Now.Ticks / 10000000L) - Ticks2006)
                        % 0x80000000);
            temp.AddRange(BitConverter.GetBytes(ticks));

            byte[] final = new byte[128];

            for (int i = 0; i < final.Length; i++)
            {
                final[i] = (byte)(0);    // set all to "0"
            }
            temp.CopyTo(final);
            // The CRC covers bytes 0–118 and is placed after the timestamp, at 123.
            byte[] csum = getChecksum(final, 0, 119);
            for (int i = 0; i < csum.Length; i++)
            {
                final[123 + i] = csum[i];
            }

            // The escape is the smallest value from 1–129 that doesn't occur in bytes 0–126; 127
            // bytes hold at most 127 distinct values, so at least two candidates remain and
            // possibles[0] always exists.
            List<byte> possibles = new List<byte>();
            for (byte i = 1; i < 130; i++)
            {
                possibles.Add(i);
            }
            for (int i = 0; i < 127; i++)
            {
                possibles.Remove(final[i]);
            }
            for (int i = 0; i < 127; i++)
            {
                if (final[i] == 0x00)
                    final[i] = possibles[0];
            }
            // LoadFromHardwareData reads the escape from byte 127 and turns each occurrence back
            // into 0x00.
            final[127] = possibles[0];

            return final;
        }

        /// <summary>
        /// Builds a version 1.2 block, or a 2.x block when ArrayType is 30 or more, and appends a
        /// 128-byte high-pass block when includeHPF is true; LoadFromHardwareData reads both back.
        /// </summary>
        public byte[] Encode(bool includeHPF)
        {
            List<byte> temp = new List<byte>();
            temp.AddRange(BitConverter.GetBytes(Identifier));
            temp.Add((byte)ColumnType);
            byte version = (1*16) + 2;
            // From type 30 upward the sub version is (type − 30) / 16; type 47 gives version 0x21,
            // and byte 6 then holds the offset 47 − 30 − 16 = 1 in its low nibble.
            if ((int)ArrayType >= 30)
            {
                version = 2*16;
                version += (byte)(((int)ArrayType - 30)/16);
            }
            temp.Add(version);


            if ((version & 0xF0) == 0x20)
            {
                //ICLIVE
                int off = (int)ArrayType - 30 - ((version & 0x0F)*16);
                temp.Add((byte)((PosInArray << 4) + (byte)off));
            }
            else
            {
                temp.Add((byte)((PosInArray << 5) + ((int)ArrayType)));
            }
            temp.AddRange(BitConverter.GetBytes(ArrayID));
            temp.AddRange(BitConverter.GetBytes(this.X));
            temp.AddRange(BitConverter.GetBytes(this.Y));
            temp.AddRange(BitConverter.GetBytes(this.Z));

            Int16 h = (Int16)Math.Round(this.H * Math.PI/180*10000);
            Int16 v = (Int16)Math.Round(this.V * Math.PI/180*10000);
            Int16 r = (Int16)Math.Round(this.R * Math.PI/180*10000);

            temp.AddRange(BitConverter.GetBytes(h));
            temp.AddRange(BitConverter.GetBytes(v));
            temp.AddRange(BitConverter.GetBytes(r));

            byte numLobes = (byte)lobes.Count;
            temp.Add(numLobes);
            for (int i = 0; i < numLobes; i++)
            {
                temp.AddRange(BitConverter.GetBytes(lobes[i].GetCodedData()));
            }


            char[] theChars = ArrayLabel.ToCharArray();
            Int32 temp2 = temp.Count;
            // The label is padded up to offset 118, where the timestamp begins.
            for (int i = 0; i < (118 - temp2); i++)
            {
                if (theChars.Length > i)
                    temp.Add((byte) theChars[i]);
                else
                    temp.Add((byte)0);
            }


            uint ticks =
                (uint) (((DateTime.Now.Ticks/10000000L) - Ticks2006)
                        %0x80000000);
            temp.AddRange(BitConverter.GetBytes(ticks));



            byte[] final = new byte[128];


            for (int i = 0; i < final.Length; i++)
            {
                final[i] = (byte) (0); // set all to "0"
            }
            temp.CopyTo(final);
            // The CRC covers bytes 0–117 and is placed after the timestamp, at 122.
            byte[] csum = getChecksum(final, 0, 118);
            for (int i = 0; i < csum.Length; i++)
            {
                final[122 + i] = csum[i];
            }

            // Two escapes are needed, and 13 is dropped from the candidates so a carriage return
            // never becomes one. With 128 candidates and 126 bytes, at least two remain:
            // possibles[0] replaces zeros and possibles[1] replaces 13.
            List<byte> possibles = new List<byte>();
            for (byte i = 1; i < 130; i++)
            {
                possibles.Add(i);
            }
            possibles.Remove(13);
            for (int i = 0; i < 126; i++)
            {
                possibles.Remove(final[i]);
            }
            for (int i = 0; i < 126; i++)
            {
                if (final[i] == 0x00)
                    final[i] = possibles[0];
                if (final[i] == 13)
                    final[i] = possibles[1];
            }
            // The escapes go to 126 and 127, where the decoder reads them.
            final[126] = possibles[0];
            final[127] = possibles[1];

            // One byte per lobe, the rest 0xFF as terminator; an index of -1 casts to 255 and is
            // written as 254, so it doesn't end the list early.
            if (includeHPF)
            {
                byte[] finalHPF = new byte[128];
                for (int i = 0; i < 128; i++)
                {
                    finalHPF[i] = 0xFF;
                }

                for (int i = 0; i < lobes.Count; i++)
                {
                    finalHPF[i] = (byte) lobes[i].HighPassFrequencyIndex;
                    if (finalHPF[i] == 255)
                        finalHPF[i] = 254;
                }


                byte[] complete = new byte[final.Length + finalHPF.Length];
                final.CopyTo(complete, 0);
                finalHPF.CopyTo(complete, final.Length);
                return complete;
            }
            return final;
        }

        /// <summary>
        /// Writes each lobe's focal point as X then Y floats, 8 bytes per lobe, into a 256-byte
        /// buffer filled with 0xFF after the last point; DecodeFP reads the same layout.
        /// </summary>
        public byte[] EncodeFP()
        {
            List<byte> temp = new List<byte>();

            foreach(RHColumnDataLobe lobe in lobes)
            {
                temp.AddRange(BitConverter.GetBytes(lobe.FocalPointX));
                temp.AddRange(BitConverter.GetBytes(lobe.FocalPointY));
            }

            byte[] final = new byte[256];
            for (int i = 0; i < final.Length; i++)
            {
                final[i] = (byte)(255);
            }
            temp.CopyTo(final);
            return final;
        }

        /// <summary>
        ///  This decodes the Focal Point data from the respective buffers.
        ///  Those will be 8 bytes each, representing one focal point,
        ///  after which 0xFF bytes indicate, that no further Focal Points are used.
        ///  
        ///  This will only be decoded, if there already are lobes present.
        /// </summary>
        /// <param name="fpBytes">Array of Length 256, containing the bytes for the Focal Points</param>
        public void DecodeFP(byte[] fpBytes)
        {
            if (lobes != null)
            {
                for (int i = 0; i < lobes.Count; i++)
                {
                    // Any 0xFF among a lobe's 8 bytes ends decoding, so this lobe and all later
                    // ones keep their focal points, including one whose float bytes happen to
                    // contain 0xFF.
                    if (fpBytes[0 + 8 * i] == 0xFF || fpBytes[1 + 8 * i] == 0xFF
                        || fpBytes[2 + 8 * i] == 0xFF || fpBytes[3 + 8 * i] == 0xFF
                        || fpBytes[4 + 8 * i] == 0xFF || fpBytes[5 + 8 * i] == 0xFF
                        || fpBytes[6 + 8 * i] == 0xFF || fpBytes[7 + 8 * i] == 0xFF)
                    {
                        break;
                    }

                    byte[] x = new byte[4] {
                        fpBytes[0+8*i], fpBytes[1+8*i], fpBytes[2+8*i], fpBytes[3+8*i]
                    };
                    byte[] y = new byte[4] {
                        fpBytes[4+8*i], fpBytes[5+8*i], fpBytes[6+8*i], fpBytes[7+8*i]
                    };

                    lobes[i].FocalPointX = BitConverter.ToSingle(x, 0);
                    lobes[i].FocalPointY = BitConverter.ToSingle(y, 0);
                        
                }
            }
            else
            {
                // With no lobe list the buffer is ignored and an empty list is created.
                lobes = new List<RHColumnDataLobe>();

            }

        }

        #endregion

        #region Static Methods
        /// <summary>
        /// Copies length bytes starting at start into a new array and returns its CRC32 hash bytes;
        /// creating the CRC object is retried, discarding any exception, until it succeeds.
        /// </summary>
        public static byte[] getChecksum(byte[] encodedData, int start, int length)
        {
            byte[] temp = (new byte[length]);
            for (int i = 0; i < length; i++)
                temp[i] = encodedData[i + start];
            BwBase.CRC32 c;
            while (true)
            {
                try
                {
                    c = new BwBase.CRC32();
                    break;
                }
                catch
                {

                }

            }
            byte[] hash = c.ComputeHash(temp);
            c.Clear();

            return hash;
        }
        #endregion

        #region Accessors

        public string ArrayLabel
        {
            get { return arrayLabel; }
            set { arrayLabel = value; }
        }

        #endregion

        /// <summary>
        /// Reads a section written by writeToIni; the section name must be "HWID_" followed by the
        /// number, so "HWID_3" gives 3. Only Identifier and ArrayID fall back to 0 on bad values;
        /// any other unparsable value throws. Timestamp and FIR test values are not read.
        /// </summary>
        public void loadFromIni(Ini theIni, string section)
        {
            this.HardwareID = Int32.Parse(section.Substring(5));
            try
            {
                Identifier = UInt32.Parse(theIni.GetValue(section, "Identifier", "0"));
            }
            catch
            {
                Identifier = 0;
            }
            try
            {
                ArrayID = UInt32.Parse(theIni.GetValue(section, "ArrayID", "0"));
            }
            catch
            {
                ArrayID = 0;
            }
            
            PosInArray = Int32.Parse(theIni.GetValue(section, "PosInArray", "0"));
            X = float.Parse(theIni.GetValue(section, "X", "0"));
            Y = float.Parse(theIni.GetValue(section, "Y", "0"));
            Z = float.Parse(theIni.GetValue(section, "Z", "0"));
            H = float.Parse(theIni.GetValue(section, "H", "0"));
            V = float.Parse(theIni.GetValue(section, "V", "0"));
            R = float.Parse(theIni.GetValue(section, "R", "0"));

            ArrayType = (RHArrayType)Int32.Parse(theIni.GetValue(section, "ArrayType", "0"));
            IsCompatible = (Int32.Parse(theIni.GetValue(section, "Compatible", "1")) == 1);
            ColumnType = (RHColumnType)Int32.Parse(theIni.GetValue(section, "ColumnType", "0"));
            ArrayLabel = theIni.GetValue(section, "ArrayLabel", "noname");
            Checksum = long.Parse(theIni.GetValue(section, "Checksum", "-1"));

            // A missing LobeCount gives one lobe; each lobe reads its own Beam[i] keys and keeps
            // its defaults for missing ones.
            int numLobes = Int32.Parse(theIni.GetValue(section, "LobeCount", "1"));
            lobes = new List<RHColumnDataLobe>();
            for (int i = 0; i < numLobes; i++)
            {
                RHColumnDataLobe lobe = new RHColumnDataLobe();
                lobe.loadFromIni(theIni, section, "Beam[" + i + "]");
                lobes.Add(lobe);
            }
        }


        /// <summary>
        /// Identifier 0 is the value left by the constructors and by a rejected hardware block.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return (Identifier != 0);
            }
        }

        /// <summary>
        /// CRC of bytes 0–117 of Encode(false), everything before the timestamp, packed with
        /// csum[0] most significant: bytes 01 02 03 04 give 0x01020304.
        /// </summary>
        private long GetChecksum()
        {
            byte[] csum = getChecksum(Encode(false), 0, 118);
            return ((csum[0] * 256 + csum[1]) * 256 + csum[2]) * 256L + csum[3];
        }

        /// <summary>
        /// Copies the configuration and FIR values and clones each lobe; Checksum and Timestamp
        /// keep the default constructor's 0 and MinValue.
        /// </summary>
        public RHColumnData Clone()
        {
            RHColumnData all = new RHColumnData();
            all.Identifier = this.Identifier;
            all.HardwareID = this.HardwareID;
            all.COMPort = this.COMPort;
            all.ArrayType = this.ArrayType;
            all.PosInArray = this.PosInArray;
            all.ArrayID = this.ArrayID;
            all.X = this.X;
            all.Y = this.Y;
            all.Z = this.Z;
            all.H = this.H;
            all.V = this.V;
            all.R = this.R;
            all.ColumnType = this.ColumnType;
            all.IsCompatible = this.IsCompatible;
            all.ArrayLabel = this.ArrayLabel;

            all.lobes = new List<RHColumnDataLobe>();
            for (int i = 0; i < lobes.Count; i++)
            {
                all.lobes.Add(lobes[i].Clone());
            }
            all.FIRTestValues = new List<Int32>(this.FIRTestValues);

            return all;
        }

        /// <summary>
        /// Removing the section first drops Beam[i] keys left over from an earlier, larger lobe
        /// count. Values use current-culture ToString, matching the Parse calls in loadFromIni.
        /// </summary>
        public void writeToIni(Ini theIni)
        {
            string hwid = "HWID_" + HardwareID;
            theIni.RemoveSection(hwid);
            theIni.SetValue(hwid, "Identifier", Identifier.ToString());
            theIni.SetValue(hwid, "PosInArray", PosInArray.ToString());
            theIni.SetValue(hwid, "X", X.ToString());
            theIni.SetValue(hwid, "Y", Y.ToString());
            theIni.SetValue(hwid, "Z", Z.ToString());
            theIni.SetValue(hwid, "H", H.ToString());
            theIni.SetValue(hwid, "V", V.ToString());
            theIni.SetValue(hwid, "R", R.ToString());
            theIni.SetValue(hwid, "ArrayType", ((int)ArrayType).ToString());
            theIni.SetValue(hwid, "ArrayID", ArrayID.ToString());
            theIni.SetValue(hwid, "Compatible", IsCompatible ? "1" : "0");
            theIni.SetValue(hwid, "ColumnType", ((int)ColumnType).ToString());
            theIni.SetValue(hwid, "ArrayLabel", ArrayLabel);
            theIni.SetValue(hwid, "Checksum", GetChecksum().ToString());

            theIni.SetValue(hwid, "LobeCount", lobes.Count);
            for (int i = 0; i < lobes.Count; i++)
            {
                lobes[i].writeToIni(theIni, hwid, "Beam[" + i + "]");
            }
        }


        /// <summary>
        /// True when the encoded content before the timestamp matches and the FIR values match in
        /// order; HardwareID, COMPort and IsCompatible are outside the block and aren't compared.
        /// </summary>
        public bool ValueEquals(RHColumnData data)
        {
            if (GetChecksum() != data.GetChecksum())
                return false;

            return FIRTestValuesEquals(this, data);
        }

        /// <summary>
        /// Lists of different length are unequal; otherwise the values are compared position by
        /// position.
        /// </summary>
        public static bool FIRTestValuesEquals(RHColumnData data1, RHColumnData data2)
        {
            if(data1.FIRTestValues.Count != data2.FIRTestValues.Count)
                return false;

            for (int i = 0; i < data1.FIRTestValues.Count; i++)
            {
                if (data1.FIRTestValues[i] != data2.FIRTestValues[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Names only the listed types; any other value, including Undefined, reads as "undef.".
        /// </summary>
        public string ArrayTypeStr
        {
            get
            {
                switch (ArrayType)
                {
                    case RHArrayType.IC8:
                        return "IC8";
                    case RHArrayType.IC16:
                        return "IC16";
                    case RHArrayType.IC24:
                        return "IC24";
                    case RHArrayType.IC32:
                        return "IC32";
                    case RHArrayType.IC168:
                        return "IC16/8";
                    case RHArrayType.IC3216:
                        return "IC32/16";
                    case RHArrayType.ICLive8:
                        return "ICLive";
                    case RHArrayType.ICLive16:
                        return "ICLive Dual";
                    default:
                        return "undef.";
                }
            }
        }

        #endregion
        public static readonly int[] FIRTestRegisters = new int[]{0, 0x0046, 0x008C, 0x00D2, 0x0118, 0x015E, 0x01A4, 0x01EA};
        /// <summary>
        /// Zero marks "not yet computed"; the computed value is nonzero.
        /// </summary>
        private static long ticks2006 = 0;
        /// <summary>
        /// Whole seconds from DateTime's zero point to the reference date in the getter, computed
        /// once; hardware timestamps and column identifiers count seconds from this point.
        /// </summary>
        public static long Ticks2006
        {
            get
            {
                if (ticks2006 == 0)
                {
                    DateTime startDate = new DateTime(2006, 8, 1);
                    ticks2006 = startDate.Ticks/10000000L;
                }
                return ticks2006;
            }
        }


        /// <summary>
        /// Seconds since the reference, wrapped to 31 bits so the top bit is free; internal mode
        /// sets that bit, so its identifiers are 0x80000000 or above and all others are below.
        /// </summary>
        public static uint GetCurrentColumnIdentifier()
        {
            bool internalMode = (Program.Settings.getValue("Mode", " ") == "internal");
            uint identifier = (uint) (((DateTime.Now.Ticks/10000000L) - Ticks2006)%0x80000000);
            if (internalMode)
                identifier += 0x80000000;
            return identifier;
        }
    }
}
