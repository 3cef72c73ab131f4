/*
 * Adds a prevalidation that throws when the objective's final cascaded-from value points at a key
 * result that already belongs to this same objective.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class AssigningOwnKeyResultNotAllowed : RuleBase, IBusinessRule {
		private IAttributeDefinition _cascadedFromAttribute;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_cascadedFromAttribute = meta.GetAttributeDefinition("OkrObjective.CascadedFrom");
		}

		public void Process(IBusinessRuleContext ctx) {
			var preExistingKeyResults = new SimpleSelectStatement();
			var keyResult = preExistingKeyResults.From("KeyResult_Now");
			// Both conditions must hold: the key result is the cascade source and it sits under
			// the objective being changed.
			keyResult.OnFieldEqual("ID", ctx.Final(_cascadedFromAttribute));
			keyResult.OnFieldEqual("OkrObjectiveID", ctx.ID);

			ctx.AddPrevalidation(ConditionalThrow(Predicate.Exists(preExistingKeyResults)));
		}
	}
}
