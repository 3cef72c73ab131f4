/*
 * Cascades closing a workitem to its direct children. A history-tracked update sets AuditBegin and
 * AssetState on the base asset rows of workitems whose ParentID is this one. It is wrapped in an
 * IfStatement, so it applies only when the workitem's final state is Closed.
 */
using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class WorkitemPropagateInactivate : RuleBase
	{
		private IAttributeDefinition State;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			State = meta.GetAttributeDefinition("Workitem.AssetState");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			UpdateStatement updateContained = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
            updateContained.Update("AuditBegin", ctx.Audit);
			updateContained.Update("AssetState", (byte)AssetState.Closed);

            // We just update any child of this workitem that is still active
			FromClause fromNowWorkitem = updateContained.From("Workitem_Now", "W");
			// The join to Workitem_Now by ID supplies ParentID, so only direct children match, not
			// deeper descendants.
			updateContained.WhereFieldEqual("ID", fromNowWorkitem["ID"]);
			updateContained.Where(Predicate.Equal(fromNowWorkitem["ParentID"], ctx.ID));
			// Children already at or above Closed keep their state and are not rewritten.
			updateContained.Where(Predicate.LessThan(updateContained["AssetState"], (byte)AssetState.Closed));

			ctx.AddCascadingChange(new IfStatement(Predicate.Equal(ctx.Final(this.State), (byte)AssetState.Closed), updateContained));
		}
	}
}
