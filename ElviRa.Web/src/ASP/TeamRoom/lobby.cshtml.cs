#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.WebPages;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/lobby.cshtml")]
    public class _Views_TeamRoom_lobby_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_TeamRoom_lobby_cshtml()
        {
        }

        public override void Execute()
        {
            WriteLiteral("<link");

            WriteLiteral(" rel=\"new_teamroom_url\"");

            WriteAttribute("href", Tuple.Create(" href=\"", 28), Tuple.Create("\"", 65)
            
            #line 1 "..\..\Views\TeamRoom\lobby.cshtml"
, Tuple.Create(Tuple.Create("", 35), Tuple.Create<System.Object, System.Int32>(Url.Action("New", "TeamRoom")
            
            #line default
            #line hidden
, 35), false)
);

            WriteLiteral(">\r\n<link");

            WriteLiteral(" rel=\"create_teamroom_url\"");

            WriteAttribute("href", Tuple.Create(" href=\"", 100), Tuple.Create("\"", 140)
            
            #line 2 "..\..\Views\TeamRoom\lobby.cshtml"
, Tuple.Create(Tuple.Create("", 107), Tuple.Create<System.Object, System.Int32>(Url.Action("Create", "TeamRoom")
            
            #line default
            #line hidden
, 107), false)
);

            WriteLiteral(">\r\n\r\n");

            WriteLiteral("<div");

            WriteLiteral(" class=\"roomlobby\"");

            WriteLiteral(">\r\n\t");

            WriteLiteral("<div");

            WriteLiteral(" class=\"actions teamroom-actions create-btn\"");

            WriteLiteral(">\r\n\t\t");

            WriteLiteral("<a");

            WriteLiteral(" class=\"quick-action-text default-action add-team-room\"");

            WriteLiteral(">");

            
            #line 6 "..\..\Views\TeamRoom\lobby.cshtml"
                                                                                                    Write(l("TeamRoom'Add"));

            
            #line default
            #line hidden
            WriteLiteral("</a>\r\n");

            WriteLiteral("\t</div>\r\n");

            WriteLiteral("\t");

            
            #line 8 "..\..\Views\TeamRoom\lobby.cshtml"
Write(RenderGadgetByProfilePath("/Widgets/Lists/MyHomeTeamRoomsList", null));

            
            #line default
            #line hidden
            WriteLiteral("\r\n");

            WriteLiteral("</div>\r\n\r\n");

            WriteLiteral("<script>\r\n\tV1Next.entryPoints.TeamRoom.configureLobby();\r\n\t(function() {\r\n\t" +
                "\tplanningRoomOptions = {\r\n\t\t\taddButton: $(\'a.add-planning-room\'),\r\n\t\t\tcre" +
                "ateRoomUrl: ");

            
            #line 37 "..\..\Views\TeamRoom\lobby.cshtml"
                   Write(json(Url.Action("Create", "PlanningRoom")));

            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\tnewRoomUrl: ");

            
            #line 38 "..\..\Views\TeamRoom\lobby.cshtml"
                 Write(json(Url.Action("New", "PlanningRoom")));

            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\ttitle: \'");

            
            #line 39 "..\..\Views\TeamRoom\lobby.cshtml"
               Write(l("Title`PlanningRoom`Add"));

            
            #line default
            #line hidden
            WriteLiteral("\'\r\n\t\t}\r\n\t\tplanningRoomLobby = new V1Next.entryPoints.RoomLobby(planningRoomOp" +
                "tions);\r\n\t})();\r\n</script>\r\n");

        }
    }
}
#pragma warning restore 1591
