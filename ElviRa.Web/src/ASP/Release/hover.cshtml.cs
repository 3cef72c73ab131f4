namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    #line 1 "..\..\Views\Release\hover.cshtml"
    using ElviRa.Web.Models.Hovers;
    
    #line default
    #line hidden
    using System.Web.WebPages.Html;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Release/hover.cshtml")]
    public class _Views_Release_hover_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
public override void Execute()
{
WriteLiteral("\r\n");

    
    #line 4 "..\..\Views\Release\hover.cshtml"
  
    var assetHover = (ReleaseHoverViewModel)ViewData["assetHover"];

    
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

            
            #line 13 "..\..\Views\Release\hover.cshtml"
       Write(Html.Raw(assetHover.GetIconMarkup()));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</div>\t\t\r\n\r\n\t\t<div");

WriteLiteral(" class=\"quick-links\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 16 "..\..\Views\Release\hover.cshtml"
       Write(Html.Partial("_hover-express-about", assetHover));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

            
            #line 17 "..\..\Views\Release\hover.cshtml"
       Write(Html.Partial("_hover-attachments", assetHover.Attachments));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

        
        #line 21 "..\..\Views\Release\hover.cshtml"
  Write(Html.Partial("_asset-link", 
			new ViewDataDictionary {
				{"field", assetHover.Title }
			}));

        
        #line default
        #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

        
        #line 24 "..\..\Views\Release\hover.cshtml"
  Write(Html.Partial("_rich-text", 
			new ViewDataDictionary {
				{"field", assetHover.Description},
				{"rtlabel","long-text-label" },
				{"descript","description-content" }
			}));

        
        #line default
        #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

        
        #line 29 "..\..\Views\Release\hover.cshtml"
  Write(Html.Partial("_text", 
			new ViewDataDictionary {
				{"field", assetHover.ValueStream}
			}));

        
        #line default
        #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>");

}
    }
}
