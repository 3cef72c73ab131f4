/*
 * Postvalidation that keeps a primary workitem's status consistent with its team. It throws when
 * the status belongs to a team other than the workitem's final team, or when the status is set,
 * has no team, and the workitem's team has a process.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	internal class PrimaryWorkitemCannotHaveInvalidStatus : RuleBase, IAssignmentRule {
		IAttributeDefinition _team;
		IAttributeDefinition _statusTeam;
		IAttributeDefinition _status;
		IAttributeDefinition _teamProcess;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_team = meta.GetAttributeDefinition("PrimaryWorkitem.Team");
			_statusTeam = meta.GetAttributeDefinition("PrimaryWorkitem.Status.Team");
			_status = meta.GetAttributeDefinition("PrimaryWorkitem.Status");
			_teamProcess = meta.GetAttributeDefinition("PrimaryWorkitem.Team.HasProcess");
		}

		public void Process(IAssignmentRuleContext ctx) {
			var team = ctx.Final(_team);
			var statusTeam = ctx.Final(_statusTeam);
			var status = ctx.Final(_status);
			var teamProcess = ctx.Final(_teamProcess);

			// A team-owned status fails when the workitem has no team or a different one.
			var curStatusWithoutTeamAssigned = Predicate.And(statusTeam.IsNotNull(), Predicate.Or(
					team.IsNull(),
					Predicate.NotEqual(team, statusTeam)
			));

			var statusAssignedButTeamHasProcess = Predicate.And(
				status.IsNotNull(),
				statusTeam.IsNull(),
				teamProcess
			);

			ctx.AddPostvalidation(ConditionalThrow(curStatusWithoutTeamAssigned.Or(statusAssignedButTeamHasProcess)));
		}
	}
}
