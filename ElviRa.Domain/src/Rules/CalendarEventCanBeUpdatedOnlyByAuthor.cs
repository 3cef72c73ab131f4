/*
 * Blocks any save of a CalendarEvent made by someone other than its stored author.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class CalendarEventCanBeUpdatedOnlyByAuthor : RuleBase, IBusinessRule {

		private IAttributeDefinition _author;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_author = meta.GetAttributeDefinition("CalendarEvent.Author");
		}

		public void Process(IBusinessRuleContext ctx) {
			ctx.AddPrevalidation(
				ConditionalThrow(EventCreatedBySomeoneElse(ctx))
			);
		}

		public Predicate EventCreatedBySomeoneElse(IBusinessRuleContext ctx) {
			// Comparing with the Original author means changing Author in the same save does not
			// change who passes.
			return Predicate.NotEqual(ctx.ChangedBy, ctx.Original(_author));
		}
	}
}
