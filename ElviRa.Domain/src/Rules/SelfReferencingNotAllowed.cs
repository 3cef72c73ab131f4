/*
 * Forbids an asset from referencing itself through the attributes named in the initializer; each
 * of those attributes that this change sets gets its own postvalidation.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class SelfReferencingNotAllowed : RuleBase, IBusinessRule {
		private AttributeSelection _attributes;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_attributes = new AttributeSelection(initializer, meta);
		}

		public void Process(IBusinessRuleContext ctx) {
			foreach (var attribute in _attributes) {
				if (ctx.HasNewValue(attribute)) {
					// Multivalue attributes test only the newly added items; single-value ones
					// test the final value.
					var predicate = attribute.IsMultivalue
						? Predicate.In(ctx.ID, ctx.Added(attribute))
						: Predicate.Equal(ctx.ID, ctx.Final(attribute));

					ctx.AddPostvalidation(ConditionalThrow(predicate));
				}
			}
		}
	}
}
