/*
 * Flat capacity plan grid by member. It builds the plan with TeamsDisabledCapacityPlanBuilder in
 * place of the default builder and renders it with CapacityPlanningByMemberGridInfo, which lists
 * the members of the team with a null id as top-level rows.
 */
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(GridSettings))]
    public class CapacityPlanByMemberGridGadget : CapacityPlanGridGadgetBase
    {
        protected override IGridInfo CreateGridInfo(CapacityPlanBuilder.PlanIncludes planIncludes, CapacityPlan plan, CapacityRenderer renderer, CapacityMembershipUpdatabilityResolver membershipUpdatabilityResolver, Oid primaryScope)
        {
            return new CapacityPlanningByMemberGridInfo(plan, planIncludes, ID, primaryScope, renderer, membershipUpdatabilityResolver, Localizer, ScriptSite, ControlManager);
        }

        /// <summary>
        /// Replaces the builder the base Info property uses, passing the same arguments the default
        /// builder gets.
        /// </summary>
        protected override CapacityPlanBuilder GetPlanBuilder(Oid primaryScopeContext, CapacityPlanTimeboxRetriever timeboxRetriever)
        {
            return new TeamsDisabledCapacityPlanBuilder(DataRetriever, primaryScopeContext, MetaModel, timeboxRetriever);
        }
    }
}
