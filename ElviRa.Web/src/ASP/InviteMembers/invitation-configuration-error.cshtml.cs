#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
#line 1 "..\..\Views\InviteMembers\invitation-configuration-error.cshtml"
    using System.Web.UI.WebControls;

#line default
#line hidden

    using ElviRa;
    using ElviRa.Web;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification="Generated code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/InviteMembers/invitation-configuration-error.cshtml")]
    public class _Views_InviteMembers_invitation_configuration_error_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {

public override void Execute()
{
WriteLiteral("<div");

WriteLiteral(" class=\"invite-members smtp-error\"");

WriteLiteral(">\r\n\r\n\t<div");

WriteLiteral(" class=\"titlerow\"");

WriteLiteral(">\r\n\t\t<h1>");

 Write(l("InviteMember'SmtpError'Title"));

WriteLiteral("</h1>\r\n\r\n\t\t<div");

WriteLiteral(" class=\"invite-actions\"");

WriteLiteral(">\r\n\t\t\t<button");

WriteLiteral(" class=\"cancel cancel-btn\"");

WriteLiteral(" type=\"button\"");

WriteLiteral(">");

 Write(l("Link'Ok"));

WriteLiteral("</button>\r\n\t\t</div>\r\n\t</div>\r\n\t<p>");

 Write(l("InviteMember'SmtpError'Message"));

WriteLiteral("</p>\r\n</div>");

}
    }
}
#pragma warning restore 1591
