/*
 * Provides the schedule-specific parts of a detail page over the shared ModelBuilder base.
 * Relations come from ScheduleSummaryRelationshipBuilder, the quick action falls back to the
 * QuickEditSchedule popup, and the tab bar holds only what WithLinks adds.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices
{

    public class ScheduleModelBuilder : ModelBuilder<ScheduleHoverViewModel, ScheduleSummaryViewModel>
    {
        private readonly ScheduleSummaryRelationshipBuilder _scheduleSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;

        public ScheduleModelBuilder(ScheduleSummaryRelationshipBuilder scheduleSummaryRelationshipBuilder, 
            TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database, IStreamService streamService, IMemberService memberService, ILinkService linkService) : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _scheduleSummaryRelationshipBuilder = scheduleSummaryRelationshipBuilder;
        }

        /// <summary>
        /// A non-null QuickActionIfReadOnly result is returned first; the QuickEditSchedule popup
        /// with the token appended is the fallback.
        /// </summary>
        public override QuickAction QuickAction(string oidToken)
        {
            var action = QuickActionIfReadOnly(oidToken);
            if (action != null) return action;
            return new QuickAction {Href = "popup:Widgets/Details/QuickEditSchedule?oid=" + oidToken, TextKey = "Link'Edit"};
        }

        public override object Relations(string oidToken)
        {
            return _scheduleSummaryRelationshipBuilder.Create(oidToken);
        }

        /// <summary>
        /// No visualize or other optional tab is added, so the token is used only when it is passed
        /// to Build.
        /// </summary>
        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            return _tabBarViewModelBuilder.WithLinks().Build("schedule", oidToken, selected);
        }
    }
}
