/*
 * Defines the unsafe callback shape for sending a conmon message body by name.
 */
using System;
using AVDECC_UDP;

namespace ManagedDanteLib
{
  /// <summary>
  /// Arguments are raw pointers, so their memory must stay valid throughout each call.
  /// </summary>
  internal unsafe delegate UInt32 SendConMonMessageCallback(SByte* name, conmon_message_body_t* body, UInt16 body_size);  
}
