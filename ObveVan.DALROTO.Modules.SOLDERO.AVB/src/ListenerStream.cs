/*
 * Wraps a stream id that cannot change after construction, and attaches the instance to
 * SystemRegistry.Instance through a RegistryObject given the name StreamId.
 */
using System;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Modules.SOLDERO.AVB
{
    public class ListenerStream : DALROTOObject
    {
        public string StreamId
        {
            get { return _StreamId; }
        }

        private String _StreamId = null;

        public ListenerStream(string _stream_id)
        {
            _StreamId = _stream_id;
            base.RegistryObject = new RegistryObject(this, "StreamId", SystemRegistry.Instance, "");  
        }
    }
}
