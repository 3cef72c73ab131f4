using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	/// <summary>
    /// Do not allow creating/modifying/undeleting of expression whose topic is deleted
	/// </summary>
	public class CannotReplyToDeletedExpression : RuleBase, IBusinessRule<IBusinessRuleContext>
	{
		private ExpressionMetaRuleHelper _helper;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_helper = new ExpressionMetaRuleHelper(meta);
		}

		/// <summary>
		/// Checked after the change is applied, so the topic's final deleted state is what counts.
		/// </summary>
		public void Process(IBusinessRuleContext ctx)
		{
			ctx.AddPostvalidation(ConditionalThrow(_helper.ExpressionTopicIsDeleted(ctx)));
		}
	}
}
