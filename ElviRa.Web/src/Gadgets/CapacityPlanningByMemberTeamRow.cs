/*
 * Turns the team row into a single summary row. It shows the localized total title with no icon,
 * puts an empty container in the action column, and never auto-expands or reports children. The
 * inherited load-trend icon uses the total-load graph container and tooltip.
 */
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Localization;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets {
    internal class CapacityPlanningByMemberTeamRow : CapacityPlanningTeamRow {
        public CapacityPlanningByMemberTeamRow(CapacityTeam team, string gadgetId, CapacityPlan plan, Oid primaryScope, Oid selectedTimebox, System.DateTime startTimeboxBeginDate, System.DateTime endTimeboxEndDate, CapacityMembershipUpdatabilityResolver membershipUpdatabilityResolver, ILocalizerResolver localizer, IScriptSite scriptSite) : base(team, gadgetId, plan, primaryScope, selectedTimebox, startTimeboxBeginDate, endTimeboxEndDate, membershipUpdatabilityResolver, localizer, scriptSite) {
        }

        protected override bool AutoExpandRow {
            get { return false; }
        }

        public override bool HasChildren {
            get { return false; }
        }

        protected override string GetTeamName(CapacityTeam team) {
            // The team argument is ignored. The base class still HTML-encodes this title for
            // display and sends it as the graph's team name.
            return Localizer.Resolve("Title'CapacityPlanning'Total");
        }

        protected override string GetMemberLoadTrendEntity() {
            return "CapacityPlanningTotalLoadTrendGraphContainer";
        }

        protected override string GetLoadTrendTooltip() {
            return Localizer.Resolve("Tooltip'CapacityPlanViewTotalLoad");
        }

        protected override IRenderable GetTeamIcon(CapacityTeam team) {
            return null;
        }

        protected override IRenderable CreateAddMemberMenu() {
            return new V1Container();
        }
    }
}
