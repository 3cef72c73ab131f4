/*
 * Clears TimeboxID on the workitem and its direct children with a history-tracked update. This
 * happens when the final scope schedule differs from the original, unless the same change already
 * sets a timebox.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class WorkitemPropagateScopeScheduleToDescendants : RuleBase
	{
		private IAttributeDefinition WorkitemTimebox;
		private IAttributeDefinition WorkitemScopeSchedule;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			this.WorkitemTimebox = meta.GetAttributeDefinition("Workitem.Timebox");
			this.WorkitemScopeSchedule = meta.GetAttributeDefinition("Workitem.Scope.Schedule");
		}

		public void Process(IBusinessRuleContext ctx)
		{
            // If the caller has specified a timebox assignment explicitly, we skip clearing it.
			if (ctx.HasNewValue(WorkitemTimebox)) return;

			UpdateStatement update = ctx.UpdateStatementWithHistoryTracking("Workitem_Now");
			update.Update("AuditBegin", ctx.Audit);
			update.Update("TimeboxID", Expression.Null());

			// Matches the workitem itself and rows whose ParentID is this workitem. Grandchildren
			// are not reached by this statement.
			update.Where(((update.UpdateTable["ID"]).EqualTo(ctx.ID))
				.Or((update.UpdateTable["ParentID"]).EqualTo(ctx.ID)));
			Expression newVal = ctx.Final(this.WorkitemScopeSchedule);
			Expression oldVal = ctx.Original(this.WorkitemScopeSchedule);


			// The separate null branch catches a schedule being removed. In that case NotEqualTo
			// against null would not evaluate as true in SQL.
			update.Where((newVal.IsNull()).And(oldVal.IsNotNull()).Or(newVal.NotEqualTo(oldVal)));

			ctx.AddCascadingChange(update);
		}
	}
}
