/*
 * Declares a handler for one message type; contravariance lets base-type handlers accept subtypes.
 */
namespace ElviRa.Infrastructure.Messaging
{
    public interface IHandleMessage<in T> where T : class
    {
        void Handle(T message);
    }
}
