#pragma warning disable 1591

namespace ASP
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_quick_search_result_base_asset.cshtml")]
    public class _Views_Shared__quick_search_result_base_asset_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.UI.AssetLink>
    {
#line hidden

        public _Views_Shared__quick_search_result_base_asset_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("<a\r\n   data-trackingid=\"quick-search-result-item\"\r\n   href=\"");

            
            #line 3 "..\..\Views\Shared\_quick_search_result_base_asset.cshtml"
      Write(Model.Link);

            
            #line default
            #line hidden
WriteLiteral("\"\r\n   data-assettype=\"");

            
            #line 4 "..\..\Views\Shared\_quick_search_result_base_asset.cshtml"
             Write(Model.AssetType);

            
            #line default
            #line hidden
WriteLiteral("\"\r\n   target=\"_blank\"\r\n   class=\"");

            
            #line 6 "..\..\Views\Shared\_quick_search_result_base_asset.cshtml"
      Write(Model.ClassName);

            
            #line default
            #line hidden
WriteLiteral("\"\r\n>\r\n");

WriteLiteral("\t");

            
            #line 8 "..\..\Views\Shared\_quick_search_result_base_asset.cshtml"
Write(Html.Raw(Model.AssetIconMarkup));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t<span");

WriteLiteral(" class=\"flex flex-col ml-2\"");

WriteLiteral(">\r\n\t\t<span");

WriteLiteral(" class=\"search-name\"");

WriteLiteral(">");

            
            #line 10 "..\..\Views\Shared\_quick_search_result_base_asset.cshtml"
                                   Write(Html.Raw(Model.ResultName));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n");

            
            #line 11 "..\..\Views\Shared\_quick_search_result_base_asset.cshtml"
  if (Model.ResultDescription != null) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t<span");

WriteLiteral(" class=\"search-description\"");

WriteLiteral(">");

            
            #line 12 "..\..\Views\Shared\_quick_search_result_base_asset.cshtml"
                                          Write(Html.Raw(Model.ResultDescription));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n");

            
            #line 13 "..\..\Views\Shared\_quick_search_result_base_asset.cshtml"
  		 }

            
            #line default
            #line hidden
WriteLiteral("\t</span>\r\n</a>");

        }
    }
}
#pragma warning restore 1591
