/*
 * Declares publishing of any reference-type message object through internal messaging.
 */
using ElviRa.Contract.Domain.Events;

namespace ElviRa.Infrastructure.Messaging
{
    public interface IPublishInternalMessages
    {
        void Publish<T>(T message) where T : class;
    }
}
