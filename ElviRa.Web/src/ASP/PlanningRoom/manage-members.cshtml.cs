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
    using RazorGenerator.Mvc;

    #line 1 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System
    
    #line default
    #line hidden
    ;
    
    #line 2 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Collections.Generic
    
    #line default
    #line hidden
    ;
    
    #line 3 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Linq
    
    #line default
    #line hidden
    ;
    
    #line 4 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Web
    
    #line default
    #line hidden
    ;
    
    #line 5 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Web.Mvc
    
    #line default
    #line hidden
    ;
    
    #line 6 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Web.Mvc.Ajax
    
    #line default
    #line hidden
    ;
    
    #line 7 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Web.Mvc.Ajax
    
    #line default
    #line hidden
    ;
    
    #line 8 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 9 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 10 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 11 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 12 "..\..\Views\PlanningRoom\manage-members.cshtml"
    
    #line default
    #line hidden
    
    #line 13 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Web.Routing
    
    #line default
    #line hidden
    ;
    
    #line 14 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Web.Security
    
    #line default
    #line hidden
    ;
    
    #line 15 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using System.Web.UI
    
    #line default
    #line hidden
    ;
    
    #line 16 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using ElviRa.Web
    
    #line default
    #line hidden
    ;
    
    #line 17 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using ElviRa.Web.Util
    
    #line default
    #line hidden
    ;
    
    #line 18 "..\..\Views\PlanningRoom\manage-members.cshtml"
    using ElviRa.Web.Views
    
    #line default
    #line hidden
    ;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/PlanningRoom/manage-members.cshtml")]
    public class _Views_PlanningRoom_manage_members_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
public override void Execute()
{

WriteLiteral("<div>\r\n");

WriteLiteral("\t");

            
            #line 3 "..\..\Views\PlanningRoom\manage-members.cshtml"
Write(RenderGadgetByProfilePath("/Widgets/Lists/Admin/MemberRoleList/Gadget"));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 4 "..\..\Views\PlanningRoom\manage-members.cshtml"
Write(RenderScriptSite());

            
            #line default
            #line hidden
WriteLiteral("\r\n</div>");

        }
    }
}
#pragma warning restore 1591
