/*
 * Models one AVDECC control descriptor and its current values. StoreDescriptor parses the
 * descriptor and, for linear uint8, uint16 and float controls, builds one entry object per value
 * in value_details, which the string properties format as space-separated text. Get and Set build
 * GET_CONTROL and SET_CONTROL commands, send them through the base delegates and block until the
 * command leaves flight. ProcessResponse is the path by which reply bytes update each entry's
 * current value. getValueBytes turns user text back into big-endian value bytes for Set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AVDECC_UDP
{
    public class Control : Describable
    {
        /// <summary>
        /// Filled only by init_values, so it holds only uint8, uint16 or float entries. It can hold
        /// fewer than number_of_values if an entry read fails.
        /// </summary>
        List<object> value_details; // remains as one of the jdksavdecc_control_linear_X_entry;
        jdksavdecc_descriptor_control control_desc;
        /// <summary>
        /// Decimal places used to display float values. It starts at 1, and init_values only raises
        /// it, even across repeated StoreDescriptor calls.
        /// </summary>
        int floatRound = 1;

        /// <summary>
        /// Only the type, index and configuration index are set here; value_details is empty, so
        /// the string properties return "" until StoreDescriptor succeeds.
        /// </summary>
        public Control(
            ushort _configuration_index,
            ushort _descriptor_index,
            ulong entityID,
            ulong controllerEntityID,
            SendCommandDelegate sendCommand,
            IsInflightCommandDelegate isInflightCommand,
            IsInflightCommandDelegate isTimedOutCommand):base(entityID,controllerEntityID, sendCommand,isInflightCommand, isTimedOutCommand)
        {
            configurationIndex = _configuration_index;

            control_desc.descriptor_type = JDKSAVDECC_DESCRIPTOR_CONTROL;
            control_desc.descriptor_index = _descriptor_index;
            value_details = new List<object>();
        }

        /// <summary>
        /// Counts parsed entries, not the descriptor's number_of_values.
        /// </summary>
        public int NumValues
        {
            get { return value_details.Count; }
        }

        /// <summary>
        /// Joins each value's current with single spaces, for example "3 7" for two values. Floats
        /// are rounded to floatRound places and formatted in the current culture, the same culture
        /// getValueBytes parses with. Set compares its input to this text.
        /// </summary>
        public string ValuesString
        {
            get 
            {
                string retVal="";

                foreach(object obj in value_details)
                {
                    if (retVal != "") retVal += " ";
                    if (obj is jdksavdecc_control_linear_uint8_entry)
                    {
                        retVal += (obj as jdksavdecc_control_linear_uint8_entry).current.ToString();
                    }
                    else if (obj is jdksavdecc_control_linear_uint16_entry)
                    {
                        retVal += (obj as jdksavdecc_control_linear_uint16_entry).current.ToString();
                    }
                    else if (obj is jdksavdecc_control_linear_float_entry)
                    {
                        // Rounding up truncates required accurcy. We need to know the step
                        retVal += Math.Round((double)(obj as jdksavdecc_control_linear_float_entry).current, floatRound).ToString();
                    }
                }

                return retVal;
            }
        }

        

        /// <summary>
        /// Same format as ValuesString but for maximum; float maxima are rounded too, so the shown
        /// text may differ from the stored value.
        /// </summary>
        public string MaximumsString
        {
            get
            {
                string retVal = "";

                foreach (object obj in value_details)
                {
                    if (retVal != "") retVal += " ";
                    if (obj is jdksavdecc_control_linear_uint8_entry)
                    {
                        retVal += (obj as jdksavdecc_control_linear_uint8_entry).maximum.ToString();
                    }
                    else if (obj is jdksavdecc_control_linear_uint16_entry)
                    {
                        retVal += (obj as jdksavdecc_control_linear_uint16_entry).maximum.ToString();
                    }
                    else if (obj is jdksavdecc_control_linear_float_entry)
                    {
                        // Rounding up truncates required accurcy. We need to know the step
                        retVal += Math.Round((double)(obj as jdksavdecc_control_linear_float_entry).maximum, floatRound).ToString();
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Minimum of each value, formatted like ValuesString.
        /// </summary>
        public string MinimumsString
        {
            get
            {
                string retVal = "";

                foreach (object obj in value_details)
                {
                    if (retVal != "") retVal += " ";
                    if (obj is jdksavdecc_control_linear_uint8_entry)
                    {
                        retVal += (obj as jdksavdecc_control_linear_uint8_entry).minimum.ToString();
                    }
                    else if (obj is jdksavdecc_control_linear_uint16_entry)
                    {
                        retVal += (obj as jdksavdecc_control_linear_uint16_entry).minimum.ToString();
                    }
                    else if (obj is jdksavdecc_control_linear_float_entry)
                    {
                        // Rounding up truncates required accurcy. We need to know the step
                        retVal += Math.Round((double)(obj as jdksavdecc_control_linear_float_entry).minimum, floatRound).ToString();
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Step of each value. init_values raises floatRound so that every float step between 0 and
        /// 1 keeps its leading digit after rounding.
        /// </summary>
        public string StepsString
        {
            get
            {
                string retVal = "";

                foreach (object obj in value_details)
                {
                    if (retVal != "") retVal += " ";
                    if (obj is jdksavdecc_control_linear_uint8_entry)
                    {
                        retVal += (obj as jdksavdecc_control_linear_uint8_entry).step.ToString();
                    }
                    else if (obj is jdksavdecc_control_linear_uint16_entry)
                    {
                        retVal += (obj as jdksavdecc_control_linear_uint16_entry).step.ToString();
                    }
                    else if (obj is jdksavdecc_control_linear_float_entry)
                    {
                        // Rounding up truncates required accurcy. We need to know the step
                        retVal += Math.Round((double)(obj as jdksavdecc_control_linear_float_entry).step, floatRound).ToString();
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// The mask 0x3FFF drops the top two bits, one of which ReadOnly reads. For example, 0x8003
        /// gives "UInt16" while ReadOnly is true, and "[]" is appended when there is more than one
        /// value. Types other than these three give "Unknown".
        /// </summary>
        public string ValuesTypeString
        {
            get
            {
                switch (control_desc.control_value_type & 0x3FFF)
                {
                    case JDKSAVDECC_CONTROL_LINEAR_UINT8:
                        return "Byte" + (control_desc.number_of_values > 1 ? "[]" : "");
                    case JDKSAVDECC_CONTROL_LINEAR_UINT16:
                        return "UInt16" + (control_desc.number_of_values > 1 ? "[]" : "");
                    case JDKSAVDECC_CONTROL_LINEAR_FLOAT:
                        return "Float" + (control_desc.number_of_values > 1 ? "[]" : "");
                }
                return "Unknown";
            }
        }

        public override ushort DescriptorType
        {
            get
            {
                return control_desc.descriptor_type;
            }
        }

        public override ushort DescriptorIndex
        {
            get
            {
                return control_desc.descriptor_index;
            }
        }

        public override string Name
        {
            get
            {
                return control_desc.object_name;
            }

            set
            {
            }
        }

        /// <summary>
        /// Set uses the full list of value-type codes to pick a value width, while only linear
        /// uint8, uint16 and float are parsed and displayed.
        /// </summary>
        const ushort JDKSAVDECC_DESCRIPTOR_CONTROL = 0x001A;
        const ushort JDKSAVDECC_AEM_COMMAND_SET_CONTROL = 0x0018;
        const ushort JDKSAVDECC_AEM_COMMAND_GET_CONTROL = 0x0019;

        const ushort JDKSAVDECC_CONTROL_LINEAR_UINT8 = 0x0001;
        const ushort JDKSAVDECC_CONTROL_LINEAR_INT16 = 0x0002;
        const ushort JDKSAVDECC_CONTROL_LINEAR_UINT16 = 0x0003;
        const ushort JDKSAVDECC_CONTROL_LINEAR_INT32 = 0x0004;
        const ushort JDKSAVDECC_CONTROL_LINEAR_UINT32 = 0x0005;
        const ushort JDKSAVDECC_CONTROL_LINEAR_INT64 = 0x0006;
        const ushort JDKSAVDECC_CONTROL_LINEAR_UINT64 = 0x0007;
        const ushort JDKSAVDECC_CONTROL_LINEAR_FLOAT = 0x0008;
        const ushort JDKSAVDECC_CONTROL_LINEAR_DOUBLE = 0x0009;
        const ushort JDKSAVDECC_CONTROL_SELECTOR_INT16 = 0x000C;
        const ushort JDKSAVDECC_CONTROL_SELECTOR_UINT16 = 0x000D;
        const ushort JDKSAVDECC_CONTROL_SELECTOR_INT32 = 0x000E;
        const ushort JDKSAVDECC_CONTROL_SELECTOR_UINT32 = 0x000F;
        const ushort JDKSAVDECC_CONTROL_SELECTOR_INT64 = 0x0010;
        const ushort JDKSAVDECC_CONTROL_SELECTOR_UINT64 = 0x0011;
        const ushort JDKSAVDECC_CONTROL_SELECTOR_FLOAT = 0x0012;
        const ushort JDKSAVDECC_CONTROL_SELECTOR_DOUBLE = 0x0013;
        const ushort JDKSAVDECC_CONTROL_ARRAY_INT16 = 0x0017;
        const ushort JDKSAVDECC_CONTROL_ARRAY_UINT16 = 0x0018;
        const ushort JDKSAVDECC_CONTROL_ARRAY_INT32 = 0x0019;
        const ushort JDKSAVDECC_CONTROL_ARRAY_UINT32 = 0x001A;
        const ushort JDKSAVDECC_CONTROL_ARRAY_INT64 = 0x001B;
        const ushort JDKSAVDECC_CONTROL_ARRAY_UINT64 = 0x001C;
        const ushort JDKSAVDECC_CONTROL_ARRAY_FLOAT = 0x001D;
        const ushort JDKSAVDECC_CONTROL_ARRAY_DOUBLE = 0x001E;

        /// <summary>
        /// Parses the control descriptor at byte 32. With zero values init_values is skipped, and
        /// value_details keeps whatever it held before. Any exception is swallowed and yields
        /// false.
        /// </summary>
        public override bool StoreDescriptor(byte[] descriptor)
        {
            try
            {
                int res = ControlCommands.jdksavdecc_descriptor_control_read(ref control_desc,
                    descriptor, 32, (uint)descriptor.Length);

                if (res >= 0)
                {
                    if (control_desc.number_of_values > 0)
                    {
                        init_values(descriptor);
                    }
                    DescriptorRead = true;
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        private void init_values(byte[] descriptor)
        {
            value_details.Clear();
            // The value type, with its flag bits masked, picks the entry class; other types leave
            // value_details empty after the Clear.
            switch (control_desc.control_value_type & 0x3FFF)
            {
                case Control.JDKSAVDECC_CONTROL_LINEAR_UINT8:
                    for (uint ii = 0; ii < control_desc.number_of_values; ii++)
                    {
                        jdksavdecc_control_linear_uint8_entry data = new jdksavdecc_control_linear_uint8_entry();
                        // Entry ii is read by index from the descriptor. An entry that fails to
                        // read is skipped, so later entries shift down one place in value_details.
                        if (ControlCommands.read_jdksavdecc_control_linear_uint8_entry(ref data, descriptor, ii))
                        {
                            value_details.Add(data);
                        }
                    }
                    break;
                case Control.JDKSAVDECC_CONTROL_LINEAR_UINT16:
                    for (uint ii = 0; ii < control_desc.number_of_values; ii++)
                    {
                        jdksavdecc_control_linear_uint16_entry data = new jdksavdecc_control_linear_uint16_entry();
                        if (ControlCommands.read_jdksavdecc_control_linear_uint16_entry(ref data, descriptor, ii))
                        {
                            value_details.Add(data);
                        }
                    }
                    break;
                case Control.JDKSAVDECC_CONTROL_LINEAR_FLOAT:
                    for (uint ii = 0; ii < control_desc.number_of_values; ii++)
                    {
                        jdksavdecc_control_linear_float_entry data = new jdksavdecc_control_linear_float_entry();
                        if (ControlCommands.read_jdksavdecc_control_linear_float_entry(ref data, descriptor, ii))
                        {
                            // Only steps strictly between 0 and 1 widen the display precision:
                            // step 0.05 gives ceil(1.30) = 2, step 0.001 gives 3, step 0.5 gives
                            // 1. The largest result over all entries wins.
                            if (data.step < 1 && data.step > 0)
                            {
                                int nres = (int)Math.Ceiling(-Math.Log10((double)data.step));
                                floatRound = nres > floatRound ? nres : floatRound;
                            }
                            value_details.Add(data);
                        }
                    }
                    break;
            }
        }

        ushort ControlValueType
        {
            get { return control_desc.control_value_type; }
        }

        ushort NumberOfValues
        {
            get { return control_desc.number_of_values; }
        }

        public bool ReadOnly
        {
            // The top bit of the value type flags a read-only control.
            get { return (control_desc.control_value_type & 0x8000) != 0; }
        }

        /// <summary>
        /// Sends GET_CONTROL for this descriptor index and blocks until the command leaves flight.
        /// True means only that it was sent and is no longer in flight; the values change when the
        /// reply is passed to ProcessResponse.
        /// </summary>
        public bool Get()
        {
            // Fixed 32-byte buffer; unlike Set, no value bytes follow.
            byte[] cmd = new byte[32];
            jdksavdecc_aem_command_get_control get_conf_cmd = new jdksavdecc_aem_command_get_control();

            Utilities.jdksavdecc_eui64_init_from_uint64(ref get_conf_cmd.aem_header.aecpdu_header.controller_entity_id, ControllerEntityID);
            // The target ID in the struct is zero; the real TargetEntityID is passed to
            // common_hdr_init after the body is written.
            Utilities.jdksavdecc_eui64_init_from_uint64(ref get_conf_cmd.aem_header.aecpdu_header.header.target_entity_id, 0x0000);
            get_conf_cmd.aem_header.command_type = JDKSAVDECC_AEM_COMMAND_GET_CONTROL;
            get_conf_cmd.descriptor_type = JDKSAVDECC_DESCRIPTOR_CONTROL;
            get_conf_cmd.descriptor_index = DescriptorIndex;

            // The body is written from offset 4; a negative result aborts before anything is sent.
            int res = ControlCommands.jdksavdecc_aem_command_get_control_write(get_conf_cmd, ref cmd, 4, (uint)cmd.Length);
            if (res < 0)
            {
                return false;
            }

            AEMCommands.common_hdr_init(AEMCommandConstants.JDKSAVDECC_AECP_MESSAGE_TYPE_AEM_COMMAND, ref cmd, TargetEntityID, 16);
            try
            {
                // An exception from SendCommand or the wait is caught below and becomes false.
                uint thisSeq = SendCommand(cmd);

                // No timeout; the loop ends only when IsInflightCommand reports false.
                while (IsInflightCommand(thisSeq))
                {
                    /* sleep override */
                    System.Threading.Thread.Sleep(10);
                }
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Sends SET_CONTROL with values parsed from space-separated text. If the text equals
        /// ValuesString and skipCompare is false, it returns true without sending anything, so text
        /// matching the rounded display of a float is never sent.
        /// </summary>
        public bool Set(string newvalues, bool skipCompare = false)
        {
            if (ValuesString == newvalues && !skipCompare) return true;

            jdksavdecc_aem_command_set_control set_conf_cmd = new jdksavdecc_aem_command_set_control();

            Utilities.jdksavdecc_eui64_init_from_uint64(ref set_conf_cmd.aem_header.aecpdu_header.controller_entity_id, ControllerEntityID);
            Utilities.jdksavdecc_eui64_init_from_uint64(ref set_conf_cmd.aem_header.aecpdu_header.header.target_entity_id, 0x0000);
            set_conf_cmd.aem_header.command_type = JDKSAVDECC_AEM_COMMAND_SET_CONTROL;
            set_conf_cmd.descriptor_type = JDKSAVDECC_DESCRIPTOR_CONTROL;
            set_conf_cmd.descriptor_index = DescriptorIndex;

            // Bytes per value by type: 2 for 16-bit, 4 for 32-bit and float, 8 for 64-bit and
            // double. uint8 and any unlisted type keep 1.
            uint incr = 1;
            switch (ControlValueType & 0x3FFF)
            {
                case Control.JDKSAVDECC_CONTROL_LINEAR_INT16:
                case Control.JDKSAVDECC_CONTROL_LINEAR_UINT16:
                case Control.JDKSAVDECC_CONTROL_SELECTOR_INT16:
                case Control.JDKSAVDECC_CONTROL_SELECTOR_UINT16:
                case Control.JDKSAVDECC_CONTROL_ARRAY_INT16:
                case Control.JDKSAVDECC_CONTROL_ARRAY_UINT16:
                    incr = 2;
                    break;
                case Control.JDKSAVDECC_CONTROL_LINEAR_INT32:
                case Control.JDKSAVDECC_CONTROL_LINEAR_UINT32:
                case Control.JDKSAVDECC_CONTROL_SELECTOR_INT32:
                case Control.JDKSAVDECC_CONTROL_SELECTOR_UINT32:
                case Control.JDKSAVDECC_CONTROL_ARRAY_INT32:
                case Control.JDKSAVDECC_CONTROL_ARRAY_UINT32:
                case Control.JDKSAVDECC_CONTROL_LINEAR_FLOAT:
                case Control.JDKSAVDECC_CONTROL_SELECTOR_FLOAT:
                case Control.JDKSAVDECC_CONTROL_ARRAY_FLOAT:
                    incr = 4;
                    break;
                case Control.JDKSAVDECC_CONTROL_LINEAR_INT64:
                case Control.JDKSAVDECC_CONTROL_LINEAR_UINT64:
                case Control.JDKSAVDECC_CONTROL_SELECTOR_INT64:
                case Control.JDKSAVDECC_CONTROL_SELECTOR_UINT64:
                case Control.JDKSAVDECC_CONTROL_ARRAY_INT64:
                case Control.JDKSAVDECC_CONTROL_ARRAY_UINT64:
                case Control.JDKSAVDECC_CONTROL_LINEAR_DOUBLE:
                case Control.JDKSAVDECC_CONTROL_SELECTOR_DOUBLE:
                case Control.JDKSAVDECC_CONTROL_ARRAY_DOUBLE:
                    incr = 8;
                    break;
                default:
                    break;
            }

            // Example: a uint16 control with 3 values needs 6 value bytes, which gives a 38-byte
            // command and a length of 28 + 6 - 12 = 22 passed to common_hdr_init.
            uint valueByteLen = NumberOfValues * incr;

            byte[] newValues = getValueBytes(newvalues);
            // Any mismatch, including the empty array getValueBytes returns on bad text or an
            // unhandled type, returns false before sending. With zero values an empty array
            // passes, and a command with no value bytes is sent.
            if (NumberOfValues * incr != newValues.Length) return false;

            byte[] cmd = new byte[32 + valueByteLen];
            int res = ControlCommands.jdksavdecc_aem_command_set_control_write(set_conf_cmd, ref cmd, 4, (uint)cmd.Length);
            if (res < 0)
            {
                return false;
            }

            AEMCommands.common_hdr_init(AEMCommandConstants.JDKSAVDECC_AECP_MESSAGE_TYPE_AEM_COMMAND, ref cmd, TargetEntityID, (ushort)(28 + valueByteLen - 12));

            // Value bytes follow the first 32 bytes and are copied after the header writes.
            newValues.CopyTo(cmd, 32);

            try
            {
                uint thisSeq = SendCommand(cmd);

                while (IsInflightCommand(thisSeq))
                {
                    /* sleep override */
                    System.Threading.Thread.Sleep(10);
                }
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Updates the current field of each entry from a GET or SET reply, reading values from
        /// byte 32 with the type's stride. It doesn't check descriptor type or index, so only this
        /// control's replies should be passed in. It expects value_details to hold number_of_values
        /// entries of the matching type; the entry classes are reference types, so assigning
        /// through the cast changes the stored entry.
        /// </summary>
        public bool ProcessResponse(byte[] response)
        {
            uint valueOffset = 32;
            uint incr = 1;
            uint responseLen = (uint)response.Length;
            jdksavdecc_aecpdu_aem resp = new jdksavdecc_aecpdu_aem();
            // The AEM header is read from offset 4, the same position Get and Set write their
            // bodies at.
            AEMCommands.jdksavdecc_aecpdu_aem_read(ref resp, response, 4, (uint)response.Length);
            // Both command types are accepted, so one handler serves Get and Set replies.
            if (resp.command_type != JDKSAVDECC_AEM_COMMAND_GET_CONTROL && resp.command_type != JDKSAVDECC_AEM_COMMAND_SET_CONTROL) return false;
            switch (ControlValueType & 0x3FFF)
            {
                case Control.JDKSAVDECC_CONTROL_LINEAR_UINT8:
                    // Stride 1: n values need at least 32 + n bytes. A shorter reply changes
                    // nothing but still returns true.
                    if (responseLen >= valueOffset + control_desc.number_of_values * incr)
                    {
                        for (int ii = 0; ii < control_desc.number_of_values; ii++)
                        {
                            (value_details[ii] as jdksavdecc_control_linear_uint8_entry).current = Utilities.jdksavdecc_uint8_get(response, (int)(valueOffset + ii * incr));
                        }
                    }
                    break;
                case Control.JDKSAVDECC_CONTROL_LINEAR_UINT16:
                    incr = 2;
                    // For example, 2 uint16 values need a reply of at least 36 bytes.
                    if (responseLen >= valueOffset + control_desc.number_of_values * incr)
                    {
                        for (int ii = 0; ii < control_desc.number_of_values; ii++)
                        {
                            (value_details[ii] as jdksavdecc_control_linear_uint16_entry).current = Utilities.jdksavdecc_uint16_get(response, (int)(valueOffset + ii * incr));
                        }
                    }
                    break;
                case Control.JDKSAVDECC_CONTROL_LINEAR_FLOAT:
                    incr = 4;
                    // Each float takes 4 bytes, so 3 values need at least 44 bytes.
                    if (responseLen >= valueOffset + control_desc.number_of_values * incr)
                    {
                        for (int ii = 0; ii < control_desc.number_of_values; ii++)
                        {
                            (value_details[ii] as jdksavdecc_control_linear_float_entry).current = Utilities.jdksavdecc_float_get(response, (int)(valueOffset + ii * incr));
                        }
                    }
                    break;
                default:
                    // Other value types return false and leave values unchanged.
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Fewer tokens than NumberOfValues leave the remaining bytes zero.
        /// </summary>
        private byte[] getValueBytes(string valuestring)
        {
            // Runs of spaces are collapsed. Extra tokens beyond NumberOfValues overflow the
            // buffer. A token that fails to parse gives an empty array, which Set rejects.
            string[] values = valuestring.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            uint incr = 1;

            byte[] newValues;
            switch (ControlValueType & 0x3FFF)
            {
                case Control.JDKSAVDECC_CONTROL_LINEAR_UINT8:
                    {
                        newValues = new byte[incr * NumberOfValues];
                        // A write past the end throws an exception that is neither FormatException
                        // nor OverflowException; it is caught and ignored, so the token is dropped
                        // and parsing goes on.
                        for (int ii = 0; ii < values.Length; ii++)
                        {
                            try
                            {
                                // Convert.ToByte rejects "256" with OverflowException, so the
                                // whole result becomes empty.
                                newValues[ii * incr] = Convert.ToByte(values[ii]);
                            }
                            catch (Exception ex)
                            {
                                if (ex is FormatException || ex is OverflowException) return new byte[0];
                            }
                        }

                        return newValues;
                    }
                case Control.JDKSAVDECC_CONTROL_LINEAR_UINT16:
                    {
                        incr = 2;
                        newValues = new byte[incr * NumberOfValues];
                        for (int ii = 0; ii < values.Length; ii++)
                        {
                            try
                            {
                                byte[] valuebytes = BitConverter.GetBytes(Convert.ToUInt16(values[ii]));
                                // BitConverter uses host byte order; reversing it gives big-endian
                                // on a little-endian host, so "1 2" for two uint16 values becomes
                                // 00 01 00 02.
                                Array.Reverse(valuebytes);
                                valuebytes.CopyTo(newValues, incr * ii);
                            }
                            catch (Exception ex)
                            {
                                if (ex is FormatException || ex is OverflowException) return new byte[0];
                            }
                        }

                        return newValues;
                    }

                case Control.JDKSAVDECC_CONTROL_LINEAR_FLOAT:
                    {
                        incr = 4;
                        newValues = new byte[incr * NumberOfValues];
                        for (int ii = 0; ii < values.Length; ii++)
                        {
                            try
                            {
                                // Parsed with CurrentCulture, the same culture ValuesString
                                // formats with, so displayed text parses back.
                                byte[] valuebytes = BitConverter.GetBytes(Convert.ToSingle(values[ii], System.Globalization.CultureInfo.CurrentCulture));
                                Array.Reverse(valuebytes);
                                valuebytes.CopyTo(newValues, incr * ii);
                            }
                            catch (Exception ex)
                            {
                                if (ex is FormatException || ex is OverflowException) return new byte[0];
                            }
                        }

                        return newValues;
                    }
            }

            // Types other than these three get an empty array, which Set rejects unless
            // NumberOfValues is zero.
            return new byte[0];
        }
    }

    class jdksavdecc_control_linear_int8_entry
    {
        public char minimum;
        public char maximum;
        public char step;
        public char _default;
        public char current;
        public ushort unit;
        public ushort str;
    }

    /// <summary>
    /// Range, step, default and current of one uint8 value; init_values fills all fields from the
    /// descriptor, and ProcessResponse rewrites only current.
    /// </summary>
    class jdksavdecc_control_linear_uint8_entry
    {
        public byte minimum;
        public byte maximum;
        public byte step;
        public byte _default;
        public byte current;
        public ushort unit;
        public ushort str;
    }

    class jdksavdecc_control_linear_int16_entry
    {
        public short minimum;
        public short maximum;
        public short step;
        public short _default;
        public short current;
        public ushort unit;
        public ushort str;
    }

    /// <summary>
    /// Same layout for a uint16 value; the string properties read minimum, maximum, step and
    /// current.
    /// </summary>
    class jdksavdecc_control_linear_uint16_entry
    {
        public ushort minimum;
        public ushort maximum;
        public ushort step;
        public ushort _default;
        public ushort current;
        public ushort unit;
        public ushort str;
    }

    /// <summary>
    /// Float value; its step feeds floatRound, and every float shown by the string properties is
    /// rounded to that many places.
    /// </summary>
    class jdksavdecc_control_linear_float_entry
    {
        public float minimum;
        public float maximum;
        public float step;
        public float _default;
        public float current;
        public ushort unit;
        public ushort str;
    }
}
