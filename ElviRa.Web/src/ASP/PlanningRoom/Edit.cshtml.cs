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

    #line 1 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System
    
    #line default
    #line hidden
    ;
    
    #line 2 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Collections.Generic
    
    #line default
    #line hidden
    ;
    
    #line 3 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Linq
    
    #line default
    #line hidden
    ;
    
    #line 4 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Web
    
    #line default
    #line hidden
    ;
    
    #line 5 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Web.Mvc
    
    #line default
    #line hidden
    ;
    
    #line 6 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Web.Mvc.Ajax
    
    #line default
    #line hidden
    ;
    
    #line 7 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Web.Mvc.Ajax
    
    #line default
    #line hidden
    ;
    
    #line 8 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 9 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 10 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 11 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 12 "..\..\Views\PlanningRoom\Edit.cshtml"
    
    #line default
    #line hidden
    
    #line 13 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Web.Routing
    
    #line default
    #line hidden
    ;
    
    #line 14 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Web.Security
    
    #line default
    #line hidden
    ;
    
    #line 15 "..\..\Views\PlanningRoom\Edit.cshtml"
    using System.Web.UI
    
    #line default
    #line hidden
    ;
    
    #line 16 "..\..\Views\PlanningRoom\Edit.cshtml"
    using ElviRa.Utility
    
    #line default
    #line hidden
    ;
    
    #line 17 "..\..\Views\PlanningRoom\Edit.cshtml"
    using ElviRa.Web
    
    #line default
    #line hidden
    ;
    
    #line 18 "..\..\Views\PlanningRoom\Edit.cshtml"
    using ElviRa.Web.Models
    
    #line default
    #line hidden
    ;
    
    #line 19 "..\..\Views\PlanningRoom\Edit.cshtml"
    using ElviRa.Web.Util
    
    #line default
    #line hidden
    ;
    
    #line 21 "..\..\Views\PlanningRoom\Edit.cshtml"
    using ElviRa.Web.Views
    
    #line default
    #line hidden
    ;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/PlanningRoom/Edit.cshtml")]
    public class _Views_PlanningRoom_Edit_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
public override void Execute()
{

WriteLiteral("\r\n");

#line 3 "..\..\Views\PlanningRoom\Edit.cshtml"

    Layout = "~/Views/Shared/html.cshtml";

#line default
#line hidden
    
    #line 4 "..\..\Views\PlanningRoom\Edit.cshtml"
    var room = (PlanningRoomDTO)ViewData["room"];

#line default
#line hidden
    
    #line 5 "..\..\Views\PlanningRoom\Edit.cshtml"
    Page.Title = l("PlanningRoom'Configure'Title'" + room.Name) + " " + l("PageTitleSuffix");

#line default
#line hidden
WriteLiteral("\r\n\r\n");


DefineSection("header", () => {

WriteLiteral("\r\n  <link");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 280), Tuple.Create("\"", 317)
            
            #line 6 "..\..\Views\PlanningRoom\Edit.cshtml"
, Tuple.Create(Tuple.Create("", 287), Tuple.Create<System.Object, System.Int32>(style("jquery-ui.custom.css")
            
            #line default
            #line hidden
, 287), false)
);

WriteLiteral(">\r\n  <link");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 361), Tuple.Create("\"", 389)
            
            #line 7 "..\..\Views\PlanningRoom\Edit.cshtml"
, Tuple.Create(Tuple.Create("", 368), Tuple.Create<System.Object, System.Int32>(style("phoenix.css")
            
            #line default
            #line hidden
, 368), false)
);

WriteLiteral(">\r\n  <link");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 433), Tuple.Create("\"", 477)
            
            #line 8 "..\..\Views\PlanningRoom\Edit.cshtml"
, Tuple.Create(Tuple.Create("", 440), Tuple.Create<System.Object, System.Int32>(style("planning-room-configure.css")
            
            #line default
            #line hidden
, 440), false)
);

WriteLiteral(">\r\n  <link");

WriteLiteral(" rel=\"assign_mascot_url\"");

WriteAttribute("href", Tuple.Create(" href=\"", 512), Tuple.Create("\"", 564)
            
            #line 9 "..\..\Views\PlanningRoom\Edit.cshtml"
, Tuple.Create(Tuple.Create("", 519), Tuple.Create<System.Object, System.Int32>(Url.Action("AssignMascot", new { room = room.ID })
            
            #line default
            #line hidden
, 519), false)
);

WriteLiteral(">\r\n  <!-- would be nice not to have this in the head -->\r\n");

WriteLiteral("  ");

            
            #line 11 "..\..\Views\PlanningRoom\Edit.cshtml"
Write(FormatScriptWithTag("V1Next.Common.SvgBundle(#)", SvgBundlePath));

            
            #line default
            #line hidden
WriteLiteral("\r\n");


});

WriteLiteral("\r\n");


DefineSection("foot", () => {

WriteLiteral("\r\n");

            
            #line 16 "..\..\Views\PlanningRoom\Edit.cshtml"
     ScriptSite.Uses("V1.PlanningRoom");

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 19 "..\..\Views\PlanningRoom\Edit.cshtml"
using (Html.RegisterIsolatedScript(ScriptSite)) {

            
            #line default
            #line hidden
WriteLiteral("\t\t");

WriteLiteral("\r\n\t\tV1.PlanningRoom.ConfigureEdit();\r\n\t\t");

WriteLiteral("\r\n");


#line 22 "..\..\Views\PlanningRoom\Edit.cshtml"
}

#line default
#line hidden

});

WriteLiteral("\r\n<div");

WriteLiteral(" class=\"main planningroom\"");

WriteLiteral(">\r\n");

            
            #line 24 "..\..\Views\PlanningRoom\Edit.cshtml"
Html.RenderAction("PlanningRoom", "UtilityBar");

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\t<div");

WriteLiteral(" id=\"room\"");

WriteLiteral(" class=\"edit-room\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"configuration-wrapper\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"navigation\"");

WriteLiteral(">\r\n\t\t\t\t<a\r\n\t\t\t\t\tdata-trackingid=\"room-edit-config-properties\"\r\n\t\t\t\t\tclass=\"conf" +
"igurator-link\" href=\"#/configure/properties\" data-section-url=\"");

            
            #line 31 "..\..\Views\PlanningRoom\Edit.cshtml"
                                                                                                               Write(Url.Action("ConfigureProperties", new { room = room.ID }));

            
            #line default
            #line hidden
WriteLiteral("\">");

            
            #line 31 "..\..\Views\PlanningRoom\Edit.cshtml"
                                                                                                                                                                                              Write(l("PlanningRoom'Configure'Sections'Properties"));

            
            #line default
            #line hidden
WriteLiteral("</a>\r\n\t\t\t\t<a\r\n\t\t\t\t\tdata-trackingid=\"room-edit-config-mascot\"\r\n\t\t\t\t\tclass=\"con" +
"figurator-link\" href=\"#/configure/mascot\" data-section-url=\"");

            
            #line 34 "..\..\Views\PlanningRoom\Edit.cshtml"
                                                                                                            Write(Url.Action("ConfigureMascot", new { room = room.ID }));

            
            #line default
            #line hidden
WriteLiteral("\">");

            
            #line 34 "..\..\Views\PlanningRoom\Edit.cshtml"
                                                                                                                                                                               Write(l("PlanningRoom'Configure'Sections'Mascot"));

            
            #line default
            #line hidden
WriteLiteral("</a>\r\n\t\t\t\t<a\r\n\t\t\t\t\tdata-trackingid=\"room-edit-config-members\"\r\n\t\t\t\t\tclass=\"" +
"configurator-link\" href=\"#/configure/members\" data-section-url=\"");

            
            #line 37 "..\..\Views\PlanningRoom\Edit.cshtml"
                                                                                                              Write(Url.Action("ConfigureMembers", new { room = room.ID }));

            
            #line default
            #line hidden
WriteLiteral("\">");

            
            #line 37 "..\..\Views\PlanningRoom\Edit.cshtml"
                                                                                                                                                                                   Write(l("PlanningRoom'Configure'Sections'Membership"));

            
            #line default
            #line hidden
WriteLiteral("</a>\r\n\t\t\t\t<a\r\n\t\t\t\t\tdata-trackingid=\"room-edit-config-panels\"\r\n\t\t\t\t\tclass=\"c" +
"onfigurator-link\" href=\"#/configure/panels\" data-section-url=\"");

            
            #line 40 "..\..\Views\PlanningRoom\Edit.cshtml"
                                                                                                             Write(Url.Action("ConfigurePanels", new { room = room.OidToken }));

            
            #line default
            #line hidden
WriteLiteral("\">");

            
            #line 40 "..\..\Views\PlanningRoom\Edit.cshtml"
                                                                                                                                                                               Write(l("PlanningRoom'Configure'Sections'Panels"));

            
            #line default
            #line hidden
WriteLiteral("</a>\r\n\t\t\t\t<a\r\n\t\t\t\t\tdata-trackingid=\"room-edit-leave\"\r\n\t\t\t\t\tclass=\"back" +
"-link flex items-center\" href=\"#/back\" data-section-url=\"");

            
            #line 43 "..\..\Views\PlanningRoom\Edit.cshtml"
                                                                                                        Write(Url.Action("Show", new { room = room.ID }));

            
            #line default
            #line hidden
WriteLiteral("\">\r\n");

WriteLiteral("\t\t\t\t\t");

            
            #line 44 "..\..\Views\PlanningRoom\Edit.cshtml"
Write(Html.Partial("_icon", new IconModel("chevron", "Back", "left-chevron")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t<span>");

            
            #line 45 "..\..\Views\PlanningRoom\Edit.cshtml"
Write(l("PlanningRoom'Configure'Back"));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t\t</a>\r\n\t\t\t</div>\r\n\t\t\t<div");

WriteLiteral(" class=\"configurator\"");

WriteLiteral(">\r\n\r\n\t\t\t</div>\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n");

        }
    }
}
#pragma warning restore 1591
