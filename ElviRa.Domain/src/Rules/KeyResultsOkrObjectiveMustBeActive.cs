/*
 * After the change is applied, rejects a key result whose objective's final state is Closed or any
 * higher value.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class KeyResultsOkrObjectiveMustBeActive : RuleBase, IBusinessRule {
		private readonly Expression _closed = (byte) AssetState.Closed;

		public void Process(IBusinessRuleContext ctx) {
			// The definition is looked up on each call from the context's main asset type.
			var attributeDefinition = ctx.MainAssetType.GetAttributeDefinition("OkrObjective.AssetState");
			Predicate isClosed = ctx.Final(attributeDefinition) >= _closed;
			ctx.AddPostvalidation(ConditionalThrow(isClosed));
		}
	}
}
