/*
 * Forbids changing a timebox that was already closed. The post-validation fires when both the
 * original and the final state code equal the literal built once in InternalInitialize.
 */
using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class TimeboxVerifyOpenTimeboxState : RuleBase
	{
		private IAttributeDefinition StateCode;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			StateCode = meta.GetAttributeDefinition("Timebox.State.Code");

			_closed = Expression.Literal("CLSD", DbType.AnsiStringFixedLength);
		}

		private Expression _closed;

		public void Process(IBusinessRuleContext ctx)
		{
			Predicate wasClosed = Predicate.Equal(ctx.Original(StateCode), _closed);
			Predicate isClosed = Predicate.Equal(ctx.Final(StateCode), _closed);
			// Closing or reopening passes, because only one side matches. Only a change that
			// leaves a closed timebox closed fails.
			Predicate p = Predicate.And(wasClosed, isClosed);

			ctx.AddPostvalidation(ConditionalThrow(p));
		}
	}
}
