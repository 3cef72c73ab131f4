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
    using ElviRa.Web.Models;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/EpicBoard/policy.cshtml")]
    public class _Views_EpicBoard_policy_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.PolicyViewModel> {

        #line hidden

        public _Views_EpicBoard_policy_cshtml() {
        }

        public override void Execute() {
            
            #line 4 "..\..\Views\EpicBoard\policy.cshtml"
 if (!string.IsNullOrEmpty(Model.Description))
{
	

            
            #line default
            #line hidden
WriteLiteral("\t<div");

WriteLiteral(" class=\"policy-container iconButton standAlone\"");

WriteLiteral(">\r\n\t\t<a");

WriteLiteral(" class=\"policy-link\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 8 "..\..\Views\EpicBoard\policy.cshtml"
       Write(Html.Partial("_icon", new IconModel("policy", l("Epicboard'Policies"))));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</a>\r\n\t\t<div");

WriteLiteral(" class=\"policy-wrapper ui-div-description story-board-policy hidden\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

            
            #line 10 "..\..\Views\EpicBoard\policy.cshtml"
                                        Write(Html.Raw(Model.Description));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t\t</div>\r\n\t</div>\r\n");

            
            #line 13 "..\..\Views\EpicBoard\policy.cshtml"
}

            
            #line default
            #line hidden
WriteLiteral("\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t\t$(\'.policy-container\').click(function (e) {\r\n\t\t\te.preventDefa" +
"ult();\r\n\t\t\tvar $target = $(e.currentTarget);\r\n\t\t\t$wrapper = $target.find(\'.p" +
"olicy-wrapper\');\r\n\t\t\t$link = $target.find(\'.policy-link\');\r\n\t\t\t$wrapper.rem" +
"oveClass(\'hidden\');\r\n\t\t\t$wrapper.dialog({\r\n\t\t\t\tdialogClass: \"shadow policy-" +
"popup\",\r\n\t\t\t\ttitle: \"");

            
            #line 25 "..\..\Views\EpicBoard\policy.cshtml"
                 Write(l("Epicboard`Policies"));

            
            #line default
            #line hidden
WriteLiteral("\",\r\n\t\t\t\tdraggable: false,\r\n\t\t\t\tmodal: true,\r\n\t\t\t\twidth: \"75%\",\r\n\t" +
"\t\t\theight: \"auto\",\r\n\t\t\t\tresizable: false,\r\n\t\t\t\topen: function (event, ui)" +
" {\r\n\t\t\t\t\t// this is a workaround for scrollbar misbehavior, see:\r\n\t\t\t\t\t" +
"// https://stackoverflow.com/questions/1617638/scrollbar-problem-with-jqu" +
"ery-ui-dialog-in-chrome-and-safari\r\n\t\t\t\t\twindow.setTimeout(function () " +
"{ $(document).unbind(\'mousedown.dialog-overlay\').unbind(\'mouseup.dialog-ov" +
"erlay\'); }, 100);\r\n\t\t\t\t},\r\n\t\t\t\tclose: function (event, ui) {\r\n\t\t\t\t\t$w" +
"rapper.dialog(\"destroy\");\r\n\t\t\t\t\t$wrapper.addClass(\'hidden\');\r\n\t\t\t\t\t$wrap" +
"per.insertAfter($link);\r\n\t\t\t\t}\r\n\t\t\t});\r\n\t\t});\r\n\t})\r\n\r\n</script>");

        }
    }
}
#pragma warning restore 1591
