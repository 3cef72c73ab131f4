namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Routing;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa;
    using ElviRa.Web;
    using ElviRa.Web.Controls;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Search/advanced.cshtml")]
    public class _Views_Search_advanced_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Search_advanced_cshtml()
        {
        }
        public override void Execute()
        {

#line 3 "..\..\Views\Search\advanced.cshtml"
  
	Layout = "~/Views/Shared/html.cshtml";
	
	string query = (string) ViewData["query"];
	bool showOpen = (bool)ViewData["showOpen"];
	bool showClosed = (bool)ViewData["showClosed"];
	bool showDeleted = (bool)ViewData["showDeleted"];
	IRenderable resultsGrid = (IRenderable) ViewData["resultsGrid"];
	IEnumerable<MenuTab> tabs = (IEnumerable<MenuTab>)ViewData["tabs"];
	string assetFacet = (string)ViewData["assetFacet"];

#line default
#line hidden
WriteLiteral("\r\n\r\n");

            
            #line 16 "..\..\Views\Search\advanced.cshtml"
Page.Title = @l("PageTitle'Search");

#line default
#line hidden
WriteLiteral("\r\n\r\n\r\n");

         DefineSection("header", delegate() {
WriteLiteral("\r\n\t<link");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 553), Tuple.Create("\"", 592)
, Tuple.Create(Tuple.Create("", 560), Tuple.Create<System.Object, System.Int32>(style("jquery-ui.custom.css")
, 560), false)
);

WriteLiteral(">\r\n\t<link");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 635), Tuple.Create("\"", 668)
, Tuple.Create(Tuple.Create("", 642), Tuple.Create<System.Object, System.Int32>(PathHelpers.CssPath("phoenix.css")
, 642), false)
);

WriteLiteral(" />\r\n");

WriteLiteral("\t");

             Write(FormatScriptWithTag("V1Next.Common.SvgBundle(#)", new object[] { SvgBundlePath }));

#line default
#line hidden
WriteLiteral("\r\n");

});

WriteLiteral("\r\n<div");

WriteLiteral(" id=\"app-shell\"");

WriteLiteral(" class=\"top-bar-new\"");

WriteLiteral("></div>\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t(function() {\r\n\t\tV1.Uses(\"V1.Loc\");\r\n\t\tV1Next.entryPoints.AppShell.render(document.getElementById(\"app-shell\"), ");

            
            #line 32 "..\..\Views\Search\advanced.cshtml"
                                                                             Write(mvcjson(appShellConfig()));

#line default
#line hidden
WriteLiteral(");\r\n\t})();\r\n</script>\r\n\r\n");

WriteLiteral("<div");

WriteLiteral(" id=\"advanced-search\"");

WriteLiteral(">\r\n\r\n\t");

WriteLiteral("<div");

WriteLiteral(" id=\"search-box\"");

WriteLiteral(">\r\n\t\t");

WriteLiteral("<form");

WriteLiteral(" name=\"search-form\"");

WriteLiteral(" id=\"search-form\"");

WriteLiteral(" method=\"get\"");

WriteAttribute("action", Tuple.Create(" action=\"", 1102), Tuple.Create("\"", 1146)
            
            #line 38 "..\..\Views\Search\advanced.cshtml"
, Tuple.Create(Tuple.Create("", 1111), Tuple.Create<System.Object, System.Int32>(Url.Action("Advanced", "Search")
            
            #line default
            #line hidden
, 1111), false)
);

WriteLiteral(">\r\n\t\t\t");

WriteLiteral("<input");

WriteLiteral(" type=\"text\"");

WriteLiteral(" name=\"q\"");

WriteLiteral(" id=\"q\"");

WriteAttribute("value", Tuple.Create(" value=\"", 1187), Tuple.Create("\"", 1203)
            
            #line 39 "..\..\Views\Search\advanced.cshtml"
, Tuple.Create(Tuple.Create("", 1195), Tuple.Create<System.Object, System.Int32>(query
            
            #line default
            #line hidden
, 1195), false)
);

WriteLiteral(">\r\n\t\t\t");

WriteLiteral("<input");

WriteLiteral(" type=\"submit\"");

WriteLiteral(" value=\"Search\"");

WriteLiteral(">\r\n\t\t\t");

WriteLiteral("<ul");

WriteLiteral(" class=\"asset-state-filters\"");

WriteLiteral(">\r\n\t\t\t\t");

WriteLiteral("<li");

WriteLiteral(" class=\"asset-state-filter\"");

WriteLiteral(">\r\n\t\t\t\t\t");

WriteLiteral("<label>");

            
            #line 41 "..\..\Views\Search\advanced.cshtml"
         Write(l("Search'Show Open Items"));

#line default
#line hidden
WriteLiteral("\r\n\t\t\t\t\t\t");

WriteLiteral("<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" name=\"showOptions\"");

WriteLiteral(" value=\"Open\"");

WriteAttribute("checked", Tuple.Create(" checked=\"", 1426), Tuple.Create("\"", 1466)
, Tuple.Create(Tuple.Create("", 1436), Tuple.Create<System.Object, System.Int32>(showOpen ? "checked" : null
, 1436), false)
);

WriteLiteral(">\r\n\t\t\t\t\t</label>\r\n\t\t\t\t</li>\r\n\t\t\t\t");

WriteLiteral("<li");

WriteLiteral(" class=\"asset-state-filter\"");

WriteLiteral(">\r\n\t\t\t\t\t");

WriteLiteral("<label>");

            
            #line 44 "..\..\Views\Search\advanced.cshtml"
         Write(l("Search'Show Closed Items"));

#line default
#line hidden
WriteLiteral("\r\n\t\t\t\t\t\t");

WriteLiteral("<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" name=\"showOptions\"");

WriteLiteral(" value=\"Closed\"");

WriteAttribute("checked", Tuple.Create(" checked=\"", 1641), Tuple.Create("\"", 1683)
, Tuple.Create(Tuple.Create("", 1651), Tuple.Create<System.Object, System.Int32>(showClosed ? "checked" : null
, 1651), false)
);

WriteLiteral(">\r\n\t\t\t\t\t</label>\r\n\t\t\t\t</li>\r\n\t\t\t\t");

WriteLiteral("<li");

WriteLiteral(" class=\"asset-state-filter\"");

WriteLiteral(">\r\n\t\t\t\t\t");

WriteLiteral("<label>");

            
            #line 47 "..\..\Views\Search\advanced.cshtml"
         Write(l("Search'Show Deleted Items"));

#line default
#line hidden
WriteLiteral("\r\n\t\t\t\t\t\t");

WriteLiteral("<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" name=\"showOptions\"");

WriteLiteral(" value=\"Deleted\"");

WriteAttribute("checked", Tuple.Create(" checked=\"", 1860), Tuple.Create("\"", 1903)
, Tuple.Create(Tuple.Create("", 1870), Tuple.Create<System.Object, System.Int32>(showDeleted ? "checked" : null
, 1870), false)
);

WriteLiteral(">\r\n\t\t\t\t\t</label>\r\n\t\t\t\t</li>\r\n\t\t\t</ul>\r\n\t\t\t");

WriteLiteral("<input");

WriteLiteral(" type=\"hidden\"");

WriteLiteral(" name=\"assetFacet\"");

WriteLiteral(" id=\"assetFacet\"");

WriteAttribute("value", Tuple.Create(" value=\"", 2000), Tuple.Create("\"", 2021)
            
            #line 51 "..\..\Views\Search\advanced.cshtml"
, Tuple.Create(Tuple.Create("", 2008), Tuple.Create<System.Object, System.Int32>(assetFacet
            
            #line default
            #line hidden
, 2008), false)
);

WriteLiteral(">\r\n\t\t</form>\r\n\t</div>\r\n\r\n\t");

WriteLiteral("<div");

WriteLiteral(" id=\"page-container\"");

WriteLiteral(">\r\n\r\n\t\t");

WriteLiteral("<div");

WriteLiteral(" class=\"main-content-nav\"");

WriteLiteral(">\r\n\t\t\t");

WriteLiteral("<ul");

WriteLiteral(" class=\"menu level-1\"");

WriteLiteral(">\r\n");

            
            #line 56 "..\..\Views\Search\advanced.cshtml"
                 foreach(MenuTab tab in tabs) {

#line default
#line hidden

WriteLiteral("<li");

WriteAttribute("class", Tuple.Create(" class=\"", 2179), Tuple.Create("\"", 2227)
            
            #line 57 "..\..\Views\Search\advanced.cshtml"
, Tuple.Create(Tuple.Create("", 2187), Tuple.Create("item", 2187), true)
            
            #line 57 "..\..\Views\Search\advanced.cshtml"
, Tuple.Create(Tuple.Create(" ", 2191), Tuple.Create<System.Object, System.Int32>(tab.Selected ? "selected" : null
            
            #line default
            #line hidden
, 2192), false)
);

WriteLiteral(">\r\n\t\t\t\t\t");

WriteLiteral("<a");

WriteLiteral(" href=\"#\"");

WriteLiteral(" data-assetFacet=\"");

            
            #line 58 "..\..\Views\Search\advanced.cshtml"
                                         Write(tab.Type);

#line default
#line hidden
WriteLiteral("\"");

WriteLiteral(">");

            
            #line 58 "..\..\Views\Search\advanced.cshtml"
                                                 Write(tab.Label);

#line default
#line hidden
WriteLiteral("</a>\r\n\t\t\t\t</li>\r\n");

            
            #line 60 "..\..\Views\Search\advanced.cshtml"
				}

#line default
#line hidden
WriteLiteral("\r\n\t\t\t</ul>\r\n\t\t</div>\r\n\r\n\t\t");

WriteLiteral("<div");

WriteLiteral(" id=\"search-results\"");

WriteLiteral(">\r\n");

            
            #line 65 "..\..\Views\Search\advanced.cshtml"
             Render(resultsGrid);

#line default
#line hidden
WriteLiteral("\r\n\t\t</div>\r\n\r\n\t</div>\r\n\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\r\n\tvar pageModule = (function(extendedModule) {\r\n\r\n\t\textendedModule.en" +
"sureOneCheckboxIsAlwaysChecked = function() {\r\n\r\n\t\t\t$(\"input[name=showOptions]" +
"\").prop(\"disabled\", false);\r\n\t\t\tvar checked = $(\"input:checked[name=showOption" +
"s]\");\r\n\r\n\t\t\tif (checked.length == 1) checked.prop(\"disabled\", true);\r\n\t\t};\r\n" +
"\r\n\t\treturn extendedModule;\r\n\r\n\t})(pageModule || {});\r\n\r\n\t$(function() {\r\n\r" +
"\n\t\tpageModule.ensureOneCheckboxIsAlwaysChecked();\r\n\r\n\t\t$(\"input[name=showOpti" +
"ons]\", \"#search-form\")\r\n\t\t\t.click(pageModule.ensureOneCheckboxIsAlwaysChecke" +
"d);\r\n\r\n\t\t$(\".menu .item a\").click(function(event) {\r\n\t\t\tevent.preventDefault(" +
");\r\n\r\n\t\t\t$(\"#assetFacet\").val($(this).data(\"assetfacet\"));\r\n\t\t\t$(\"#search" +
"-form\").submit();\r\n\t\t});\r\n\r\n\t\t$(\"#search-form\").submit(function() {\r\n\t\t\t" +
"$(\"input:checked[disabled][name=showOptions]\").prop(\"readonly\", true).removeAttr" +
"(\"disabled\");\r\n\t\t});\r\n\r\n\t});\r\n\r\n</script>\r\n");

        }
    }
}
#pragma warning restore 1591
