namespace ASP {
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using RazorGenerator.Mvc;
    
    using ElviRa.Web;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Controls;
    using ElviRa.Web.Util;
    using ElviRa.Web.Visibility;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/PlanningRoom/ConfirmDelete.cshtml")]
    public class _Views_PlanningRoom_ConfirmDelete_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public override void Execute() {
WriteLiteral("\r\n");

 
    ElviRa.Web.Models.PlanningRoom.PlanningRoomSummaryViewModel summary = (ElviRa.Web.Models.PlanningRoom.PlanningRoomSummaryViewModel)ViewData["planningRoomSummary"];

WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"modalTitleContainer\"");

WriteLiteral(">\r\n\t<h3>\r\n");

WriteLiteral("\t\t");

Write(summary.Title);

WriteLiteral("\r\n\t</h3>\r\n\t<button");

WriteLiteral(" class=\"modalClose\"");

WriteLiteral(" data-trackingid=\"modal-close\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("close", "close")));

WriteLiteral("\r\n\t</button>\r\n</div>\r\n<div");

WriteLiteral(" class=\"modalContent\"");

WriteLiteral(">\r\n\t<p>");

Write(l("Confirmation'Delete'Planning Room"));

WriteLiteral("</p>\r\n\r\n\t<form");

WriteLiteral(" class=\"delete-planning-room\"");

WriteAttribute("action", Tuple.Create(" action=\"", 463), Tuple.Create("\"", 554)
            
            #line 25 "..\..\Views\PlanningRoom\ConfirmDelete.cshtml"
, Tuple.Create(Tuple.Create("", 472), Tuple.Create<System.Object, System.Int32>(Url.Action("Delete", "PlanningRoom", new { id=summary.OidToken })
            
            #line default
            #line hidden
, 472), false)
);

WriteLiteral(">\r\n\t\t<button");

WriteLiteral(" type=\"submit\"");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(">");

Write(l("Button'Delete"));

WriteLiteral("</button>\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"cancel cancel-btn\"");

WriteLiteral(">");

Write(l("Button'Cancel"));

WriteLiteral("</button>\r\n\t</form>\r\n</div>\r\n\r\n");

            
            #line 31 "..\..\Views\PlanningRoom\ConfirmDelete.cshtml"
ScriptSite.Uses("V1.PlanningRoom");

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 32 "..\..\Views\PlanningRoom\ConfirmDelete.cshtml"
using (Html.RegisterIsolatedScript(ScriptSite)) {

            
            #line default
            #line hidden
WriteLiteral("\t");

WriteLiteral("\r\n\tV1.PlanningRoom.ConfigureConfirmDelete();\r\n\t");

WriteLiteral("\r\n");

}

WriteLiteral("<script>\r\n\t/* Not sure how to dismiss the dialog properly */\r\n\t$(\'.modalClose" +
"\').on(\'click\', function() {\r\n\t\t$(\'.ui-dialog\').hide();\r\n\t\t$(\'.ui-widget-overla" +
"y\').hide();\r\n\t})\r\n</script>");

        }
    }
}
#pragma warning restore 1591
