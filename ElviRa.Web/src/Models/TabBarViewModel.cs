/*
 * Builds regular, visualization and link tabs, then marks one as current. Tabs must be added
 * before Select is called, because Select reads the three lists in that order.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models
{
    public class TabBarViewModel : SmartViewModel
    {
        private readonly List<TabViewModel> _tabs = new List<TabViewModel>();
        private readonly List<TabViewModel> _linkTabs = new List<TabViewModel>();
        private readonly List<TabViewModel> _visualizationTabs = new List<TabViewModel>();

        public IEnumerable<TabViewModel> Tabs { get { return _tabs; } }
        public List<TabViewModel> VisualizationTabs { get { return _visualizationTabs; } }
        public List<TabViewModel> LinkTabs { get { return _linkTabs; } }

        /// <summary>
        /// Url and SummaryUrl are the same route URL, built from the action, controller and
        /// oidToken.
        /// </summary>
        public void AddTab(string oidToken, string name, string action, string controller) {
            var url = UrlHelper.Action(action, controller, new { oidToken });
            _tabs.Add(new TabViewModel {
                Name = name,
                Url = url,
                SummaryUrl = url
            });
        }

        /// <summary>
        /// Url keeps the given external address. SummaryUrl routes to the action, carrying both
        /// oidToken and url as route values.
        /// </summary>
        public void AddLinkTab(string oidToken, string name, string url, string action, string controller)
        {
            LinkTabs.Add(new TabViewModel
            {
                Name = name,
                Url = url,
                SummaryUrl = UrlHelper.Action(action, controller, new { oidToken, url })
            });
        }

        public void AddVisualizationTab(string oidToken, string name, string action, string controller)
        {
            var url = UrlHelper.Action(action, controller, new { oidToken });
            VisualizationTabs.Add(new TabViewModel
            {
                Name = name,
                Url = url,
                SummaryUrl = url
            });
        }

        /// <summary>
        /// Static key strings for the standard tab names, shared by all instances.
        /// </summary>
        public static string DetailsTab = "Label'Details'DetailsTab";
        public static string HistoryTab = "Label'Details'HistoryTab";
        public static string IdeasTab = "Label'Details'IdeasTab";
        /// <summary>
        /// Overwrites every tab's Selected flag. The non-short-circuit | keeps assigning for tabs
        /// after a match; with || those tabs would keep old flags. Several tabs with the same Url
        /// all stay selected. If no tab matches, the first tab in the combined order is selected,
        /// and First throws when there are no tabs at all.
        /// </summary>
        public TabBarViewModel Select(string selectedUrl) {
            var allTabs = _tabs.Concat(_visualizationTabs).Concat(_linkTabs);
            var blah = allTabs.Aggregate(false, (current, tab) => current | (tab.Selected =
                    tab.Url.EqualsIgnoringCase(selectedUrl)));
            if (!blah)
                allTabs.First().Selected = true;
            return this;
        }
    }

    public class TabViewModel
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string SummaryUrl { get; set; }
        public bool Selected { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string Target { get { return target; } set { target = value; } }

        private string target = string.Empty;
    }
}
