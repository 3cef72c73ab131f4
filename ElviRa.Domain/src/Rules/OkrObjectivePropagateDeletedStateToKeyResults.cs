/*
 * When an objective moves from a state below Deleted to exactly Deleted, queues a history-tracked
 * update that sets each of its key results to Deleted.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class OkrObjectivePropagateDeletedStateToKeyResults : RuleBase, IBusinessRule {
		private readonly Expression _assetStateDelete = (byte)AssetState.Deleted;
		private IAttributeDefinition _assetState;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_assetState = meta.GetAttributeDefinition("OkrObjective.AssetState");
		}

		public void Process(IBusinessRuleContext ctx) {
			UpdateStatement statement = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
			statement.Update("AuditBegin", ctx.Audit);
			statement.Update("AssetState", _assetStateDelete);
			// Key results already at Deleted or above keep their state and get no new history row.
			statement.Where(statement["AssetState"].IsLessThan(_assetStateDelete));

			JoinClause join = statement.UpdateTable.Join("KeyResult_Now");
			join.OnFieldsEqual("ID", "ID");
			join.OnFieldEqual("OkrObjectiveID", ctx.ID);

			// Both the original and final states are checked, so re-saving an objective that is
			// already deleted does nothing.
			var conditional = new IfStatement(ctx.Final(_assetState).EqualTo(_assetStateDelete).And(ctx.Original(_assetState) < _assetStateDelete), statement);
			ctx.AddCascadingChange(conditional);
		}
	}
}
