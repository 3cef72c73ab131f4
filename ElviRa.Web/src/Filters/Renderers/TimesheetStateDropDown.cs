/*
 * Fills the drop-down with one item per TimesheetState name. Each item maps the name to the text
 * of the AssetState that shares its underlying value.
 */
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Filters.Renderers
{
    public class TimesheetStateDropDown : BasicDropDown
    {
        public TimesheetStateDropDown(IFilterMeta meta, AbstractDropDown.Configuration configuration) : base(meta, configuration)
        {
            var names = System.Enum.GetNames(typeof(TimesheetState));
            // Each name is parsed back to TimesheetState and cast to AssetState, so names pair
            // with AssetState text by numeric value, not by name.
            foreach (var kvp in System.Linq.Enumerable.ToDictionary(names, s => s, s => ((AssetState)ToTimesheetState(s)).ToString()))
                Items.Add(kvp);
        }

        private static object ToTimesheetState(string name)
        {
            return System.Enum.Parse(typeof(TimesheetState), name);
        }
    }
}
