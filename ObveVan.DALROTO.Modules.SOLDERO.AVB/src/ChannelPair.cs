/*
 * Holds a stream id with an output and an input channel number. The id is fixed once built, but
 * the channel numbers can be changed later.
 */
using System;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Modules.SOLDERO.AVB
{
    public class ChannelPair : DALROTOObject
    {
        public string StreamId
        {
            get { return _StreamId; }
        }

        public int Out { get { return _Out; } set { _Out = value; } }
        public int In { get { return _In; } set { _In = value; } }

        private String _StreamId = null;
        private int _Out = 0;
        private int _In = 0;

        public ChannelPair(string _stream_id, int _out, int _in)
        {
            _StreamId = _stream_id;
            _Out = _out;
            _In = _in;

            // This runs after the three fields are assigned, so the RegistryObject, given the name
            // StreamId and the shared SystemRegistry.Instance, sees the passed values.
            base.RegistryObject = new RegistryObject(this, "StreamId", SystemRegistry.Instance, "");
        }
    }
}
