/*
 * Empties the blob that the attachment's final Content points to, unless any Attachment_Now row
 * referring to that blob either is not Deleted or belongs to a BaseAsset_Now row that is Deleted.
 * The whole test runs as one cascading update with a NotExists subquery correlated on the blob ID.
 */
using ElviRa.Meta;
using ElviRa.Relational;
using System;
using System.Data;


namespace ElviRa.Domain.Rules
{
    public class BlobContentsAreClearedWhenAllReferringAttachmentsAreDeleted : RuleBase
    {
// ReSharper disable InconsistentNaming
        private static readonly byte[] Empty = new byte[0];
        private static readonly Expression Deleted = (byte)AssetState.Deleted;
// ReSharper restore InconsistentNaming
        private IAttributeDefinition _content;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _content = meta.GetAttributeDefinition("Attachment.Content");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            UpdateStatement clearblob = new UpdateStatement("Blob", null);
            // The Blob row is kept; only its Value is set to a zero-length array.
            clearblob.Update("Value", Empty);
            clearblob.WhereFieldEqual("ID", ctx.Final(_content));

            SimpleSelectStatement anyLiveAttachments = new SimpleSelectStatement();
            FromClause attachment = anyLiveAttachments.From("Attachment_Now");
            attachment.OnFieldEqual("Content", clearblob.UpdateTable["ID"]);
            JoinClause attachmentAsset = attachment.Join("BaseAsset_Now");
            attachmentAsset.OnFieldEqual("ID", attachment["AssetID"]);
            anyLiveAttachments.Where(
                attachment["AssetState"].NotEqualTo(Deleted) |
                attachmentAsset["AssetState"].EqualTo(Deleted)
            );

            clearblob.Where(Predicate.NotExists(anyLiveAttachments));

            ctx.AddCascadingChange(clearblob);
        }
    }
}
