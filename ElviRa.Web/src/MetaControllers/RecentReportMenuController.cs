/*
 * Builds the recent-reports menu. The first visible item of the menu is always first. When the
 * Scorecard feature is visible, a Scorecard link sits second. Visible report pages from the visit
 * history follow, newest first. Each option is marked selected when its page is the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models.UI;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Visibility;


namespace ElviRa.Web.MetaControllers
{
    public class RecentReportMenuController : MenuController
    {
        private readonly IVisibilityManager _visibilityManager;
        private readonly ReportMenuService _reportMenu;

        public RecentReportMenuController(IVisibilityManager visibilityManager, ReportMenuService reportMenu)
        {
            _visibilityManager = visibilityManager;
            _reportMenu = reportMenu;
        }

        public override IList<MenuOption> Options
        {
	        get
	        {
	            // First throws InvalidOperationException when no item of the menu is visible.
	            var scorecard = _menu.Items.First(item => IsVisible(item));

	            var current = GetSelectedItem();
                // History is stored oldest first, because visits are appended, so Reverse puts the
                // latest report at the top. Pages whose controller reports them as hidden are
                // dropped.
                var options = _reportMenu.History.Where(page => ((IPageController)_controllerFactory.GetController(page)).IsVisible)
                    .Select(page => MakeOption(page, GetPermalink(page), page == current))
                    .Reverse()
                    .ToList();

	            // Inserted only after the history list is built, so it always ends up at index 0.
	            options.Insert(0, MakeOption(scorecard, GetPermalink(scorecard), scorecard == current));

                // For example, history [A, B] with the feature on gives [first item, Scorecard, B,
                // A].
                if (_visibilityManager.IsVisible(new NamedFeature("Scorecard")))
                    AddScorecardMenuItem(options);

	            return options;
	        }
        }

        private void AddScorecardMenuItem(List<MenuOption> items)
        {
            // Resolved from the service locator at call time rather than through the constructor.
            var urlHelper = Locator.Resolve<IUrlHelper>();
            items.Insert(1, new MenuOption
            {
                Url = urlHelper.Action("Index", "Scorecard"),
                NewWindow = true,
                DisplayMode = Util.DisplayMode.NewWindow,
                Text = _localizer.Resolve("Scorecard"),
                IconName = "scorecard",
                Description = _localizer.Resolve("Scorecard'Description") 
            });         
        }        
    }
}
