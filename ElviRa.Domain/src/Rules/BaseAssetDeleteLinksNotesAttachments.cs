/*
 * When an asset's final AssetState is Deleted, cascades that deletion to its links and
 * attachments. Process builds one history-tracked update per table and wraps both in a single
 * conditional statement that tests the final state.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class BaseAssetDeleteLinksNotesAttachments : RuleBase
    {
        private IAttributeDefinition AssetStateDef;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            AssetStateDef = meta.GetAttributeDefinition("BaseAsset.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            UpdateStatement linkUpdate = GetUpdateStatement("Link_Now", ctx);
            UpdateStatement attachmentUpdate = GetUpdateStatement("Attachment_Now", ctx);

            IfStatement wasDeleted = new IfStatement(ctx.Final(AssetStateDef).EqualTo((byte)AssetState.Deleted));
            wasDeleted.Statements.Add(linkUpdate);
            wasDeleted.Statements.Add(attachmentUpdate);

            ctx.AddCascadingChange(wasDeleted);
        }

        private UpdateStatement GetUpdateStatement(string table, IBusinessRuleContext ctx)
        {
            UpdateStatement update = ctx.UpdateStatementWithHistoryTracking(table);
            update.Update("AuditBegin", ctx.Audit);
            // AuditBegin is set to the current audit, the same one as the asset change that
            // triggered the cascade.
            update.Update("AssetState", (byte)AssetState.Deleted);
            update.WhereFieldEqual("AssetID", ctx.ID);
            // Rows already at Deleted or a higher state are left untouched, so a repeated delete
            // changes nothing.
            update.Where(update["AssetState"].IsLessThan((byte)AssetState.Deleted));
            return update;
        }
    }
}
