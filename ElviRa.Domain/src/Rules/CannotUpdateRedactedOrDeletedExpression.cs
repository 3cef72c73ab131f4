/*
 * Rejects, as a prevalidation, any change to an expression that the helper, built once from the
 * meta model, reports as redacted or deleted.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Rules
{
	public class CannotUpdateRedactedOrDeletedExpression : RuleBase
	{
		private ExpressionMetaRuleHelper _helper;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_helper = new ExpressionMetaRuleHelper(meta);
		}

		public void Process(IBusinessRuleContext ctx)
		{
			ctx.AddPrevalidation(ConditionalThrow(_helper.ExpressionWasRedactedOrDeleted(ctx)));
		}
	}
}
