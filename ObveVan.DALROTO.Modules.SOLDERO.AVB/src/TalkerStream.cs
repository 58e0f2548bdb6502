/*
 * Mirrors ListenerStream on the talker side: the stream id is read-only after construction, and
 * the instance is attached to SystemRegistry.Instance through a RegistryObject.
 */
using System;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Modules.SOLDERO.AVB
{
    public class TalkerStream : DALROTOObject
    {
        public string StreamId
        {
            get { return _StreamId; }
        }

        private String _StreamId = null;

        public TalkerStream(string _stream_id)
        {
            _StreamId = _stream_id;
            base.RegistryObject = new RegistryObject(this, "StreamId", SystemRegistry.Instance, "");  
        }
    }
}
