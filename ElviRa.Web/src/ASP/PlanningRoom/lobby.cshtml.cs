namespace ASP
{
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using RazorGenerator.Mvc;

    #line 1 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System
    
    #line default
    #line hidden
    ;
    
    #line 2 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Collections.Generic
    
    #line default
    #line hidden
    ;
    
    #line 3 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Linq
    
    #line default
    #line hidden
    ;
    
    #line 4 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Web
    
    #line default
    #line hidden
    ;
    
    #line 5 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Web.Mvc
    
    #line default
    #line hidden
    ;
    
    #line 6 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Web.Mvc.Ajax
    
    #line default
    #line hidden
    ;
    
    #line 7 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Web.Mvc.Ajax
    
    #line default
    #line hidden
    ;
    
    #line 8 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 9 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 10 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 11 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 12 "..\..\Views\PlanningRoom\lobby.cshtml"
    
    #line default
    #line hidden
    
    #line 13 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Web.Routing
    
    #line default
    #line hidden
    ;
    
    #line 14 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Web.Security
    
    #line default
    #line hidden
    ;
    
    #line 15 "..\..\Views\PlanningRoom\lobby.cshtml"
    using System.Web.UI
    
    #line default
    #line hidden
    ;
    
    #line 16 "..\..\Views\PlanningRoom\lobby.cshtml"
    using ElviRa.Utility
    
    #line default
    #line hidden
    ;
    
    #line 17 "..\..\Views\PlanningRoom\lobby.cshtml"
    using ElviRa.Web
    
    #line default
    #line hidden
    ;
    
    #line 18 "..\..\Views\PlanningRoom\lobby.cshtml"
    using ElviRa.Web.Util
    
    #line default
    #line hidden
    ;
    
    #line 20 "..\..\Views\PlanningRoom\lobby.cshtml"
    using ElviRa.Web.Views
    
    #line default
    #line hidden
    ;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/PlanningRoom/lobby.cshtml")]
    public class _Views_PlanningRoom_lobby_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
public override void Execute()
{


WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\tV1Next.entryPoints.TeamRoom.configureLobby();\r\n</script>\r\n<link");

WriteLiteral(" rel=\"new_teamroom_url\"");

WriteAttribute("href", Tuple.Create(" href=\"", 148), Tuple.Create("\"", 185)
            
            #line 2 "..\..\Views\PlanningRoom\lobby.cshtml"
, Tuple.Create(Tuple.Create("", 155), Tuple.Create<System.Object, System.Int32>(Url.Action("New", "TeamRoom")
            
            #line default
            #line hidden
, 155), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"create_teamroom_url\"");

WriteAttribute("href", Tuple.Create(" href=\"", 220), Tuple.Create("\"", 260)
            
            #line 3 "..\..\Views\PlanningRoom\lobby.cshtml"
, Tuple.Create(Tuple.Create("", 227), Tuple.Create<System.Object, System.Int32>(Url.Action("Create", "TeamRoom")
            
            #line default
            #line hidden
, 227), false)
);

WriteLiteral(">\r\n\r\n<div");

WriteLiteral(" class=\"roomlobby\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"actions planningroom-actions create-btn\"");

WriteLiteral(">\r\n\t\t<a");

WriteLiteral(" class=\"quick-action-text default-action add-planning-room\"");

WriteLiteral(">");

            
            #line 6 "..\..\Views\PlanningRoom\lobby.cshtml"
Write(l("PlanningRoom'Add"));

            
            #line default
            #line hidden
WriteLiteral("</a>\r\n\t</div>\r\n");

WriteLiteral("\t");

            
            #line 8 "..\..\Views\PlanningRoom\lobby.cshtml"
Write(RenderGadgetByProfilePath("/Widgets/Lists/MyHomePlanningRoomsList"));

            
            #line default
            #line hidden
WriteLiteral("\r\n</div>\r\n\r\n");

            
            #line 11 "..\..\Views\PlanningRoom\lobby.cshtml"
using (Html.RegisterIsolatedScript(ScriptSite)) {

            
            #line default
            #line hidden
WriteLiteral("\t");

WriteLiteral("\r\n\tplanningRoomOptions = {\r\n\t\taddButton: $(\'a.add-planning-room\'),\r\n\t\tcreateRoomUrl" +
": ");

            
            #line 16 "..\..\Views\PlanningRoom\lobby.cshtml"
  Write(json(Url.Action("Create", "PlanningRoom")));

            
            #line default
            #line hidden
WriteLiteral(",\r\n\t\tnewRoomUrl: ");

            
            #line 17 "..\..\Views\PlanningRoom\lobby.cshtml"
 Write(json(Url.Action("New", "PlanningRoom")));

            
            #line default
            #line hidden
WriteLiteral(",\r\n\t\ttitle: \'");

            
            #line 18 "..\..\Views\PlanningRoom\lobby.cshtml"
             Write(l("Title`PlanningRoom`Add"));

            
            #line default
            #line hidden
WriteLiteral("\'\r\n\t}\r\n\r\n\tplanningRoomLobby = new V1Next.entryPoints.RoomLobby(planningRoomOptions" +
");\r\n\t");

WriteLiteral("\r\n");

            
            #line 25 "..\..\Views\PlanningRoom\lobby.cshtml"
}

            
            #line default
            #line hidden

        }
    }
}
#pragma warning restore 1591
