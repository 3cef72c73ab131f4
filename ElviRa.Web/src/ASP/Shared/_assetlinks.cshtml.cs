namespace ASP
{
    using System.Linq;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    using ElviRa.Web.Views;
    using ElviRa.Web.Models.UI;
        

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_assetlinks.cshtml")]
    public class _Views_Shared__assetlinks_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Shared__assetlinks_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 11 "..\..\Views\Shared\_assetlinks.cshtml"
 var viewModel = (AssetLinksViewModel) ViewData["field"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 13 "..\..\Views\Shared\_assetlinks.cshtml"
 if (viewModel.IsVisible) {

            
            #line default
            #line hidden
WriteLiteral("<div");

WriteLiteral(" class=\"asset-link\"");

WriteLiteral(">\r\n\t<label>");

            
            #line 15 "..\..\Views\Shared\_assetlinks.cshtml"
       Write(viewModel.Label);

            
            #line default
            #line hidden
WriteLiteral(":</label>\r\n\t<div");

WriteLiteral(" class=\"value-container\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 17 "..\..\Views\Shared\_assetlinks.cshtml"
   Write(Join(",", viewModel.Values.Select(f => this.AssetLink(f.OidToken, f.Value, "value", f.IsClosed, f.IsDeleted).ToString())
			.ToArray()));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>\r\n");

            
            #line 20 "..\..\Views\Shared\_assetlinks.cshtml"
}

            
            #line default
            #line hidden
        }
    }
}
