namespace ASP
{
    using System;
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/ConfirmDelete.cshtml")]
    public class _Views_TeamRoom_ConfirmDelete_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_TeamRoom_ConfirmDelete_cshtml()
        {
        }
        public override void Execute()
        {
        	ElviRa.Web.Models.TeamRoom.TeamRoomSummaryViewModel teamRoomSummary = (ElviRa.Web.Models.TeamRoom.TeamRoomSummaryViewModel)ViewData["teamRoomSummary"];

WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"modalTitleContainer\"");

WriteLiteral(">\r\n\t<h3");

WriteLiteral(" class=\"modalTitle\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            Write(teamRoomSummary.Title);

WriteLiteral("\r\n\t</h3>\r\n\t<button");

WriteLiteral(" class=\"modalClose\"");

WriteLiteral(" data-trackingid=\"modal-close\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("close", "close")));

WriteLiteral("\r\n\t</button>\r\n</div>\r\n<div");

WriteLiteral(" class=\"modalContent\"");

WriteLiteral(">\r\n\t<p>");

            Write(l("Confirmation\'Delete\'TeamRoom"));

WriteLiteral("</p>\r\n\r\n\t<form");

WriteLiteral(" class=\"delete-team-room\"");

            WriteAttribute("action", Tuple.Create(" action=\"", 427), Tuple.Create("\"", 510)
            
            #line 14 "..\..\Views\TeamRoom\ConfirmDelete.cshtml"
, Tuple.Create(Tuple.Create("", 436), Tuple.Create<System.Object, System.Int32>(Url.Action("Delete", "TeamRoom", new { id = teamRoomSummary.OidToken })
            
            #line default
            #line hidden
, 436), false)
);

WriteLiteral(">\r\n\t\t<button");

WriteLiteral(" type=\"submit\"");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(">");

            Write(l("Button\'Delete"));

WriteLiteral("</button>\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"cancel cancel-btn\"");

WriteLiteral(">");

            Write(l("Button\'Cancel"));

WriteLiteral("</button>\r\n\t</form>\r\n</div>\r\n\r\n<script>\r\n\t$(\"form.delete-team-room\").submit(function(" +
"e) {\r\n\t\tvar form = $(e.currentTarget);\r\n\t\tvar url = form.attr(\"action\");\r\n\t\t" +
"var onSuccess = function() { form.trigger(\"dismiss_modal.v1\", [true]); };\r\n\t\t" +
"$.post(url, null, onSuccess);\r\n\t\te.preventDefault();\r\n\t});\r\n\t/* Not sure ho" +
"w to dismiss the dialog properly */\r\n\t$(\'.modalClose\').on(\'click\', function() {" +
"\r\n\t\t$(\'.ui-dialog\').hide();\r\n\t\t$(\'.ui-widget-overlay\').hide();\r\n\t})\r\n</scri" +
"pt>\r\n");

        }
    }
}
#pragma warning restore 1591
