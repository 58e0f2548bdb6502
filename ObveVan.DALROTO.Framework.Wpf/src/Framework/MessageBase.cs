namespace ObveVan.DALROTO.Framework
{
    /// <summary>
    /// Base of the messages sent through the messenger hub; it carries the object that sent it.
    /// </summary>
    public class MessageBase
    {
        public MessageBase(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; private set; }
    }
}
