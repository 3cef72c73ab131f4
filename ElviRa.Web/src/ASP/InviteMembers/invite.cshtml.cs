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
#line 1 "..\..\Views\InviteMembers\invite.cshtml"
    using System.Web.UI.WebControls;

#line default
#line hidden

    using ElviRa;
    using ElviRa.Web;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification="Generated code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/InviteMembers/invite.cshtml")]
    public class _Views_InviteMembers_invite_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.InviteMembers.InviteMemberOptionsModel>
    {

public override void Execute()
{
WriteLiteral("<form");

WriteLiteral(" method=\"post\"");

WriteAttribute("action", Tuple.Create(" action=\"", 90), Tuple.Create("\"", 122)
, Tuple.Create(Tuple.Create("", 99), Tuple.Create<System.Object, System.Int32>(Url.Action("invite")
, 99), false)
);

WriteLiteral(" class=\"invite-members\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"titlerow\"");

WriteLiteral(">\r\n\t\t<h1>");

 Write(l("InviteMember'Header"));

WriteLiteral("</h1>\r\n\r\n\t\t<div");

WriteLiteral(" class=\"invite-actions\"");

WriteLiteral(">\r\n\t\t\t<button");

WriteLiteral(" type=\"submit\"");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(">");

 Write(l("InviteMember"));

WriteLiteral("</button>\r\n\t\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"cancel cancel-btn\"");

WriteLiteral(">");

 Write(l("Link'Cancel"));

WriteLiteral("</button>\r\n\t\t</div>\r\n\t</div>\r\n\r\n\t<label>\r\n");

WriteLiteral("\t\t");

 Write(l("Label'EmailAddresses"));

WriteLiteral("\r\n\t\t<textarea");

WriteLiteral(" name=\"addresses\"");

WriteLiteral(" class=\"addresses\"");

WriteLiteral("></textarea>\r\n\t</label>\r\n\r\n");

 if(Model.CanInviteToProject) 
{

WriteLiteral("<label>\r\n");

WriteLiteral("\t\t");

 Write(l("Title'Invite Member to a Project"));

WriteLiteral(" <span");

WriteLiteral(" class=\"footnote\"");

WriteLiteral(">");

 Write(l("SubTitle'Invite Member to a Project"));

WriteLiteral("</span>\r\n\t\t<select");

WriteLiteral(" class=\"project\"");

WriteLiteral(" name=\"project\"");

WriteLiteral(">\r\n");

 ElviRa.Web.Helpers.InviteMembersHelpers.RenderProjectOptions(Html, null); 

WriteLiteral("\r\n\t\t</select>\r\n\t</label>\r\n");

 } 

WriteLiteral("\r\n\r\n\t<label>\r\n");

WriteLiteral("\t\t");

 Write(l("Admin Privileges"));

WriteLiteral("\r\n\t\t<select");

WriteLiteral(" class=\"role\"");

WriteLiteral(" name=\"role\"");

WriteLiteral(">\r\n");

 foreach(var role in Model.Roles) 
{

WriteLiteral("<option");

WriteAttribute("value", Tuple.Create(" value=\"", 939), Tuple.Create("\"", 964)
, Tuple.Create(Tuple.Create("", 947), Tuple.Create<System.Object, System.Int32>(role.Oid.Token
, 947), false)
);

WriteLiteral(">");

 Write(l(role.Name));

WriteLiteral("</option>\r\n");

 } 

WriteLiteral("\r\n\t\t</select>\r\n\t</label>\r\n\t<div");

WriteLiteral(" class=\"messages\"");

WriteLiteral("></div>\r\n</form>\r\n\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function(){\r\n\t\tvar $inviteMembersForm = $(\'.invite-members\')\r\n\r\n\t\tfunction" +
" handleSuccess(responseText, statusText, xhr, $element){\r\n\t\t\t$element.find(" +
"\'.messages\').addClass(\'success\').removeClass(\'error\').html(responseText);\r" +
"\n\t\t\t$(\"textarea\", $element).val(\"\")\r\n\t\t\t$(\"select\", $element).prop(\"se" +
"lectedIndex\",0);\r\n\r\n\t\t\tif(window.refreshSummaryAndGrid) window.refreshSumm" +
"aryAndGrid();\r\n\t\t\telse V1.Topics.Publish(\'GadgetSync\', {gadgetID:\'\'});\r\n" +
"\t\t}\r\n\r\n\t\tfunction handleError(jqXHR) {\r\n\t\t\tvar exceptions;\r\n\r\n\t\t\t" +
"try {\r\n\t\t\t\texceptions = $.parseJSON(jqXHR.responseText).Exceptions;\r\n\t\t" +
"\t} catch (e) {\r\n\t\t\t\texceptions = [\"Unknown Error\"];\r\n\t\t\t}\r\n\r\n\t\t\t$" +
"inviteMembersForm.find(\'.messages\').addClass(\'error\').removeClass(\'success\')" +
".html(exceptions.join(\', \'));\r\n\t\t}\r\n\r\n\t\t$inviteMembersForm.validate({\r\n" +
"\t\t\t\trules: {\r\n\t\t\t\t\taddresses: {\r\n\t\t\t\t\t\trequired: true\r\n\t\t\t\t\t" +
"}\r\n\t\t\t\t},\r\n\t\t\t\tmessages: {\r\n\t\t\t\t\taddresses: {\r\n\t\t\t\t\trequired" +
": \'");

 Write(l("Validation`Required`AtLeastOneEmail"));

WriteLiteral("\'\r\n\t\t\t\t\t}\r\n\t\t\t\t},\r\n\t\t\t\tsubmitHandler: function () {\r\n\t\t\t\t\t$inv" +
"iteMembersForm.ajaxSubmit({\r\n\t\t\t\t\t\tsuccess : handleSuccess,\r\n\t\t\t\t\t\terr" +
"or: handleError\r\n\t\t\t\t\t})\r\n\t\t\t\t}\r\n\t\t});\r\n\r\n\t});\r\n</script>\r\n");

}
    }
}
#pragma warning restore 1591
