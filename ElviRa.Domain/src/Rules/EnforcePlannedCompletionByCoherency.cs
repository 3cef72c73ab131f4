/*
 * Rejects an epic, in a postvalidation, when the scope of its planned-completion milestone is not
 * in the set given by the epic's Scope.ParentMeAndUp attribute.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	internal class EnforcePlannedCompletionByCoherency : RuleBase
	{
		private IAttributeDefinition _workitemsScope;
		private IAttributeDefinition _milestoneScope;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_workitemsScope = meta.GetAttributeDefinition("Epic.Scope.ParentMeAndUp");
			_milestoneScope = meta.GetAttributeDefinition("Epic.PlannedCompletionBy.Scope");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			ctx.AddPostvalidation(ConditionalThrow(Predicate.NotIn(ctx.Final(_milestoneScope), (SubqueryExpression)ctx.Final(_workitemsScope))));
		}
	}
}
