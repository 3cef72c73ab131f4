/*
 * Creates receipts for a message Oid and a collection of recipient Oids.
 */
namespace ElviRa.Domain.Operations
{
    public interface IMessageReceiptGenerator
    {
        void CreateReceiptsFor(Oid messageOid, OidCollection messageRecipients, IServices services);
    }
}
