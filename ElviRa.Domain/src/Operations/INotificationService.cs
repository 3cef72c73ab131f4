/*
 * Sends a message about the asset with the given Oid, using supplied services.
 */
namespace ElviRa.Domain.Operations
{
    public interface INotificationService
    {
        void SendMessageRegarding(Oid oid, IServices services);
    }
}
