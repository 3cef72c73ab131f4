#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Web;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Models;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Helpers;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionPlanning/Edit.cshtml")]
    public class _Views_RegressionPlanning_Edit_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.PlanEditingModel>
    {
        public _Views_RegressionPlanning_Edit_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(document).ready(function () {\r\n\r\n\t\tvar edit_plan_form = $(\'#edit-regress" +
"ion-plan form\');\r\n\t\tedit_plan_form.validate(\r\n\t\t\t{\r\n\t\t\t\tsubmitHandler: functio" +
"n (form) {\r\n\t\t\t\t\t$.ajax({\r\n\t\t\t\t\t\ttype: \"POST\",\r\n\t\t\t\t\t\turl: $(form).attr(\"a" +
"ction\"),\r\n\t\t\t\t\t\tdata: $(form).serializeArray(),\r\n\t\t\t\t\t\tdataType: \"json\",\r\n\t\t" +
"\t\t\t\tsuccess: function (data) {\r\n\t\t\t\t\t\t\t$(\"#regression-plan-index\").refresh({ sel" +
"ectedPlan: data.PlanOid });\r\n\t\t\t\t\t\t\tvar planid = \"#regression-plan-\" + data.PlanOid.r" +
"eplace(\":\", \"\")\r\n\t\t\t\t\t\t\t$(planid).find(\"a\").click();\r\n\t\t\t\t\t\t}\r\n\t\t\t\t\t});" +
"\r\n\t\t\t\t}\r\n\t\t\t});\r\n\r\n\t\t$(\"#Name\").focus().select();\r\n\t\t$(\"#Description\").r" +
"ichtext({\r\n\t\t\tcssUrl: \'");
            
            #line 27 "..\..\Views\RegressionPlanning\Edit.cshtml"
               Write(PathHelpers.CssPath("tinymce_overrides.css"));

            
            #line default
            #line hidden
WriteLiteral("\',\r\n\t\t\tmentionsUrl: \'");
            
            #line 28 "..\..\Views\RegressionPlanning\Edit.cshtml"
                    Write(Url.Action("ThreadedBaseAsset", "Mention"));

            
            #line default
            #line hidden
WriteLiteral("\',\r\n\t\t\tsearchUrl: \'");
            
            #line 29 "..\..\Views\RegressionPlanning\Edit.cshtml"
                  Write(Url.Action("Search", "Mention"));

            
            #line default
            #line hidden
WriteLiteral("\'\r\n\t\t});\r\n\r\n\t\t$(\"#ok-button\").click(function () {\r\n\t\t\t$(this).closest(\"form" +
"\").submit();\r\n\t\t});\r\n\r\n\t});\r\n</script>\r\n<div");

WriteLiteral(" id=\"edit-regression-plan\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

            
            #line 40 "..\..\Views\RegressionPlanning\Edit.cshtml"
Write(Html.Partial("_regressionPlanningForm", Model));

            
            #line default
            #line hidden
WriteLiteral("\r\n</div>\r\n");

        }
    }
}
#pragma warning restore 1591
