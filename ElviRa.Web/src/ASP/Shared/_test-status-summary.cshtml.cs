#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.IO;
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
    using ElviRa.Utility.Extensions;
    using ElviRa.Web;
    using ElviRa.Web.Views;
    
    #line 5 "..\..\Views\Shared\_test-status-summary.cshtml"
    using ElviRa.Web.Models;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_test-status-summary.cshtml")]
    public class _Views_Shared__test_status_summary_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_Shared__test_status_summary_cshtml() {
        }
        public override void Execute() {
            
            #line 3 "..\..\Views\Shared\_test-status-summary.cshtml"
  
    var summary = (TestStatusSummary)ViewData["summary"];

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 6 "..\..\Views\Shared\_test-status-summary.cshtml"
  if (summary.Src.HasValue()) {

            
            #line default
            #line hidden
WriteLiteral("\t<div");

WriteLiteral(" class=\"multibar\"");

WriteLiteral(">\r\n\t\t<img");

WriteAttribute("src", Tuple.Create(" src=\"", 157), Tuple.Create("\"", 177)
, Tuple.Create(Tuple.Create("", 163), Tuple.Create<System.Object, System.Int32>(summary.Src
, 163), false)
);

WriteAttribute("title", Tuple.Create(" title=\"", 178), Tuple.Create("\"", 202)
, Tuple.Create(Tuple.Create("", 186), Tuple.Create<System.Object, System.Int32>(summary.Value
, 186), false)
);

WriteAttribute("alt", Tuple.Create(" alt=\"", 203), Tuple.Create("\"", 225)
, Tuple.Create(Tuple.Create("", 209), Tuple.Create<System.Object, System.Int32>(summary.Value
, 209), false)
);

WriteLiteral(">\r\n\t</div>\r\n");

            
            #line 11 "..\..\Views\Shared\_test-status-summary.cshtml"
}

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
