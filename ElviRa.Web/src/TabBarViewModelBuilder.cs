/*
 * Assembles the tab bar for an asset's detail page. Callers chain WithTab, WithVisualization,
 * WithIdeas, WithLinks or RemoveHistory to record tabs and flags on the instance. Build then turns
 * them into a TabBarViewModel for one oid token, adding the scorecard and link tabs and selecting
 * the current URL. Recorded tabs and flags stay on the instance after Build returns.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Utility;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web
{
    public class TabBarViewModelBuilder
    {
        private readonly IIdeasService _ideasService;
        private readonly IMappingBuilder _query;
        private readonly IVisibilityManager _visibilityManager;
        private bool _needsIdeas;
        private bool _needsLinks;
        private readonly IList<Tab> _tabs;
        private readonly IList<Tab> _visualizationTabs;

        public TabBarViewModelBuilder(IIdeasService ideasService, IMappingBuilder mappingBuilder, IVisibilityManager visibilityManager)
        {
            _ideasService = ideasService;
            _query = mappingBuilder;
            _visibilityManager = visibilityManager;
            _tabs = new List<Tab>();
            _visualizationTabs = new List<Tab>();
            // Details is always the first tab; History follows unless the HistoryMenuEnabled
            // setting is false, and it is shown by default.
            WithTab(TabBarViewModel.DetailsTab, "summary")
                .WithTab(TabBarViewModel.HistoryTab, "history", Configuration.GetBool("HistoryMenuEnabled", true));
        }

        /// <summary>
        /// Tabs are added in this order: recorded tabs, visualization tabs, scorecard, then link
        /// tabs. Selection is applied last so it can match any of them. When ideas are wanted and
        /// the service is enabled, the ideas tab is appended to _tabs itself.
        /// </summary>
        public TabBarViewModel Build(string controller, string oidToken, string selectedUrl)
        {
            if (_needsIdeas && _ideasService.IsEnabled)
                WithTab(TabBarViewModel.IdeasTab, "ideas");
            var tabBar = new TabBarViewModel();
            foreach(var tab in _tabs)
                tabBar.AddTab(oidToken, tab.Name, tab.Action, controller);
            foreach (var visualizationTab in _visualizationTabs)
                tabBar.AddVisualizationTab(oidToken, visualizationTab.Name, visualizationTab.Action, controller);
            AddScorecard(tabBar, oidToken, controller);
            if (_needsLinks)
                AddLinks(tabBar, oidToken, controller);
            tabBar.Select(selectedUrl);
            return tabBar;
        }

        private void AddLinks(TabBarViewModel tabBar, string oidToken, string controller)
        {
            var links = _query.For<Link>()
                              .Where("Asset", oidToken)
                              .Where("OnMenu", true)
                              .Retrieve();
            // Only links on this asset that are marked OnMenu and whose Url passes
            // SafeUrlHelper.IsSafe become tabs.
            foreach (var link in links.Where(link => SafeUrlHelper.IsSafe(link.Url)))
                tabBar.AddLinkTab(oidToken, link.Name, link.Url, "link", controller);
        }

        public TabBarViewModelBuilder WithVisualization(string name, string action, bool isVisible = true)
        {
            if (isVisible)
                _visualizationTabs.Add(new Tab { Name = name, Action = action});
            return this;
        }

        public TabBarViewModelBuilder WithIdeas()
        {
            _needsIdeas = true;
            return this;
        }

        public TabBarViewModelBuilder WithLinks()
        {
            _needsLinks = true;
            return this;
        }

        public TabBarViewModelBuilder RemoveHistory()
        {
            // When no History tab is present, Remove receives null and the list is left unchanged.
            var item = _tabs.Where(t => t.Name == TabBarViewModel.HistoryTab).FirstOrDefault();
            _tabs.Remove(item);
            return this;
        }

        public TabBarViewModelBuilder WithTab(string name, string action, bool isVisible = true)
        {
            if (isVisible)
                _tabs.Add(new Tab { Name = name, Action = action });
            return this;
        }

        private void AddScorecard(TabBarViewModel tabBar, string oidToken, string controller)
        {
            // For example, a token whose asset type is Epic gets a scorecard tab when the
            // Scorecard feature is visible, while any type outside this list does not.
            var asset = new List<string> { "Scope", "ScopeLabel", "Epic", "Team", "Timebox", "StrategicTheme" };
            if (_visibilityManager.IsVisible(new NamedFeature("Scorecard")) &&
                asset.Contains(Helper.ToOid(oidToken).AssetType.ToString()))
                tabBar.AddTab(oidToken, "Scorecard'Link", "scorecard", controller);
        }

        private class Tab
        {
            public string Name;
            public string Action;
        }

        public class Link
        {
            [AttributeDefinition("Name")]
            public string Name { get; set; }

            [AttributeDefinition("URL")]
            public string Url { get; set; }
        }
    }
}
