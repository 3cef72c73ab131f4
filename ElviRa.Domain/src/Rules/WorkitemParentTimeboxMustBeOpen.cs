/*
 * Fails a workitem change when the timebox of its final parent has a state code equal to the
 * closed literal built at initialization.
 */
using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class WorkitemParentTimeboxMustBeOpen : RuleBase
	{
		private IAttributeDefinition WorkitemParentTimeboxStateCode;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			WorkitemParentTimeboxStateCode = meta.GetAttributeDefinition("Workitem.Parent.Timebox.State.Code");
			_closed = Expression.Literal("CLSD", DbType.AnsiStringFixedLength);
		}

		private Expression _closed;

		public void Process(IBusinessRuleContext ctx)
		{
			// Only the parent's timebox is read here. The workitem's own timebox is not checked by
			// this rule.
			Predicate isClosed = Predicate.Equal(ctx.Final(WorkitemParentTimeboxStateCode), _closed);

			ctx.AddPostvalidation(ConditionalThrow(isClosed));
		}
	}
}
