#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using Newtonsoft.Json;
    using ElviRa.Web;
    using ElviRa.Web.Views;
    
    #line 1 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
    using System.Collections.Generic;
    
    #line default
    #line hidden
    
    #line 3 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
     using System;
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
    
    #line default
    #line hidden
    
    #line 5 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
    using ElviRa.Web.Gadgets;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_task-and-test-board-colorizer.cshtml")]
    public class _Views_Shared__task_and_test_board_colorizer_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_Shared__task_and_test_board_colorizer_cshtml() {
        }
        public override void Execute() {
            
            #line 7 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
  
    var colorByRelations = (IDictionary<string, IList<TaskAndTestBoardColorListItem>>)ViewData["colorByRelations"];
    var selectedRelation = (string)ViewData["selectedColorByRelation"];
    var workItemType = (string)ViewData["workItemType"];

            
            #line default
            #line hidden
WriteLiteral("\r\n<div");

WriteLiteral(" class=\"separator\"");

WriteLiteral("></div>\r\n<div");

WriteLiteral(" class=\"customize-contents\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"taskboard-customize-color-picker\"");

WriteLiteral(">\r\n\t\t<h4");

WriteLiteral(" class=\"dropdown-label\"");

WriteLiteral(">");

            
            #line 15 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                                Write(l("Taskboard'Customize'Colors'" + @workItemType));

            
            #line default
            #line hidden
WriteLiteral(":</h4>\r\n\t\t<div");

WriteLiteral(" class=\"content-wrapper\"");

WriteLiteral(">\r\n");

            
            #line 17 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                  foreach (var colorByRelation in colorByRelations) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<div>\r\n\t\t\t\t\t<select");

WriteLiteral(" id=\"color-by-list-type\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<option");

WriteLiteral(" value=\"");

WriteLiteral("\"");

WriteLiteral(">");

            
            #line 20 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                                                 Write(l("Taskboard'Customize'ListChooserPrompt"));

            
            #line default
            #line hidden
WriteLiteral("</option>\r\n");

            
            #line 21 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                          foreach (var item in colorByRelation.Value) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t<option");

WriteAttribute("value", Tuple.Create(" value=\"", 744), Tuple.Create("\"", 772)
, Tuple.Create(Tuple.Create("", 752), Tuple.Create<System.Object, System.Int32>(item.Relation
, 752), false)
);

WriteAttribute("selected", Tuple.Create(" selected=\"", 773), Tuple.Create("\"", 851)
, Tuple.Create(Tuple.Create("", 784), Tuple.Create<System.Object, System.Int32>((item.Relation == selectedRelation) ? "selected" : null
, 784), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t");

            
            #line 23 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                                   Write(l(item.DisplayName));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t\t\t</option>\r\n");

            
            #line 25 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                          }

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t</select>\r\n\t\t\t\t</div>\r\n");

            
            #line 28 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                }

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t<div");

WriteLiteral(" class=\"color-picker-description\"");

WriteLiteral(">\r\n\t\t\t\t<div");

WriteLiteral(" class=\"color-picker-image\"");

WriteLiteral("></div>\r\n\t\t\t\t<div");

WriteLiteral(" class=\"caption\"");

WriteLiteral(">");

            
            #line 31 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                                       Write(l(workItemType + "board'Customize'Colors'Caption"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t\t\t</div>\r\n");

            
            #line 33 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
              foreach (var colorByRelation in colorByRelations) {
                  foreach (var item in colorByRelation.Value) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 1254), Tuple.Create("\"", 1314)
, Tuple.Create(Tuple.Create("", 1259), Tuple.Create("color-palette-for-", 1259), true)
, Tuple.Create(Tuple.Create("", 1277), Tuple.Create<System.Object, System.Int32>(item.Relation.Replace(".", "-")
, 1277), false)
);

WriteLiteral(" class=\"color-palette hidden\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<ul");

WriteLiteral(" class=\"color-item-group\"");

WriteLiteral(">\r\n");

            
            #line 37 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                              foreach (var value in item.Values) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t<li");

WriteLiteral(" class=\"color-item\"");

WriteLiteral(">\r\n\t\t\t\t\t\t\t\t\t<span>");

            
            #line 39 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                                             Write(value.DisplayName);

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t\t\t\t\t\t</li>\r\n");

            
            #line 41 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                              }

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t</ul>\r\n\t\t\t\t\t</div>\r\n");

            
            #line 44 "..\..\Views\Shared\_task-and-test-board-colorizer.cshtml"
                  }
              }

            
            #line default
            #line hidden
WriteLiteral("\t\t</div>\r\n\t</div>\r\n\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t    $(\'#color-by-list-type\').change(V1Next.Gadgets.TaskTestBoardCustomizer.colorByListTypeChange);\r\n\t\t$(\"#color-by-list-type\"" +
")" +
".change();\r\n\t});\r\n</script>");
        }
    }
}
#pragma warning restore 1591
