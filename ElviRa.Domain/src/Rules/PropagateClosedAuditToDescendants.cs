/*
 * When an asset's state changes to Closed from anything else, this rule closes the live workitems
 * whose ParentID is that asset and stamps them with the current audit. The update is
 * history-tracked and runs as a cascading change under an IF that fires only on that transition.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class PropagateClosedAuditToDescendants : RuleBase, IBusinessRule
    {
        private readonly Expression _assetStateClosed = (byte) AssetState.Closed;
        private IAttributeDefinition _assetStateDef;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _assetStateDef = meta.GetAttributeDefinition("BaseAsset.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var update = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
            update.Update("AuditBegin", ctx.Audit);
            update.Update("ClosedAuditID", ctx.Audit);
            update.Update("AssetState", _assetStateClosed);
            // Only rows below Closed are changed, so children that are already closed keep their
            // existing ClosedAuditID.
            update.Where(update["AssetState"].IsLessThan(_assetStateClosed));

            JoinClause workitems = update.UpdateTable.Join("Workitem_Now");
            workitems.OnFieldsEqual("ID", "ID");
            // This statement matches direct children only, through ParentID equal to the changed
            // asset's ID.
            workitems.OnFieldEqual("ParentID", ctx.ID);

            var ifStatement = new IfStatement(
                ctx.Final(_assetStateDef).EqualTo(_assetStateClosed).And(
                    ctx.Original(_assetStateDef).IsNot(_assetStateClosed)),
                update);

            ctx.AddCascadingChange(ifStatement);
        }
    }
}
