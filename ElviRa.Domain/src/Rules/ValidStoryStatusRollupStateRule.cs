/*
 * Prevalidation that a story status's final rollup state, when set, is one of the RollupState enum
 * values.
 */
using System;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	internal class ValidStoryStatusRollupStateRule : RuleBase, IBusinessRule {
		/// <summary>
		/// Built once from the enum; the Cast to byte needs RollupState's underlying type to be
		/// byte, otherwise the type's initialization throws.
		/// </summary>
		private static readonly byte[] _validRollupStates = Enum.GetValues(typeof(RollupState)).Cast<byte>().ToArray();
		IAttributeDefinition _rollupState;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_rollupState = meta.GetAttributeDefinition("StoryStatus.RollupState");
		}

		public void Process(IBusinessRuleContext ctx) {
			Expression rollupState = ctx.Final(_rollupState);
			Predicate invalidRollupState = Predicate.NotIn(rollupState, _validRollupStates);

			// A null rollup state passes; only a set value outside the list fails.
			LogicPredicate predicate = Predicate.And(rollupState.IsNotNull(), invalidRollupState);
			ctx.AddPrevalidation(ConditionalThrow(predicate, "Invalid'StoryStatus.RollupState"));
		}
	}
}
