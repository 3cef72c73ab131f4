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
    using ElviRa.Web;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/EpicTree/page.cshtml")]
    public class _Views_EpicTree_page_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {

        #line hidden

        public _Views_EpicTree_page_cshtml() {
        }

        public override void Execute() {
            
            #line 5 "..\..\Views\EpicTree\page.cshtml"
  
    var rightSideUri = (string)ViewData["GridGadgetPath"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" id=\"epictree-toolbar\"");

WriteLiteral("></div>\r\n\r\n<div");

WriteLiteral(" id=\"epictree\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

            
            #line 12 "..\..\Views\EpicTree\page.cshtml"
Write(RenderGadgetByProfilePath(rightSideUri, null));

            
            #line default
            #line hidden
WriteLiteral("\r\n</div>");

        }
    }
}
#pragma warning restore 1591
