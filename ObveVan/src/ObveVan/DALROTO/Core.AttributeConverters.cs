/*
 * Registers the converters that translate between a device's user-facing attributes and the raw
 * values its unit reports or accepts, and supplies the conversion functions they call.
 * InitializeDictionary_DeviceAttributeConverters creates the converters through
 * Objects.Device.Attribute.Converter.Create in a fixed order: the two SNMP readers, then the
 * IsCobraNetInitialized flag, then the DSP converters. Every conversion function has the same
 * shape: it reads a list of input values by position and appends its results to the output list it
 * is given. The DSP decoders parse each raw value as a base-16 string and pass the integers to the
 * DSP_Converters classes. The encoders coerce user values to int, double or bool and call the
 * matching Encode.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObveVan.DALROTO
{
    public partial class Core
    {
        /// <summary>
        /// Joins each encode/decode pair below to its attributes: the user setting on one side,
        /// the DSP parameters named in infocomm.params ("Cell.Parameter") on the other.
        /// </summary>
        private void InitializeDictionary_DeviceAttributeConverters()
        {
            // A CobraNet unit describes itself in SNMP variables.
            Objects.Device.Attribute.Converter.Create(new[] { "CobraNet.sysDescr" }, new[] { "Unit Model" }, ReadUnitModel);
            // As in the call above, the SNMP name list comes first and the attribute name list
            // second. Both SNMP converters must stay above the flag assignment below, because
            // converters created after it are treated as the other kind.
            Objects.Device.Attribute.Converter.Create(new[] { "CobraNet.stdUserInteger.3" }, new[] { "Total Columns" }, ReadTotalColumns);

            // Everything created from here on converts for units other than CobraNet ones.
            Objects.Device.Attribute.Converter.IsCobraNetInitialized = true;

            // cell prefixes each parameter with a cell name, in the "Cell.Parameter" form of the
            // DSP names: cell("InMeter", {"RMS", "Peak"}) gives {"InMeter.RMS", "InMeter.Peak"}.
            Func<string, string[], string[]> cell = (_cell, _parameters) => _parameters.Select(p => _cell + "." + p).ToArray();
            // The five coefficient names are appended after the control parameters in every filter
            // list. This keeps the control values at the leading indexes, which the decoders read
            // by position.
            string[] coefficients = { "A1", "A2", "B0", "B1", "B2" };
            // eq holds nine names: Freq, Q, Gain and Bypass, then A1 to B2. The EQ decoders read
            // only the first four.
            string[] eq = new[] { "Freq", "Q", "Gain", "Bypass" }.Concat(coefficients).ToArray();
            // pass puts HighPass where eq has Gain, so DecodePassFilter reads Freq, Q, HighPass
            // and Bypass from indexes 0 to 3.
            string[] pass = new[] { "Freq", "Q", "HighPass", "Bypass" }.Concat(coefficients).ToArray();
            // shelf has eight names and no Q, so the shelf decoders read Freq, Gain and Bypass
            // from indexes 0 to 2.
            string[] shelf = new[] { "Freq", "Gain", "Bypass" }.Concat(coefficients).ToArray();
            // routerGains("Input Router") yields "Input Router Gain 1" through "Input Router Gain
            // 8", the eight names for the per-input gains that a router decoder appends.
            Func<string, string[]> routerGains = _name => Enumerable.Range(1, 8).Select(i => _name + " Gain " + i).ToArray();

            // The single gain setting maps to one DSP parameter. EncodeGain turns the dB value
            // into the raw write value, and DecodeGain parses the read-back hex string.
            Objects.Device.Attribute.Converter.Create(new[] { "Input Gain" }, new[] { "Gain1.Gain" }, EncodeGain, DecodeGain);
            // Mute has the same one-to-one shape as gain, with a bool on the user side.
            Objects.Device.Attribute.Converter.Create(new[] { "Mute All" }, new[] { "Mute1.Mute" }, EncodeMute, DecodeMute);
            // The meter lists are written DSP-first, the reverse of the gain and mute calls, so
            // the decoder is the first function here. RMS and Peak are read from indexes 0 and 1
            // in that order.
            Objects.Device.Attribute.Converter.Create(cell("InMeter", new[] { "RMS", "Peak" }), new[] { "Input Meter RMS", "Input Meter Peak" }, DecodeMeters, DebugMeters);
            // Same layout as the input meter but for cell OutMeter1, using the parallel
            // DecodeMetersNew and DebugMetersNew pair.
            Objects.Device.Attribute.Converter.Create(cell("OutMeter1", new[] { "RMS", "Peak" }), new[] { "Output Meter 1 RMS", "Output Meter 1 Peak" }, DecodeMetersNew, DebugMetersNew);
            // Each Flags converter reads one raw value and reports true only when that value is
            // the string "0".
            Objects.Device.Attribute.Converter.Create(new[] { "Flags.PowerOn" }, new[] { "Power On Status" }, ReadPowerOnStatus, WritePowerOn);
            // Like the power flag, the headroom flag maps one DSP flag to one bool attribute.
            Objects.Device.Attribute.Converter.Create(new[] { "Flags.HeadroomWarn" }, new[] { "Headroom Warning" }, ReadHeadroomWarn, WriteHeadroomWarn);
            // The clip-protect attribute is paired with Flags.ClipProtect through ReadClipProtect
            // and WriteClipProtect.
            Objects.Device.Attribute.Converter.Create(new[] { "Flags.ClipProtect" }, new[] { "Clip Protect" }, ReadClipProtect, WriteClipProtect);
            // DSP Clip keeps the flag's own name as its attribute name, unlike the renamed flags
            // around it.
            Objects.Device.Attribute.Converter.Create(new[] { "Flags.DSPClip" }, new[] { "DSP Clip" }, ReadDspClip, WriteDspClip);
            // Flags.AnalogClip is exposed under the different name "Input Signal Clipping", so a
            // search by attribute name will not find "AnalogClip".
            Objects.Device.Attribute.Converter.Create(new[] { "Flags.AnalogClip" }, new[] { "Input Signal Clipping" }, ReadAnalogClip, WriteAnalogClip);
            // UPS Active is the last flag converter, and all six flag readers apply the same "0"
            // test.
            Objects.Device.Attribute.Converter.Create(new[] { "Flags.UPSActive" }, new[] { "UPS Active" }, ReadUpsActive, WriteUpsActive);
            // A router takes all its gains in one setting and gives them back one by one.
            Objects.Device.Attribute.Converter.Create(new[] { "Input Router" }, new[] { "Router1.Routes" }, EncodeInputRouter);
            // The decode direction is a separate converter keyed by the DSP parameter. It fans the
            // single Router1.Routes value out to the eight names built by routerGains.
            Objects.Device.Attribute.Converter.Create(new[] { "Router1.Routes" }, routerGains("Input Router"), DecodeInputRouter);
            // The priority router repeats the pattern on Router2, with its own encode and decode
            // methods.
            Objects.Device.Attribute.Converter.Create(new[] { "Priority Input Router" }, new[] { "Router2.Routes" }, EncodeInputRouter2);
            // Router2.Routes fans out to "Priority Input Router Gain 1" through "Priority Input
            // Router Gain 8".
            Objects.Device.Attribute.Converter.Create(new[] { "Router2.Routes" }, routerGains("Priority Input Router"), DecodeInputRouter2);
            // The seven user names and the seven Comp1 parameters stand in matching positions,
            // Attack with Attack through Make Up Gain with MakeUp. The compressor functions read
            // by index, so both lists must keep this order.
            Objects.Device.Attribute.Converter.Create(
                new[] { "User Compressor Attack", "User Compressor Ratio", "User Compressor Release", "User Compressor Soft Knee", "User Compressor Threshold", "User Compressor Bypass", "Make Up Gain" },
                cell("Comp1", new[] { "Attack", "Ratio", "Release", "Knee", "Threshold", "Bypass", "MakeUp" }), EncodeCompressor, DecodeCompressor);
            // High pass uses the pass list on cell HP1. The user side has four names, while the
            // DSP side has nine.
            Objects.Device.Attribute.Converter.Create(new[] { "User High Pass Frequency", "User High Pass Type", "User High Pass Slope", "User High Pass Bypass" }, cell("HP1", pass), EncodePassFilter, DecodePassFilter);
            // Low pass mirrors high pass on cell LP1 with EncodePassFilter2 and DecodePassFilter2.
            // That pair differs from the first only in the last Encode argument.
            Objects.Device.Attribute.Converter.Create(new[] { "User Low Pass Frequency", "User Low Pass Type", "User Low Pass Slope", "User Low Pass Bypass" }, cell("LP1", pass), EncodePassFilter2, DecodePassFilter2);
            // Low shelf maps three user names onto the eight LS1 names.
            Objects.Device.Attribute.Converter.Create(new[] { "User Low Shelf Frequency", "User Low Shelf Gain", "User Low Shelf Bypass" }, cell("LS1", shelf), EncodeShelfFilter, DecodeShelfFilter);
            // High shelf on HS1 uses the second shelf pair. Its encoder passes true as the last
            // argument, where EncodeShelfFilter passes false.
            Objects.Device.Attribute.Converter.Create(new[] { "User High Shelf Frequency", "User High Shelf Gain", "User High Shelf Bypass" }, cell("HS1", shelf), EncodeShelfFilter2, DecodeShelfFilter2);

            // Row band-1 holds the encoder in column 0 and the decoder in column 1. Bands 1 to 7
            // use the numbered pairs, and band 8 uses WriteEqParameter and ReadEqParameter.
            var eqFilters = new Action<List<object>, List<object>>[,] {
                { EncodeEqFilter1, DecodeEqFilter1 }, { EncodeEqFilter2, DecodeEqFilter2 }, { EncodeEqFilter3, DecodeEqFilter3 }, { EncodeEqFilter4, DecodeEqFilter4 },
                { EncodeEqFilter5, DecodeEqFilter5 }, { EncodeEqFilter6, DecodeEqFilter6 }, { EncodeEqFilter7, DecodeEqFilter7 }, { WriteEqParameter, ReadEqParameter } };
            // The loop bound matches the eight rows of eqFilters. Raising it without adding rows
            // throws IndexOutOfRangeException at eqFilters[8, 0].
            for (int band = 1; band <= 8; band++)
            {
                // The trailing space lets the parameter word follow directly: band 3 gives "User
                // EQ 3 Frequency", "User EQ 3 Bandwidth" and so on.
                string user = "User EQ " + band + " ";
                // For band 3, this pairs the four user names with "EQ3.Freq" through "EQ3.B2" and
                // picks eqFilters[2, 0] and [2, 1], which are EncodeEqFilter3 and DecodeEqFilter3.
                // The user name "Bandwidth" sits at the position of the DSP "Q".
                Objects.Device.Attribute.Converter.Create(new[] { user + "Frequency", user + "Bandwidth", user + "Gain", user + "Bypass" }, cell("EQ" + band, eq), eqFilters[band - 1, 0], eqFilters[band - 1, 1]);
            }
        }

        /// <summary>
        /// READ UNIT MODEL: a CobraNet unit names its model in its system description.
        /// </summary>
        private void ReadUnitModel(List<object> _input_values, List<object> _output_values)
        {
            // ToString then Trim removes leading and trailing whitespace from the SNMP
            // description. A null value at index 0 throws NullReferenceException.
            _output_values.Add(_input_values[0].ToString().Trim());
        }

        /// <summary>
        /// READ TOTAL COLUMNS: an Iconyx unit keeps its column count in a user integer.
        /// </summary>
        private void ReadTotalColumns(List<object> _input_values, List<object> _output_values)
        {
            // Convert.ToInt32 accepts a numeric string or a boxed number: "12" becomes 12 and a
            // null object becomes 0. A non-numeric string throws FormatException.
            _output_values.Add(Convert.ToInt32(_input_values[0]));
        }

        #region DSP_ConverterEntry_Functions
        
        /// <summary>
        /// DECODE FROM 16 BIT READ VALUE (gain) TO double gain[dB].
        /// </summary>
        /// <param name="_input_values">read 16bit value </param>
        /// <param name="_output_values">gain value[dB]</param>
        private void DecodeGain(List<object> _input_values, List<object> _output_values)
        {
            // The raw value arrives as a hex string: "7FFF" parses to 32767, which ADGain.Decode
            // then turns into dB. A non-hex string throws FormatException before the converter is
            // reached.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Level.ADGain.Decode(new object[] { Convert.ToInt32(_input_values[0].ToString(), 16) }));
        }

        /// <summary>
        /// ENCODE FROM double gain[dB] TO 16 bit write value (mux gain)
        /// </summary>
        /// <param name="_input_values">gain value[dB]</param>
        /// <param name="_output_values">mux gain value</param>
        private void EncodeGain(List<object> _input_values, List<object> _output_values)
        {
            // CurrentCulture governs only string input: under a decimal-comma culture "-6,5" gives
            // -6.5, while a boxed double passes through unchanged.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Level.ADGain.Encode(new object[] { Convert.ToDouble(_input_values[0], System.Globalization.CultureInfo.CurrentCulture) }));
        }
        
        /// <summary>
        /// DECODE FROM 16 BIT READ VALUE TO bool mute
        /// </summary>
        /// <param name="_input_values">read 16bit value </param>
        /// <param name="_output_values">mute value</param>
        private void DecodeMute(List<object> _input_values, List<object> _output_values)
        {
            // The hex parse also accepts eight-digit words, so "FFFFFFFF" reaches ADMute.Decode as
            // -1 rather than as a large positive number.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Level.ADMute.Decode(new object[] { Convert.ToInt32(_input_values[0].ToString(), 16) }));
        }
        
        /// <summary>
        /// ENCODE FROM bool mute TO 16 BIT write value (mute)
        /// </summary>
        /// <param name="_input_values">mute value</param>
        /// <param name="_output_values">16 BIT write value</param>
        private void EncodeMute(List<object> _input_values, List<object> _output_values)
        {
            // Convert.ToBoolean accepts a bool or the strings "True" and "False" in any case. The
            // string "1" throws FormatException.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Level.ADMute.Encode(new object[] { Convert.ToBoolean(_input_values[0]) }));
        }
        
        /// <summary>
        /// READ METERS (int read low and high values)
        /// </summary>
        /// <param name="_input_values">int read low and high values</param>
        /// <param name="_output_values">all different values</param>
        private void DecodeMeters(List<object> _input_values, List<object> _output_values)
        {
            // Index 0 is RMS and index 1 is Peak, following the order of the cell("InMeter", ...)
            // list. Both are parsed from hex before ADMeters.Decode runs.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.SignalDetect.ADMeters.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),
                                                    Convert.ToInt32(_input_values[1].ToString(), 16)
                                                    }));
        }
        
        /// <summary>
        /// DEBUG FUNCTION READ METERS (double read values[0,3])
        /// </summary>
        /// <param name="_input_values">double read values</param>
        /// <param name="_output_values">no returns</param>
        private void DebugMeters(List<object> _input_values, List<object> _output_values)
        {
        }
        
        /// <summary>
        /// READ METER NEW FUNCTION (int read low and high values)
        /// </summary>
        /// <param name="_input_values">int read low and high values</param>
        /// <param name="_output_values">all different values</param>
        private void DecodeMetersNew(List<object> _input_values, List<object> _output_values)
        {
            // The body matches DecodeMeters but reads OutMeter1.RMS and OutMeter1.Peak. A change
            // to one meter decode does not reach the other unless it is made in both.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.SignalDetect.ADMeters.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),
                                                    Convert.ToInt32(_input_values[1].ToString(), 16)
                                                    }));
        }
        
        /// <summary>
        /// NEW DEBUG FUNCTION READ METERS (double read values[0,3])
        /// </summary>
        /// <param name="_input_values">double read values</param>
        /// <param name="_output_values">no returns</param>
        private void DebugMetersNew(List<object> _input_values, List<object> _output_values)
        {
        }
        
        /// <summary>
        /// READ POWER ON STATUS
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void ReadPowerOnStatus(List<object> _input_values, List<object> _output_values)
        {
            // The comparison is on the exact string: "0" gives true, while "1", "00" or " 0" all
            // give false.
            _output_values.Add(_input_values[0].ToString() == "0");
        }
        
        /// <summary>
        /// WRITE POWER ON
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void WritePowerOn(List<object> _input_values, List<object> _output_values)
        {
        }
        
        /// <summary>
        /// READ HEADROOM WARN
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void ReadHeadroomWarn(List<object> _input_values, List<object> _output_values)
        {
            // The headroom warning uses the same exact "0" test, so a raw "0" is reported as true.
            _output_values.Add(_input_values[0].ToString() == "0");
        }

        /// <summary>
        /// WRITE HEADROOM WARN
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void WriteHeadroomWarn(List<object> _input_values, List<object> _output_values)
        {
        }
        
        /// <summary>
        /// READ CLIP PROTECT (MUTE SIGNAL)
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void ReadClipProtect(List<object> _input_values, List<object> _output_values)
        {
            // A raw "0" reports Clip Protect as true, and every other string gives false.
            _output_values.Add(_input_values[0].ToString() == "0");
        }

        /// <summary>
        /// WRITE CLIP PROTECT (MUTE SIGNAL)
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void WriteClipProtect(List<object> _input_values, List<object> _output_values)
        {
        }

        /// <summary>
        /// READ DSP CLIP
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void ReadDspClip(List<object> _input_values, List<object> _output_values)
        {
            // The DSP clip flag uses the same "0" test.
            _output_values.Add(_input_values[0].ToString() == "0");
        }

        /// <summary>
        /// WRITE DSP CLIP
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void WriteDspClip(List<object> _input_values, List<object> _output_values)
        {
        }

        /// <summary>
        /// READ ANALOG CLIP
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void ReadAnalogClip(List<object> _input_values, List<object> _output_values)
        {
            // Same test: a raw "0" sets Input Signal Clipping to true.
            _output_values.Add(_input_values[0].ToString() == "0");
        }

        /// <summary>
        /// WRITE ANALOG CLIP
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void WriteAnalogClip(List<object> _input_values, List<object> _output_values)
        {
        }
        
        /// <summary>
        /// READ UPS ACTIVE
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void ReadUpsActive(List<object> _input_values, List<object> _output_values)
        {
            // Same test for UPS Active. A null input throws at ToString rather than yielding
            // false.
            _output_values.Add(_input_values[0].ToString() == "0");
        }

        /// <summary>
        /// WRITE UPS ACTIVE
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void WriteUpsActive(List<object> _input_values, List<object> _output_values)
        {
        }
        
        /// <summary>
        /// DECODE FROM 16 bit value input router TO list of 8 gain values
        /// </summary>
        /// <param name="_input_values">16 bit values</param>
        /// <param name="_output_values">all input router values</param>
        private void DecodeInputRouter(List<object> _input_values, List<object> _output_values)
        {
            // One hex routing word goes in, and the values ADInputRouter.Decode returns are
            // appended for the eight gain names built by routerGains.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.SignalRouting.ADInputRouter.Decode(new object[] { Convert.ToInt32(_input_values[0].ToString(), 16) }));
        }
        
        /// <summary>
        /// ENCODE FROM all input router values TO 16 bit value
        /// </summary>
        /// <param name="_input_values">all input router values</param>
        /// <param name="_output_values">16 bit values</param>
        private void EncodeInputRouter(List<object> _input_values, List<object> _output_values)
        {
            // The router setting is handed to ADInputRouter.Encode as it is, without conversion,
            // so it must already be of a type that Encode accepts.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.SignalRouting.ADInputRouter.Encode(new object[] { _input_values[0] }));
        }
        
        /// <summary>
        /// DECODE FROM 16 bit value input router TO list of 8 gain values
        /// </summary>
        /// <param name="_input_values">16 bit values</param>
        /// <param name="_output_values">all input router values</param>
        private void DecodeInputRouter2(List<object> _input_values, List<object> _output_values)
        {
            // Identical to DecodeInputRouter but wired to Router2.Routes, so both routers share
            // ADInputRouter's layout.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.SignalRouting.ADInputRouter.Decode(new object[] { Convert.ToInt32(_input_values[0].ToString(), 16) }));
        }
        
        /// <summary>
        /// ENCODE FROM all input router values TO 16 bit value
        /// </summary>
        /// <param name="_input_values">all input router values</param>
        /// <param name="_output_values">16 bit values</param>
        private void EncodeInputRouter2(List<object> _input_values, List<object> _output_values)
        {
            // Identical to EncodeInputRouter, but its result feeds Router2.Routes.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.SignalRouting.ADInputRouter.Encode(new object[] { _input_values[0] }));
        }

        // COMPRESSOR
        private void DecodeCompressor(List<object> _input_values, List<object> _output_values)
        {
            // The seven Comp1 values are parsed from hex in index order 0 to 6, and 48000 is
            // appended as the eighth argument, the sample frequency.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Dynamics.ADCompressor.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_RATIO
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_THRESH
                                                    Convert.ToInt32(_input_values[2].ToString(), 16),//ADC_GAIN
                                                    Convert.ToInt32(_input_values[3].ToString(), 16),//ADC_ATTACK
                                                    Convert.ToInt32(_input_values[4].ToString(), 16),//ADC_RELEASE
                                                    Convert.ToInt32(_input_values[5].ToString(), 16),//ADC_DELAY
                                                    Convert.ToInt32(_input_values[6].ToString(), 16),//ADC_ACTIVE
                                                    48000//sample frequency
                                                    }));
        }

        /// <summary>
        /// Compressor encoder: it converts the seven user values by index, then adds the fixed
        /// 48000 sample frequency.
        /// </summary>
        private void EncodeCompressor(List<object> _input_values, List<object> _output_values)
        {
            // Indexes 0 to 3 go through Convert.ToInt32, which rounds a double half to even: 2.5
            // gives 2 and 3.5 gives 4. A string such as "2.5" throws instead. Index 5 must be
            // convertible to bool.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Dynamics.ADCompressor.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//RATIO
                                                    Convert.ToInt32(_input_values[1]),//THRESH
                                                    Convert.ToInt32(_input_values[2]),//GAIN
                                                    Convert.ToInt32(_input_values[3]),//ATTACK
                                                    Convert.ToDouble(_input_values[4]),//RELEASE
                                                    Convert.ToBoolean(_input_values[5]),//DELAY
                                                    Convert.ToDouble(_input_values[6]),//ACTIVE
                                                    48000//SAMPLE FREQ
                                                    }));
        }

        // PASS FILTER
        private void DecodePassFilter(List<object> _input_values, List<object> _output_values)
        {
            // Only indexes 0 to 3 (Freq, Q, HighPass, Bypass) are parsed, so the coefficient
            // entries after them are not read here.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADPassFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_CUTOFF
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_RESONANCE
                                                    Convert.ToInt32(_input_values[2].ToString(), 16),//ADC_HIGHPASS
                                                    Convert.ToInt32(_input_values[3].ToString(), 16)//ADC_EQ_ACTIVE
                                                    }));

        }
        /// <summary>
        /// High pass encoder, called with the four user values in the order Frequency, Type, Slope,
        /// Bypass.
        /// </summary>
        private void EncodePassFilter(List<object> _input_values, List<object> _output_values)
        {
            // Only index 0 (frequency) and index 3 (bypass, as a bool) are used, since Type and
            // Slope at indexes 1 and 2 are not passed on. The last argument is true.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADPassFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_CUTOFF
                                                    Convert.ToBoolean(_input_values[3]),//ACTIVE
                                                    48000,//SAMPLE FREQ
                                                    true // UPDATE_RANGE 
                                                    }));
        }

        // SHELF FILTER
        private void DecodeShelfFilter(List<object> _input_values, List<object> _output_values)
        {
            // Reads LS1 Freq, Gain and Bypass from indexes 0 to 2 as hex, and leaves the five
            // coefficients unread.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADShelfFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_FREQ
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_GAIN
                                                    Convert.ToInt32(_input_values[2].ToString(), 16)//ADC_ACTIVE
                                                    }));
        }
        /// <summary>
        /// Low shelf encoder, taking frequency, gain and bypass in the order of the user list.
        /// </summary>
        private void EncodeShelfFilter(List<object> _input_values, List<object> _output_values)
        {
            // Frequency becomes an int and gain is parsed with CurrentCulture. The last argument
            // is false here and true in EncodeShelfFilter2.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADShelfFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_FREQ
                                                    Convert.ToDouble(_input_values[1], System.Globalization.CultureInfo.CurrentCulture),//MUX_GAIN
                                                    Convert.ToBoolean(_input_values[2]),//ACTIVE
                                                    48000,//SAMPLE_FREQ
                                                    false // UPDATE_RANGE 
                                                    }));
        }

        // EQ FILTER
        private void DecodeEqFilter1(List<object> _input_values, List<object> _output_values)
        {
            // Band 1 decoder: Freq, Q, Gain and Bypass at indexes 0 to 3 are parsed from hex, and
            // the coefficients are not read.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_FREQ
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_Q
                                                    Convert.ToInt32(_input_values[2].ToString(), 16),//ADC_GAIN
                                                    Convert.ToInt32(_input_values[3].ToString(), 16)//ADC_ACTIVE
                                                    }));
        }
        /// <summary>
        /// Band 1 encoder, reached through eqFilters[0, 0].
        /// </summary>
        private void EncodeEqFilter1(List<object> _input_values, List<object> _output_values)
        {
            // Frequency becomes an int (a double 1000.4 rounds to 1000), Q and gain become doubles
            // under CurrentCulture, and bypass becomes a bool. 48000 is the fifth argument.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_FREQ
                                                    Convert.ToDouble(_input_values[1], System.Globalization.CultureInfo.CurrentCulture),//MUX_Q
                                                    Convert.ToDouble(_input_values[2], System.Globalization.CultureInfo.CurrentCulture),//MUX_GAIN
                                                    Convert.ToBoolean(_input_values[3]),//ACTIVE
                                                    48000//SAMPLE_FREQ
                                                    }));
        }

        /// <summary>
        /// READ EQ PARAMETER
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void ReadEqParameter(List<object> _input_values, List<object> _output_values)
        {
             // Band 8 decoder, reached through eqFilters[7, 1]. Its body is the same
             // ADEQFilter.Decode call as the numbered decoders.
             _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_FREQ
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_Q
                                                    Convert.ToInt32(_input_values[2].ToString(), 16),//ADC_GAIN
                                                    Convert.ToInt32(_input_values[3].ToString(), 16)//ADC_ACTIVE
                                                    }));
        }

        /// <summary>
        /// WRITE EQ PARAMETER
        /// </summary>
        /// <param name="_input_values"></param>
        /// <param name="_output_values"></param>
        private void WriteEqParameter(List<object> _input_values, List<object> _output_values)
        {
            // Band 8 encoder, reached through eqFilters[7, 0], with the same argument order as
            // EncodeEqFilter1.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_FREQ
                                                    Convert.ToDouble(_input_values[1], System.Globalization.CultureInfo.CurrentCulture),//MUX_Q
                                                    Convert.ToDouble(_input_values[2], System.Globalization.CultureInfo.CurrentCulture),//MUX_GAIN
                                                    Convert.ToBoolean(_input_values[3]),//ACTIVE
                                                    48000//SAMPLE_FREQ
                                                    }));
        }

        // EQ FILTER
        private void DecodeEqFilter2(List<object> _input_values, List<object> _output_values)
        {
            // Band 2 decoder, reached through eqFilters[1, 1]. It reads EQ2.Freq, EQ2.Q, EQ2.Gain
            // and EQ2.Bypass.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_FREQ
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_Q
                                                    Convert.ToInt32(_input_values[2].ToString(), 16),//ADC_GAIN
                                                    Convert.ToInt32(_input_values[3].ToString(), 16)//ADC_ACTIVE
                                                    }));
        }
        /// <summary>
        /// Band 2 encoder, used through eqFilters[1, 0].
        /// </summary>
        private void EncodeEqFilter2(List<object> _input_values, List<object> _output_values)
        {
            // Same conversions as band 1: under a decimal-comma culture, a string Q of "0,7"
            // becomes 0.7.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_FREQ
                                                    Convert.ToDouble(_input_values[1], System.Globalization.CultureInfo.CurrentCulture),//MUX_Q
                                                    Convert.ToDouble(_input_values[2], System.Globalization.CultureInfo.CurrentCulture),//MUX_GAIN
                                                    Convert.ToBoolean(_input_values[3]),//ACTIVE
                                                    48000//SAMPLE_FREQ
                                                    }));
        }

        // EQ FILTER
        private void DecodeEqFilter3(List<object> _input_values, List<object> _output_values)
        {
            // Band 3 decoder, reached through eqFilters[2, 1].
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_FREQ
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_Q
                                                    Convert.ToInt32(_input_values[2].ToString(), 16),//ADC_GAIN
                                                    Convert.ToInt32(_input_values[3].ToString(), 16)//ADC_ACTIVE
                                                    }));
        }
        /// <summary>
        /// Band 3 encoder, used through eqFilters[2, 0].
        /// </summary>
        private void EncodeEqFilter3(List<object> _input_values, List<object> _output_values)
        {
            // Convert.ToInt32 on a frequency string such as "250" gives 250. "250.5" throws
            // FormatException, because string parsing does not round.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_FREQ
                                                    Convert.ToDouble(_input_values[1], System.Globalization.CultureInfo.CurrentCulture),//MUX_Q
                                                    Convert.ToDouble(_input_values[2], System.Globalization.CultureInfo.CurrentCulture),//MUX_GAIN
                                                    Convert.ToBoolean(_input_values[3]),//ACTIVE
                                                    48000//SAMPLE_FREQ
                                                    }));
        }

        // EQ FILTER
        private void DecodeEqFilter4(List<object> _input_values, List<object> _output_values)
        {
            // Band 4 decoder, reached through eqFilters[3, 1]. The base-16 parse accepts an
            // optional 0x prefix, so "0x1F" and "1F" both give 31.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_FREQ
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_Q
                                                    Convert.ToInt32(_input_values[2].ToString(), 16),//ADC_GAIN
                                                    Convert.ToInt32(_input_values[3].ToString(), 16)//ADC_ACTIVE
                                                    }));
        }
        /// <summary>
        /// Band 4 encoder, used through eqFilters[3, 0].
        /// </summary>
        private void EncodeEqFilter4(List<object> _input_values, List<object> _output_values)
        {
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_FREQ
                                                    Convert.ToDouble(_input_values[1], System.Globalization.CultureInfo.CurrentCulture),//MUX_Q
                                                    Convert.ToDouble(_input_values[2], System.Globalization.CultureInfo.CurrentCulture),//MUX_GAIN
                                                    Convert.ToBoolean(_input_values[3]),//ACTIVE
                                                    48000//SAMPLE_FREQ
                                                    }));
        }

        // EQ FILTER
        private void DecodeEqFilter5(List<object> _input_values, List<object> _output_values)
        {
            // Band 5 decoder, reached through eqFilters[4, 1].
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_FREQ
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_Q
                                                    Convert.ToInt32(_input_values[2].ToString(), 16),//ADC_GAIN
                                                    Convert.ToInt32(_input_values[3].ToString(), 16)//ADC_ACTIVE
                                                    }));
        }
        /// <summary>
        /// Band 5 encoder, used through eqFilters[4, 0].
        /// </summary>
        private void EncodeEqFilter5(List<object> _input_values, List<object> _output_values)
        {
            // Bypass at index 3 goes through Convert.ToBoolean, so a null there becomes false
            // rather than throwing.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_FREQ
                                                    Convert.ToDouble(_input_values[1], System.Globalization.CultureInfo.CurrentCulture),//MUX_Q
                                                    Convert.ToDouble(_input_values[2], System.Globalization.CultureInfo.CurrentCulture),//MUX_GAIN
                                                    Convert.ToBoolean(_input_values[3]),//ACTIVE
                                                    48000//SAMPLE_FREQ
                                                    }));
        }

        // EQ FILTER
        private void DecodeEqFilter6(List<object> _input_values, List<object> _output_values)
        {
            // Band 6 decoder, reached through eqFilters[5, 1]. An empty or non-hex string at any
            // index throws before Decode is called.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_FREQ
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_Q
                                                    Convert.ToInt32(_input_values[2].ToString(), 16),//ADC_GAIN
                                                    Convert.ToInt32(_input_values[3].ToString(), 16)//ADC_ACTIVE
                                                    }));
        }
        /// <summary>
        /// Band 6 encoder, used through eqFilters[5, 0].
        /// </summary>
        private void EncodeEqFilter6(List<object> _input_values, List<object> _output_values)
        {
            // With fewer than four inputs, the list indexer throws ArgumentOutOfRangeException at
            // the first missing index, before ADEQFilter.Encode runs.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_FREQ
                                                    Convert.ToDouble(_input_values[1], System.Globalization.CultureInfo.CurrentCulture),//MUX_Q
                                                    Convert.ToDouble(_input_values[2], System.Globalization.CultureInfo.CurrentCulture),//MUX_GAIN
                                                    Convert.ToBoolean(_input_values[3]),//ACTIVE
                                                    48000//SAMPLE_FREQ
                                                    }));
        }

        // EQ FILTER
        private void DecodeEqFilter7(List<object> _input_values, List<object> _output_values)
        {
            // Band 7 decoder, reached through eqFilters[6, 1].
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_FREQ
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_Q
                                                    Convert.ToInt32(_input_values[2].ToString(), 16),//ADC_GAIN
                                                    Convert.ToInt32(_input_values[3].ToString(), 16)//ADC_ACTIVE
                                                    }));
        }
        /// <summary>
        /// Band 7 encoder, used through eqFilters[6, 0].
        /// </summary>
        private void EncodeEqFilter7(List<object> _input_values, List<object> _output_values)
        {
            // Same argument order as the other bands, so any change to ADEQFilter.Encode's
            // parameters must be made in all eight EQ encoders.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADEQFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_FREQ
                                                    Convert.ToDouble(_input_values[1], System.Globalization.CultureInfo.CurrentCulture),//MUX_Q
                                                    Convert.ToDouble(_input_values[2], System.Globalization.CultureInfo.CurrentCulture),//MUX_GAIN
                                                    Convert.ToBoolean(_input_values[3]),//ACTIVE
                                                    48000//SAMPLE_FREQ
                                                    }));
        }

        // SHELF FILTER
        private void DecodeShelfFilter2(List<object> _input_values, List<object> _output_values)
        {
            // High shelf decoder on HS1, with the same parse as DecodeShelfFilter.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADShelfFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_FREQ
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_GAIN
                                                    Convert.ToInt32(_input_values[2].ToString(), 16)//ADC_ACTIVE
                                                    }));

        }
        /// <summary>
        /// High shelf encoder, reached through the HS1 converter.
        /// </summary>
        private void EncodeShelfFilter2(List<object> _input_values, List<object> _output_values)
        {
            // Differs from EncodeShelfFilter only in passing true as the last argument.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADShelfFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_FREQ
                                                    Convert.ToDouble(_input_values[1], System.Globalization.CultureInfo.CurrentCulture),//MUX_GAIN
                                                    Convert.ToBoolean(_input_values[2]),//ACTIVE
                                                    48000,//SAMPLE FREQ
                                                    true // UPDATE_RANGE 
                                                    }));
        }

        // PASS FILTER
        private void DecodePassFilter2(List<object> _input_values, List<object> _output_values)
        {
            // Low pass decoder on LP1, with the same parse as DecodePassFilter.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADPassFilter.Decode(new object[] {
                                                    Convert.ToInt32(_input_values[0].ToString(), 16),//ADC_CUTOFF
                                                    Convert.ToInt32(_input_values[1].ToString(), 16),//ADC_RESONANCE
                                                    Convert.ToInt32(_input_values[2].ToString(), 16),//ADC_HIGHPASS
                                                    Convert.ToInt32(_input_values[3].ToString(), 16)//ADC_EQ_ACTIVE
                                                    }));

        }
        /// <summary>
        /// Low pass encoder, reached through the LP1 converter.
        /// </summary>
        private void EncodePassFilter2(List<object> _input_values, List<object> _output_values)
        {
            // Same arguments as EncodePassFilter, except that the last one is false.
            _output_values.AddRange(DALROTO.DSP_Converters.AnalogDevices.Filters.ADPassFilter.Encode(new object[] {
                                                    Convert.ToInt32(_input_values[0]),//MUX_CUTOFF
                                                    Convert.ToBoolean(_input_values[3]),//ACTIVE
                                                    48000,//SAMPLE FREQ
                                                    false // UPDATE_RANGE 
                                                    }));
        }
        #endregion
    }
}
