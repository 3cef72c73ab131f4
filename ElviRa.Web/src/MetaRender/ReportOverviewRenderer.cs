/*
 * Renders the report overview as nested divs: an analytics control, then one block for each
 * category. Each block has a title whose id is a cleaned form of the category's unique ID,
 * followed by a list of report links with descriptions. Reports whose page ID is ScorecardPage are
 * replaced by a localized link to the Scorecard MVC action, which opens in a new tab. Controller
 * supplies the analytics and categories. The tree is built in memory and written to the
 * HtmlTextWriter in one Render call at the end.
 */
#region Usings

using System.Collections.Generic;
using System.Web.UI;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

#endregion

namespace ElviRa.Web.MetaRender
{
    public class ReportOverviewRenderer : BaseReversingRenderer<IReportOverviewController>
    {
        private readonly IUrlResolver _urlResolver;
        private readonly IContextManager _contextManager;

        public ReportOverviewRenderer(string id, IUrlResolver urlResolver, IContextManager contextManager) : base(id)
        {
            _urlResolver = urlResolver;
            _contextManager = contextManager;
        }

        protected override void InternalRender(HtmlTextWriter writer)
        {
            var container = new V1Div("report-overview");
            // Added before the categories, so the analytics render first.
            container.AddControl(Controller.Analytics);

            foreach (var category in Controller.Categories)
            {
                RenderCategory(container, category);
            }

            // Nothing is written to the writer until here, when the whole tree renders at once.
            container.Render(writer);
        }

        /// <summary>
        /// Each category becomes a div that holds its title row and then its report list.
        /// </summary>
        private void RenderCategory(V1Element table, ReportOverviewCategory category)
        {
            var categoryWrapper = new V1Div("category");
            RenderCategoryRow(categoryWrapper, category);
            RenderReportRows(categoryWrapper, category.Reports);

            table.AddControl(categoryWrapper);
        }

        private void RenderCategoryRow(V1Element table, ReportOverviewCategory category)
        {
            var categoryRow = new V1Div("title");
            // The unique ID goes through Helper.CleanCssString before it is used as the element
            // id.
            categoryRow.Attributes.Add("id", Helper.CleanCssString(category.UniqueID));
            categoryRow.Add(new V1H1 {category.Name});

            table.AddControl(categoryRow);
        }

        private void RenderReportRows(V1Element table, IList<ReportOverviewReport> reports)
        {
            var categoryWrapper = new V1Ul("reports");
            foreach (var report in reports)
            {
                // A ScorecardPage entry skips the permalink link and its own description and gets
                // the scorecard link instead.
                if (report.PageID == "ScorecardPage")
                {
                    RenderScorecardLink(categoryWrapper);
                    continue;
                }

                var reportRow = new V1Li("report");
                categoryWrapper.AddControl(reportRow);

                var titleWrapper = new V1Div("title");
                titleWrapper.AddControl(CreateReportLink(report));
                reportRow.AddControl(titleWrapper);

                var descriptionWrapper = new V1Div("description");
                descriptionWrapper.AddControl(report.Description);
                reportRow.AddControl(descriptionWrapper);
            }

            table.AddControl(categoryWrapper);
        }

        private static V1Link CreateReportLink(ReportOverviewReport report)
        {
            var reportLink = new V1Link();
            // Normal reports link through their page permalink and set no target, so they open in
            // the same window, unlike the scorecard link.
            reportLink.Href = PermaLinkHelper.GetURL(report.PageID);
            reportLink.Text = report.Name;

            return reportLink;
        }

        private void RenderScorecardLink(V1Ul categoryWrapper)
        {
            // Text and description come from localizer keys, so the Name and Description of the
            // ScorecardPage report entry are not shown.
            var reportLink = new V1Link
            {
                Href = _urlResolver.MvcAction("Index", "Scorecard", null),
                Text = Global.Loc.Resolve("Scorecard'Link"),
                Target = "_blank"
            };

            var reportRow = new V1Li("report");
            categoryWrapper.AddControl(reportRow);

            var titleWrapper = new V1Div("title");
            titleWrapper.AddControl(reportLink);
            reportRow.AddControl(titleWrapper);

            var descriptionWrapper = new V1Div("description");
            descriptionWrapper.AddControl(Global.Loc.Resolve("Scorecard'Description"));
            reportRow.AddControl(descriptionWrapper);
        }
    }
}
