using System;

namespace ObveVan.DALROTO.Framework
{
    /// <summary>
    /// Passes messages between view models that do not know each other: a published message of
    /// type T reaches every handler subscribed for T.
    /// </summary>
    public interface IMessengerHub
    {
        void Publish<T>(T message) where T : MessageBase;

        void Subscribe<T>(Action<T> handler) where T : MessageBase;
    }
}
