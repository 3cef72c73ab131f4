#pragma warning disable 1591

namespace ASP
{
    #line hidden
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Goal/hover.cshtml")]
    public class _Views_Goal_hover_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Goal_hover_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

#line 2 "..\..\Views\Goal\hover.cshtml"
  
    var assetHover = (ElviRa.Web.Models.Hovers.GoalHoverViewModel)ViewData["assetHover"];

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

#line 8 "..\..\Views\Goal\hover.cshtml"
       Write(Html.Raw(assetHover.GetIconMarkup()));

#line default
#line hidden
WriteLiteral("\r\n\t\t</div>\r\n");

WriteLiteral("\t\t");

#line 10 "..\..\Views\Goal\hover.cshtml"
   Write(Html.Partial("_asset-link", new ViewDataDictionary{{"field", assetHover.ID}}));

#line default
#line hidden
WriteLiteral("\r\n\r\n\t\t<div");

WriteLiteral(" class=\"quick-links\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

#line 13 "..\..\Views\Goal\hover.cshtml"
       Write(Html.Partial("_hover-express-about", assetHover));

#line default
#line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

#line 14 "..\..\Views\Goal\hover.cshtml"
       Write(Html.Partial("_hover-links", assetHover.Links));

#line default
#line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

#line 15 "..\..\Views\Goal\hover.cshtml"
       Write(Html.Partial("_hover-attachments", assetHover.Attachments));

#line default
#line hidden
WriteLiteral("\r\n");

#line 16 "..\..\Views\Goal\hover.cshtml"
       if(assetHover.VisualizationEnabled) {

#line default
#line hidden
#line 17 "..\..\Views\Goal\hover.cshtml"
Write(Html.Partial("_hover-visualize", assetHover));

#line default
#line hidden
#line 17 "..\..\Views\Goal\hover.cshtml"
                                                   
		}

#line default
#line hidden
WriteLiteral("\t\t</div>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

#line 20 "..\..\Views\Goal\hover.cshtml"
   Write(Html.Partial("_asset-link", new ViewDataDictionary{{"field", assetHover.Title}}));

#line default
#line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

#line 21 "..\..\Views\Goal\hover.cshtml"
   Write(Html.Partial("_rich-text", new ViewDataDictionary { {"field", assetHover.Description}, {"rtlabel", "long-text-label"}, {"descript", "description-content"} }));

#line default
#line hidden
WriteLiteral("\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
