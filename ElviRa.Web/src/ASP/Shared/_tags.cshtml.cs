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
    using Newtonsoft.Json;
    using ElviRa.Web;
    using ElviRa.Web.Views;
    
    
    #line 6 "..\..\Views\Shared\_tags.cshtml"
    using ElviRa.Web.Models.UI;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_tags.cshtml")]
    public class _Views_Shared__tags_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_Shared__tags_cshtml() {
        }
        public override void Execute() {
            
            #line 5 "..\..\Views\Shared\_tags.cshtml"
  
    TaggedWithViewModel field = (TaggedWithViewModel)ViewData["field"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 8 "..\..\Views\Shared\_tags.cshtml"
 if (field.IsVisible) {

            
            #line default
            #line hidden
WriteLiteral("\t<div");

WriteLiteral(" class=\"text\"");

WriteLiteral(">\r\n\t\t<label>\r\n");

WriteLiteral("\t\t\t");

            
            #line 11 "..\..\Views\Shared\_tags.cshtml"
Write(field.Label);

            
            #line default
            #line hidden
WriteLiteral(":\r\n\t\t</label> \r\n\r\n\t\t<div");

WriteLiteral(" class=\"value\"");

WriteLiteral(">\r\n\t\t\t<span");

WriteLiteral(" class=\"tagbox\"");

WriteLiteral(">\r\n");

            
            #line 16 "..\..\Views\Shared\_tags.cshtml"
                  foreach (var item in field.Values)
                  {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<span");

WriteLiteral(" class=\"tag\"");

WriteLiteral(">");

            
            #line 18 "..\..\Views\Shared\_tags.cshtml"
                                Write(item);

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n");

            
            #line 19 "..\..\Views\Shared\_tags.cshtml"
                  }

            
            #line default
            #line hidden
WriteLiteral("\t\t\t</span>\r\n\t\t</div>\r\n\t</div>\r\n");

            
            #line 23 "..\..\Views\Shared\_tags.cshtml"
}
            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
