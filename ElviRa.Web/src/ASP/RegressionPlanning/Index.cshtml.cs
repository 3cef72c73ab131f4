namespace ASP {
    using System;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCode("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionPlanning/Index.cshtml")]
    public class _Views_RegressionPlanning_Index_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.NavigationModel> {
        
        public _Views_RegressionPlanning_Index_cshtml() {
        }
        public override void Execute() {
WriteLiteral("<div");

WriteLiteral(" id=\"regression-plan-index\"");

WriteLiteral(" data-href=\"");

                  Write(Url.Action("Index"));

WriteLiteral("\"");

WriteLiteral(">\r\n\t<ul>\r\n");

      
        foreach(var plan in Model.Plans)
        {
            Html.RenderPartial("_planListItem", new ViewDataDictionary(){ {"plan", plan} });
        }
        

WriteLiteral("\t</ul>\r\n\t<button");

WriteLiteral(" id=\"new-plan-button\"");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"ui-state-default hand-cursor\"");

WriteAttribute("href", Tuple.Create(" href=\"", 337), Tuple.Create("\"", 364)
            
            #line 13 "..\..\Views\RegressionPlanning\Index.cshtml"
, Tuple.Create(Tuple.Create("", 344), Tuple.Create<System.Object, System.Int32>(Url.Action("New")
            
            #line default
            #line hidden
, 344), false)
);

WriteLiteral(" target=\"#content-container\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

      Write(l("Link'NewRegressionPlan"));

WriteLiteral("\r\n\t</button>\r\n\r\n</div>\r\n\r\n");

WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\tV1.Uses('jQuery.spanchor');\r\n\r\n\r\n\tvar selectedIndex = ");

                   Write(Model.SelectedIndex);

WriteLiteral(";\r\n\tvar activePlan = selectedIndex < 0 ? false : selectedIndex;\r\n\r\n\t$(document)" +
".ready(function() {\r\n\t\t$(\'#regression-plan-index > ul\').accordion({\r\n\t\t\tactive" +
": activePlan,\r\n\t\t\theightStyle: \"content\",\r\n\t\t\tbeforeActivate: function (even" +
"t, ui) {\r\n\t\t\t\t$(ui.oldPanel).find(\".suite-item.selected\").removeClass(\"selec" +
"ted\");\r\n\t\t\t}\r\n\t\t});\r\n\r\n\t\tvar acc = $(\'#regression-plan-index > ul\');\r\n\t\t" +
"acc.find(\'.ui-accordion-header a\')\r\n\t\t\t.click(function() { $(this).closest(\".p" +
"lan-item\").find(\".suite-item.selected\").removeClass(\"selected\"); })\r\n\t\t\t.spanch" +
"or();\r\n\r\n\t\tacc.find(\'.ui-state-active > a:first\').click();\r\n\t\tacc.find(\".plan-" +
"regression-suites\").regressionSuites({ url: \'");

          Write(Url.Action("Show", "RegressionSuite"));

WriteLiteral("\' });\r\n\t});\r\n\t\r\n\tonNewRegressionSuiteClicked = function(planOid, e) {\r\n" +
"\t\tV1.Uses(\"V1.Gadgets\");\r\n\t\tV1.Uses(\"V1.Gadgets.Detail\");\r\n\t\tV1.Uses(\"V1.Gadge" +
"ts.FloatingGadget\");\r\n\r\n\t\tvar url = $(this).attr(\"href\");\r\n\r\n\t\te.preventDef" +
"ault();\r\n\t\te.stopPropagation();\r\n\r\n\t\tvar config = {\r\n\t\t\tPopupTitle: \'");

               Write(l("Link'NewRegressionSuite"));

WriteLiteral("\',\r\n\t\t\tAnchor: \"CenterScreen\",\r\n\t\t\tLinks: [\r\n\t\t\t\t\t{\r\n\t\t\t\t\t\tHandl" +
"er: function(innergadgetID, outergadgetID, parms, e) {\r\n\t\t\t\t\t\t\tif(V1.Gadget" +
"s.Detail.NewSmarterSave(innergadgetID))\r\n\t\t\t\t\t\t\t{\r\n\t\t\t\t\t\t\t\tV1.Gadgets." +
"FloatingGadget.RefreshOuter(innergadgetID);\r\n\t\t\t\t\t\t\t\t$(\"#regression-plan" +
"-index\").refresh({selectedPlan: planOid});\r\n\t\t\t\t\t\t\t\treturn true;\r\n\t\t\t\t" +
"\t\t\t}\r\n\t\t\t\t\t\t\treturn false;\r\n\t\t\t\t\t\t},\r\n\t\t\t\t\t\tTitle: \"Link\'Save\"" +
",\r\n\t\t\t\t\t\tClassName: \"confirm-btn\"\r\n\r\n\t\t\t\t\t},\r\n\t\t\t\t\t{\r\n\t\t\t\t\t\tH" +
"andler: function() { return true; },\r\n\t\t\t\t\t\tTitle: \"Link\'Cancel\",\r\n\t\t\t\t\t\tK" +
"eyCode: KeyCode.Escape,\r\n\t\t\t\t\t\tClassName: \"cancel-btn\"\r\n\t\t\t\t\t}\r\n\t\t\t],\r\n" +
"\t\t\tSize: 600\r\n\t\t};\r\n\r\n\t\tV1.Gadgets.FloatingGadget.ShowFloatingGadget(e.pag" +
"eX, e.pageY, $(this).get(0), url, config);\r\n\t\treturn false;\r\n\t};\r\n\r\n</script>\r" +
"\n");

        }
    }
}
