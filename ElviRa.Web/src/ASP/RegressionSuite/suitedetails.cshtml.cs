namespace ASP {
    using System;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using RazorGenerator.Mvc;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Util;
    using ElviRa.Web.Views;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionSuite/suitedetails.cshtml")]
    public class _Views_RegressionSuite_suitedetails_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_RegressionSuite_suitedetails_cshtml() {
        }
        public override void Execute() {
WriteLiteral("\r\n");

ElviRa.Web.Models.RegressionSuiteViewModel suite = (ElviRa.Web.Models.RegressionSuiteViewModel) ViewData["suite"];
ElviRa.Web.Models.QuickAction quickaction = (ElviRa.Web.Models.QuickAction) ViewData["quickaction"];
string getsuitename = (string) ViewData["getsuitename"];

WriteLiteral("\r\n\r\n\r\n\r\n");

            
            #line 8 "..\..\Views\RegressionSuite\suitedetails.cshtml"
 using (Html.Delayed("title")) {
            
            #line default
            #line hidden
            
            #line 9 "..\..\Views\RegressionSuite\suitedetails.cshtml"
   Write(Html.Raw(Html.AssetHover(suite.OidToken, suite.Name.Value)));

            
            #line default
            #line hidden
            
            #line 10 "..\..\Views\RegressionSuite\suitedetails.cshtml"
 if (suite.IsDeleted) {
            
            #line default
            #line hidden
WriteLiteral("\t\t<span");

WriteLiteral(" class=\"AssetStateTitleRed\"");

WriteLiteral("> (");

            
            #line 11 "..\..\Views\RegressionSuite\suitedetails.cshtml"
                       Write(l("AssetState'255'RegressionSuite"));

            
            #line default
            #line hidden
WriteLiteral(")</span>\r\n");

            
            #line 12 "..\..\Views\RegressionSuite\suitedetails.cshtml"
 }
            
            #line default
            #line hidden
            
            #line 13 "..\..\Views\RegressionSuite\suitedetails.cshtml"
 }

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 15 "..\..\Views\RegressionSuite\suitedetails.cshtml"
 using (Html.Delayed("links")) {
       
            
            #line default
            #line hidden
            
            #line 16 "..\..\Views\RegressionSuite\suitedetails.cshtml"
  if (!suite.IsDeleted) { 
            
            #line default
            #line hidden
WriteLiteral("\t\t<ul>\r\n");

WriteLiteral("\t\t\t");

            
            #line 18 "..\..\Views\RegressionSuite\suitedetails.cshtml"
       Write(Html.Partial("_linkbutton", new ViewDataDictionary {  
				{"id", "edit-button"},
				{"anchorcss", "config-btn no-spanchor"},
				{"css", "menu-item"},
				{"text", "Link'Edit"},
				{"target", "#suite-info"},
				{"href", quickaction.Href}
			}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 27 "..\..\Views\RegressionSuite\suitedetails.cshtml"
 if (!suite.HasTestSets) {
            
            #line default
            #line hidden
            
            #line 28 "..\..\Views\RegressionSuite\suitedetails.cshtml"
 Write(Html.Partial("_linkbutton", new ViewDataDictionary {
				{"id", "delete-button"},
				{"anchorcss", "inline-btn delete-btn"},
				{"text", "Link'Delete"},
				{"href", Url.Action("Delete", "RegressionSuite", new { id = suite.OidToken })}
			}));

            
            #line default
            #line hidden
            
            #line 33 "..\..\Views\RegressionSuite\suitedetails.cshtml"
 }
            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</ul>\r\n");

            
            #line 35 "..\..\Views\RegressionSuite\suitedetails.cshtml"
 }
}

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 37 "..\..\Views\RegressionSuite\suitedetails.cshtml"
  Write(Html.Partial("_titlebar", new ViewDataDictionary {
          {"icon_src", "RegressionSuite"},
          {"size", 1}
        }));

            
            #line default
            #line hidden
WriteLiteral("\r\n<div");

WriteLiteral(" id=\"suite-attributes\"");

WriteLiteral(" class=\"more-details\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"rich-text-values\"");

WriteLiteral(">\r\n");

            
            #line 44 "..\..\Views\RegressionSuite\suitedetails.cshtml"
 if (suite.Description.IsVisible){
            
            #line default
            #line hidden
WriteLiteral("\t\t\t<p");

WriteLiteral(" id=\"suite-description rich-text-values\"");

WriteLiteral(" class=\"clear-right\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 46 "..\..\Views\RegressionSuite\suitedetails.cshtml"
			   Write(Html.Raw(suite.Description.Value));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</p>\r\n");

            
            #line 48 "..\..\Views\RegressionSuite\suitedetails.cshtml"
		}
            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n\r\n\r\n");

WriteLiteral("\t");

            
            #line 52 "..\..\Views\RegressionSuite\suitedetails.cshtml"
Write(Html.Partial("_display", new ViewDataDictionary {
			{"field", suite.Number},
			{"assetHover", Html.Raw(Html.AssetHover(suite.OidToken, suite.Number.Value))},
			{"label", "AttributeDefinition'Number'RegressionSuite"}
		}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 55 "..\..\Views\RegressionSuite\suitedetails.cshtml"
Write(Html.Partial("_display", new ViewDataDictionary {
			{"field", suite.OwnerDisplayName},
			{"label", "AttributeDefinition'Owner'RegressionSuite"}
		}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 57 "..\..\Views\RegressionSuite\suitedetails.cshtml"
Write(Html.Partial("_display", new ViewDataDictionary {
			{ "field", suite.Estimate },
			{"label", "AttributeDefinition'Estimate'RegressionSuite"},
			{"format", pattern.numeric }
		}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 60 "..\..\Views\RegressionSuite\suitedetails.cshtml"
Write(Html.Partial("_display", new ViewDataDictionary {
			{"field", suite.Reference},
			{"label", "AttributeDefinition'Reference'RegressionSuite"}
		}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 62 "..\..\Views\RegressionSuite\suitedetails.cshtml"
Write(Html.Partial("_display", new ViewDataDictionary {
			{"field", suite.EnvironmentCount},
			{"label", "AttributeDefinition'TestSets.Environment.@DistinctCount'RegressionSuite"}
		}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\r\n");

WriteLiteral("\t");

            
            #line 65 "..\..\Views\RegressionSuite\suitedetails.cshtml"
Write(Html.Partial("_display", new ViewDataDictionary {
			{"field", suite.TestStatusSummary},
			{"testStatus", Html.Partial("_test-status-summary", new ViewDataDictionary {
				{"summary", suite.TestStatusSummary}
			})},
			{"label", "ColumnHeading'TestSummary"}
		}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 69 "..\..\Views\RegressionSuite\suitedetails.cshtml"
 foreach (var customfield in suite.Custom) {
            
            #line default
            #line hidden
            
            #line 70 "..\..\Views\RegressionSuite\suitedetails.cshtml"
Write(Html.Partial("_customdisplay", new ViewDataDictionary{ 
				{ "customfield", customfield }
			}));

            
            #line default
            #line hidden
            
            #line 72 "..\..\Views\RegressionSuite\suitedetails.cshtml"
}
            
            #line default
            #line hidden
WriteLiteral("\r\n</div>\r\n\r\n");

WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(document).ready(function () {\r\n\t\t$(window).bind(\"TestSetAdded\", function () {\r\n\t\t\t$(\"#delete-button\").hide();\r\n\t\t});\r\n\t});\r\n");

WriteLiteral("\r\n\tfunction refreshSummaryAndGrid() {\r\n\t\tsuiteId = $(\".suite-item.selected a\").data(\"regressionSuiteId\");\r\n\r\n\t\t$.ajax({\r\n\t\t\ttype: \"GET\",\r\n\t\t\turl: \"");

            
            #line 92 "..\..\Views\RegressionSuite\suitedetails.cshtml"
    Write(getsuitename);

            
            #line default
            #line hidden
WriteLiteral("\",\r\n\t\t\tdata: { id: suiteId },\r\n\t\t\tdataType: \"json\",\r\n\t\t\tsuccess: function (regressionSuite) {\r\n\t\t\t\tvar link = $(\"[data-regression-suite-id='\" + regressionSuite.OidToken + \"']\").first();\r\n\t\t\t\tlink.text(regressionSuite.Name);\r\n\t\t\t\tlink.click();\r\n\t\t\t}\r\n\t\t});\r\n\t};\r\n\r\n\tV1.Uses(\"V1.MenuItems\");\r\n</script>"); 
        }
    }
}
#pragma warning restore 1591
