/*
 * Fails a timebox change when its final begin date is not strictly before its final end date.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class TimeboxBeginDateMustPrecedeEndDate : RuleBase
	{
		private IAttributeDefinition BeginDate;
		private IAttributeDefinition EndDate;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			BeginDate = meta.GetAttributeDefinition("Timebox.BeginDate");
			EndDate = meta.GetAttributeDefinition("Timebox.EndDate");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			// GreaterOrEqual also treats equal dates as a violation, so a begin equal to the end
			// fails.
			Predicate p = Predicate.GreaterOrEqual(ctx.Final(BeginDate), ctx.Final(EndDate));

			ctx.AddPostvalidation(ConditionalThrow(p));
		}
	}
}
