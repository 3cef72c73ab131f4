using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

	public class PopulateOriginalEstimate : RuleBase, IAssignmentRule {
		private IAttributeDefinition OriginalEstimate;
		private IAttributeDefinition Estimate;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			OriginalEstimate = meta.GetAttributeDefinition("Story.OriginalEstimate");
			Estimate = meta.GetAttributeDefinition("Story.Estimate");
		}

		public void Process(IAssignmentRuleContext ctx) {
			// An explicitly supplied original estimate is left alone.
			if(!ctx.HasNewValue(OriginalEstimate)) {
				var caseExp = Relational.Expression.Case(ctx.Original(OriginalEstimate));
				// An existing original estimate is kept; it is filled from the final estimate
				// only when it was null before.
				caseExp.Add(Predicate.IsNull(ctx.Original(OriginalEstimate)), ctx.Final(Estimate));
				ctx.SetNewValue(OriginalEstimate, caseExp);
			}
		}
	}
}
