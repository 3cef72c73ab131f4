#pragma warning disable 1591
namespace ASP
{
    using System;
    using System.Text;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using ElviRa.Web;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Models.ReleaseScheduling;
    using ElviRa.Web.Services;
    using ElviRa.Web.Views;
    using System.Web.WebPages.Html;
    using WebActivatorEx;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/summary.cshtml")]
    public class _Views_ReleaseScheduling_summary_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.ReleaseScheduling.SummaryInfoViewModel>
    {
        public _Views_ReleaseScheduling_summary_cshtml()
        {
        }

        public override void Execute()
        {

WriteLiteral("<div");

WriteLiteral(" class=\"scope-tabs loading\"");

WriteLiteral("\r\n\tdata-scope-oid-token=\"");

Write(Model.SummaryInfo.ScopeOid);

WriteLiteral("\"");

WriteLiteral("\r\n\tdata-has-workitems=\"");

Write(Model.HasWorkitems);

WriteLiteral("\"");

WriteLiteral("\r\n\tdata-has-teams=\"");

Write(Model.AreTeamsEnabled);

WriteLiteral("\"");

WriteLiteral("\r\n\tdata-has-goals=\"");

Write(Model.AreGoalsEnabled);

WriteLiteral("\"");

WriteLiteral(">\r\n</div>\r\n\r\n<div");

WriteLiteral(" class=\"scope-summary hidden\"");

WriteLiteral(" data-scope-oid-token=\"");

Write(Model.SummaryInfo.ScopeOid);

WriteLiteral("\"");

WriteLiteral(">\r\n");

  if(Model.AreEpicsEnabled)
  {

      Html.RenderAction("HtmlProgressBar", new
		{
			progress = Model.SummaryInfo.SwagProgressBar,
		} );

  }

WriteLiteral("\t");

           Html.RenderAction("HtmlProgressBar", new
		{
			progress = Model.SummaryInfo.EstimateProgressBar,
		} );

WriteLiteral("\r\n\r\n\r\n\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n");

		if (!Model.HasWorkitems && !Model.SummaryInfo.HasTarget)
		{

WriteLiteral("\t\t\t<div");

WriteLiteral(" class=\"empty-summary\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

           Write(l("ScheduleBucket'Empty"));

WriteLiteral("\r\n\t\t\t</div>\r\n");

		}
		else if (Model.SummaryInfo.WorkitemsAreUnestimated && !Model.SummaryInfo.HasTarget)
		{

WriteLiteral("\t\t\t<div");

WriteLiteral(" class=\"empty-summary\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

           Write(l("ScheduleBucket'NoValuesToDisplay"));

WriteLiteral("\r\n\t\t\t</div>\r\n");

		}
		else
		{
			foreach(var pairing in Model.SummaryInfo.Pairings)
			{
				var labelCssClass = pairing.Label == "Swag" ? "swag-data" : "estimate-data";

WriteLiteral("\t\t\t\t<div");

WriteAttribute("class", Tuple.Create(" class=\"", 1214), Tuple.Create("\"", 1243)
, Tuple.Create(Tuple.Create("", 1222), Tuple.Create("summary", 1222), true)
, Tuple.Create(Tuple.Create(" ", 1229), Tuple.Create<System.Object, System.Int32>(labelCssClass
                                    , 1230), false)
);

WriteLiteral(">\r\n\t\t\t\t\t<div");

WriteLiteral(" class=\"summary-value\"");

WriteAttribute("title", Tuple.Create(" title=\"", 1278), Tuple.Create("\"", 1307)
, Tuple.Create(Tuple.Create("", 1286), Tuple.Create<System.Object, System.Int32>(pairing.ExactValue
, 1286), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t");

               Write(pairing.RoundedValue);

WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t\t<div");

WriteLiteral(" class=\"summary-label\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t");

               Write(l(pairing.Label));

WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n");

			}
		}

WriteLiteral("\r\n\t</div>\r\n</div>\r\n");

        }
    }
}
#pragma warning restore 1591
