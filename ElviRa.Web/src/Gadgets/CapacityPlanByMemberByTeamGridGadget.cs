/*
 * Capacity plan grid that groups members under teams: it gives the base gadget a grid info with a
 * total row and one row per team, with member rows appearing when a team is expanded. It keeps the
 * base gadget's default plan builder.
 */
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(GridSettings))]
    public class CapacityPlanByMemberByTeamGridGadget : CapacityPlanGridGadgetBase
    {
        protected override IGridInfo CreateGridInfo(CapacityPlanBuilder.PlanIncludes planIncludes, CapacityPlan plan, CapacityRenderer renderer, CapacityMembershipUpdatabilityResolver membershipUpdatabilityResolver, Oid primaryScope)
        {
            return new CapacityPlanningByMemberByTeamGridInfo(plan, planIncludes, ID, primaryScope, renderer, membershipUpdatabilityResolver, Localizer, ScriptSite, ControlManager);
        }
    }
}
