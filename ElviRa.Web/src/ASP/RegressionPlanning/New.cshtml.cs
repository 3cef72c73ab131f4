namespace ASP {
    using System;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCode("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionPlanning/New.cshtml")]
    public class _Views_RegressionPlanning_New_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.PlanEditingModel> {
        
        public _Views_RegressionPlanning_New_cshtml() {
        }
        public override void Execute() {
WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(document).ready(function(){\r\n\r\n\t\tvar edit_plan_form = $(\'#edit-regres" +
"sion-plan form\');\r\n\t\tvar editorId;\r\n\r\n\t\tedit_plan_form.validate(\r\n\t\t\t{\r\n\t\t\t\ts" +
"ubmitHandler: function(form) {\r\n\t\t\t\t\t$.ajax({\r\n\t\t\t\t\t\ttype: \"POST\",\r\n\t\t\t\t" +
"\t\turl: $(form).attr(\"action\"),\r\n\t\t\t\t\t\tdata: $(form).serializeArray(),\r\n\t\t\t\t" +
"\t\tdataType: \"json\",\r\n\t\t\t\t\t\tsuccess: function(data) {\r\n\t\t\t\t\t\t\tV1.Uses(" +
"\'V1.Html.RichText\');\r\n\r\n\t\t\t\t\t\t\t$(\"#regression-plan-index\").refresh({sele" +
"ctedPlan: data.PlanOid});\r\n\t\t\t\t\t\t\tvar planid = \"#regression-plan-\" + data.PlanO" +
"id.replace(\":\",\"\")\r\n\t\t\t\t\t\t\tvar planLink = $(planid).find(\"a\");\r\n\t\t\t\t\t\t\tif(" +
"planLink.length > 0)\r\n\t\t\t\t\t\t\t\tplanLink.click();\r\n\t\t\t\t\t\t\telse {\r\n\t\t\t\t\t\t\t" +
"\t$(\'#content-container\').loadFrom($(\'#content-container\').attr(\'data-href\'));\r\n\t" +
"\t\t\t\t\t\t}\r\n\r\n\t\t\t\t\t\t\tif (editorId)\r\n\t\t\t\t\t\t\t\tV1.Html.RichText.RemoveEdi" +
"torByTextareaId(editorId);\r\n\t\t\t\t\t\t}\r\n\t\t\t\t\t});\r\n\t\t\t\t}\r\n\t\t\t});\r\n\r\n\t\tedi" +
"torId = $(\"#Description\").richtext({\r\n\t\t\tcssUrl:\'");

                   Write(ElviRa.Web.Helpers.PathHelpers.CssPath("tinymce_overrides.css"));

WriteLiteral("\',\r\n\t\t\tmentionsUrl:\'");

                    Write(Url.Action("ThreadedBaseAsset", "Mention"));

WriteLiteral("\',\r\n\t\t\tsearchUrl:\'");

                  Write(Url.Action("Search", "Mention"));

WriteLiteral("\'\r\n\t\t}).attr(\'id\');\r\n\r\n\t\t$(\"#ok-button\").click(function() {\r\n\r\n\t\t\t$(this).closes" +
"t(\"form\").submit();\r\n\t\t});\r\n\r\n\t});\r\n</script>\r\n\r\n<div");

WriteLiteral(" id=\"edit-regression-plan\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

      Write(Html.Partial("_regressionPlanningForm", Model));

WriteLiteral("\r\n</div>\r\n");

        }
    }
}
