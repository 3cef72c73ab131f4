/*
 * When an objective leaves Deleted for a lower state, restores each of its key results to the
 * state it held before the objective was deleted. The value comes from two joins on BaseAsset
 * history, and only key results whose current state differs from it are updated.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    public class OkrObjectivePropagateUnDeletedStateToKeyResults : RuleBase, IBusinessRule {
        private readonly Expression _assetStateDelete = (byte)AssetState.Deleted;
        private IAttributeDefinition _assetState;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _assetState = meta.GetAttributeDefinition("OkrObjective.AssetState");
        }

        public void Process(IBusinessRuleContext ctx) {
            var statement = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");

            // Reference is the objective's history row ended by this audit; its AuditBegin is the
            // moment the Deleted state began.
            JoinClause referenceAuditJoin = statement.UpdateTable.Join("BaseAsset", ctx.Generate.Alias("Reference"));
            referenceAuditJoin.OnFieldEqual("ID", ctx.ID);
            referenceAuditJoin.OnFieldEqual("AuditEnd", ctx.Audit);

            // Prior is the key result's row that ended at that moment, holding its state from just
            // before the delete.
            JoinClause priorAuditJoin = statement.UpdateTable.Join("BaseAsset", ctx.Generate.Alias("Prior"));
            priorAuditJoin.OnFieldsEqual("ID", "ID");
            priorAuditJoin.OnFieldEqual("AuditEnd", referenceAuditJoin["AuditBegin"]);

            statement.Update("AuditBegin", ctx.Audit);
            statement.Update("AssetState", priorAuditJoin["AssetState"]);

            JoinClause keyResultJoin = statement.UpdateTable.Join("KeyResult_Now");
            keyResultJoin.OnFieldsEqual("ID", "ID");
            keyResultJoin.OnFieldEqual("OkrObjectiveID", ctx.ID);
            // Skips key results whose state already matches, which avoids writing empty history
            // rows.
            statement.Where(statement["AssetState"].NotEqualTo(priorAuditJoin["AssetState"]));

            // Runs only when the original state is exactly Deleted and the final state is lower.
            var conditional = new IfStatement((ctx.Final(_assetState) < _assetStateDelete).And(ctx.Original(_assetState).EqualTo(_assetStateDelete)), statement);
            ctx.AddCascadingChange(conditional);
        }
    }
}
