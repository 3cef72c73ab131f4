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
#line 1 "..\..\Views\Issue\hover.cshtml"
    using System.Web.UI.WebControls;

#line default
#line hidden

    using ElviRa;
    using ElviRa.Web;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification="Generated code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Issue/hover.cshtml")]
    public class _Views_Issue_hover_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {

public override void Execute()
{
WriteLiteral("\r\n");

#line 1 "..\..\Views\Issue\hover.cshtml"
  
	var assetHover = (ElviRa.Web.Models.Hovers.IssueHoverViewModel)ViewData["assetHover"];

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

 Write(Html.Raw(assetHover.GetIconMarkup()));

WriteLiteral("\r\n\t\t</div>\r\n");

WriteLiteral("\t\t");

 Write(Html.Partial("_asset-link", new ViewDataDictionary { {"field", assetHover.ID} }));

WriteLiteral("\r\n\r\n\t\t<div");

WriteLiteral(" class=\"quick-links\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

 Write(Html.Partial("_hover-express-about", assetHover));

WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

 Write(Html.Partial("_hover-links", assetHover.Links));

WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

 Write(Html.Partial("_hover-attachments", assetHover.Attachments));

WriteLiteral("\r\n");

#line 27 "..\..\Views\Issue\hover.cshtml"
			 if(assetHover.VisualizationEnabled) {
				
#line default
#line hidden
#line 28 "..\..\Views\Issue\hover.cshtml"
      Write(Html.Partial("_hover-visualize", assetHover));

#line default
#line hidden
#line 28 "..\..\Views\Issue\hover.cshtml"
                                                        
			}
			
#line default
#line hidden
WriteLiteral("\t\t</div>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

 Write(Html.Partial("_asset-link", new ViewDataDictionary { {"field", assetHover.Title} }));

WriteLiteral("\r\n");

WriteLiteral("\t\t");

 Write(Html.Partial("_rich-text", new ViewDataDictionary { {"field", assetHover.Description}, 

		 {"rtlabel", "long-text-label" }, {"descript", "description-content" } }));

WriteLiteral("\r\n\t</div>\r\n</div>");

}
    }
}
#pragma warning restore 1591
