/*
 * Requires the effort tracking setting to be on and the Timesheet feature to be visible. Because
 * && short-circuits, the feature check runs only when effort tracking is enabled.
 */
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsTimesheetEnabledPredicateController : IPredicateController
    {
        private readonly IEffortTrackingSettingManager _effortTrackingSettingManager;

        public IsTimesheetEnabledPredicateController(IEffortTrackingSettingManager effortTrackingSettingManager)
        {
            _effortTrackingSettingManager = effortTrackingSettingManager;
        }

        public bool Evaluate()
        {
            return _effortTrackingSettingManager.EffortTrackingSetting && VisibilityExtensions.IsFeatureVisible("Timesheet");
        }
    }
}
