/*
 * Grid info for the team-grouped layout. The rows are a localized total row, then one row per
 * team; member rows appear only when a team row is expanded, found by matching the expanded row ID
 * to the team's id token.
 */
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Localization;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;

namespace ElviRa.Web.Gadgets
{
    public class CapacityPlanningByMemberByTeamGridInfo : CapacityPlanningGridInfoBase
    {
        public CapacityPlanningByMemberByTeamGridInfo(CapacityPlan plan, CapacityPlanBuilder.PlanIncludes planIncludes, string gadgetId, Oid primaryScopeOid, CapacityRenderer renderer, CapacityMembershipUpdatabilityResolver membershipUpdatabilityResolver, ILocalizerResolver localizer, IScriptSite scriptSite, IControlManager controlManager)
            : base(plan, planIncludes, gadgetId, primaryScopeOid, renderer, membershipUpdatabilityResolver, localizer, scriptSite, controlManager)
        {
        }

        protected override IRow CreateTotalRow()
        {
            return new CapacityPlanningTotalRow(Localizer.Resolve("Title'CapacityPlanning'Total"), Plan, PrimaryScope, Plan.SelectedTimeboxId, Plan.StartDate, Plan.EndDate, Localizer, ScriptSite);
        }

        protected override IRow[] CreateTopLevelRows()
        {
            var topLevelRows = new System.Collections.Generic.List<IRow>();
            foreach (var team in Plan.Teams)
            {
                // Every team in the plan gets a row, in Plan.Teams order.
                topLevelRows.Add(new CapacityPlanningTeamRow(team, GadgetId, Plan, PrimaryScope, Plan.SelectedTimeboxId, Plan.StartDate, Plan.EndDate, MembershipUpdatabilityResolver, Localizer, ScriptSite));
            }
            return topLevelRows.ToArray();
        }

        protected override IRow[] CreateChildRows(string expandedRowID)
        {
            var childRows = new System.Collections.Generic.List<IRow>();
            CapacityTeam team = null;
            // The loop keeps going after a match, so if two teams share a token the last one wins;
            // an ID that matches no team yields an empty array.
            foreach (var t in Plan.Teams)
            {
                if (t.Id.Token == expandedRowID)
                {
                    team = t;
                }
            }
            if (team != null)
            {
                foreach (var member in Plan.GetMembersForTeam(team))
                {
                    // Member rows follow the order of Plan.GetMembersForTeam, and each row is
                    // given the team it was expanded under.
                    childRows.Add(new CapacityPlanningMemberRow(member, team, Plan, PlanIncludes, GadgetId, PrimaryScope, Plan.SelectedTimeboxId, Plan.StartDate, Plan.EndDate, Renderer, MembershipUpdatabilityResolver, ScriptSite, Localizer, ControlManager));
                }
            }
            return childRows.ToArray();
        }
    }
}
