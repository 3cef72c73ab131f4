using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.WebPages;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;

namespace ASP
{
	[GeneratedCode("RazorGenerator", "2.0.0.0")]
	[PageVirtualPath("~/Views/StrategicTheme/assetInfo.cshtml")]
	public class _Views_StrategicTheme_assetInfo_cshtml : ElviRa.Web.Views.RazorViewPage<object>
	{
		public _Views_StrategicTheme_assetInfo_cshtml()
		{
		}

		public override void Execute()
		{
			WriteLiteral("\r\n");
			var assetSummary = (StrategicThemeSummaryViewModel)ViewData["assetSummary"];
			var localizations = (LocalizationModel)ViewData["localizations"];
			var urls = (Dictionary<string, string>)ViewData["urls"];
			var showMyselfLookupConfig = (Dictionary<string, string>)ViewData["showMyselfLookupConfig"];
			var svgAssetIcons = (Dictionary<string, string>)ViewData["svgAssetIcons"];

			WriteLiteral("\r\n\r\n");
			Write(Html.Partial("_editable-asset-info", new ViewDataDictionary {
					{ "assetSummary", assetSummary }
					, { "localizations", localizations }
					, { "urls", urls }
					, { "showMyselfLookupConfig", showMyselfLookupConfig }
					, { "svgAssetIcons", svgAssetIcons }
			}));
			WriteLiteral("\r\n\r\n\r\n\r\n");
		}
	}
}
