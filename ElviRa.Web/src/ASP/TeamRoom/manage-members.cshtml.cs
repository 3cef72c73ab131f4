using System.Web.WebPages.Html;
using ElviRa.Web.Models.TeamRoom;

#pragma warning disable 1591

namespace ASP {
    
    #line 1 "TeamRoom/manage-members.cshtml"
    using System.Net

    #line default
    #line hidden
    ;
    
    #line 2 "TeamRoom/manage-members.cshtml"
    using System.Net.Http.Headers

    #line default
    #line hidden
    ;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/manage-members.cshtml")]
    public class _Views_TeamRoom_manage_members_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_TeamRoom_manage_members_cshtml() {
        }
        public override void Execute() {
WriteLiteral("<div>\r\n");

WriteLiteral("\t");

            
            #line 5 "TeamRoom/manage-members.cshtml"
Write(RenderGadgetByProfilePath("/Widgets/Lists/Admin/MemberRoleList/Gadget", null));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 6 "TeamRoom/manage-members.cshtml"
Write(RenderScriptSite());

            
            #line default
            #line hidden
WriteLiteral("\r\n</div>");

        }
    }
}
#pragma warning restore 1591
