/*
 * When an objective leaves Closed for a lower state, restores each of its key results to the state
 * it held before the objective was closed. The restored value comes from joins on BaseAsset
 * history. Key results whose current state already equals that value are left untouched.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class OkrObjectivePropagateActiveStateToKeyResults : RuleBase, IBusinessRule {
		private readonly Expression _assetStateClosed = (byte)AssetState.Closed;
		private IAttributeDefinition _assetState;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_assetState = meta.GetAttributeDefinition("OkrObjective.AssetState");
		}

		public void Process(IBusinessRuleContext ctx) {
			var statement = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");

			// Reference is the objective's history row ended by the current audit; its AuditBegin
			// marks when the Closed state began.
			JoinClause referenceAuditJoin = statement.UpdateTable.Join("BaseAsset", ctx.Generate.Alias("Reference"));
			referenceAuditJoin.OnFieldEqual("ID", ctx.ID);
			referenceAuditJoin.OnFieldEqual("AuditEnd", ctx.Audit);

			// Prior is the key result's own history row that ended at that same moment, so it
			// holds the key result's state from just before the close.
			JoinClause priorAuditJoin = statement.UpdateTable.Join("BaseAsset", ctx.Generate.Alias("Prior"));
			priorAuditJoin.OnFieldsEqual("ID", "ID");
			priorAuditJoin.OnFieldEqual("AuditEnd", referenceAuditJoin["AuditBegin"]);

			statement.Update("AuditBegin", ctx.Audit);
			statement.Update("AssetState", priorAuditJoin["AssetState"]);

			JoinClause keyResultJoin = statement.UpdateTable.Join("KeyResult_Now");
			keyResultJoin.OnFieldsEqual("ID", "ID");
			keyResultJoin.OnFieldEqual("OkrObjectiveID", ctx.ID);
			statement.Where(statement["AssetState"].NotEqualTo(priorAuditJoin["AssetState"]));

			// Runs only when the original state is exactly Closed and the final state is below it.
			var conditional = new IfStatement((ctx.Final(_assetState) < _assetStateClosed).And(ctx.Original(_assetState).EqualTo(_assetStateClosed)), statement);
			ctx.AddCascadingChange(conditional);
		}
	}
}
