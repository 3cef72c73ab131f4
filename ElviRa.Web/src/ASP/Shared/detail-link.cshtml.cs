namespace ASP {
    #pragma warning disable 1591
    
    #line hidden
    using System;
    using System.IO;
    using System.Security;
    using System.Security.Principal;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    
    #line 1 "..\..\Views\Shared\detail-link.cshtml"
    using ElviRa.Web.Models.Details;
    
    #line default
    #line hidden
    
    #line 8 "..\..\Views\Shared\detail-link.cshtml"
    using ElviRa.Web.Views;
    
    #line default
    #line hidden
    using ElviRa.Web;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/detail-link.cshtml")]
    public class _Views_Shared_detail_link_cshtml : ElviRa.Web.Views.RazorViewPage<
#line 3 "..\..\Views\Shared\detail-link.cshtml"
                                                                                                                                                      dynamic
    
    #line default
    #line hidden
    > {
        public _Views_Shared_detail_link_cshtml() {
        }
        public override void Execute() {
            
            #line 4 "..\..\Views\Shared\detail-link.cshtml"
   SummaryViewModel assetSummary = (SummaryViewModel)ViewData["assetSummary"];
    string linkUrl = (string) ViewData["linkUrl"];
    string waitingUrl = (string) ViewData["waitingUrl"];

            
            #line default
            #line hidden
            WriteLiteral("\r\n");

WriteLiteral("\r\n");

            
            #line 10 "..\..\Views\Shared\detail-link.cshtml"
  Page.Title = assetSummary.PageTitle;
            
            #line default
            #line hidden
WriteLiteral("\r\n");
WriteLiteral("\r\n");
WriteLiteral("<iframe");

WriteLiteral(" class=\"link-frame\"");

WriteAttribute("src", Tuple.Create(" src=\"", 244) ,  Tuple.Create("\"", 261) 
, Tuple.Create(Tuple.Create("", 250), Tuple.Create<System.Object, System.Int32>(
#line 42 "..\..\Views\Shared\detail-link.cshtml"
waitingUrl

#line default
#line hidden
, 250), false));
WriteLiteral("></iframe>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\tV1.Uses(\'jQuery.GapFiller\', \"jslibs/jQuery.GapFiller.js\");\r\n\t$(function () {\r\n\t\tfunction setUrl() {\r\n\t\t\t$(\'.link-frame\').attr(\'src\', ");

            
            #line 47 "..\..\Views\Shared\detail-link.cshtml"
Write(json(linkUrl));

            
            #line default
            #line hidden
WriteLiteral(").off(\'load\', setUrl);\r\n\t\t}\r\n\r\n\t\t$(\'.link-frame\').on(\'load\', setUrl);\r\n\r\n\t\tif ($(\".inline-asset-detail\").length > 0) {\r\n\t\t\t$(\".inline-asset-detail .link-frame\").fillGap({\r\n\t\t\t\tvertical: true,\r\n\t\t\t\tparent: \".inline-asset-detail\",\r\n\t\t\t\tresize: \".inline-asset-detail\",\r\n\t\t\t\tbottomAdjustment: 6\r\n\t\t\t});\r\n\t\t}\r\n\t\telse {\r\n\t\t\t$(\".asset-summary-page .link-frame\").fillGap({\r\n\t\t\t\tvertical: true,\r\n\t\t\t\tparent: window,\r\n\t\t\t\tresize: window,\r\n\t\t\t\tbottomAdjustment: 20\r\n\t\t\t});\r\n\t\t}\r\n});\r\n</script>\r\n");
        }
    }
}
#pragma warning restore 1591
