/*
 * When an objective moves from a state below Closed to exactly Closed, queues a history-tracked
 * update that sets each of its key results to Closed.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class OkrObjectivePropagateClosedStateToKeyResults : RuleBase, IBusinessRule {
		private readonly Expression _assetStateClosed = (byte)AssetState.Closed;
		private IAttributeDefinition _assetState;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_assetState = meta.GetAttributeDefinition("OkrObjective.AssetState");
		}

		public void Process(IBusinessRuleContext ctx) {
			var statement = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
			statement.Update("AuditBegin", ctx.Audit);
			statement.Update("AssetState", _assetStateClosed);
			// Key results already at Closed or above keep their state and get no new history row.
			statement.Where(statement["AssetState"].IsLessThan(_assetStateClosed));

			var join = statement.UpdateTable.Join("KeyResult_Now");
			join.OnFieldsEqual("ID", "ID");
			// Limits the update to key results that belong to the changed objective.
			join.OnFieldEqual("OkrObjectiveID", ctx.ID);

			var conditional = new IfStatement(ctx.Final(_assetState).EqualTo(_assetStateClosed).And(ctx.Original(_assetState) < _assetStateClosed), statement);
			ctx.AddCascadingChange(conditional);
		}
	}
}
