/*
 * Records a command's bytes, its creation time in local time, and a send count that starts at 1.
 */
using System;

namespace AVDECC_UDP
{
    class inflight_command
    {
        public inflight_command( byte[] cmd )
        {
            command = cmd;
            sentTime = DateTime.Now;
            sends = 1;
        }
        public byte[] command { get; set; }
        public DateTime sentTime { get; set; }
        public uint sends { get; set; }
    }
}
