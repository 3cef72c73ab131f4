namespace ASP { using System; using System.Web.Mvc.Html; using JALVERIA=ElviRa.Web.Models; using ElviRa.Web.Models;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/StoryBoard/policy.cshtml")]
    public class _Views_StoryBoard_policy_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
        public _Views_StoryBoard_policy_cshtml() {
        }
        public override void Execute() {

	JALVERIA.PolicyViewModel policy = (JALVERIA.PolicyViewModel)ViewData["policy"];

WriteLiteral("\r\n\r\n\r\n");

            
#line 9 "O:\Projects\ElviRa.Web\Views\StoryBoard\policy.cshtml"
 if (!String.IsNullOrEmpty(policy.Description))
{

            
            #line default
            #line hidden

WriteLiteral("<div");

WriteLiteral(" class=\"policy-container iconButton standAlone\"");

WriteLiteral(">\r\n\t<a");

WriteLiteral(" class=\"policy-link\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
#line 11 "O:\Projects\ElviRa.Web\Views\StoryBoard\policy.cshtml"
   Write(Html.Partial("_icon", new IconModel("policy", l("Epicboard'Policies"))));

            
            #line default
            #line hidden

WriteLiteral("\r\n\t</a>\r\n\t<div");

WriteLiteral(" class=\"policy-wrapper story-board-policy hidden\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

            
#line 14 "O:\Projects\ElviRa.Web\Views\StoryBoard\policy.cshtml"
                                      Write(Html.Raw(policy.Description));

            
            #line default
            #line hidden

WriteLiteral("</div>\r\n\t</div>\r\n</div>\r\n");

            
#line 16 "O:\Projects\ElviRa.Web\Views\StoryBoard\policy.cshtml"
}

            
            #line default
            #line hidden

WriteLiteral("\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t\t$(\'.policy-container\').click(function (e) {\r\n\t\t\te.preventDefa" +
    "ult();\r\n\t\t\tvar $target = $(e.currentTarget);\r\n\t\t\t$wrapper = $target.find(\'.p" +
    "olicy-wrapper\');\r\n\t\t\t$link = $target.find(\'.policy-link\');\r\n\t\t\t$wrapper.re" +
    "moveClass(\'hidden\');\r\n\t\t\t$wrapper.dialog({\r\n\t\t\t\tdialogClass: \"shadow poli" +
    "cy-popup\",\r\n\t\t\t\ttitle: \"");

            
#line 38 "O:\Projects\ElviRa.Web\Views\StoryBoard\policy.cshtml"
                    Write(l("Storyboard'Policies"));

            
            #line default
            #line hidden

WriteLiteral("\",\r\n\t\t\t\tdraggable: false,\r\n\t\t\t\tmodal: true,\r\n\t\t\t\twidth: \"75%\",\r\n\t\t" +
    "\t\theight: \"auto\",\r\n\t\t\t\tresizable: false,\r\n\t\t\t\topen: function (event, u" +
    "i) {\r\n\t\t\t\t\t// this is a workaround for scrollbar misbehavior, see:\r\n\t\t\t\t\t// ht" +
    "tps://stackoverflow.com/questions/1617638/scrollbar-problem-with-jquery-ui-d" +
    "ialog-in-chrome-and-safari\r\n\t\t\t\t\twindow.setTimeout(function () { $(document)." +
    "unbind(\'mousedown.dialog-overlay\').unbind(\'mouseup.dialog-overlay\'); }, 100);\r\n" +
    "\t\t\t\t},\r\n\t\t\t\tclose: function (event, ui) {\r\n\t\t\t\t\t$wrapper.dialog(\"destro" +
    "y\");\r\n\t\t\t\t\t$wrapper.addClass(\'hidden\');\r\n\t\t\t\t\t$wrapper.insertAfter($link)" +
    ";\r\n\t\t\t\t}\r\n\t\t\t})\r\n\t\t});\r\n\t})\r\n\r\n</script>");
        }
    }
}
#pragma warning restore 1591
