/*
 * A list value may be selected in schemes or owned by a team, not both: after the change, a
 * postvalidation throws when the final scheme selections are non-empty and the final team is set.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	internal class ListValueCannotBelongToBothSchemeAndTeam : RuleBase, IBusinessRule {
		IAttributeDefinition _schemeList;
		IAttributeDefinition _team;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_schemeList = meta.GetAttributeDefinition("List.SelectedInSchemes");
			_team = meta.GetAttributeDefinition("List.Team");
		}

		public void Process(IBusinessRuleContext ctx) {
			ctx.AddPostvalidation(ConditionalThrow(Predicate.And(
				Predicate.Exists((SubqueryExpression)ctx.Final(_schemeList)),
				ctx.Final(_team).IsNotNull()
			)));
		}
	}
}
