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
    
    [PageVirtualPath("~/Views/PlanningRoom/ConfigurePanels.cshtml")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    public class _Views_PlanningRoom_ConfigurePanels_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_PlanningRoom_ConfigurePanels_cshtml() {
        }
        public override void Execute() {

 
var planningRoomOid = (string) ViewData["planningRoomOid"];
var panelInstallation = (PanelInstallationViewModel)ViewData["panelInstallation"];
var analyticsViewable = (bool)ViewData["analyticsViewable"];

WriteLiteral("\r\n\r\n<link");

WriteLiteral(" rel=\"uninstall-panel\"");

WriteAttribute("href", Tuple.Create(" href=\"", 273), Tuple.Create("\"", 339)
            
            #nullable restore
#line 15 "..\..\Areas\PlanningRoom\Views\PlanningRoom\ConfigurePanels.cshtml"
, Tuple.Create(Tuple.Create("", 280), Tuple.Create<System.Object, System.Int32>(Url.Action("UninstallPanel", new{ planningRoomOid }) 
            
            #line default
            #line hidden
            #nullable disable
, 280), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"install-panel\"");

WriteAttribute("href", Tuple.Create(" href=\"", 368), Tuple.Create("\"", 432)
            
            #nullable restore
#line 16 "..\..\Areas\PlanningRoom\Views\PlanningRoom\ConfigurePanels.cshtml"
, Tuple.Create(Tuple.Create("", 375), Tuple.Create<System.Object, System.Int32>(Url.Action("InstallPanel", new{ planningRoomOid }) 
            
            #line default
            #line hidden
            #nullable disable
, 375), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"configure-panel\"");

WriteAttribute("href", Tuple.Create(" href=\"", 463), Tuple.Create("\"", 537)
            
            #nullable restore
#line 17 "..\..\Areas\PlanningRoom\Views\PlanningRoom\ConfigurePanels.cshtml"
, Tuple.Create(Tuple.Create("", 470), Tuple.Create<System.Object, System.Int32>(Url.Action("Edit", "Panel", new{ panelOid = planningRoomOid }) 
            
            #line default
            #line hidden
            #nullable disable
, 470), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"get-panel\"");

WriteAttribute("href", Tuple.Create(" href=\"", 562), Tuple.Create("\"", 622)
            
            #nullable restore
#line 18 "..\..\Areas\PlanningRoom\Views\PlanningRoom\ConfigurePanels.cshtml"
, Tuple.Create(Tuple.Create("", 569), Tuple.Create<System.Object, System.Int32>(Url.Action("GetPanel", new{ planningRoomOid }) 
            
            #line default
            #line hidden
            #nullable disable
, 569), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"order\"");

WriteAttribute("href", Tuple.Create(" href=\"", 643), Tuple.Create("\"", 703)
            
            #nullable restore
#line 19 "..\..\Areas\PlanningRoom\Views\PlanningRoom\ConfigurePanels.cshtml"
, Tuple.Create(Tuple.Create("", 650), Tuple.Create<System.Object, System.Int32>(Url.Action("SetOrder", new{ planningRoomOid }) 
            
            #line default
            #line hidden
            #nullable disable
, 650), false)
);

WriteLiteral(">\r\n\r\n<div");

WriteLiteral(" id=\"configure-panels\"");

WriteLiteral(" class=\"configurator\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" id=\"plugins\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"panel-grid\"");

WriteLiteral(">\r\n\t\t\t<h3>\r\n\t\t\t\t<span");

WriteLiteral(" class=\"icon star\"");

WriteLiteral("></span>");

                                 Write(l("PlanningRoom'InstalledPanels"));

WriteLiteral("\r\n\t\t\t</h3>\r\n\t\t\t<ul");

WriteLiteral(" class=\"installed-plugins\"");

WriteLiteral(">\r\n\t\t\t</ul>\r\n\t\t</div>\r\n\t\t<div");

WriteLiteral(" class=\"panel-grid\"");

WriteLiteral(">\r\n\t\t\t<h3>\r\n\t\t\t\t<span");

WriteLiteral(" class=\"icon plus\"");

WriteLiteral("></span>");

                                Write(l("PlanningRoom'AvailablePanels"));

WriteLiteral("\r\n\t\t\t</h3>\r\n\t\t\t<ul");

WriteLiteral(" class=\"available-plugins\"");

WriteLiteral(">\r\n\r\n\t\t\t</ul>\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n\r\n");

 using(Html.RegisterIsolatedScript(ScriptSite)) { 

WriteLiteral("\t");

WriteLiteral("\r\n\tV1Next.entryPoints.PlanningRoom.ConfigurePanels.initialize(");

      Write(json(panelInstallation));

WriteLiteral(");\r\n\t");

WriteLiteral("\r\n");

 } 
        }
    }
}
#pragma warning restore 1591
