namespace ASP {
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.UI;
    using System.Web.WebPages;
    
    #line 1 "..\..\Views\Shared\previewRank.cshtml"
    using ElviRa.Web.Models;
    
    #line default
    #line hidden
    using ElviRa.Utility;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/previewRank.cshtml")]
    public class _Views_Shared_previewRank_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public override void Execute() {
            
            #line 3 "..\..\Views\Shared\previewRank.cshtml"
   
	MoveToAssetViewModel moveTo = (MoveToAssetViewModel)ViewData["model"];
	string rankType = (string)ViewData["rankType"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\r\n<div");

WriteLiteral(" class=\"popup-header\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"buttons\"");

WriteLiteral(">\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(">");

            
            #line 13 "..\..\Views\Shared\previewRank.cshtml"
            Write(l("Link'Rank"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"cancel-btn cancel\"");

WriteLiteral(">");

            
            #line 14 "..\..\Views\Shared\previewRank.cshtml"
                                                     Write(l("Link'Cancel"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t</div>\r\n</div>\r\n\r\n<p>\r\n");

WriteLiteral("\t");

            
            #line 20 "..\..\Views\Shared\previewRank.cshtml"
      Write(l(Model.Instructions));

            
            #line default
            #line hidden
WriteLiteral("\r\n</p>\r\n\r\n\r\n");

            
            #line 25 "..\..\Views\Shared\previewRank.cshtml"
   Write(RenderGadgetByProfilePath(Model.ItemsProfilePath));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 26 "..\..\Views\Shared\previewRank.cshtml"
 if (Model.NonEffectedItemsProfilePath != null) {
            
            #line default
            #line hidden
            
            #line 27 "..\..\Views\Shared\previewRank.cshtml"
      Write(RenderGadgetByProfilePath(Model.NonEffectedItemsProfilePath));

            
            #line default
            #line hidden
            
            #line 28 "..\..\Views\Shared\previewRank.cshtml"
}

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 30 "..\..\Views\Shared\previewRank.cshtml"
Write(RenderScriptSite());

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<script>\r\n\tV1.Uses(\'V1.MenuItems\');\r\n\r\n\t$(\".confirm-btn\").click(function(e) {" +
"\r\n\t\tvar rankParams = { GadgetID: \"");

            
            #line 38 "..\..\Views\Shared\previewRank.cshtml"
                              Write(new HtmlString(HttpUtility.JavaScriptStringEncode(Request["GadgetID"])));

            
            #line default
            #line hidden
WriteLiteral("\", RankType: \"");

            
            #line 38 "..\..\Views\Shared\previewRank.cshtml"
                                                      Write(new HtmlString(HttpUtility.JavaScriptStringEncode(rankType)));

            
            #line default
            #line hidden
WriteLiteral("\", ResetSort: true };\r\n\t\tV1.MenuItems.PreviewRank(rankParams);\r\n\t\t$(e.currentTa" +
"rget).trigger(\"dismiss_modal.v1\");\r\n\t});\r\n</script>");

        }
    }
}
#pragma warning restore 1591
