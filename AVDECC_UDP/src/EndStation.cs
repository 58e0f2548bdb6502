/*
 * Talks to one AVDECC end station over UDP through a UDP_Communicator and builds a tree of entity,
 * configuration and control objects from its descriptors. Commands go out through SendCommand or
 * SendAsyncCommand, and each gets a fresh id from nextSequenceID. Every reply comes back through
 * ProcessResponse, which the constructor registers as the communicator's callback. ProcessResponse
 * stores the reply in the matching object, queues vendor payloads for the caller, and then
 * releases the reply's sequence id. ReEnumerate waits on that release to block until each read
 * finishes, and it reads entityID, controllerEntityID and IP at the moment it runs.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Linq;

namespace AVDECC_UDP
{
    public class EndStation : IDisposable
    {
        #region Fields (private)
        /// <summary>
        /// ReEnumerate fills this list with a single entity at position 0. ProcessResponse uses a
        /// reply's descriptor index as the position in this list, and it drops replies whose index
        /// is past the end.
        /// </summary>
        private List<Entity> entities = new List<Entity>();
        /// <summary>
        /// Both ids are built by idFromMAC and stay 0 until the matching Set method runs.
        /// ReEnumerate and SendVUMessage read them when they are called, not when they are set.
        /// </summary>
        private ulong controllerEntityID;
        private ulong entityID;
        private Thread receiveThread;
        private object lockObject;
        /// <summary>
        /// ProcessResponse fills this queue with vendor payloads whose headers have been stripped.
        /// Nothing in this class takes items back out.
        /// </summary>
        Queue<byte[]> vuResponses = new Queue<byte[]>();
        /// <summary>
        /// ReEnumerate sets this false at its start and true at its end, even when the entity read
        /// timed out.
        /// </summary>
        private bool _descriptorsRead = false;
        /// <summary>
        /// Every send shares this communicator, and its IP is overwritten from the IP property
        /// before each one.
        /// </summary>
        UDP_Communicator comm = new UDP_Communicator();
        #endregion

        #region Constructors
        public EndStation()
        {
            this.entities = new List<Entity>();
            this.lockObject = new object();
            // Replies reach this object only through this callback, and the callback is also what
            // releases each reply's sequence id.
            comm.processor = new UDP_Communicator.ProcessCallback(this.ProcessResponse);
        }
        #endregion

        #region Interface
        #region Operational (public)
        /// <summary>
        /// This is the same flag that ReadDescriptorsDone returns. It becomes true only after
        /// ReEnumerate has returned from its wait.
        /// </summary>
        public bool DescriptorsRead
        {
            get { return _descriptorsRead; }
        }
        /// <summary>
        /// The communicator thread adds replies under a lock on this queue; take them under the
        /// same lock.
        /// </summary>
        public Queue<byte[]> VUResponses
        {
            get { return vuResponses; }
        }
        public string IP { get; set; }

        /// <summary>
        /// IP is copied into the communicator on every send, so a changed IP takes effect with the
        /// next command. The false flag is the only difference from SendAsyncCommand. ReEnumerate
        /// hands this method to Entity as its SendCommandDelegate.
        /// </summary>
        uint SendCommand(byte[] command)
        {
            comm.IP = this.IP;
            return (comm.SendCommand(command, nextSequenceID, false));
        }

        uint SendAsyncCommand(byte[] command)
        {
            comm.IP = this.IP;
            return (comm.SendCommand(command, nextSequenceID, true));
        }
        public void SetEntityID(string deviceMAC)
        {
            entityID = idFromMAC(deviceMAC);
        }

        public void SetControllerEntityID(string controllerMAC)
        {
            controllerEntityID = idFromMAC(controllerMAC);
        }

        /// <summary>
        /// Parses the whole string as one hex number, so a MAC with separators such as colons makes
        /// Convert.ToUInt64 throw FormatException. Any bits above the 48th are masked away.
        /// </summary>
        private ulong idFromMAC(string MAC)
        {
            ulong rawID = Convert.ToUInt64(MAC, 16);
            // The upper 24 bits move to the top of the 64-bit id, 0xFFFF fills the middle 16 bits,
            // and the lower 24 bits stay at the bottom. For example, 001122334455 gives
            // 0x001122000000, shifted to 0x0011220000000000, then OR 0xFFFF000000 and 0x334455,
            // which yields 0x001122FFFF334455.
            return ((rawID & 0x0000FFFFFF000000) << 16) | 0xFFFF000000 | (rawID & 0x0000000FFFFFF);
        }
        #endregion (public)

        #region Accessors (public)
        /// <summary>
        /// This is at most 1, because ReEnumerate adds exactly one entity and nothing else in this
        /// class adds any.
        /// </summary>
        public uint EntityDescCount
        {
            get { return ((uint)entities.Count); }
        }

        public bool ReadDescriptorsDone
        {
            get { return (_descriptorsRead); }
        }

        public int SendIdentify()
        {
            return (0);
        }

        /// <summary>
        /// The getter returns the cached descriptor name. Setting it sends SET_NAME through Entity,
        /// and the cached name changes only when ProcessResponse passes the reply to
        /// ProcessNameResponse. Unlike the guarded getters below, it throws when no entity has been
        /// added yet.
        /// </summary>
        public string Name
        {
            get { return entities[currentEntityIndex].Name; }
            set { entities[currentEntityIndex].Name = value; }
        }

        /// <summary>
        /// Works the same way as Name but uses name index 1, so the reply updates the group name.
        /// </summary>
        public string Group
        {
            get { return entities[currentEntityIndex].GroupName; }
            set { entities[currentEntityIndex].GroupName = value; }
        }

        /// <summary>
        /// Returns the first configuration's live dictionary, not a copy. ProcessResponse finds
        /// each control by its index string and re-keys it by name once its descriptor is stored.
        /// Any lookup failure returns a new empty dictionary, so changes made to that dictionary
        /// are lost.
        /// </summary>
        public Dictionary<string,Control> Controls
        {
            get
            {
                try
                {
                    return entities[currentEntityIndex].Configurations[currentConfigurationIndex].Controls;
                }
                catch
                {
                    return new Dictionary<string, Control>();
                }
            }
        }
        /// <summary>
        /// FirmwareVersion, ModelId and SerialNumber turn any failure, such as having no entity
        /// yet, into an empty string.
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                try { return entities[currentEntityIndex].FirmwareVersion; }
                catch { return ""; }
            }
        }
        public string ModelId
        {
            get
            {
                try { return entities[currentEntityIndex].EntityModelID.ToString(); }
                catch { return ""; }
            }
        }
        public string SerialNumber
        {
            get
            {
                try { return entities[currentEntityIndex].SerialNumber; }
                catch { return ""; }
            }
        }

        #endregion (public)
        #endregion

        #region Implementation
        #region Methods (private)

        #region Internal state management
        /// <summary>
        /// The lock gives concurrent callers distinct ids. When the counter sits at UInt32.MaxValue
        /// (4294967295), it is reset so that the increment yields 1; ids therefore cycle through 1
        /// to 4294967295.
        /// </summary>
        protected uint nextSequenceID
        {
            get
            {
                lock (lockObject)
                {
                    if (sequenceNum == UInt32.MaxValue)
                    {
                        sequenceNum = 0; // avoid nextSequenceID == 0
                    }
                    return (++sequenceNum);
                } // lock
            } // get
        } // nextSequenceID
        #endregion Internal state management

        #region Read descriptors (network communication)
        /// <summary>
        /// Blocks the caller, polling every 10 ms, until the entity descriptor read leaves flight.
        /// The old tree is discarded first, so any objects taken from Controls earlier are no
        /// longer updated by replies.
        /// </summary>
        public void ReEnumerate()
        {
            _descriptorsRead = false;
            entities.Clear();

            /// Enumerate
            bool timedout = false;

            // The entity gets this object's send method plus the communicator's in-flight and
            // timeout checks, and Entity.Enumerate passes these on to each configuration.
            Entity entity = new Entity(entityID,
                                    controllerEntityID,
                                    new SendCommandDelegate(this.SendCommand),
                                    new IsInflightCommandDelegate(comm.IsInflightCommand),
                                    new IsInflightCommandDelegate( comm.IsTimedOutCommand ) );
            // The entity is added before its read is sent because ProcessResponse locates it by
            // position and drops a reply whose index is past the list's end.
            entities.Add(entity);
            uint seqID = entity.ReadDescriptor(); // read entity descriptor
            while (comm.IsInflightCommand(seqID))
            {
                Thread.Sleep(10);
            }
            // A timed-out read leaves the entity in the list with no descriptor and an empty
            // configuration list.
            if (comm.IsTimedOutCommand(seqID))
            {
                timedout = true;
            }
            // A reply is stored before its id is released, so an entity whose reply did not parse
            // is not enumerated.
            else if (entity.DescriptorRead)
            {
                entity.Enumerate();
            }

            _descriptorsRead = true;
        }
        #endregion Read descriptors

        #region Response parsing
        /// <summary>
        /// Processes a response received from the end station
        /// </summary>
        /// <param name="response">Received frame, prefixed by its 4-byte sequence id</param>
        private void ProcessResponse(byte[] response)
        {
            // Every offset of 4 used below skips the sequence-id prefix, so parsing starts at the
            // AECP frame itself.
            jdksavdecc_aecpdu_aem aem = new jdksavdecc_aecpdu_aem();
            AEMCommands.jdksavdecc_aecpdu_aem_read(ref aem, response, 4, (uint)response.Length);
            // Replies are dispatched by message type, then by command type, then by descriptor
            // type. Any reply that matches no case still reaches the id release at the end.
            switch (aem.aecpdu_header.header.message_type)
            {
                case (ushort)AEMCommands.jdksavdecc_aecp_message_type.AEM_RESPONSE:
                    switch (aem.command_type)
                    {
                        case (ushort)AEM_Command.READ_DESCRIPTOR:
                            switch (AEMCommands.jdksavdecc_aem_command_read_descriptor_get_descriptor_type(response, 4))
                            {
                                case (ushort)AEM_Command.ENTITY:
                                    {
                                        UInt16 index = AEMCommands.jdksavdecc_aem_command_read_descriptor_get_descriptor_index(response, 4);
                                        // With ReEnumerate's single entity, only a descriptor
                                        // index of 0 is stored; any other index is dropped.
                                        if (entities.Count > index)
                                        {
                                            entities[index].StoreDescriptor(response);
                                        }
                                    }
                                    break;
                                case (ushort)AEMCommands.jdksavdecc_aem_descriptor_type.CONFIGURATION:
                                    {
                                        // Here the configuration index field chooses the entity
                                        // list slot and the descriptor index chooses the
                                        // configuration. A reply that fails either bound check is
                                        // dropped.
                                        UInt16 ConfigIndex = AEMCommands.jdksavdecc_aem_command_read_descriptor_get_configuration_index(response, 4);
                                        if (entities.Count > ConfigIndex)
                                        {
                                            UInt16 index = AEMCommands.jdksavdecc_aem_command_read_descriptor_get_descriptor_index(response, 4);
                                            if (entities[ConfigIndex].Configurations.Count > index)
                                            {
                                                entities[ConfigIndex].Configurations[index].StoreDescriptor(response);
                                            }
                                        }
                                    }
                                    break;
                                case (ushort)AEMCommands.jdksavdecc_aem_descriptor_type.CONTROL:
                                    {
                                        // Controls always go to the current entity, which is 0.
                                        // The reply's configuration index and descriptor index
                                        // then pick the configuration and the control.
                                        UInt16 entityIndex = currentEntityIndex;
                                        UInt16 configurationIndex = AEMCommands.jdksavdecc_aem_command_read_descriptor_get_configuration_index(response, 4);
                                        if (entities[entityIndex].Configurations.Count > configurationIndex)
                                        {
                                            UInt16 index = AEMCommands.jdksavdecc_aem_command_read_descriptor_get_descriptor_index(response, 4);
                                            // Only controls still keyed by their index string are
                                            // found here. A repeated CONTROL reply for a control
                                            // that has already been re-keyed by name is therefore
                                            // dropped.
                                            if (entities[entityIndex].Configurations[configurationIndex].Controls.ContainsKey(index.ToString()))
                                            {
                                                Control control = entities[entityIndex].Configurations[configurationIndex].Controls[index.ToString()];
                                                // A control whose name another control already uses
                                                // stays keyed by its index.
                                                if (control.StoreDescriptor(response) &&
                                                    !entities[entityIndex].Configurations[configurationIndex].Controls.ContainsKey(control.Name))
                                                {
                                                    // Control name is now known so we reference that instead of index
                                                    entities[entityIndex].Configurations[configurationIndex].Controls.Remove(index.ToString());
                                                    entities[entityIndex].Configurations[configurationIndex].Controls.Add(control.Name, control);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case (ushort)AEMCommands.jdksavdecc_aem_command.AEM_COMMAND_GET_CONTROL:
                        case (ushort)AEMCommands.jdksavdecc_aem_command.AEM_COMMAND_SET_CONTROL:
                            {
                                UInt16 entityIndex = currentEntityIndex;
                                UInt16 configurationIndex = currentConfigurationIndex;
                                // The descriptor index is treated as a position among the
                                // dictionary's keys, not as a key. The reply goes to whichever
                                // control sits at that position, and an index at or past the key
                                // count is dropped.
                                UInt16 index = ControlCommands.jdksavdecc_aem_command_get_control_get_descriptor_index(response, 4);
                                if (entities[entityIndex].Configurations[configurationIndex].Controls.Keys.Count > index)
                                {
                                    string key = entities[entityIndex].Configurations[configurationIndex].Controls.Keys.ElementAt<string>(index);
                                    entities[entityIndex].Configurations[configurationIndex].Controls[key].ProcessResponse(response);
                                }
                            }
                            break;
                        case (ushort)AEM_Command.SET_NAME:
                            // The name reply is always applied to the current entity, and the
                            // success flag that ProcessNameResponse returns is ignored here.
                            entities[currentEntityIndex].ProcessNameResponse(response);
                            break;
                        default:
                            break;
                    }
                    break;
                case (ushort)AEMCommands.jdksavdecc_aecp_message_type.VENDOR_RESPONSE:
                    {
                        byte[] message;
                        // ProcessVUResponse parses the header again and leaves message null when
                        // the length is bad, and null messages are not queued.
                        this.ProcessVUResponse(response, out message);
                        if (message != null)
                        {
                            lock (this.vuResponses) this.vuResponses.Enqueue(message);
                        }
                    }
                    break;
                default:
                    break;
            }
            // Runs after the dispatch for every message type, whether it matched or not, but an
            // exception in any branch above skips it. The 4-byte prefix is big-endian. For
            // example, on a little-endian host, bytes 00 00 01 02 reversed and read by
            // BitConverter give 258.
            byte[] b = new byte[4];
            Array.Copy(response, b, 4);
            Array.Reverse(b);
            comm.ProcessedCommand(BitConverter.ToUInt32(b, 0));
        }
        #endregion Response parsing

        /// <summary>
        /// Builds a vendor-unique command and returns 0 when the header write fails or the send
        /// throws; otherwise it returns the communicator's result.
        /// </summary>
        public UInt32 SendVUMessage(byte[] message, bool async = false)
        {
            int VUPayloadLen = message.Length;
            // The first 4 bytes are left for the sequence-id prefix, the vendor header is written
            // from offset 4, and the payload starts at byte 32.
            byte[] buffer = new byte[32 + VUPayloadLen];
            UInt64 vendorProtocolId = 0x001BDE000002;
            jdksavdecc_aecpdu_vendor VUMsg = new jdksavdecc_aecpdu_vendor();
            jdksavdecc_eui48 protocolId = new jdksavdecc_eui48();
            Utilities.jdksavdecc_eui48_init_from_uint64(ref protocolId, vendorProtocolId);
            Utilities.jdksavdecc_eui64_init_from_uint64(ref VUMsg.aecpdu_header.controller_entity_id, controllerEntityID);
            Utilities.jdksavdecc_eui64_init_from_uint64(ref VUMsg.aecpdu_header.header.target_entity_id, 0);
            VUMsg.aecpdu_header.sequence_id = 0;
            VUMsg.protocol_id = protocolId;
            int n = VUCommands.jdksavdecc_aecpdu_vendor_write( VUMsg, ref buffer, 4, (uint)( buffer.Length - 4 ) );
            if (n < 0)
            {
                return 0;
            }
            message.CopyTo(buffer, 32);
            // The length 28 + len - 12 equals len + 16, which is the same 16 that
            // ProcessVUResponse subtracts from a reply's control data length. For example, a
            // 10-byte payload gives a 42-byte buffer and a length field of 26.
            AEMCommands.common_hdr_init((ushort)AEMCommands.jdksavdecc_aecp_message_type.VENDOR_COMMAND, ref buffer, entityID, (ushort)(28 + VUPayloadLen - 12));
            try
            {
                if (async)
                    return (SendAsyncCommand(buffer));
                else
                    return (SendCommand(buffer));
            }
            catch { }
            return (0);
        }

        /// <summary>
        /// Copies the payload that starts at byte 32 of a vendor reply into message, which uses the
        /// same layout SendVUMessage builds. It leaves message null for other message types or for
        /// bad lengths.
        /// </summary>
        private void ProcessVUResponse(byte[] response, out byte[] message)
        {
            message = null;
            jdksavdecc_aecpdu_aem aem = new jdksavdecc_aecpdu_aem();
            AEMCommands.jdksavdecc_aecpdu_aem_read(ref aem, response, 4, (uint)response.Length);
            if (aem.aecpdu_header.header.message_type != (ushort)AEMCommands.jdksavdecc_aecp_message_type.VENDOR_RESPONSE)
            {
                return;
            }
            jdksavdecc_eui48 protocolId = VUCommands.jdksavdecc_aecpdu_vendor_get_protocol_id(response, 4);
            UInt16 aecp_control_data_length = AEMCommands.jdksavdecc_common_control_header_get_control_data_length(response, 4);
            // The subtraction is done in uint, so a control data length under 16 wraps around. For
            // example, 10 gives 4294967290, which the 508 cap rejects.
            uint payloadLength = aecp_control_data_length - 16u;
            // The second check rejects a frame shorter than its declared payload. For example, a
            // 40-byte frame declaring 20 fails because 32 + 20 = 52 > 40.
            if (payloadLength > 508 || 32u + payloadLength > (uint)response.Length)
                return;
            message = new byte[payloadLength];
            for (uint i = 0; i < payloadLength; i++)
            {
                message[i] = response[32 + i];
            }
        }

        #region IsDisposable
        #region Fields (private)

        // To detect redundant calls
        private bool disposedValue = false;
        /// <summary>
        /// Only nextSequenceID touches this field, and it does so under lockObject.
        /// </summary>
        private uint sequenceNum = 0;
        /// <summary>
        /// These indices are only read in this class, so they stay 0. Every accessor and reply
        /// handler therefore works on the first entity's first configuration.
        /// </summary>
        private UInt16 currentEntityIndex = 0;
        private UInt16 currentConfigurationIndex = 0;

        #endregion

        #region Methods (protected)
        /// <summary>
        /// The disposing flag gates only the thread abort. The entity list is cleared either way,
        /// and disposedValue makes any later call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (receiveThread != null)
                    {
                        try
                        {
                            // Thread.Abort throws on runtimes that do not support it, and any such
                            // exception is swallowed.
                            receiveThread.Abort();
                        }
                        catch { }
                    }
                }

                entities.Clear();
            }
            this.disposedValue = true;
        }
        #endregion (protected)
        #region Methods (public)
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
        #endregion
        #endregion Methods (private)

        #endregion Implementation
    }
}
