namespace ASP
{
    using System;
    using System.IO;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.WebPages;
    using ElviRa.Web;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Scorecard/ScorecardPanel.cshtml")]
    public class _Views_Scorecard_ScorecardPanel_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Scorecard_ScorecardPanel_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 2 "..\..\Views\Scorecard\ScorecardPanel.cshtml"
  
    string url = (string)ViewData["url"];

#line default
#line hidden
WriteLiteral("\r\n<iframe");

WriteLiteral(" id=\"scorecard-panel\"");

WriteAttribute("src", Tuple.Create(" src=\"", 72), Tuple.Create("\"", 82)
            
            #line 8 "..\..\Views\Scorecard\ScorecardPanel.cshtml"
, Tuple.Create(Tuple.Create("", 78), Tuple.Create<System.Object, System.Int32>(url
            
            #line default
            #line hidden
, 78), false)
);

WriteLiteral(@"></iframe>");

        }
    }
}
#pragma warning restore 1591
