namespace ASP {
    using System;
    using System.Collections.Generic;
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
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Controls;
    using ElviRa.Web.Util;
    using ElviRa.Web.Visibility;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/PlanningRoom/dropdowns.cshtml")]
    public class _Views_PlanningRoom_dropdowns_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public override void Execute() {

            
            #line 7 "..\..\Views\PlanningRoom\dropdowns.cshtml"
    
    IEnumerable<ElviRa.Web.Models.Program> programs = (IEnumerable<ElviRa.Web.Models.Program>)ViewData["programs"];
    string currentProgram = (string)ViewData["currentProgram"];
    IEnumerable<ElviRa.Web.Models.Schedule> schedules = (IEnumerable<ElviRa.Web.Models.Schedule>)ViewData["schedules"];
    string currentSchedule = (string)ViewData["currentSchedule"];
    IEnumerable<ElviRa.Web.Models.StrategicTheme> strategicThemes = (IEnumerable<ElviRa.Web.Models.StrategicTheme>)ViewData["strategicThemes"];
    string currentStrategicTheme = (string)ViewData["currentStrategicTheme"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 14 "..\..\Views\PlanningRoom\dropdowns.cshtml"
 if (schedules != null) {

            
            #line default
            #line hidden
WriteLiteral("\t<div");

WriteLiteral(" id=\"schedule-filter\"");

WriteLiteral(" class=\"filter\"");

WriteLiteral(">\r\n\t\t<label");

WriteLiteral(" class=\"schedule\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 17 "..\..\Views\PlanningRoom\dropdowns.cshtml"
Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("schedule", "", "asset-icon")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t<span>\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 19 "..\..\Views\PlanningRoom\dropdowns.cshtml"
            Write(l("AttributeDefinition'ID'Schedule"));

            
            #line default
            #line hidden
WriteLiteral(":\r\n\t\t\t</span>\r\n\t\t</label>\r\n\t\t<select");

WriteLiteral(" name=\"schedule\"");

WriteLiteral(" ");

            
            #line 21 "..\..\Views\PlanningRoom\dropdowns.cshtml"
   Write(Html.Raw(track(currentSchedule)));

            
            #line default
            #line hidden
WriteLiteral(">\r\n\t\t\t<option");

WriteLiteral(" value=\"\"");

WriteAttribute("selected", Tuple.Create(" selected=\"", 741), Tuple.Create("\"", 792)
            
            #line 22 "..\..\Views\PlanningRoom\dropdowns.cshtml"
, Tuple.Create(Tuple.Create("", 752), Tuple.Create<System.Object, System.Int32>(String.IsNullOrEmpty(currentSchedule)
            
            #line default
            #line hidden
, 752), false)
);

WriteLiteral(">");

            
            #line 22 "..\..\Views\PlanningRoom\dropdowns.cshtml"
                                                                                                    Write(l("PlanningRoom'Configure'PleaseSelectSchedule"));

            
            #line default
            #line hidden
WriteLiteral("</option>\r\n");

            
            #line 23 "..\..\Views\PlanningRoom\dropdowns.cshtml"
			foreach (ElviRa.Web.Models.Schedule schedule in schedules) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<option");

WriteAttribute("value", Tuple.Create(" value=\"", 912), Tuple.Create("\"", 933)
            
            #line 24 "..\..\Views\PlanningRoom\dropdowns.cshtml"
, Tuple.Create(Tuple.Create("", 920), Tuple.Create<System.Object, System.Int32>(schedule.Oid
            
            #line default
            #line hidden
, 920), false)
);

WriteAttribute("selected", Tuple.Create(" selected=\"", 934), Tuple.Create("\"", 979)
            
            #line 24 "..\..\Views\PlanningRoom\dropdowns.cshtml"
              , Tuple.Create(Tuple.Create("", 945), Tuple.Create<System.Object, System.Int32>((currentSchedule == schedule.Oid)
            
            #line default
            #line hidden
, 945), false)
);

WriteLiteral(">");

            
            #line 24 "..\..\Views\PlanningRoom\dropdowns.cshtml"
                                                                                                                           Write(schedule.Name);

            
            #line default
            #line hidden
WriteLiteral("</option>\r\n");

            
            #line 25 "..\..\Views\PlanningRoom\dropdowns.cshtml"
			}

            
            #line default
            #line hidden
WriteLiteral("\t\t</select>\r\n\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

            
            #line 27 "..\..\Views\PlanningRoom\dropdowns.cshtml"
                                            Write(l("PlanningRoom'Configure'ScheduleDescription"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t</div>\r\n");

            
            #line 29 "..\..\Views\PlanningRoom\dropdowns.cshtml"
}

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 31 "..\..\Views\PlanningRoom\dropdowns.cshtml"
 if (programs != null) {

            
            #line default
            #line hidden
WriteLiteral("\t<div");

WriteLiteral(" id=\"program-filter\"");

WriteLiteral(" class=\"filter\"");

WriteLiteral(">\r\n\t\t<label");

WriteLiteral(" class=\"program\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 34 "..\..\Views\PlanningRoom\dropdowns.cshtml"
Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("program", "", "asset-icon")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t<span>\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 36 "..\..\Views\PlanningRoom\dropdowns.cshtml"
            Write(l("AttributeDefinition'ID'ScopeLabel"));

            
            #line default
            #line hidden
WriteLiteral(":\r\n\t\t\t</span>\r\n\t\t</label>\r\n\t\t<select");

WriteLiteral(" name=\"program\"");

WriteLiteral(" ");

            
            #line 38 "..\..\Views\PlanningRoom\dropdowns.cshtml"
     Write(Html.Raw(track(currentProgram)));

            
            #line default
            #line hidden
WriteLiteral(">\r\n\t\t\t<option");

WriteLiteral(" value=\"\"");

WriteAttribute("selected", Tuple.Create(" selected=\"", 1450), Tuple.Create("\"", 1500)
            
            #line 39 "..\..\Views\PlanningRoom\dropdowns.cshtml"
, Tuple.Create(Tuple.Create("", 1461), Tuple.Create<System.Object, System.Int32>(String.IsNullOrEmpty(currentProgram)
            
            #line default
            #line hidden
, 1461), false)
);

WriteLiteral(">");

            
            #line 39 "..\..\Views\PlanningRoom\dropdowns.cshtml"
                                                                                                Write(l("RowName'All"));

            
            #line default
            #line hidden
WriteLiteral("</option>\r\n");

            
            #line 40 "..\..\Views\PlanningRoom\dropdowns.cshtml"
			foreach (ElviRa.Web.Models.Program program in programs) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<option");

WriteAttribute("value", Tuple.Create(" value=\"", 1586), Tuple.Create("\"", 1606)
            
            #line 41 "..\..\Views\PlanningRoom\dropdowns.cshtml"
, Tuple.Create(Tuple.Create("", 1594), Tuple.Create<System.Object, System.Int32>(program.Oid
            
            #line default
            #line hidden
, 1594), false)
);

WriteAttribute("selected", Tuple.Create(" selected=\"", 1607), Tuple.Create("\"", 1650)
            
            #line 41 "..\..\Views\PlanningRoom\dropdowns.cshtml"
                 , Tuple.Create(Tuple.Create("", 1618), Tuple.Create<System.Object, System.Int32>((currentProgram == program.Oid)
            
            #line default
            #line hidden
, 1618), false)
);

WriteLiteral(">");

            
            #line 41 "..\..\Views\PlanningRoom\dropdowns.cshtml"
                                                                                                                  Write(program.Name);

            
            #line default
            #line hidden
WriteLiteral("</option>\r\n");

            
            #line 42 "..\..\Views\PlanningRoom\dropdowns.cshtml"
			}

            
            #line default
            #line hidden
WriteLiteral("\t\t</select>\r\n\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

            
            #line 44 "..\..\Views\PlanningRoom\dropdowns.cshtml"
                                            Write(l("PlanningRoom'Configure'ProgramDescription"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t</div>\r\n");

            
            #line 46 "..\..\Views\PlanningRoom\dropdowns.cshtml"
}

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 48 "..\..\Views\PlanningRoom\dropdowns.cshtml"
 if (strategicThemes != null) {

            
            #line default
            #line hidden
WriteLiteral("\t<div");

WriteLiteral(" id=\"strategicTheme-filter\"");

WriteLiteral(" class=\"filter\"");

WriteLiteral(">\r\n\t\t<label");

WriteLiteral(" class=\"strategic-theme\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 51 "..\..\Views\PlanningRoom\dropdowns.cshtml"
Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("strategic-theme", "", "asset-icon")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t<span>\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 53 "..\..\Views\PlanningRoom\dropdowns.cshtml"
            Write(l("StrategicTheme"));

            
            #line default
            #line hidden
WriteLiteral(":\r\n\t\t\t</span>\r\n\t\t</label>\r\n\t\t<select");

WriteLiteral(" name=\"strategicTheme\"");

WriteLiteral(" ");

            
            #line 55 "..\..\Views\PlanningRoom\dropdowns.cshtml"
             Write(Html.Raw(track(currentStrategicTheme)));

            
            #line default
            #line hidden
WriteLiteral(">\r\n\t\t\t<option");

WriteLiteral(" value=\"\"");

WriteAttribute("selected", Tuple.Create(" selected=\"", 2144), Tuple.Create("\"", 2201)
            
            #line 56 "..\..\Views\PlanningRoom\dropdowns.cshtml"
, Tuple.Create(Tuple.Create("", 2155), Tuple.Create<System.Object, System.Int32>(String.IsNullOrEmpty(currentStrategicTheme)
            
            #line default
            #line hidden
, 2155), false)
);

WriteLiteral(">");

            
            #line 56 "..\..\Views\PlanningRoom\dropdowns.cshtml"
                                                                                                          Write(l("RowName'All"));

            
            #line default
            #line hidden
WriteLiteral("</option>\r\n");

            
            #line 57 "..\..\Views\PlanningRoom\dropdowns.cshtml"
			foreach (ElviRa.Web.Models.StrategicTheme themes in strategicThemes) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<option");

WriteAttribute("value", Tuple.Create(" value=\"", 2301), Tuple.Create("\"", 2328)
            
            #line 58 "..\..\Views\PlanningRoom\dropdowns.cshtml"
, Tuple.Create(Tuple.Create("", 2309), Tuple.Create<System.Object, System.Int32>(themes.Oid
            
            #line default
            #line hidden
, 2309), false)
);

WriteAttribute("selected", Tuple.Create(" selected=\"", 2329), Tuple.Create("\"", 2386)
            
            #line 58 "..\..\Views\PlanningRoom\dropdowns.cshtml"
            , Tuple.Create(Tuple.Create("", 2340), Tuple.Create<System.Object, System.Int32>((currentStrategicTheme == themes.Oid)
            
            #line default
            #line hidden
, 2340), false)
);

WriteLiteral(">");

            
            #line 58 "..\..\Views\PlanningRoom\dropdowns.cshtml"
                                                                                                                        Write(themes.Name);

            
            #line default
            #line hidden
WriteLiteral("</option>\r\n");

            
            #line 59 "..\..\Views\PlanningRoom\dropdowns.cshtml"
			}

            
            #line default
            #line hidden
WriteLiteral("\t\t</select>\r\n\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

            
            #line 61 "..\..\Views\PlanningRoom\dropdowns.cshtml"
                                            Write(l("PlanningRoom'Configure'StrategicThemeDescription"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t</div>\r\n");

            
            #line 63 "..\..\Views\PlanningRoom\dropdowns.cshtml"
}

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
