/*
 * Postvalidation for an OKR session that throws unless the final begin date is strictly earlier
 * than the final end date.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class OkrSessionBeginDateMustPrecedeEndDate : RuleBase, IBusinessRule {
		IAttributeDefinition _beginDate;
		IAttributeDefinition _endDate;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_beginDate = meta.GetAttributeDefinition("OkrSession.BeginDate");
			_endDate = meta.GetAttributeDefinition("OkrSession.EndDate");
		}

		public void Process(IBusinessRuleContext ctx) {
			var beginDate = ctx.Final(_beginDate);
			var endDate = ctx.Final(_endDate);

			// Equal dates fail too, so a session of zero length is rejected.
			ctx.AddPostvalidation(ConditionalThrow(beginDate >= endDate));
		}
	}
}
