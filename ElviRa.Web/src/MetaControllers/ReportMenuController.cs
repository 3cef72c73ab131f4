/*
 * Extends the columned menu with a reports column built from the current page's reports entry. It
 * also adds a caption that states the report count, when there is at least one report.
 */
using System.Linq;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public class ReportMenuController : ColumnedMenuController
    {
        private IScriptSite ScriptSite { get; }

        public ReportMenuController(IScriptSite scriptSite)
        {
            ScriptSite = scriptSite;
        }

        public override Page CurrentPage { protected get; set; }

        protected override Models.UI.ColumnedMenuOption CreateColumnedMenuOption()
        {
            var option = base.CreateColumnedMenuOption();

            // With no current page, no reports entry, or a hidden reports entry, the base option
            // is returned unchanged.
            if (CurrentPage?.Reports == null)
            {
                return option;
            }

            if (!IsVisible(CurrentPage.Reports))
            {
                return option;
            }

            var reports = new Models.UI.MenuOption { Text = _localizer.Resolve("Menu'Main'Reports'PageColumn") };
            var reportsController = CreateSubMenuController(CurrentPage.Reports);
            foreach (var report in reportsController.Options)
            {
                reports.AddOption(report);
            }

            // The count also picks the caption key: three reports resolve
            // Menu'Main'Reports'SecondaryCaption'3, so the caption text comes from a key made for
            // each count.
            var reportCount = reports.Options.Count();

            // A column with no reports is neither captioned nor added.
            if (reportCount <= 0)
            {
                return option;
            }

            option.SecondaryCaption = _localizer.Resolve($"Menu'Main'Reports'SecondaryCaption'{reportCount}");
            option.AddColumn(reports);

            return option;
        }
    }
}
