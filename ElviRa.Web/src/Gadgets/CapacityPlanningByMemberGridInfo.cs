/*
 * Grid info for the flat by-member layout. The plan team whose id is null is the only team used:
 * its CapacityPlanningByMemberTeamRow is the total row and its members are the top-level rows. If
 * the plan has no such team, the grid has neither a total row nor member rows.
 */
using System;
using System.Linq;
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Localization;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;

namespace ElviRa.Web.Gadgets
{
    public class CapacityPlanningByMemberGridInfo : CapacityPlanningGridInfoBase
    {
        public CapacityPlanningByMemberGridInfo(CapacityPlan plan, CapacityPlanBuilder.PlanIncludes planIncludes, string gadgetId, Oid primaryScopeOid, CapacityRenderer renderer, CapacityMembershipUpdatabilityResolver membershipUpdatabilityResolver, ILocalizerResolver localizer, IScriptSite scriptSite, IControlManager controlManager)
            : base(plan, planIncludes, gadgetId, primaryScopeOid, renderer, membershipUpdatabilityResolver, localizer, scriptSite, controlManager)
        {
        }

        CapacityTeam _noneTeam;
        /// <summary>
        /// Only a found team is cached; while the result is null, each access runs the
        /// FirstOrDefault search again.
        /// </summary>
        CapacityTeam NoneTeam
        {
            get
            {
                if (_noneTeam == null)
                {
                    _noneTeam = Plan.Teams.FirstOrDefault(team => team.Id.IsNull);
                }
                return _noneTeam;
            }
        }

        protected override IRow CreateTotalRow()
        {
            if (NoneTeam != null)
            {
                return new CapacityPlanningByMemberTeamRow(NoneTeam, GadgetId, Plan, PrimaryScope, Plan.SelectedTimeboxId, Plan.StartDate, Plan.EndDate, MembershipUpdatabilityResolver, Localizer, ScriptSite);
            }
            return null;
        }

        protected override IRow[] CreateTopLevelRows()
        {
            var topLevelRows = new System.Collections.Generic.List<IRow>();
            if (NoneTeam != null)
            {
                foreach (var member in Plan.GetMembersForTeam(NoneTeam))
                {
                    topLevelRows.Add(new CapacityPlanningMemberRow(member, NoneTeam, Plan, PlanIncludes, GadgetId, PrimaryScope, Plan.SelectedTimeboxId, Plan.StartDate, Plan.EndDate, Renderer, MembershipUpdatabilityResolver, ScriptSite, Localizer, ControlManager));
                }
            }
            return topLevelRows.ToArray();
        }

        protected override IRow[] CreateChildRows(string expandedRowID)
        {
            // Any call throws NotSupportedException, which passes straight out of the base
            // GetChildren.
            throw new NotSupportedException();
        }
    }
}
