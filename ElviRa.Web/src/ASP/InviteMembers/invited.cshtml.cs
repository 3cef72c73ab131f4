#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
#line 1 "..\..\Views\InviteMembers\invited.cshtml"
    using System.Web.UI.WebControls;

#line default
#line hidden

    using ElviRa;
    using ElviRa.Web;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification="Generated code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/InviteMembers/invited.cshtml")]
    public class _Views_InviteMembers_invited_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.InviteMembers.InvitedMembersViewModel>
    {

public override void Execute()
{

 if(Model.UninvitedMembers.Any()) 
{

WriteLiteral("<dl>\r\n\t<!--\r\n\t<dt>The following members have been invited:</dt>\r\n\t" +
"<dd each=\"var m in Model.CreatedMembers\">${m.Email}</dd>\r\n\t\t\r\n\t<dt>The follo" +
"wing members have been re-invited:</dt>\r\n\t<dd each=\"var m in Model.Reinvite" +
"dMembers\">${m.Email}</dd>\r\n\t-->\r\n\t\t\r\n\t<dt>Following invitations have not" +
" been sent because \r\n\tmembers with this email already exist:</dt>\r\n");

 foreach(var member in Model.UninvitedMembers) 
{

WriteLiteral("<dd>");

 Write(member.Email);

WriteLiteral("</dd>\r\n");

 } 

WriteLiteral("\r\n</dl>\r\n");

 } 

WriteLiteral("\r\n\r\n<strong>");

 Write(l(string.Format("InviteMember'Invited`{0}", Model.CreatedMembers.Count() + Model.ReinvitedMembers.Count())));

WriteLiteral("</strong>\r\n");

}
    }
}
#pragma warning restore 1591
