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
    using ElviRa.Web.Models.PlanningRoom;
    using ElviRa.Web.Util;
    
    [PageVirtualPath("~/Views/PlanningRoom/ConfigureProperties.cshtml")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    public class _Views_PlanningRoom_ConfigureProperties_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_PlanningRoom_ConfigureProperties_cshtml() {
        }
        public override void Execute() {

 
var planningRoomSummary = (PlanningRoomSummaryViewModel) ViewData["planningRoomSummary"];

WriteLiteral("\r\n\r\n<h3>");

Write(Html.Raw(l("PlanningRoom'Configure'Properties'Title")));

WriteLiteral("</h3>\r\n<div");

WriteLiteral(" id=\"planningRoom_properties_configurator\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"intro\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

    Write(Html.Raw(l("PlanningRoom'Configure'Properties'Intro'Body")));

WriteLiteral("\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"property-group\"");

WriteLiteral(">\r\n\t\t<form");

WriteLiteral(" id=\"edit\"");

WriteLiteral(" name=\"edit\"");

WriteLiteral(" method=\"post\"");

WriteAttribute("action", Tuple.Create(" action=\"", 412), Tuple.Create("\"", 479)
            
            #nullable restore
#line 14 "..\..\Areas\PlanningRoom\Views\PlanningRoom\ConfigureProperties.cshtml"
, Tuple.Create(Tuple.Create("", 421), Tuple.Create<System.Object, System.Int32>(Url.Action("Update", new{oid = planningRoomSummary.ID}) 
            
            #line default
            #line hidden
            #nullable disable
, 421), false)
);

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" id=\"configure_planningRoom\"");

WriteLiteral(">\r\n\t\t\t\t<div");

WriteLiteral(" class=\"title-group property-group\"");

WriteLiteral(">\r\n\t\t\t\t\t<label");

WriteLiteral(" name=\"title_label\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t");

Write(l("ColumnHeading'Title"));

WriteLiteral(": <span");

WriteLiteral(" class=\"required\"");

WriteLiteral(">*</span>\r\n\t\t\t\t\t</label>\r\n\t\t\t\t\t<input");

WriteLiteral(" type=\"text\"");

WriteLiteral(" name=\"name\"");

WriteLiteral(" id=\"name\"");

WriteAttribute("value", Tuple.Create(" value=\"", 726), Tuple.Create("\"", 760)
            
            #nullable restore
#line 26 "..\..\Areas\PlanningRoom\Views\PlanningRoom\ConfigureProperties.cshtml"
, Tuple.Create(Tuple.Create("", 734), Tuple.Create<System.Object, System.Int32>(planningRoomSummary.Title
            
            #line default
            #line hidden
            #nullable disable
, 734), false)
);

WriteLiteral(" ");

Write(Html.Raw(track(planningRoomSummary.Title)));

WriteLiteral(" autocomplete=\"off\" />\r\n\t\t\t\t</div>\r\n\t\t\t\t<div");

WriteLiteral(" class=\"property-group\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

   Write(Html.Partial("_scope-filter", new ViewDataDictionary{ {"planningRoomSummary", planningRoomSummary}}));

WriteLiteral("\r\n\t\t\t\t</div>\r\n\t\t\t\t<div");

WriteLiteral(" class=\"description-group\"");

WriteLiteral(">\r\n\t\t\t\t\t<label");

WriteLiteral(" name=\"description_label\"");

WriteLiteral(" for=\"description\"");

WriteLiteral(">");

                                          Write(l("ColumnHeading'Description"));

WriteLiteral(":</label>\r\n\t\t\t\t\t<textarea");

WriteLiteral(" name=\"description\"");

WriteLiteral(" id=\"planning-room-description\"");

WriteLiteral(" ");

                                                                                                                  Write(Html.Raw(track(planningRoomSummary.Description)));

WriteLiteral(">");

                                                                                                                                                                                         Write(planningRoomSummary.Description);

WriteLiteral("</textarea>\r\n\t\t\t\t</div>\r\n\t\t\t\t<div");

WriteLiteral(" class=\"property-group action\"");

WriteLiteral(">\r\n\t\t\t\t\t<button");

WriteLiteral(" id=\"save\"");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(">");

                                         Write(l("Button'Save"));

WriteLiteral("</button>\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n\t\t</form>\r\n\t</div>\r\n</div>\r\n\r\n");

 using(Html.RegisterIsolatedScript(ScriptSite)) { 

WriteLiteral("\t");

WriteLiteral("\r\n\tV1Next.entryPoints.PlanningRoom.ConfigureProperties({\r\n\t\tform:\'form#edit\'" +
",\r\n\t\telementToBlock:\'#planningRoom_properties_configurator\',\r\n\t\tsearchUrl:\'");

Write(Url.Action("Search", "Mention"));

WriteLiteral("\',\r\n\t\tmentionUrl:\'");

Write(Url.Action("ThreadedBaseAsset", "Mention"));

WriteLiteral("\',\r\n\t\tcssUrl: \'");

    Write(ElviRa.Web.Helpers.PathHelpers.CssPath("tinymce_overrides.css"));

WriteLiteral("\',\r\n\t});\r\n\t");

WriteLiteral("\r\n");

 } 
        }
    }
}
#pragma warning restore 1591
