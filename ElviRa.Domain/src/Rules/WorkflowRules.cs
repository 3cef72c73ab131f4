/*
 * Holds three rule classes guarding workflow configuration, each registering postvalidation checks
 * that query stored rows by ctx.ID instead of reading final attribute values. They fail a workflow
 * that still has active transitions, keep a transition's target and allowed statuses on the same
 * team as its workflow, and stop a transition from listing its own target status as allowed.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class WorkflowTeamCannotBeChangedWhenTransitionsExist : RuleBase, IBusinessRule {
		/// <summary>
		/// Checks no attribute itself: whenever the rule runs, the save fails if the workflow with
		/// this ID has at least one transition in the Active state.
		/// </summary>
		public void Process(IBusinessRuleContext ctx) {
			var Transitions = new SimpleSelectStatement();
			FromClause Transition = Transitions.From("WorkflowTransition_Now", ctx.Generate.Alias("WorkflowTransition"));
			Transition.OnFieldEqual("WorkflowID", ctx.ID);
			Transition.On(Predicate.Equal(Transition["AssetState"], (byte)AssetState.Active));

			ctx.AddPostvalidation(ConditionalThrow(Predicate.Exists(Transitions)));
		}
	}

	public class WorkflowTransitionStatusMustBelongToSameTeam : RuleBase, IBusinessRule {

		private IAssetType _workflowTransitionType;
		private IAssetType _statusType;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_workflowTransitionType = meta.GetAssetType("WorkflowTransition");
			_statusType = meta.GetAssetType("Status");
		}

		/// <summary>
		/// Which checks run depends on the saved asset type; for any other type nothing is
		/// registered.
		/// </summary>
		public void Process(IBusinessRuleContext ctx) {
			if(ctx.MainAssetType.Is(_workflowTransitionType)) {
				ValidateToStatus(ctx);
				ValidateAllowedStatuses(ctx);
			}
			else if(ctx.MainAssetType.Is(_statusType)) {
				ValidateAllowedStatusTransitions(ctx);
			}
		}

		/// <summary>
		/// Fails when the transition's ToStatus has a different TeamID than the TeamWorkflow row
		/// reached through the transition's WorkflowID.
		/// </summary>
		private void ValidateToStatus(IBusinessRuleContext ctx) {
			var TeamWorkflow = new SimpleSelectStatement();
			FromClause Transition = TeamWorkflow.From("WorkflowTransition_Now", ctx.Generate.Alias("WT"));
			Transition.OnFieldEqual("ID", ctx.ID);
			JoinClause TeamWorkflows = Transition.InnerJoin("TeamWorkflow_Now", ctx.Generate.Alias("TW"));
			TeamWorkflows.OnFieldEqual("ID", Transition["WorkflowID"]);
			JoinClause Statuses = Transition.InnerJoin("List_Now", ctx.Generate.Alias("Status"));
			Statuses.OnFieldEqual("ID", Transition["ToStatusID"]);
			Transition.On(Predicate.NotEqual(Statuses["TeamID"], TeamWorkflows["TeamID"]));

			ctx.AddPostvalidation(ConditionalThrow(Predicate.Exists(TeamWorkflow), "WorkflowTransitionStatusMustBelongToSameTeam'ToStatus"));
		}

		/// <summary>
		/// Applies the same team comparison to every allowed-status row of this transition with a
		/// null AuditEnd; one mismatched status is enough to fail.
		/// </summary>
		private void ValidateAllowedStatuses(IBusinessRuleContext ctx) {
			var TeamWorkflow = new SimpleSelectStatement();
			FromClause AllowedStatuses = TeamWorkflow.From("WorkflowTransitionAllowedStatuses", ctx.Generate.Alias("AllowedStatuses"));
			AllowedStatuses.OnFieldEqual("WorkflowTransitionID", ctx.ID);
			AllowedStatuses.OnFieldIsNull("AuditEnd");
			JoinClause Transition = AllowedStatuses.InnerJoin("WorkflowTransition_Now", ctx.Generate.Alias("WT"));
			Transition.OnFieldEqual("ID", AllowedStatuses["WorkflowTransitionID"]);
			JoinClause TeamWorkflows = Transition.InnerJoin("TeamWorkflow_Now", ctx.Generate.Alias("TW"));
			TeamWorkflows.OnFieldEqual("ID", Transition["WorkflowID"]);
			JoinClause Statuses = AllowedStatuses.InnerJoin("List_Now", ctx.Generate.Alias("Status"));
			Statuses.OnFieldEqual("ID", AllowedStatuses["StatusID"]);
			AllowedStatuses.On(Predicate.NotEqual(Statuses["TeamID"], TeamWorkflows["TeamID"]));

			ctx.AddPostvalidation(ConditionalThrow(Predicate.Exists(TeamWorkflow), "WorkflowTransitionStatusMustBelongToSameTeam'AllowedStatuses"));
		}

		/// <summary>
		/// Runs when a Status is saved and checks, from the status's side, every transition listing
		/// it as an allowed status, reporting under the same message key as
		/// ValidateAllowedStatuses.
		/// </summary>
		private void ValidateAllowedStatusTransitions(IBusinessRuleContext ctx) {
			var TeamWorkflow = new SimpleSelectStatement();
			FromClause AllowedStatuses = TeamWorkflow.From("WorkflowTransitionAllowedStatuses", ctx.Generate.Alias("AllowedStatuses"));
			AllowedStatuses.OnFieldEqual("StatusID", ctx.ID);
			AllowedStatuses.OnFieldIsNull("AuditEnd");
			JoinClause Transition = AllowedStatuses.InnerJoin("WorkflowTransition_Now", ctx.Generate.Alias("WT"));
			Transition.OnFieldEqual("ID", AllowedStatuses["WorkflowTransitionID"]);
			JoinClause TeamWorkflows = Transition.InnerJoin("TeamWorkflow_Now", ctx.Generate.Alias("TW"));
			TeamWorkflows.OnFieldEqual("ID", Transition["WorkflowID"]);
			JoinClause Statuses = AllowedStatuses.InnerJoin("List_Now", ctx.Generate.Alias("Status"));
			Statuses.OnFieldEqual("ID", AllowedStatuses["StatusID"]);
			AllowedStatuses.On(Predicate.NotEqual(Statuses["TeamID"], TeamWorkflows["TeamID"]));

			ctx.AddPostvalidation(ConditionalThrow(Predicate.Exists(TeamWorkflow), "WorkflowTransitionStatusMustBelongToSameTeam'AllowedStatuses"));
		}
	}

	/// <summary>
	/// Fails when a transition's ToStatus also appears among its own allowed statuses with a null
	/// AuditEnd; for example, a transition into Done that lists Done as allowed is rejected.
	/// </summary>
	public class WorkflowTransitionAllowedStatusCannotBeToStatus : RuleBase, IBusinessRule {
		public void Process(IBusinessRuleContext ctx) {
			var Transtion = new SimpleSelectStatement();
			FromClause WorkflowTransition = Transtion.From("WorkflowTransition_Now", ctx.Generate.Alias("WorkflowTransition"));
			WorkflowTransition.OnFieldEqual("ID", ctx.ID);
			JoinClause AllowedStatuses = WorkflowTransition.InnerJoin("WorkflowTransitionAllowedStatuses", ctx.Generate.Alias("WorkflowTransitionAllowedStatuses"));
			AllowedStatuses.OnFieldEqual("WorkflowTransitionID", WorkflowTransition["ID"]);
			AllowedStatuses.OnFieldIsNull("AuditEnd");
			AllowedStatuses.OnFieldEqual("StatusID", WorkflowTransition["ToStatusID"]);

			ctx.AddPostvalidation(ConditionalThrow(Predicate.Exists(Transtion)));
		}
	}

}
