namespace ASP {
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using ElviRa.Web;
    using Models = ElviRa.Web.Models;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Iteration/hover.cshtml")]
    public class _Views_Iteration_hover_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
        public _Views_Iteration_hover_cshtml() {
        }
        public override void Execute() {
WriteLiteral("\r\n");

#line 4 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
  
    var hover = (Models.Hovers.IterationHoverViewModel)ViewData["assetHover"];

#line default
#line hidden
WriteLiteral("\r\n\r\n<div class=\"hover\">\r\n");

#line 9 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
	
#line default
#line hidden
WriteLiteral("\t<div class=\"titlebar\">\r\n\t\t<div class=\"icon-title-asset\">\r\n");

#line 11 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
			 
#line default
#line hidden
WriteLiteral("\t\t\t");

#line 12 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
      Write(Html.Raw(hover.GetIconMarkup()));

#line default
#line hidden
WriteLiteral("\r\n\t\t</div>\r\n\r\n\t\t<div class=\"quick-links\">\r\n\t\t\t");

#line 15 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
       Write(Html.Partial("_hover-express-about", hover));

#line default
#line hidden
WriteLiteral("\r\n");

#line 16 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
    	
#line default
#line hidden
WriteLiteral("\t\t\t");

#line 17 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
       Write(Html.Partial("_hover-links", hover.Links));

#line default
#line hidden
WriteLiteral("\r\n");

#line 18 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
    	
#line default
#line hidden
WriteLiteral("\t\t\t");

#line 19 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
       Write(Html.Partial("_hover-attachments", hover.Attachments));

#line default
#line hidden
WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n\t<div class=\"content\">\r\n\t\t<assetlink field=\"assetHover.Title\" />\r\n");

#line 23 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
		
#line default
#line hidden
WriteLiteral("\t\t");

#line 24 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
   Write(Html.Partial("_asset-link", new ViewDataDictionary { { "field", hover.Title } }));

#line default
#line hidden
WriteLiteral("\r\n");

#line 25 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
		
#line default
#line hidden
WriteLiteral("\t\t");

#line 26 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
   Write(Html.Partial("_text", new ViewDataDictionary { { "field", hover.BeginDate } }));

#line default
#line hidden
WriteLiteral("\r\n");

#line 27 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
		
#line default
#line hidden
WriteLiteral("\t\t");

#line 28 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
   Write(Html.Partial("_text", new ViewDataDictionary { { "field", hover.EndDate } }));

#line default
#line hidden
WriteLiteral("\r\n");

#line 29 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
		
#line default
#line hidden
WriteLiteral("\t\t");

#line 30 "..\..\VersionOne.Web\Views\Iteration\hover.cshtml"
   Write(Html.Partial("_rich-text", new ViewDataDictionary { { "field", hover.Description }, { "rtlabel", "long-text-label" }, { "descript", "description-content" } }));

#line default
#line hidden
WriteLiteral("\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
