/*
 * Clears a primary workitem's status when the status no longer fits the allowed list, unless the
 * change sets the status itself. It builds two subqueries: the team's open story statuses, and the
 * list values selected in the scheme of the workitem's scope. The team list applies when the team
 * is set and has any such status; otherwise the scope's scheme applies.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	internal class ClearPrimaryWorkitemStatusIfOutOfScheme : RuleBase, IAssignmentRule {
		IAttributeDefinition _scope;
		IAttributeDefinition _team;
		IAttributeDefinition _id;
		IAttributeDefinition _status;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_scope = meta.GetAttributeDefinition("PrimaryWorkitem.Scope");
			_team = meta.GetAttributeDefinition("PrimaryWorkitem.Team");
			_id = meta.GetAttributeDefinition("PrimaryWorkitem.ID");
			_status = meta.GetAttributeDefinition("PrimaryWorkitem.Status");
		}

		public void Process(IAssignmentRuleContext ctx) {
			// A status given explicitly in this change is left as it is and not replaced here.
			if (ctx.HasNewValue(_status)) {
				return;
			}

			var team = ctx.Final(_team);
			var scope = ctx.Final(_scope);
			var status = ctx.Final(_status);

			var teamAssetStatuses = new SimpleSelectStatement();
			var teamState = teamAssetStatuses.From("List_Now");

			teamState.OnFieldEqual("TeamID", team);
			teamState.OnFieldEqual("AssetType", (Expression)"StoryStatus");
			// Only statuses below Closed count, so a closed team status is treated as outside the
			// team list.
			teamState.On(Predicate.LessThan(teamState["AssetState"], (byte)AssetState.Closed));
			teamAssetStatuses.Select(teamState["ID"]);

			var scopeAssetStatuses = new SimpleSelectStatement();
			var schemeSelectedValues = scopeAssetStatuses.From("SchemeSelectedValues");
			var joinedClause = schemeSelectedValues.InnerJoin("Scope_Now");
			joinedClause.OnFieldsEqual("SchemeID", "SchemeID");
			joinedClause.OnFieldEqual("ID", scope);
			// Rows with an AuditEnd are skipped, so only scheme selections that are still current
			// count.
			schemeSelectedValues.OnFieldIsNull("AuditEnd");
			scopeAssetStatuses.Select(schemeSelectedValues["ListID"]);

			var inTeamScheme = Predicate.And(team.IsNotNull(), Predicate.Exists(Expression.Subquery(teamAssetStatuses)));
			var isOutOfScheme = Predicate.Or(
				Predicate.And(inTeamScheme, Predicate.NotIn(status, Expression.Subquery(teamAssetStatuses))),
				Predicate.And(inTeamScheme.Reverse(), Predicate.NotIn(status, Expression.Subquery(scopeAssetStatuses)))
			);

			var caseExpression = Expression.Case(status);
			// A status outside the applicable list becomes null; otherwise the status is kept.
			caseExpression.Add(isOutOfScheme, Expression.Null());

			ctx.SetNewValue(_status, caseExpression);
		}
	}
}
