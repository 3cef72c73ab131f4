/*
 * Copies a workitem's final Scope into the ScopeID of its direct children in Workitem_Now, stamped
 * with the current audit and tracked in history. Only rows whose ParentID is this workitem are
 * touched, so deeper descendants are not updated by this statement itself.
 */
using System.Diagnostics.CodeAnalysis;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	/// <summary>Workitem fanout ScopeChanged Event</summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class WorkitemPropagateScopeToChildren : RuleBase, IBusinessRule 
	{
		private IAttributeDefinition WorkitemScope;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			WorkitemScope = meta.GetAttributeDefinition("Workitem.Scope");
		}

		/// <summary>Binds Workitem Parent Changes to their children</summary>
		public void Process(IBusinessRuleContext ctx)
		{
			UpdateStatement childUpd = ctx.UpdateStatementWithHistoryTracking("Workitem_Now");
			childUpd.Update("AuditBegin", ctx.Audit);
			childUpd.Update("ScopeID", ctx.Final(WorkitemScope));
			childUpd.WhereFieldEqual("ParentID", ctx.ID);
			ctx.AddCascadingChange(childUpd);
		}
	}
}
