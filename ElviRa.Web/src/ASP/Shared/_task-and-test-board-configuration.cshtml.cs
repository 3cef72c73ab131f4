#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.IO;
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
    
    #line 1 "..\..\Views\Shared\_task-and-test-board-configuration.cshtml"
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_task-and-test-board-configuration.cshtml")]
    public class _Views_Shared__task_and_test_board_configuration_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_Shared__task_and_test_board_configuration_cshtml() {
        }
        public override void Execute() {
            
            #line 3 "..\..\Views\Shared\_task-and-test-board-configuration.cshtml"
  
    var isCardCountEnabled = (bool)(ViewData["isCardCountEnabled"]);
    var isAssetIDEnabled = (bool)(ViewData["isAssetIDEnabled"]);

            
            #line default
            #line hidden
WriteLiteral("\r\n<div");

WriteLiteral(" class=\"storyboard-customize-panel column-by-graphic\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"card-count-checkbox\"");

WriteLiteral(">\r\n\t\t<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" class=\"isCardCountEnabled\"");

WriteLiteral(" id=\"isCardCountEnabled\"");

WriteLiteral(" name=\"isCardCountEnabled\"");

WriteAttribute("checked", Tuple.Create(" checked=\"", 330), Tuple.Create("\"", 361)
, Tuple.Create(Tuple.Create("", 340), Tuple.Create<System.Object, System.Int32>(isCardCountEnabled, 340), false)
);

WriteLiteral(" />\r\n\t\t<label");

WriteAttribute("for", Tuple.Create(" for=\"", 375), Tuple.Create("\"", 398)
, Tuple.Create(Tuple.Create("", 381), Tuple.Create<System.Object, System.Int32>(l("CardCount")
, 381), false)
);

WriteLiteral(">Show ");

            
            #line 9 "..\..\Views\Shared\_task-and-test-board-configuration.cshtml"
                            Write(l("CardCount'Label"));

            
            #line default
            #line hidden
WriteLiteral("</label>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"card-asset-id-checkbox\"");

WriteLiteral(">\r\n\t\t<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" class=\"isAssetIDEnabled\"");

WriteLiteral(" id=\"isAssetIDEnabled\"");

WriteLiteral(" name=\"isAssetIDEnabled\"");

WriteAttribute("checked", Tuple.Create(" checked=\"", 581), Tuple.Create("\"", 610)
, Tuple.Create(Tuple.Create("", 591), Tuple.Create<System.Object, System.Int32>(isAssetIDEnabled, 591), false)
);

WriteLiteral(" />\r\n\t\t<label");

WriteAttribute("for", Tuple.Create(" for=\"", 624), Tuple.Create("\"", 645)
, Tuple.Create(Tuple.Create("", 630), Tuple.Create<System.Object, System.Int32>(l("AssetID")
, 630), false)
);

WriteLiteral(">");

            
            #line 15 "..\..\Views\Shared\_task-and-test-board-configuration.cshtml"
                                    Write(l("Taskboard'ShowAssetID"));

            
            #line default
            #line hidden
WriteLiteral("</label>\r\n\t</div>\r\n</div>");
        }
    }
}
#pragma warning restore 1591
