/*
 * Carries only its sender; the message type itself is the signal.
 */
using ObveVan.DALROTO.Framework;

namespace ObveVan.DALROTO.Messages
{
    public class ToggleTopNavBarMessage : MessageBase
    {
        public ToggleTopNavBarMessage(object sender)
            : base(sender)
        { }
    }
}
