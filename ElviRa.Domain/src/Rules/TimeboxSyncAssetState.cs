using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    /// <summary>
    /// Derives the timebox asset state from its state when not set directly, then records the audit
    /// of any move into or out of closed.
    /// </summary>
    public class TimeboxSyncAssetState : RuleBase, IAssignmentRule
    {
        readonly Expression _assetStateClosed = (byte)AssetState.Closed;

        private IAttributeDefinition TimeboxState;
        private IAttributeDefinition TimeboxAssetState;
        private IAttributeDefinition _assetStateDef;

        private IAssetType _baseAssetType;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            TimeboxState = meta.GetAttributeDefinition("Timebox.State");
            TimeboxAssetState = meta.GetAttributeDefinition("Timebox.AssetState");
            _assetStateDef = meta.GetAttributeDefinition("BaseAsset.AssetState");
            _baseAssetType = meta.GetAssetType("BaseAsset");
        }

        public void Process(IAssignmentRuleContext ctx)
        {
            // An explicit asset state in the change is kept, not overwritten by the state mapping.
            if (!ctx.HasNewValue(TimeboxAssetState))
            {
                ctx.SetNewValue(TimeboxAssetState, Translate(ctx.Final(TimeboxState)));
            }
            // Next, update timebox ClosedAuditID to reflect a transition into/out of the AssetState.Closed state.
            var getOriginalClosedAudit = new SimpleSelectStatement();
            // Reads the stored ClosedAuditID, which is the default when neither transition
            // applies.
            FromClause baseAsset = ctx.EnlistAssetTable(_baseAssetType, getOriginalClosedAudit, null);
            baseAsset.OnFieldEqual("ID", ctx.ID);
            getOriginalClosedAudit.Select(baseAsset["ClosedAuditID"]);

            // asset is being transitioned to closed from unclosed -- set ClosedAuditID = ctx.Audit();
            // otherwise, if it's being transitioned from closed to unclosed, set ClosedAuditID = null;
            // otherwise, maintain the same ClosedAuditID

            CaseExpression closedAuditIfChanged = Expression.Case(Expression.Subquery(getOriginalClosedAudit)); // <-- need to fetch the original.

            // Open to closed: stamp with this change's audit.
            closedAuditIfChanged.Add(ctx.Final(_assetStateDef).EqualTo(_assetStateClosed)
                                     .And(ctx.Original(_assetStateDef).IsNot(_assetStateClosed)),
                ctx.Audit);

            // Closed to open: clear the stamp.
            closedAuditIfChanged.Add(ctx.Final(_assetStateDef).NotEqualTo(_assetStateClosed)
                                     .And(ctx.Original(_assetStateDef).Is(_assetStateClosed)),
                Expression.Null());

            // The result goes through a batch variable so the ClosedAuditID field update can use
            // it.
            var newClosedAuditIdVariable = ctx.Batch.Variable(ctx.Generate.Alias("new_ClosedAuditID"), DbType.Int32);

            var assignNewClosedAudit = new SimpleSelectStatement();
            assignNewClosedAudit.Assign(newClosedAuditIdVariable, closedAuditIfChanged);
            ctx.AddNewValueAssignment(assignNewClosedAudit);
            var closedAuditUpdate = ctx.GetFieldUpdate(_baseAssetType, "ClosedAuditID");
            closedAuditUpdate.NewValue = newClosedAuditIdVariable;
        }

        private Expression Translate(Expression stateExpression)
        {
            // Maps state 100 to Future, 101 to Active and 102 to Closed; any other state gives null.
            SwitchExpression sw = Expression.Switch(stateExpression, null);
            sw.Add(100, (byte)AssetState.Future);
            sw.Add(101, (byte)AssetState.Active);
            sw.Add(102, (byte)AssetState.Closed);
            return sw;
        }
    }
}
