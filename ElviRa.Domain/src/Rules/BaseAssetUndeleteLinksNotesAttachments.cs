/*
 * When an asset goes from Deleted to any other state, restores each of its links and attachments
 * to the state they had before the deletion. Process wraps both history-tracked updates in one
 * conditional statement on the original and final state, and GetUpdateStatement finds the earlier
 * state through the asset's history.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class BaseAssetUndeleteLinksNotesAttachments : RuleBase
    {
        private const byte Deleted = (byte)AssetState.Deleted;
        
        private IAttributeDefinition AssetStateDef;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            AssetStateDef = meta.GetAttributeDefinition("BaseAsset.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            UpdateStatement linkUpdate = GetUpdateStatement("Link_Now", "Link", ctx);
            UpdateStatement attachmentUpdate = GetUpdateStatement("Attachment_Now", "Attachment", ctx);

            Predicate orgDeleted = Predicate.Equal(ctx.Original(AssetStateDef), Deleted);
            Predicate newNotDeleted = Predicate.NotEqual(ctx.Final(AssetStateDef), Deleted);
            IfStatement wasUndeleted = new IfStatement(Predicate.And(orgDeleted, newNotDeleted));
            wasUndeleted.Statements.Add(linkUpdate);
            wasUndeleted.Statements.Add(attachmentUpdate);

            ctx.AddCascadingChange(wasUndeleted);
        }

        private UpdateStatement GetUpdateStatement(string nowTable, string historyTable, IBusinessRuleContext ctx)
        {
            UpdateStatement update = ctx.UpdateStatementWithHistoryTracking(nowTable);

            // The BaseAsset row whose AuditEnd is the current audit is the asset version this
            // change supersedes; its AuditBegin marks when that version started.
            JoinClause basset = update.UpdateTable.Join("BaseAsset", ctx.Generate.Alias("BaseAsset"));
            basset.OnFieldEqual("ID", ctx.ID);
            basset.OnFieldEqual("AuditEnd", ctx.Audit);

            // The history row of the same link or attachment that ended exactly at that moment
            // holds its earlier state.
            JoinClause prior = update.UpdateTable.Join(historyTable, ctx.Generate.Alias("Prior"));
            prior.OnFieldsEqual("ID", "ID");
            prior.OnFieldEqual("AuditEnd", basset["AuditBegin"]);

            update.Update("AuditBegin", ctx.Audit);
            update.Update("AssetState", prior["AssetState"]);
            update.WhereFieldEqual("AssetID", ctx.ID);
            // Rows whose state already matches the earlier one are skipped.
            update.Where(update["AssetState"].NotEqualTo(prior["AssetState"]));

            return update;
        }
    }
}
