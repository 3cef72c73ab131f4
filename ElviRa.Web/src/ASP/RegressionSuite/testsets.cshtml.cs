namespace ASP {
    using System;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using RazorGenerator.Mvc;
    using ElviRa.Utility.Extensions;
    using ElviRa.Web.Helpers;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionSuite/testsets.cshtml")]
    public class _Views_RegressionSuite_testsets_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_RegressionSuite_testsets_cshtml() {
        }
        public override void Execute() {
            
            #line 1 "..\..\Views\RegressionSuite\testsets.cshtml"
  
	ElviRa.Retrieval.PagedResult<ElviRa.Web.Models.TestSet> testsets = (ElviRa.Retrieval.PagedResult<ElviRa.Web.Models.TestSet>) ViewData["testsets"];

            
            #line default
            #line hidden
            
            #line 3 "..\..\Views\RegressionSuite\testsets.cshtml"
  
WriteLiteral("\r\n\r\n");

WriteLiteral("<table");

WriteLiteral(" class=\"list\"");

WriteLiteral(" data-href=\"");

            
            #line 5 "..\..\Views\RegressionSuite\testsets.cshtml"
                     Write(Url.Action("TestSetsForSuite", "RegressionSuite"));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n\t<thead>\r\n\t\t<tr>\r\n\t\t\t<th");

WriteLiteral(" style=\"width: 40%\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 8 "..\..\Views\RegressionSuite\testsets.cshtml"
        Write(l("AttributeDefinition'Name'TestSet"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</th>\r\n\t\t\t<th");

WriteLiteral(" style=\"width: 20%\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 10 "..\..\Views\RegressionSuite\testsets.cshtml"
        Write(l("AttributeDefinition'Environment'TestSet"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</th>\r\n\t\t\t<th");

WriteLiteral(" style=\"width: 20%\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 12 "..\..\Views\RegressionSuite\testsets.cshtml"
        Write(l("AttributeDefinition'Timebox'TestSet"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</th>\r\n\t\t\t<th");

WriteLiteral(" style=\"width: 20%; text-align: center\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 14 "..\..\Views\RegressionSuite\testsets.cshtml"
        Write(l("ColumnHeading'TestSummary"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</th>\r\n\t\t</tr>\r\n\t</thead>\r\n");

            
            #line 17 "..\..\Views\RegressionSuite\testsets.cshtml"
 if (!testsets.Rows.IsEmpty()) {
            
            #line default
            #line hidden
WriteLiteral("<tfoot>\r\n\t\t<tr>\r\n\t\t\t<td");

WriteLiteral(" colspan=\"4\"");

WriteLiteral(">\r\n\t\t\t\t<input");

WriteLiteral(" id=\"testsets-total\"");

WriteLiteral(" type=\"hidden\"");

WriteAttribute("value", Tuple.Create(" value=\"", 724), Tuple.Create("\"", 749)
            
            #line 21 "..\..\Views\RegressionSuite\testsets.cshtml"
                                                                     , Tuple.Create(Tuple.Create("", 732), Tuple.Create<System.Object, System.Int32>(testsets.Total
            
            #line default
            #line hidden
, 732), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 22 "..\..\Views\RegressionSuite\testsets.cshtml"
Write(Html.Partial("_pager", new ViewDataDictionary {
					{"start", testsets.Start},
					{"size", testsets.Size},
					{"total", testsets.Total},
					{"callback", "UpdateTestSets"}
				}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</td>\r\n\t\t</tr>\r\n\t</tfoot>\r\n");

            
            #line 27 "..\..\Views\RegressionSuite\testsets.cshtml"
}
            
            #line default
            #line hidden
WriteLiteral("\r\n\t<tbody>\r\n");

            
            #line 29 "..\..\Views\RegressionSuite\testsets.cshtml"
 if (testsets.Rows.IsEmpty()) {
            
            #line default
            #line hidden
WriteLiteral("<tr>\r\n\t\t\t<td");

WriteLiteral(" class=\"noresults\"");

WriteLiteral(" colspan=\"4\"");

WriteLiteral(">");

            
            #line 31 "..\..\Views\RegressionSuite\testsets.cshtml"
                                       Write(l("Title'No Results To Display"));

            
            #line default
            #line hidden
WriteLiteral("</td>\r\n\t\t</tr>\r\n");

            
            #line 33 "..\..\Views\RegressionSuite\testsets.cshtml"
}
            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 34 "..\..\Views\RegressionSuite\testsets.cshtml"
 foreach (var itemView in testsets.Rows) {
            
            #line default
            #line hidden
WriteLiteral("<tr>\r\n\t\t\t<td>\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 36 "..\..\Views\RegressionSuite\testsets.cshtml"
           Write(Html.Raw(Html.AssetHoverWithCss(itemView.OidToken, itemView.Name, itemView.IsInactive ? "disabledname" : "")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</td>\r\n\t\t\t<td>\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 38 "..\..\Views\RegressionSuite\testsets.cshtml"
           Write(Html.Raw(Html.AssetHoverWithCss(itemView.EnvironmentOidToken, itemView.EnvironmentDisplayName, itemView.EnvironmentIsInactive ? "disabledname" : "")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</td>\r\n\t\t\t<td>\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 40 "..\..\Views\RegressionSuite\testsets.cshtml"
           Write(Html.Raw(Html.AssetHover(itemView.TimeboxOidToken, itemView.TimeboxDisplayName)));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</td>\r\n\t\t\t<td");

WriteLiteral(" style=\"text-align: center\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 42 "..\..\Views\RegressionSuite\testsets.cshtml"
Write(Html.Partial("_test-status-summary", new ViewDataDictionary {
						{"summary", new ElviRa.Web.Models.TestStatusSummary(itemView.Statuses)}
					}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</td>\r\n\t\t</tr>\r\n");

            
            #line 45 "..\..\Views\RegressionSuite\testsets.cshtml"
	}
            
            #line default
            #line hidden
WriteLiteral("\r\n\t</tbody>\r\n</table>\r\n");

        }
    }
}
#pragma warning restore 1591
