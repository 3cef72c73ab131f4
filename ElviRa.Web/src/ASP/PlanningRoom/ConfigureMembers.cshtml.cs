#pragma warning disable 1591

namespace ASP
{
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
    using ElviRa;
    using ElviRa.Web.Models;
    using ElviRa.Web.Util;
    
    [PageVirtualPath("~/Views/PlanningRoom/ConfigureMembers.cshtml")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    public class _Views_PlanningRoom_ConfigureMembers_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_PlanningRoom_ConfigureMembers_cshtml() {
        }
        public override void Execute() {

 
var roomId = (string)ViewData["roomId"];
var canAdminister = (bool)ViewData["canAdminister"];

WriteLiteral("\r\n\r\n");

 if(canAdminister) { 

WriteLiteral("\t<link");

WriteLiteral(" rel=\"manage-members\"");

WriteAttribute("href", Tuple.Create(" href=\"", 186), Tuple.Create("\"", 242)
            
            #nullable restore
#line 10 "..\..\Areas\PlanningRoom\Views\PlanningRoom\ConfigureMembers.cshtml"
, Tuple.Create(Tuple.Create("", 193), Tuple.Create<System.Object, System.Int32>(Url.Action("ManageMembers", new{ roomId }) 
            
            #line default
            #line hidden
            #nullable disable
, 193), false)
);

WriteLiteral(">\r\n");

 } 

WriteLiteral("\r\n<div");

WriteLiteral(" class=\"intro\"");

WriteLiteral(">\r\n</div>\r\n\r\n<div");

WriteLiteral(" class=\"eligible-members\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" id=\"assigned\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

    Write(RenderGadgetByProfilePath("Gadgets/PlanningRoom/RemoveMember"));

WriteLiteral("\r\n\t</div>\r\n\t<div");

WriteLiteral(" id=\"unassigned\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

    Write(RenderGadgetByProfilePath("Gadgets/PlanningRoom/AssignMember"));

WriteLiteral("\r\n");

 if(canAdminister) { 

WriteLiteral("\t\t\t<button");

WriteLiteral(" id=\"manage_members\"");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"create-btn\"");

WriteLiteral(" data-link-rel=\"manage-members\"");

WriteLiteral(">");

                                                                                                                             Write(l("PlanningRoom'Configure'Members'Button"));

WriteLiteral("</button>\r\n");

 } 

WriteLiteral("\t</div>\r\n</div>\r\n\r\n");

      Write(RenderScriptSite());

WriteLiteral("\r\n\r\n");

 ScriptSite.Uses("V1.PlanningRoom"); 

WriteLiteral("\r\n\r\n");

 using(Html.RegisterIsolatedScript(ScriptSite)) { 

WriteLiteral("\t");

WriteLiteral("\r\n\t$('#manage_members').click(V1.PlanningRoom.ManageMembers);\r\n\t");

WriteLiteral("\r\n");

 } 
        }
    }
}
#pragma warning restore 1591
