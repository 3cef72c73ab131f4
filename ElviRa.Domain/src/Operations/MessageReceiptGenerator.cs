/*
 * Creates receipt assets for a message's recipients. The constructor resolves the receipt type and
 * its Recipient attribute once from metadata. Each call then builds one new receipt per recipient
 * and saves them all together.
 */
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    /// <summary>
    /// Writes one receipt per recipient in a single batch, each owned by the message.
    /// </summary>
    public class MessageReceiptGenerator : IMessageReceiptGenerator
    {
        private readonly IAssetType _receiptType;
        private readonly IAttributeDefinition _receiptRecipientAttdef;

        public MessageReceiptGenerator(IMetadata metadata) {
            _receiptType = metadata.GetAssetTypeDefinitionFor(Lingo.MessageReceipt);
            _receiptRecipientAttdef = metadata.GetAttributeDefinitionFor(Lingo.MessageReceipt.Recipient);
        }

        public void CreateReceiptsFor(Oid messageOid, OidCollection messageRecipients, IServices services) {
            // No change comment is passed to this batch.
            IBatchSave batchSave = services.SaveBatch(SaveReason.ExecuteOperation, null);
            // An empty recipient collection still leads to Execute on an empty batch.
            foreach (Oid recipientOid in messageRecipients) {
                Asset receipt = services.GetNewAsset(_receiptType, messageOid);
                receipt.SetAttributeValue(_receiptRecipientAttdef, recipientOid);
                batchSave.SaveAsset(receipt);
            }
            batchSave.Execute();
        }
    }
}
