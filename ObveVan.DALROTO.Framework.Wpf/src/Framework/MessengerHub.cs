using System;
using System.Collections.Generic;

namespace ObveVan.DALROTO.Framework
{
    /// <summary>
    /// Keeps the handlers per message type and calls them on the publishing thread, in the order
    /// they subscribed.
    /// </summary>
    public class MessengerHub : IMessengerHub
    {
        private readonly Dictionary<Type, List<Delegate>> _handlers = new Dictionary<Type, List<Delegate>>();

        public void Publish<T>(T message) where T : MessageBase
        {
            Delegate[] handlers;
            lock (_handlers)
            {
                List<Delegate> list;
                if (!_handlers.TryGetValue(typeof(T), out list))
                    return;
                // A copy, so a handler may subscribe while the message is delivered.
                handlers = list.ToArray();
            }
            foreach (Action<T> handler in handlers)
                handler(message);
        }

        public void Subscribe<T>(Action<T> handler) where T : MessageBase
        {
            lock (_handlers)
            {
                List<Delegate> list;
                if (!_handlers.TryGetValue(typeof(T), out list))
                    _handlers.Add(typeof(T), list = new List<Delegate>());
                list.Add(handler);
            }
        }
    }
}
