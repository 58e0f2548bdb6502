/*
 * Checks that the hub delivers a published message to every handler subscribed to that message's
 * type and to no other handler: both ToggleMessage handlers get the same instance, and the
 * OtherMessage handler gets nothing.
 */
using System.Collections.Generic;
using ObveVan.DALROTO.Framework;
using Xunit;

namespace ObveVan.Tests.Framework
{
    public class MessengerHubTests
    {
        class ToggleMessage : MessageBase { public ToggleMessage(object sender) : base(sender) { } }

        class OtherMessage : MessageBase { public OtherMessage(object sender) : base(sender) { } }

        [Fact]
        public void A_published_message_reaches_its_subscribers_and_no_others()
        {
            IMessengerHub hub = new MessengerHub();
            var first = new List<ToggleMessage>();
            var second = new List<ToggleMessage>();
            var other = new List<OtherMessage>();
            hub.Subscribe<ToggleMessage>(first.Add);
            hub.Subscribe<ToggleMessage>(second.Add);
            hub.Subscribe<OtherMessage>(other.Add);

            var message = new ToggleMessage(this);
            hub.Publish(message);

            // Assert.Single returns the only element, so Assert.Same also proves that it is the
            // published instance itself.
            Assert.Same(message, Assert.Single(first));
            // The sender passed to the MessageBase constructor comes back as Sender.
            Assert.Same(this, first[0].Sender);
            Assert.Same(message, Assert.Single(second));
            Assert.Empty(other);
        }
    }
}
