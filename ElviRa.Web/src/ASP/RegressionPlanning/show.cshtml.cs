namespace ASP {
    using System;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using ElviRa.Utility.Extensions;
    using ElviRa.Web.Helpers;

    [System.CodeDom.Compiler.GeneratedCode("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionPlanning/show.cshtml")]
    public class _Views_RegressionPlanning_show_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
        
        public _Views_RegressionPlanning_show_cshtml() {
        }
        public override void Execute() {
ElviRa.Web.Models.PlanSummaryModel plan = (ElviRa.Web.Models.PlanSummaryModel) ViewData["plan"];


WriteLiteral("\r\n\r\n<div");

WriteLiteral(" id=\"plan-info\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"mvc-titlebar\"");

WriteLiteral(">\r\n\t\t<h3");

WriteLiteral(" class=\"title\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

       Write(Html.Raw(plan.GetIconMarkup()));

WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

       Write(Html.Raw(Html.AssetHover(plan.Name.SelfOid, plan.Name.Value)));

WriteLiteral("\r\n");

            
          #line 10 "..\..\Views\RegressionPlanning\Show.cshtml"
         if (plan.IsDeleted)
        {

          #line default
          #line hidden
WriteLiteral("\t\t\t\t<span");

WriteLiteral(" class=\"AssetStateTitleRed\"");

WriteLiteral("> (");

                                     Write(l("AssetState`255`RegressionPlan"));

WriteLiteral(")</span>\r\n");

            
          #line 13 "..\..\Views\RegressionPlanning\Show.cshtml"
        }

          #line default
          #line hidden
WriteLiteral("\t\t</h3>\r\n");

            
          #line 15 "..\..\Views\RegressionPlanning\Show.cshtml"
         if (plan.IsEditable && !plan.IsDeleted)
        {

          #line default
          #line hidden
WriteLiteral("\t\t\t<ul>\r\n");

WriteLiteral("\t\t\t\t");

      Write(Html.Partial("_linkbutton", new ViewDataDictionary{
					{"id", "edit-button"},
					{"anchorcss", "inline-btn edit-btn"},
					{"text", "Link`Edit"},
					{"target", "#plan-info"},
					{"href", plan.EditUrl}
				}));

WriteLiteral("\r\n");

            
          #line 22 "..\..\Views\RegressionPlanning\Show.cshtml"
             if (plan.IsDeletable)
            {

          #line default
          #line hidden
      Write(Html.Partial("_linkbutton", new ViewDataDictionary{
					{"id", "delete-plan-button"},
					{"anchorcss", "inline-btn delete-btn"},
					{"text", "Link`Delete"},
					{"href", Url.Action("Delete", "RegressionPlanning", new{oid=plan.Oid})}
				}));

            
          #line 27 "..\..\Views\RegressionPlanning\Show.cshtml"
			}
          #line default
          #line hidden
WriteLiteral("\t\t\t</ul>\r\n");

            
          #line 29 "..\..\Views\RegressionPlanning\Show.cshtml"
        }

          #line default
          #line hidden
WriteLiteral("\t</div>\r\n\t<div");

WriteLiteral(" id=\"plan-attributes\"");

WriteLiteral(" class=\"more-details\"");

WriteLiteral(">\r\n");

            
          #line 31 "..\..\Views\RegressionPlanning\Show.cshtml"
		 if (plan.Description.IsVisible) 
		{

          #line default
          #line hidden
WriteLiteral("\t\t\t<div");

WriteLiteral(" id=\"plan-description\"");

WriteLiteral(" class=\"clear-right\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

      Write(Html.Raw(plan.Description.Value));

WriteLiteral("\r\n\t\t\t</div>\r\n");

            
          #line 35 "..\..\Views\RegressionPlanning\Show.cshtml"
		}

          #line default
          #line hidden

WriteLiteral("\r\n");

WriteLiteral("\t\t");

      Write(Html.Partial("_display", new ViewDataDictionary{
					{"field", plan.Number},
					{"assetHover", Html.Raw(Html.AssetHover(plan.Oid, plan.Number.Value))},
					{"label", "AttributeDefinition'Number'RegressionPlan"}
				}));

WriteLiteral("\r\n");

WriteLiteral("\t\t");

      Write(Html.Partial("_display", new ViewDataDictionary{
					{"field", plan.OwnerName},
					{"label", "AttributeDefinition'Owner'RegressionPlan"}
				}));

WriteLiteral("\r\n");

WriteLiteral("\t\t");

      Write(Html.Partial("_display", new ViewDataDictionary{
					{"field", plan.ProjectName},
					{"label", "AttributeDefinition'ProjectName'RegressionPlan"}
				}));

WriteLiteral("\r\n");

WriteLiteral("\t\t");

      Write(Html.Partial("_display", new ViewDataDictionary{
					{"field", plan.Reference},
					{"label", "AttributeDefinition'Reference'RegressionPlan"}
				}));

WriteLiteral("\r\n");

WriteLiteral("\t\t");

      Write(Html.Partial("_display", new ViewDataDictionary{
					{"field", plan.SuiteCount},
					{"label", "AttributeDefinition'SuiteCount.@DistinctCount'RegressionPlan"}
				}));

WriteLiteral("\r\n");

WriteLiteral("\t\t");

      Write(Html.Partial("_display", new ViewDataDictionary{
					{"field", plan.TestSetCount},
					{"label", "AttributeDefinition'TestSets.@DistinctCount'RegressionPlan"}
				}));

WriteLiteral("\r\n");

WriteLiteral("\t\t");

      Write(Html.Partial("_display", new ViewDataDictionary{
					{"field", plan.EnvironmentCount},
					{"label", "AttributeDefinition'TestSets.Environment.@DistinctCount'RegressionPlan"}
				}));

WriteLiteral("\r\n\r\n");

WriteLiteral("\t\t");

      Write(Html.Partial("_display", new ViewDataDictionary{
					{"field", plan.TestStatusSummary},
					{"label", "AttributeDefinition'TestStatusSummary'RegressionPlan"}
				}));

WriteLiteral("\r\n");

            
          #line 81 "..\..\Views\RegressionPlanning\Show.cshtml"
		 if (plan.TestStatusSummary.Src.HasValue()) 
		{

          #line default
          #line hidden
WriteLiteral("\t\t\t<div");

WriteLiteral(" class=\"multibar\"");

WriteLiteral(">\r\n\t\t\t\t<img");

WriteAttribute("src", Tuple.Create(" src=\"", 2576), Tuple.Create("\"", 2611)
            
            #line 84 "..\..\Views\RegressionPlanning\Show.cshtml"
, Tuple.Create(Tuple.Create("", 2582), Tuple.Create<System.Object, System.Int32>(plan.TestStatusSummary.Src
            
            #line default
            #line hidden
, 2582), false)
);

WriteAttribute("title", Tuple.Create(" title=\"", 2612), Tuple.Create("\"", 2651)
            
            #line 84 "..\..\Views\RegressionPlanning\Show.cshtml"
                                   , Tuple.Create(Tuple.Create("", 2620), Tuple.Create<System.Object, System.Int32>(plan.TestStatusSummary.Value
            
            #line default
            #line hidden
, 2620), false)
);

WriteAttribute("alt", Tuple.Create(" alt=\"", 2652), Tuple.Create("\"", 2689)
            
            #line 84 "..\..\Views\RegressionPlanning\Show.cshtml"
                                                               , Tuple.Create(Tuple.Create("", 2658), Tuple.Create<System.Object, System.Int32>(plan.TestStatusSummary.Value
            
            #line default
            #line hidden
, 2658), false)
);

WriteLiteral(">\r\n\t\t\t</div>\r\n");

            
          #line 86 "..\..\Views\RegressionPlanning\Show.cshtml"
		}

          #line default
          #line hidden

WriteLiteral("\r\n\t</div>\r\n</div>\r\n\r\n\r\n");

WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\tV1.Uses(\'V1.Loc\')\r\n\t$(\"#delete-plan-button\").click(function (e) {\r\n\t\tvar" +
" url = $(this).attr(\"href\");\r\n\t\t$.ajax({\r\n\t\t\ttype: \"POST\",\r\n\t\t\turl: url,\r\n\t\t" +
"\tsuccess: function (response) {\r\n\t\t\t\tvar acc = $(\'#regression-plan-index > ul" +
"\')\r\n\t\t\t\tvar oldPlan = acc.find(\'.ui-state-active\').parents(\"li:first\");\r\n\r\n\t\t" +
"\t\tif (acc.find(\".ui-accordion-header\").length == 0)\r\n\t\t\t\t\tV1.Loc.ResolveWithPr" +
"omise([\"Text\'RegressionPlanning\'NoItemSelected\"]).then(function(strings){\r\n\t\t\t\t\t\t" +
"$(\"#plan-info\").replaceWith($(\"<span>\").text(strings[0]));\r\n\t\t\t\t\t})\r\n\t\t\t\telse\r" +
"\n\t\t\t\t\tacc.find(\".ui-accordion-header:first a\").click();\r\n\r\n\t\t\t\toldPlan.remov" +
"e();\r\n\t\t\t}\r\n\t\t});\r\n\t\te.preventDefault();\r\n\t});\r\n</script>\r\n");

        }
    }
}
