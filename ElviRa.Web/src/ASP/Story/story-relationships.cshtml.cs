using System.CodeDom.Compiler;
using System.Web.Mvc.Html;
using System.Web.WebPages;
using ElviRa.Web.Models.Details;

namespace ASP
{
	[GeneratedCode("RazorGenerator", "2.0.0.0")]
	[PageVirtualPath("~/Views/Story/story-relationships.cshtml")]
	public class _Views_Story_story_relationships_cshtml : ElviRa.Web.Views.RazorViewPage<object>
	{
		public _Views_Story_story_relationships_cshtml()
		{
		}

		public override void Execute()
		{
			var assetSummary = (NumberedSummaryViewModel)ViewData["assetSummary"];

			WriteLiteral("\r\n\r\n\r\n");
			DefineSection("asset_summary_body", () =>
			{
				WriteLiteral("\r\n\r\n\t<div class=\"visualization-container\">\r\n");
				WriteLiteral("\t\t");
				Write(Html.Partial("_asset-relationships-viz", assetSummary));
				WriteLiteral("\r\n\t</div>\r\n\r\n");
			});
		}
	}
}
