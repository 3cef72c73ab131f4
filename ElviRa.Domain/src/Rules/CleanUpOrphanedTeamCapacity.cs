/*
 * When a team moves into the Deleted state, sets to Deleted each of that team's capacity rows
 * whose timebox is below Closed, through a conditional cascading update with history tracking and
 * a fresh AuditBegin.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    // SEE ALSO CleanUpOrphanedMemberCapacity
    public class CleanUpOrphanedTeamCapacity : RuleBase, IBusinessRule<IBusinessRuleContext>
    {
        private readonly Expression _deleted = (byte)AssetState.Deleted;
        private readonly Expression _closed = (byte)AssetState.Closed;
		private IAttributeDefinition _assetState;
        
		protected override void InternalInitialize (IMetaModel meta, string initializer)
        {
            _assetState = meta.GetAttributeDefinition("Team.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            UpdateStatement update = ctx.UpdateStatementWithHistoryTracking("Capacity_Now");
            update.Update("AuditBegin", ctx.Audit);
            update.Update("AssetState", _deleted);
            // No filter on the capacity row's own state is added here, so rows in any state that
            // meet the timebox condition are rewritten.
            update.WhereFieldEqual("TeamID", ctx.ID);

            FromClause from = update.UpdateTable;
            // The timebox join reads its state from BaseAsset_Now, matched on the capacity row's
            // TimeboxID.
            JoinClause timebox = from.Join("BaseAsset_Now", ctx.Generate.Alias("Timebox"));
            timebox.OnFieldEqual("ID", from["TimeboxID"]);

            Predicate where = timebox["AssetState"].IsLessThan(_closed);
            update.Where(where);

            IfStatement ifStmt = new IfStatement(
                ctx.Original(_assetState).NotEqualTo(_deleted).And(ctx.Final(_assetState).EqualTo(_deleted))).Then(
                    update);

            ctx.AddCascadingChange(ifStmt);
        }
    }
}
