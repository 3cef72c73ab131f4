/*
 * Adds two prevalidation checks on a primary workitem whose Status is being changed. One rejects
 * the move when the matching workflow transition limits which statuses it may start from and the
 * old status is not one of them. The other rejects it when the transition limits who may make it
 * and the changer holds none of those roles. Both build the same query over the team's workflow,
 * differing only in the restriction subqueries, and a system admin in the workitem's scope
 * bypasses only the role check.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class ApplyWorkflowStatusTransitionRules : RuleBase, IBusinessRule {

		/// <summary>
		/// Role ID that SelectSystemAdminInScope matches in EffectiveACL; holders of it in the
		/// workitem's scope skip the role check.
		/// </summary>
		const int SystemAdminRoleID = 1;

		IAttributeDefinition _primaryWorkitemStatus;
		IAttributeDefinition _primaryWorkitemTeam;
		IAttributeDefinition _primaryWorkitemScope;

		/// <summary>
		/// Process reads these three fields, so this must have run before it.
		/// </summary>
		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_primaryWorkitemStatus = meta.GetAttributeDefinition("PrimaryWorkitem.Status");
			_primaryWorkitemTeam = meta.GetAttributeDefinition("PrimaryWorkitem.Team");
			_primaryWorkitemScope = meta.GetAttributeDefinition("PrimaryWorkitem.Scope");
		}

		#region IBusinessRule Members

		/// <summary>
		/// When the save does not set Status, neither check is registered, so a team or scope
		/// change on its own is never validated here.
		/// </summary>
		public void Process(IBusinessRuleContext ctx) {
			if (!ctx.HasNewValue(_primaryWorkitemStatus)) // Status hasn't changed.
				return;

			// New status, team and scope are the final values being saved while the old status is
			// the stored original, so moving the workitem to another team in the same save is
			// checked against the new team's workflows.
			Expression newStatus = ctx.Final(_primaryWorkitemStatus);
			Expression oldStatus = ctx.Original(_primaryWorkitemStatus);
			Expression team = ctx.Final(_primaryWorkitemTeam);
			Expression scope = ctx.Final(_primaryWorkitemScope);

			// Each call adds its own prevalidation, and either one can fail the save.
			ApplyAllowedStatusesRule(ctx, newStatus, oldStatus, team);
			ApplyAllowedRolesRule(ctx, newStatus, oldStatus, team, scope);
		}

		/// <summary>
		/// The move fails when all of these hold: the old status is not null and differs from the
		/// new one, the team has an active workflow with a non-deleted transition into the new
		/// status for this asset type, that transition lists at least one allowed status, and the
		/// old status is not among them. Example: a transition into Done lists only In Progress;
		/// moving from Backlog finds no matching row and throws, while a transition listing no
		/// statuses imposes no limit.
		/// </summary>
		void ApplyAllowedStatusesRule(IBusinessRuleContext ctx, Expression toStatus, Expression fromStatus, Expression team) {
			var TeamWorkflows = new SimpleSelectStatement();
			FromClause TeamWorkflow = TeamWorkflows.From("TeamWorkflow_Now", ctx.Generate.Alias("TeamWorkflow"));
			TeamWorkflow.OnFieldEqual("TeamID", team);

			JoinClause Workflow = TeamWorkflow.InnerJoin("Workflow_Now", ctx.Generate.Alias("Workflow"));
			Workflow.OnFieldEqual("ID", TeamWorkflow["ID"]);
			Workflow.On(Predicate.Equal(Workflow["AssetState"], (byte)AssetState.Active));

			JoinClause Team = TeamWorkflow.InnerJoin("BaseAsset_Now", ctx.Generate.Alias("Team"));
			Team.OnFieldEqual("ID", TeamWorkflow["TeamID"]);
			Team.On(Predicate.NotEqual(Team["AssetState"], (byte)AssetState.Deleted));

			JoinClause Transition = TeamWorkflow.InnerJoin("WorkflowTransition_Now", ctx.Generate.Alias("WorkflowTransition"));
			Transition.OnFieldEqual("WorkflowID", TeamWorkflow["ID"]);
			Transition.OnFieldEqual("ToStatusID", toStatus);
			// Only transitions whose ValidForAssetType equals the token of the asset type being
			// saved are considered.
			Transition.OnFieldEqual("ValidForAssetType", Expression.Ansi(ctx.MainAssetType.Token));
			Transition.On(Predicate.NotEqual(Transition["AssetState"], (byte)AssetState.Deleted));

			var AllowedFromStatuses = new SimpleSelectStatement();
			FromClause AFS = AllowedFromStatuses.From("WorkflowTransitionAllowedStatuses", ctx.Generate.Alias("WorkflowTransitionAllowedStatuses"));
			AFS.OnFieldEqual("WorkflowTransitionID", Transition["ID"]);
			// Only allowed-status rows with a null AuditEnd count, here and in the next subquery.
			AFS.OnFieldIsNull("AuditEnd");
			TeamWorkflow.On(Predicate.Exists(AllowedFromStatuses));

			var AllowedToStatuses = new SimpleSelectStatement();
			FromClause ATS = AllowedToStatuses.From("WorkflowTransitionAllowedStatuses", ctx.Generate.Alias("WorkflowTransitionAllowedStatuses"));
			ATS.OnFieldEqual("WorkflowTransitionID", Transition["ID"]);
			ATS.OnFieldIsNull("AuditEnd");
			ATS.OnFieldEqual("StatusID", fromStatus);
			TeamWorkflow.On(Predicate.NotExists(AllowedToStatuses));

			// A null old status makes the whole condition false, so this check never blocks it.
			ctx.AddPrevalidation(
				ConditionalThrow(
					Predicate.And(
						Predicate.IsNotNull(fromStatus),
						Predicate.IsNot(toStatus, fromStatus),
						Predicate.Exists(TeamWorkflows)
					),
					"WorkflowStatusTransitionRules'AllowedStatuses"
				)
			);
		}

		/// <summary>
		/// Built like ApplyAllowedStatusesRule, except the transition must list at least one
		/// allowed role and the changer must hold none of them in the workitem's final scope
		/// according to EffectiveACL.
		/// </summary>
		void ApplyAllowedRolesRule(IBusinessRuleContext ctx, Expression toStatus, Expression fromStatus, Expression team, Expression scope) {
			var TeamWorkflows = new SimpleSelectStatement();
			FromClause TeamWorkflow = TeamWorkflows.From("TeamWorkflow_Now", ctx.Generate.Alias("TeamWorkflow"));
			TeamWorkflow.OnFieldEqual("TeamID", team);

			JoinClause Workflow = TeamWorkflow.InnerJoin("Workflow_Now", ctx.Generate.Alias("Workflow"));
			Workflow.OnFieldEqual("ID", TeamWorkflow["ID"]);
			Workflow.On(Predicate.Equal(Workflow["AssetState"], (byte)AssetState.Active));

			JoinClause Team = TeamWorkflow.InnerJoin("BaseAsset_Now", ctx.Generate.Alias("Team"));
			Team.OnFieldEqual("ID", TeamWorkflow["TeamID"]);
			Team.On(Predicate.NotEqual(Team["AssetState"], (byte)AssetState.Deleted));

			JoinClause Transition = TeamWorkflow.InnerJoin("WorkflowTransition_Now", ctx.Generate.Alias("WorkflowTransition"));
			Transition.OnFieldEqual("WorkflowID", TeamWorkflow["ID"]);
			Transition.OnFieldEqual("ToStatusID", toStatus);
			Transition.OnFieldEqual("ValidForAssetType", Expression.Ansi(ctx.MainAssetType.Token));
			Transition.On(Predicate.NotEqual(Transition["AssetState"], (byte)AssetState.Deleted));

			var AllowedFromRoles = new SimpleSelectStatement();
			FromClause AFR = AllowedFromRoles.From("WorkflowTransitionAllowedRoles", ctx.Generate.Alias("WorkflowTransitionAllowedRoles"));
			AFR.OnFieldEqual("WorkflowTransitionID", Transition["ID"]);
			AFR.OnFieldIsNull("AuditEnd");
			TeamWorkflow.On(Predicate.Exists(AllowedFromRoles));

			var AllowedToRoles = new SimpleSelectStatement();
			FromClause ATR = AllowedToRoles.From("WorkflowTransitionAllowedRoles", ctx.Generate.Alias("WorkflowTransitionAllowedRoles"));
			ATR.OnFieldEqual("WorkflowTransitionID", Transition["ID"]);
			ATR.OnFieldIsNull("AuditEnd");
			// Joining EffectiveACL on role, changer and scope turns this into a test of whether
			// the changer holds any listed role in that scope.
			JoinClause EffectiveACL = ATR.InnerJoin("EffectiveACL", ctx.Generate.Alias("EffectiveACL"));
			EffectiveACL.OnFieldEqual("RoleID", ATR["RoleID"]);
			EffectiveACL.OnFieldEqual("MemberID", ctx.ChangedBy);
			EffectiveACL.OnFieldEqual("ScopeID", scope);
			TeamWorkflow.On(Predicate.NotExists(AllowedToRoles));

			// The changer is a System Admin in scope
			var SystemAdminsInScope = SelectSystemAdminInScope(ctx, scope);

			// The extra NotExists clause lets a system admin in scope through even when every
			// other condition holds.
			ctx.AddPrevalidation(
				ConditionalThrow(
					Predicate.And(
						Predicate.IsNotNull(fromStatus),
						Predicate.IsNot(toStatus, fromStatus),
						Predicate.Exists(TeamWorkflows),
						Predicate.NotExists(SystemAdminsInScope)
					),
					"WorkflowStatusTransitionRules'AllowedRoles"
				)
			);
		}

		/// <summary>
		/// Selects EffectiveACL rows for the changer in the given scope with the system admin role;
		/// any row exempts the changer from the role check.
		/// </summary>
		private static SimpleSelectStatement SelectSystemAdminInScope(IBusinessRuleContext ctx, Expression scope) {
			// The changer is a System Admin in scope

			var SystemAdminsInScope = new SimpleSelectStatement();
			FromClause ChangedBy = SystemAdminsInScope.From("EffectiveACL", ctx.Generate.Alias("EffectiveACL"));
			ChangedBy.OnFieldEqual("MemberID", ctx.ChangedBy);
			ChangedBy.OnFieldEqual("ScopeID", scope);
			ChangedBy.OnFieldEqual("RoleID", SystemAdminRoleID);

			return SystemAdminsInScope;
		}

		#endregion
	}
}
