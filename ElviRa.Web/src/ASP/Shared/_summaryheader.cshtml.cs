namespace ASP
{
    using System;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_summaryheader.cshtml")]
    public class _Views_Shared__summaryheader_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Shared__summaryheader_cshtml()
        {
        }
        public override void Execute()
        {

            
            string heading = (string)ViewData["heading"];

            
            dynamic asset = ViewData["assetSummary"];

            
            bool isModal = (bool)ViewData["isModal"];

                        
            ElviRa.Web.Models.TabBarViewModel bar = (ElviRa.Web.Models.TabBarViewModel)ViewData["bar"];

            
            ElviRa.Web.Models.QuickAction quickaction = (ElviRa.Web.Models.QuickAction)ViewData["quickaction"];

            
            bool showOuterTabbar = (bool)ViewData["showOuterTabbar"];

            var hasBlockingIssues = asset.GetType().GetProperty("BlockingIssues") != null && asset.BlockingIssues != null && asset.BlockingIssues.HasBlockingIssue;
            string shareLink = (string)ViewData["shareLink"];

WriteLiteral("\n\n<div");

WriteLiteral(" class=\"toolbar\"");

WriteLiteral(">\n\t<span");

WriteLiteral(" class=\"title-id\"");

WriteLiteral(">\n\t\t<div");

WriteLiteral(" class=\"asset-details-icon\"");

WriteLiteral(">\n");

WriteLiteral("\t\t\t");

   Write(Html.Raw(asset.GetIconMarkup()));

WriteLiteral("\n\t\t</div>\n\n\t\t<h1");

WriteAttribute("class", Tuple.Create(" class=\"", 691), Tuple.Create("\"", 786)
, Tuple.Create(Tuple.Create("", 699), Tuple.Create<System.Object, System.Int32>(asset.IsClosed ? "closed" : null
                   , 699), false)
, Tuple.Create(Tuple.Create(" ", 741), Tuple.Create<System.Object, System.Int32>(asset.IsDeleted ? "deleted" : null
                                 , 742), false)
);

WriteLiteral(">\n\t\t\t<span");

WriteLiteral(" class=\"selectable\"");

WriteLiteral(">");

                               Write(heading);

WriteLiteral("</span>\n\n");

				if(asset.IsDeleted){

WriteLiteral("\t\t\t\t<span");

WriteLiteral(" class=\"deleted\"");

WriteLiteral(">(");

                          Write(l("Deleted"));

WriteLiteral(")</span>\n");

				} else if (asset.IsClosed) {

WriteLiteral("\t\t\t\t<span");

WriteLiteral(" class=\"closed\"");

WriteLiteral(">(");

                                          Write(l("Closed"));

WriteLiteral(")</span>\n");

				}

WriteLiteral("\n\t\t</h1>\n");

		if(hasBlockingIssues) {

WriteLiteral("\t\t\t<a");

            WriteAttribute("href", Tuple.Create(" \n\t\t\t\thref=\"", 1074), Tuple.Create("\"", 1119)
                                , Tuple.Create(Tuple.Create("", 1086), Tuple.Create<System.Object, System.Int32>(asset.BlockingIssues.Link, 1086), false)
            );

WriteLiteral(" \n\t\t\t\tclass=\"blocking-issues-link value flex justify-center items-center\"");

WriteLiteral("\n\t\t\t>\n\t\t\t\t<button");

WriteLiteral(" class=\"blocking-issues-alert-button flex justify-center items-center border border-" +
"transparent border-solid full-rounded ml-4\"");

WriteLiteral(" data-trackingid=\"blocking-issues-alert-button\"");

WriteLiteral(">\n\t\t\t\t\t<svg\n\t\t\t\t\t\tclass=\"svg-icon alert\"\n\t\t\t\t\t\taria-labelledby=\"title\"\n\t\t\t\t\t>\n\t\t\t\t\t\t<title>");

						  Write(l("Tooltip'BlockingIssues"));

WriteLiteral("</title>\n\t\t\t\t\t\t<use");

WriteLiteral(" xlink:href=\"#alert\"");

WriteLiteral(">\n\t\t\t\t\t\t\t<title>");

							  Write(l("Tooltip'BlockingIssues"));

WriteLiteral("</title>\n\t\t\t\t\t\t</use>\n\t\t\t\t\t</svg>\n\t\t\t\t</button>\n\t\t\t</a>\n");

		}

WriteLiteral("\t</span>\n\n\t<span");

WriteLiteral(" class=\"utility\"");

WriteLiteral(">\n");

WriteLiteral("\t\t");

   Write(Html.Partial("_tabbar", new ViewDataDictionary { { "bar", bar }, { "summary", asset } }));

WriteLiteral("\n");

        if(!asset.IsDeleted && !asset.IsHistorical) {
			if(quickaction.HideQuickAction && quickaction.HideActionMenu) {

WriteLiteral("\t\t\t\t<li");

WriteLiteral(" class=\"asset-actions tab-button no-actions\"");

WriteAttribute("_v1_asset", Tuple.Create(" _v1_asset=\"", 1988), Tuple.Create("\"", 2024)
                                 , Tuple.Create(Tuple.Create("", 2000), Tuple.Create<System.Object, System.Int32>(asset.OidToken
, 2000), false)
);

WriteLiteral(">\n\t\t\t\t</li>\n");

			} else {

WriteLiteral("\t\t\t\t<div");

WriteLiteral(" class=\"asset-actions alt-btn\"");

WriteAttribute("_v1_asset", Tuple.Create(" _v1_asset=\"", 2093), Tuple.Create("\"", 2129)
                          , Tuple.Create(Tuple.Create("", 2105), Tuple.Create<System.Object, System.Int32>(asset.OidToken
, 2105), false)
);

WriteLiteral(">\n");

					if(!quickaction.HideQuickAction){

WriteLiteral("\t\t\t\t\t\t<a");

WriteLiteral(" class=\"quick-action-text\"");

WriteLiteral(" _handler=\"quick\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2230), Tuple.Create("\"", 2256)
                                                        , Tuple.Create(Tuple.Create("", 2237), Tuple.Create<System.Object, System.Int32>(quickaction.Href
, 2237), false)
);

WriteLiteral(">\n");

WriteLiteral("\t\t\t\t\t\t\t");

                       Write(l(quickaction.TextKey));

WriteLiteral("\n\t\t\t\t\t\t</a>\n");

					}

WriteLiteral("\t\t\t\t\t");

				   if(!quickaction.HideActionMenu) {

WriteLiteral("\t\t\t\t\t\t<a");

WriteLiteral(" class=\"quick-action-arrow\"");

WriteLiteral(" data-href=\"menu:");

                                                                   Write(asset.ActionMenuKey);

WriteLiteral("\"");

WriteLiteral(">\n");

WriteLiteral("\t\t\t\t\t\t\t");

                       Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("chevron", "More actions", "down-chevron")));

WriteLiteral("\n\t\t\t\t\t\t</a>\n");

					}

WriteLiteral("\t\t\t\t\t");

				   if(quickaction.HideActionMenu) {

WriteLiteral("\t\t\t\t\t\t<span");

WriteLiteral(" class=\"action-menu-spacer\"");

WriteLiteral("></span>\n");

					}

WriteLiteral("\t\t\t\t</div>\n");

			}
		}

WriteLiteral("\t\t<a");

WriteAttribute("href", Tuple.Create(" href=\"", 2669), Tuple.Create("\"", 2686)
                 , Tuple.Create(Tuple.Create("", 2676), Tuple.Create<System.Object, System.Int32>(shareLink
, 2676), false)
);

WriteLiteral(" title=\"Share this link\"");

WriteLiteral(" class=\"share\"");

WriteLiteral(">\n");

WriteLiteral("\t\t\t");

       Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("share")));

WriteLiteral("\n\t\t</a>\n\t\t<a\n\t\t\tdata-trackingid=\"asset-summary-pop-out\"\n\t\t\thref=\"");

             Write(Url.Action("Summary", new { id = asset.OidToken }));

WriteLiteral("\"\n\t\t\ttarget=\"_blank\"\n\t\t\ttitle=\"");

             Write(l("Link`PopOut"));

WriteLiteral("\"\n\t\t\tclass=\"pop-out\"\n\t\t>\n");

WriteLiteral("\t\t\t");

       Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("external-ref")));

WriteLiteral("\n\t\t</a>\n\t\t<a");

WriteLiteral(" href=\"#\"");

WriteAttribute("title", Tuple.Create(" title=\"", 3059), Tuple.Create("\"", 3085)
, Tuple.Create(Tuple.Create("", 3067), Tuple.Create<System.Object, System.Int32>(l("Link`Close")
                                      , 3067), false)
);

WriteLiteral(" class=\"cancel\"");

WriteLiteral(">\n");

WriteLiteral("\t\t\t");

       Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("close")));

WriteLiteral("\n\t\t</a>\n\t</span>\n</div>\n<div");

WriteLiteral(" class=\"copylink-info hidden\"");

WriteLiteral(">\n\t<div>\n\t\t<span");

WriteLiteral(" class=\"title\"");

WriteLiteral(">");

                         Write(l("Label'Details'PressCtrlCToCopy"));

WriteLiteral("</span>\n\t\t<span");

WriteLiteral(" class=\"closer\"");

WriteLiteral("></span>\n\t</div>\n\t<input");

WriteLiteral(" class=\"copylink\"");

WriteLiteral(" type=\"text\"");

WriteLiteral(" readonly=\"readonly\"");

WriteAttribute("value", Tuple.Create(" value=\"", 3381), Tuple.Create("\"", 3399)
, Tuple.Create(Tuple.Create("", 3389), Tuple.Create<System.Object, System.Int32>(shareLink
, 3389), false)
);

WriteLiteral(">\n</div>\n");

        }
    }
}
#pragma warning restore 1591
