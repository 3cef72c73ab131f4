/*
 * Rejects a workitem change when its timebox state code, before or after the change, is the closed
 * key. It does this by adding a conditional throw as a post-validation. Moving a workitem into or
 * out of a closed timebox is blocked both ways.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class WorkitemTimeboxStateMustBeOpen : RuleBase {
		private IAttributeDefinition WorkitemTimeboxStateCode;
		private Expression _closed;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			WorkitemTimeboxStateCode = meta.GetAttributeDefinition("Workitem.Timebox.State.Code");

			_closed = TimeboxStateList.ClosedKeyExpression;
		}

		public void Process(IBusinessRuleContext ctx) {
			// Checking the original value too means a workitem cannot leave a closed timebox
			// either.
			Predicate original = Predicate.Is(ctx.Original(WorkitemTimeboxStateCode), _closed);
			Predicate final = Predicate.Is(ctx.Final(WorkitemTimeboxStateCode), _closed);
			ctx.AddPostvalidation(ConditionalThrow(Predicate.Or(original, final)));
		}
	}
}
