/*
 * Configuration types for checkbox filters. An abstract base adds a board-refresh flag and an
 * apply callback, and one preset sets up a threshold-exceeded checkbox.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Filters.Renderers;

namespace ElviRa.Web.Util.Filters.Renderers
{
    public class CheckBoxFilterConfiguration
    {
        public abstract class Configuration : BaseRenderer.Configuration
        {
            public bool ShouldNotRefreshBoardOnApplyFilter { get; set; }
            public string CallbackFunctionOnApplyFilter { get; set; }
        }
        
        public class ThresholdExceededConfiguration : Configuration
        {
            public ThresholdExceededConfiguration()
            {
                // Label holds a key string in the same form the other filter presets use, and
                // AutoPostBack is turned off.
                Label = "Checkbox'Show Threshold Exceeded";
                AutoPostBack = false;
            }
        }
    }
}
