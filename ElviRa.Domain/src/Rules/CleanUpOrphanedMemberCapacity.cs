/*
 * When a member moves into the Deleted state, marks as Deleted each of that member's capacity rows
 * still below Deleted whose timebox is below Closed, as one conditional cascading update with
 * history tracking.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    // SEE ALSO CleanUpOrphanedTeamCapacity
    public class CleanUpOrphanedMemberCapacity : RuleBase, IBusinessRule<IBusinessRuleContext> {
        private readonly Expression _deleted = (byte)AssetState.Deleted;
        private readonly Expression _closed = (byte)AssetState.Closed;
        private IAttributeDefinition _assetState;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _assetState = meta.GetAttributeDefinition("Member.AssetState");
        }

        public void Process(IBusinessRuleContext ctx) {
            UpdateStatement update = ctx.UpdateStatementWithHistoryTracking("Capacity_Now");
            FromClause from = update.UpdateTable;
            update.Update("AuditBegin", ctx.Audit);
            update.Update("AssetState", _deleted);
            update.WhereFieldEqual("MemberID", ctx.ID);
            // Rows already Deleted or beyond are filtered out, so they are not rewritten.
            update.Where(from["AssetState"].IsLessThan(_deleted));

            JoinClause timebox = from.Join("BaseAsset_Now", ctx.Generate.Alias("Timebox"));
            timebox.OnFieldEqual("ID", from["TimeboxID"]);

            Predicate where = timebox["AssetState"].IsLessThan(_closed);
            update.Where(where);

            // The guard fires only on a transition: a member already Deleted before the change, or
            // not Deleted after it, triggers no update.
            IfStatement ifStmt = new IfStatement(
                ctx.Original(_assetState).NotEqualTo(_deleted).And(ctx.Final(_assetState).EqualTo(_deleted))).Then(
                    update);

            ctx.AddCascadingChange(ifStmt);
        }
    }
}
