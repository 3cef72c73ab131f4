#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using StructureMap;
    using ElviRa.Localization;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    using ElviRa.Web.Models.Hovers;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Task/hover.cshtml")]
    public class _Views_Task_hover_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Task_hover_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

            
            #line 6 "..\..\Views\Task\hover.cshtml"
 TaskHoverViewModel assetHover = (TaskHoverViewModel)ViewData[ "assetHover" ];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"hover\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"titlebar\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"icon-title-asset\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 11 "..\..\Views\Task\hover.cshtml"
       Write(Html.Raw(assetHover.GetIconMarkup()));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</div>\r\n");

WriteLiteral("\t\t");

            
            #line 13 "..\..\Views\Task\hover.cshtml"
   Write(Html.Partial("_asset-link", new ViewDataDictionary {{ "field", assetHover.ID }} ));

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\t\t<div");

WriteLiteral(" class=\"quick-links\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 16 "..\..\Views\Task\hover.cshtml"
       Write(Html.Partial("_hover-express-about", assetHover));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

            
            #line 17 "..\..\Views\Task\hover.cshtml"
       Write(Html.Partial("_hover-links", assetHover.Links));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

            
            #line 18 "..\..\Views\Task\hover.cshtml"
       Write(Html.Partial("_hover-attachments", assetHover.Attachments));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 21 "..\..\Views\Task\hover.cshtml"
   Write(Html.Partial("_asset-link", new ViewDataDictionary{ { "field", assetHover.Title } }));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

            
            #line 22 "..\..\Views\Task\hover.cshtml"
   Write(Html.Partial("_rich-text", new ViewDataDictionary{ { "field", assetHover.Description }, {"rtlabel", "long-text-label"}, {"descript", "description-content"} }));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
