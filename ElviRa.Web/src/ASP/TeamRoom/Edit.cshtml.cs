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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/Edit.cshtml")]
    public class _Views_TeamRoom_Edit_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_TeamRoom_Edit_cshtml()
        {
        }

        public override void Execute()
        {
            Layout = "~/Views/Shared/html.cshtml";
            ElviRa.Web.Models.TeamRoom.TeamRoomSummaryViewModel teamRoomSummary = (ElviRa.Web.Models.TeamRoom.TeamRoomSummaryViewModel)((System.Web.Mvc.ViewDataDictionary)(ViewData))["teamRoomSummary"];
            
            Page.Title = l("TeamRoom'Configure'Title'" + teamRoomSummary.Title) + " " + l("PageTitleSuffix");

            WriteLiteral("\r\n\r\n");

            
            #line 4 "..\..\Views\TeamRoom\Edit.cshtml"
 			ScriptSite.Uses("V1.AssetLookup");

            
            #line default
            #line hidden
            WriteLiteral("\r\n\r\n");


            DefineSection("header", () =>
            {

                WriteLiteral("\r\n\t<link");

                WriteLiteral(" type=\"text/css\"");

                WriteLiteral(" rel=\"stylesheet\"");

                WriteAttribute("href", Tuple.Create(" href=\"", 331), Tuple.Create("\"", 368)
                          , Tuple.Create(Tuple.Create("", 338), Tuple.Create<System.Object, System.Int32>(style("jquery-ui.custom.css")
                    , 338), false)
                );

                WriteLiteral(">\r\n\t<link");

                WriteLiteral(" type=\"text/css\"");

                WriteLiteral(" rel=\"stylesheet\"");

                WriteAttribute("href", Tuple.Create(" href=\"", 411), Tuple.Create("\"", 439)
                          , Tuple.Create(Tuple.Create("", 418), Tuple.Create<System.Object, System.Int32>(style("phoenix.css")
                    , 418), false)
                );

                WriteLiteral(">\r\n\t<link");

                WriteLiteral(" type=\"text/css\"");

                WriteLiteral(" rel=\"stylesheet\"");

                WriteAttribute("href", Tuple.Create(" href=\"", 482), Tuple.Create("\"", 521)
                          , Tuple.Create(Tuple.Create("", 489), Tuple.Create<System.Object, System.Int32>(style("teamroom-configure.css")
                    , 489), false)
                );

                WriteLiteral(">\r\n\t<link");

                WriteLiteral(" rel=\"assign_mascot_url\"");

                WriteAttribute("href", Tuple.Create(" href=\"", 555), Tuple.Create("\"", 618)
                          , Tuple.Create(Tuple.Create("", 562), Tuple.Create<System.Object, System.Int32>(Url.Action("AssignMascot", new { id = teamRoomSummary.ID })
                    , 562), false)
                );

                WriteLiteral(">\r\n");

                WriteLiteral("\t");

                
                            #line 13 "..\..\Views\TeamRoom\Edit.cshtml"
      Write(FormatScriptWithTag("V1Next.Common.SvgBundle(#)", SvgBundlePath));

                
                #line default
                #line hidden

                WriteLiteral("\r\n");

            });

            WriteLiteral("\r\n\r\n");


            DefineSection("foot", () =>
            {

                WriteLiteral("\r\n\t<script");

                WriteLiteral(" type=\"text/javascript\"");

                WriteLiteral(">\r\n\t\tV1Next.entryPoints.TeamRoom.configureLobby();\r\n\r\n\t\t" +
                    "var initialData = {\r\n\t\t\tproperties: {\r\n\t\t\t\ttitle: ");

                Write(json(l("TeamRoom'Configure'Sections'Properties")));

                WriteLiteral(",\r\n\t\t\t\thref: ");

                Write(json(Url.Action("ConfigureProperties", new { id = teamRoomSummary.ID })));

                WriteLiteral(",\r\n\t\t\t},\r\n\t\t\tpanels: {\r\n\t\t\t\ttitle: ");

                Write(json(l("TeamRoom'Configure'Sections'Panels")));

                WriteLiteral(",\r\n\t\t\t\thref: ");

                Write(json(Url.Action("ConfigurePanels", new { roomcontext = teamRoomSummary.OidToken })));

                WriteLiteral(",\r\n\t\t\t},\r\n\t\t\tplugins: {\r\n\t\t\t\ttitle: ");

                Write(json(l("TeamRoom'Configure'Sections'Plugins")));

                WriteLiteral(",\r\n\t\t\t\thref: ");

                Write(json(Url.Action("ConfigurePlugins", new { id = teamRoomSummary.ID })));

                WriteLiteral(",\r\n\t\t\t},\r\n\t\t\tmascot: {\r\n\t\t\t\ttitle: ");

                Write(json(l("TeamRoom'Configure'Sections'Mascot")));

                WriteLiteral(",\r\n\t\t\t\thref: ");

                Write(json(Url.Action("ConfigureMascot", new { id = teamRoomSummary.ID })));

                WriteLiteral(",\r\n\t\t\t},\r\n\t\t\tmembership: {\r\n\t\t\t\ttitle: ");

                Write(json(l("TeamRoom'Configure'Sections'Membership")));

                WriteLiteral(",\r\n\t\t\t\thref: ");

                Write(json(Url.Action("ConfigureMembers", new { id = teamRoomSummary.ID })));

                WriteLiteral(",\r\n\t\t\t},\r\n\t\t\tcommitStream: {\r\n\t\t\t\ttitle: ");

                Write(json(l("CommitStream")));

                WriteLiteral(",\r\n\t\t\t\thref: ");

                Write(json(Url.Action("TeamRoomAdmin", "CommitStream", new { id = teamRoomSummary.ID })));

                WriteLiteral(",\r\n\t\t\t\tenabled: ");

                Write(json((bool)ViewData["commitStreamAvailable"]));

                WriteLiteral("\r\n\t\t\t},\r\n\t\t\tcommitStreamNew: {\r\n\t\t\t\ttitle: ");

                Write(json(l("CommitStreamNew")));

                WriteLiteral(",\r\n\t\t\t\thref: ");

                Write(json(Url.Action("TeamRoomAdmin", "CommitStreamNew", new { id = teamRoomSummary.ID })));

                WriteLiteral(",\r\n\t\t\t\tenabled: ");

                Write(json((bool)ViewData["commitStreamNewAvailable"]));

                WriteLiteral("\r\n\t\t\t},\r\n\t\t}\r\n\t\tV1Next.entryPoints.TeamRoom.configureNavigation(initi" +
                    "alData);\r\n\t</script>\r\n");

            });

            WriteLiteral("\r\n<div");

            WriteLiteral(" class=\"main teamroom\"");

            WriteLiteral(">\r\n");

            
             Html.RenderAction("TeamRoom", "UtilityBar"); 
            
            #line default
            #line hidden
            WriteLiteral("\r\n\t");

            WriteLiteral("<div");

            WriteLiteral(" id=\"room\"");

            WriteLiteral(" class=\"edit-room\"");

            WriteLiteral(">\r\n");

            WriteLiteral("\t\t");

            WriteLiteral("<div");

            WriteLiteral(" class=\"configure-header\"");

            WriteLiteral(">\r\n\t\t\t");

            WriteLiteral("<h2>Room Settings</h2>\r\n\t\t\t");

            WriteLiteral("<div");

            WriteLiteral(" class=\"actions teamroom-back standard-btn\"");

            WriteLiteral(" data-trackingid=\"teamroom-back\"");

            WriteLiteral(">\r\n\t\t\t\t");

            WriteLiteral("<a");

            WriteLiteral(" class=\"back-link flex items-center\"");

            WriteAttribute("href", Tuple.Create(" href=\"", 2503), Tuple.Create("\"", 2558)
            
            #line 82 "..\..\Views\TeamRoom\Edit.cshtml"
, Tuple.Create(Tuple.Create("", 2510), Tuple.Create<System.Object, System.Int32>(Url.Action("Show", new { id = teamRoomSummary.ID })
            
            #line default
            #line hidden
, 2510), false)
);

            WriteLiteral(">");

            
            #line 82 "..\..\Views\TeamRoom\Edit.cshtml"
                                                                                                  Write(l("TeamRoom'Configure'Back"));

            
            #line default
            #line hidden
            WriteLiteral("</a>\r\n\t\t\t");

            WriteLiteral("</div>\r\n\t\t");

            WriteLiteral("</div>\r\n\t\t");

            WriteLiteral("<div");

            WriteLiteral(" class=\"configuration-wrapper\"");

            WriteLiteral(">\r\n\t\t\t");

            WriteLiteral("<div");

            WriteLiteral(" id=\"configuration-tabs\"");

            WriteLiteral(" class=\"navigation\"");

            WriteLiteral(">\r\n\t\t\t");

            WriteLiteral("</div>\r\n\t\t\t");

            WriteLiteral("<div");

            WriteLiteral(" class=\"configurator\"");

            WriteLiteral(">\r\n\t\t\t");

            WriteLiteral("</div>\r\n\t\t");

            WriteLiteral("</div>\r\n\t");

            WriteLiteral("</div>\r\n");

            WriteLiteral("</div>\r\n");

        }
    }
}
#pragma warning restore 1591
