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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/EpicBoard/page.cshtml")]
    public class _Views_EpicBoard_page_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {

        #line hidden

        public _Views_EpicBoard_page_cshtml() {
        }

        public override void Execute() {
            
            #line 5 "..\..\Views\EpicBoard\page.cshtml"
  
    const string EpicBoardURI = "//Gadgets/ProductPlanning/EpicBoardFilterable";

            
            #line default
            #line hidden
            
            #line 8 "..\..\Views\EpicBoard\page.cshtml"
Write(RenderGadgetByProfilePath(EpicBoardURI, null));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

        }
    }
}
#pragma warning restore 1591
