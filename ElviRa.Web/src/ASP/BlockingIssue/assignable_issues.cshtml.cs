#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/BlockingIssue/assignable_issues.cshtml")]
    public class _Views_BlockingIssue_assignable_issues_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_BlockingIssue_assignable_issues_cshtml()
        {
        }

        public override void Execute()
        {
WriteLiteral("\r\n");

            
            #line 2 "..\..\Views\BlockingIssue\assignable_issues.cshtml"
  
	IEnumerable<ElviRa.Web.Models.Issue> issues = (IEnumerable<ElviRa.Web.Models.Issue>)ViewData["issues"];
	string oid_token = (string)ViewData["oid_token"];
	string title = (string)ViewData["title"];
	string roomOidToken = (string)ViewData["roomOidToken"];
	string panelId = (string)ViewData["panelId"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\r\n<div id=\"blocking-issues-list\"");

WriteAttribute("dialogTitle", Tuple.Create(" dialogTitle=\"", 318), Tuple.Create("\"", 340)
, Tuple.Create(Tuple.Create("", 332), Tuple.Create<System.Object, System.Int32>(title
, 332), false)
);

WriteLiteral(">\r\n\t<div class=\"toolbar\">\r\n\t\t<span class=\"search\">\r\n\t\t\t<input type=\"search\" i" +
"d=\"issue-search-query\" name=\"issue-search-query\" value=\"\"");

WriteAttribute("placeholder", Tuple.Create(" placeholder=\"", 475), Tuple.Create("\"", 522)
, Tuple.Create(Tuple.Create("", 489), Tuple.Create<System.Object, System.Int32>(@l("BlockingIssues`SearchText")
, 489), false)
);

WriteLiteral(">\r\n\t\t\t<button type=\"button\" id=\"clear-filtered-issues\" class=\"cancel-btn\" style=\"" +
"display: none\">");

            
            #line 9 "..\..\Views\BlockingIssue\assignable_issues.cshtml"
                                                                                           Write(@l("Link'Clear"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t\t</span>\r\n\t\t<div>\r\n\t\t\t<a id=\"show-assigned-issues-button\" class=\"acti" +
"on basic-btn\"");

WriteAttribute("title", Tuple.Create(" title=\"", 731), Tuple.Create("\"", 781)
, Tuple.Create(Tuple.Create("", 739), Tuple.Create<System.Object, System.Int32>(@l("Tooltip`ShowAssignedBlockingIssues")
, 739), false)
);

WriteAttribute("href", Tuple.Create(" href=\"", 782), Tuple.Create("\"", 913)
, Tuple.Create(Tuple.Create("", 789), Tuple.Create<System.Object, System.Int32>(Url.Action("BlockingIssues", "BlockingIssue", new { oidToken = oid_token, roomOidToken = roomOidToken, panelId = panelId })
, 789), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 14 "..\..\Views\BlockingIssue\assignable_issues.cshtml"
		   Write(l("Link'ShowAssignedBlockingIssues"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</a>\r\n\t\t</div>\r\n\t</div>\r\n\r\n\t<div id=\"issues-in-scope\" class=\"scroll-container" +
"\">\r\n");

            
            #line 20 "..\..\Views\BlockingIssue\assignable_issues.cshtml"
		if (issues.Count() == 0) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t<div class=\"noresults\">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 22 "..\..\Views\BlockingIssue\assignable_issues.cshtml"
		   Write(l("Title'No Results To Display"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</div>\r\n");

            
            #line 24 "..\..\Views\BlockingIssue\assignable_issues.cshtml"
		}

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

            
            #line 26 "..\..\Views\BlockingIssue\assignable_issues.cshtml"
	   Write(Html.Partial("_issues", new ViewDataDictionary { { "list", issues }, { "oid_token", oid_token } }));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n\t<div id=\"filtered-issues\" class=\"scroll-container hidden\">\r\n\t</div>\r\n</" +
"div>\r\n\r\n<script type=\"text/javascript\">\r\n\tsetTitle();\r\n\r\n\t$(\"#show-assigned-issues-butto" +
"n\").click(function (e) {\r\n\t\te.preventDefault();\r\n\r\n\t\t$.ajax({\r\n\t\t\ttype: \"GET\",\r\n\t\t\turl" +
": $(this).attr(\"href\"),\r\n\t\t\tsuccess: function (result) {\r\n\t\t\t\t$(\"#blocking-issues-list\"" +
").replaceWith(result);\r\n\t\t\t\tsetTitle();\r\n\t\t\t}\r\n\t\t});\r\n\r\n\t})\r\n\r\n\t$(\".assign-blocking" +
"-issue\").click(function (e) {\r\n\t\te.preventDefault()\r\n\t\tvar button = $(this);\r\n\t\t$.ajax({" +
"\r\n\t\t\ttype: \"POST\",\r\n\t\t\turl: button.attr(\"href\"),\r\n\t\t\tsuccess: function (result) { bu" +
"tton.closest(\"tr\").remove(); }\r\n\t\t});\r\n\t})\r\n\r\n\tfunction evaluateFiltering(filter) {\r\n\t\tvar" +
" query = filter.val()\r\n\r\n\t\tif (query.length == 0) {\r\n\t\t\t$(\"#filtered-issues\").hide()\r\n\t\t\t$" +
"(\"#clear-filtered-issues\").hide()\r\n\t\t\t$(\"#issues-in-scope\").show()\r\n\t\t}\r\n\t}\r\n\r\n\tfunction" +
" keyUpHandler(e) {\r\n\t\tvar query = $(this).val();\r\n\t\tvar url = \'");

            
            #line 82 "..\..\Views\BlockingIssue\assignable_issues.cshtml"
Write(Url.Action("FilterAssignableIssues", "BlockingIssue", new { oidToken = oid_token }));

            
            #line default
            #line hidden
WriteLiteral("\';\r\n\r\n\t\tif (query.length >= 3)\r\n\t\t\t$.ajax({\r\n\t\t\t\ttype: \"GET\",\r\n\t\t\t\turl: url" +
",\r\n\t\t\t\tdata: { query: query },\r\n\t\t\t\tsuccess: function (data) {\r\n\t\t\t\t\t$(\"#filtered-iss" +
"ues\").html(data).show();\r\n\t\t\t\t\t$(\"#issues-in-scope\").hide();\r\n\t\t\t\t\t$(\"#clear-filtered-issu" +
"es\").show();\r\n\t\t\t\t}\r\n\t\t\t});\r\n\r\n\t\tevaluateFiltering($(this));\r\n\t}\r\n\r\n\t$(\"#clear-fil" +
"tered-issues\").click(function (e) {\r\n\t\tvar searchBox = $(\"#issue-search-query\");\r\n\t\tsearchBox." +
"val(\"\");\r\n\t\tevaluateFiltering(searchBox);\r\n\t\tsearchBox.blur();\r\n\t})\r\n\r\n\tfunction setTitle" +
"() {\r\n\t\tvar dialogTitle = $(\"#blocking-issues-list\").attr(\"dialogTitle\");\r\n\t\t$(\".ui-dialog-t" +
"itle\").text(dialogTitle);\r\n\t}\r\n\r\n\t$(\"#issue-search-query\").keyup(_.throttle(keyUpHandler, 50" +
"0));\r\n\r\n</script>\r\n");
        }
    }
}
#pragma warning restore 1591
