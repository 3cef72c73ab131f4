/*
 * Copies the workitem's final timebox to each direct child through a history-tracked update that
 * also stamps AuditBegin. Children are rewritten even when their timebox already matches.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class WorkitemPropagateTimeboxToChildren: RuleBase
	{
		private IAttributeDefinition WorkitemTimebox;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			WorkitemTimebox = meta.GetAttributeDefinition("Workitem.Timebox");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			UpdateStatement update = ctx.UpdateStatementWithHistoryTracking("Workitem_Now");
			update.Update("AuditBegin", ctx.Audit);
			update.Update("TimeboxID", ctx.Final(this.WorkitemTimebox));
			update.WhereFieldEqual("ParentID", ctx.ID);

			ctx.AddCascadingChange(update);
		}
	}
}
