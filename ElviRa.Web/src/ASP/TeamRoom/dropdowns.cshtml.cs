#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc.Html;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPath("~/Views/TeamRoom/dropdowns.cshtml")]
    public class _Views_TeamRoom_dropdowns_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
public _Views_TeamRoom_dropdowns_cshtml()
        {
        }
        public override void Execute()
        {
  
    var programs = (IEnumerable<Program>)ViewData["programs"];
    string currentProgram = (string)ViewData["currentProgram"];
    IEnumerable<Schedule> schedules = (IEnumerable<Schedule>)ViewData["schedules"];
    IEnumerable<object> teams = (IEnumerable<object>)ViewData["teams"];
    IEnumerable<Scope> scopes = (IEnumerable<Scope>)ViewData["scopes"];
    string currentDefaultScope = (string)ViewData["currentDefaultScope"];
    string currentSchedule = (string)ViewData["currentSchedule"];
    string currentTeam = (string)ViewData["currentTeam"];
    bool filterByTeam = (bool)ViewData["filterByTeam"];
    IEnumerable<Member> members = (IEnumerable<Member>)ViewData["members"];
    bool isDefaultScopeClosed = (bool)ViewData["isDefaultScopeClosed"];

WriteLiteral("\r\n\r\n");

   if (schedules != null) { 
WriteLiteral("\t<div");

WriteLiteral(" id=\"schedule-filter\"");

WriteLiteral(" class=\"filter\"");

WriteLiteral(">\r\n\t\t<label");

WriteLiteral(" class=\"schedule\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

      Write(Html.Partial("_icon", new IconModel("schedule", "", "asset-icon")));

WriteLiteral("\r\n\t\t\t<span>\r\n");

WriteLiteral("\t\t\t\t");

          Write(l("AttributeDefinition'ID'Schedule"));

WriteLiteral(":\r\n\t\t\t</span>\r\n\t\t\t<span");

WriteLiteral(" class=\"required\"");

WriteLiteral(">*</span>\r\n\t\t</label>\r\n\t\t<select");

WriteLiteral(" name=\"schedule\"");

WriteLiteral(" ");

        Write(Html.Raw(track(currentSchedule)));

WriteLiteral(">\r\n\t\t\t<option");

WriteLiteral(" value=\"0\"");

WriteAttribute("selected", Tuple.Create(" selected=\"", 1081), Tuple.Create("\"", 1132)
, Tuple.Create(Tuple.Create("", 1092), Tuple.Create<System.Object, System.Int32>(string.IsNullOrEmpty(currentSchedule), 1092), false)
);

WriteLiteral(">");

        Write(l("TeamRoom'Configure'PleaseSelectSchedule"));

WriteLiteral("</option>\r\n");

             foreach (var schedule in schedules) { 
WriteLiteral("\t\t\t\t<option");

WriteAttribute("value", Tuple.Create(" value=\"", 1248), Tuple.Create("\"", 1269)
, Tuple.Create(Tuple.Create("", 1256), Tuple.Create<System.Object, System.Int32>(schedule.Oid, 1256), false)
);

WriteAttribute("selected", Tuple.Create(" selected=\"", 1270), Tuple.Create("\"", 1315)
, Tuple.Create(Tuple.Create("", 1281), Tuple.Create<System.Object, System.Int32>((currentSchedule == schedule.Oid), 1281), false)
);

WriteLiteral(">");

            Write(schedule.Name);

WriteLiteral("</option>\r\n");

            }

WriteLiteral("\t\t</select>\r\n\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

        Write(l("TeamRoom'Configure'ScheduleDescription"));

WriteLiteral("</div>\r\n\t</div>\r\n");

    }

WriteLiteral("\r\n");

   if (programs != null) { 
WriteLiteral("\t<div");

WriteLiteral(" id=\"program-filter\"");

WriteLiteral(" class=\"filter\"");

WriteLiteral(">\r\n\t\t<label");

WriteLiteral(" class=\"program\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

      Write(Html.Partial("_icon", new IconModel("program", "", "asset-icon")));

WriteLiteral("\r\n\t\t\t<span>\r\n");

WriteLiteral("\t\t\t\t");

          Write(l("AttributeDefinition'ID'ScopeLabel"));

WriteLiteral(":\r\n\t\t\t</span>\r\n\t\t</label>\r\n\t\t<select");

WriteLiteral(" name=\"program\"");

WriteLiteral(" ");

        Write(Html.Raw(track(currentProgram)));

WriteLiteral(">\r\n\t\t\t<option");

WriteLiteral(" value=\"\"");

WriteAttribute("selected", Tuple.Create(" selected=\"", 1782), Tuple.Create("\"", 1832)
, Tuple.Create(Tuple.Create("", 1793), Tuple.Create<System.Object, System.Int32>(string.IsNullOrEmpty(currentProgram), 1793), false)
);

WriteLiteral(">");

        Write(l("RowName'All"));

WriteLiteral("</option>\r\n");

             foreach (var program in programs)
             { 
WriteLiteral("\t\t\t\t<option");

WriteAttribute("value", Tuple.Create(" value=\"", 1918), Tuple.Create("\"", 1938)
, Tuple.Create(Tuple.Create("", 1926), Tuple.Create<System.Object, System.Int32>(program.Oid, 1926), false)
);

WriteAttribute("selected", Tuple.Create(" selected=\"", 1939), Tuple.Create("\"", 1982)
, Tuple.Create(Tuple.Create("", 1950), Tuple.Create<System.Object, System.Int32>((currentProgram == program.Oid), 1950), false)
);

WriteLiteral(">");

            Write(program.Name);

WriteLiteral("</option>\r\n");

            }

WriteLiteral("\t\t</select>\r\n\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

        Write(l("TeamRoom'Configure'ProgramDescription"));

WriteLiteral("</div>\r\n\t</div>\r\n");

    }

WriteLiteral("\r\n");

   if (teams != null) { 
WriteLiteral("\t<div");

WriteLiteral(" id=\"team-filter\"");

WriteLiteral(" class=\"filter\"");

WriteLiteral(">\r\n\t\t<label");

WriteLiteral(" class=\"team\"");

WriteLiteral(" name=\"team_label\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

      Write(Html.Partial("_icon", new IconModel("team", "", "asset-icon")));

WriteLiteral("\r\n\t\t\t<span>\r\n");

WriteLiteral("\t\t\t\t");

          Write(l("Dropdown'Team"));

WriteLiteral(":\r\n\t\t\t</span>\r\n\t\t</label>\r\n\t\t<select");

WriteLiteral(" name=\"team\"");

WriteLiteral(" ");

        Write(Html.Raw(track(currentTeam)));

WriteLiteral(">\r\n\t\t\t<option");

WriteLiteral(" value=\"\"");

WriteLiteral(">");

        Write(l("TeamRoomDropdown'All"));

WriteLiteral("</option>\r\n\t\t\t<option");

WriteAttribute("selected", Tuple.Create(" selected=\"", 2475), Tuple.Create("\"", 2526)
, Tuple.Create(Tuple.Create("", 2486), Tuple.Create<System.Object, System.Int32>((currentTeam == "NULL" & filterByTeam), 2486), false)
);

WriteLiteral(" value=\"NULL\"");

WriteLiteral(">");

        Write(l("TeamRoomDropdown'None"));

WriteLiteral("</option>\r\n");

             foreach (dynamic team in teams) { 
WriteLiteral("\t\t\t\t<option");

WriteAttribute("selected", Tuple.Create(" selected=\"", 2629), Tuple.Create("\"", 2668)
, Tuple.Create(Tuple.Create("", 2640), Tuple.Create<System.Object, System.Int32>(currentTeam == team.Value, 2640), false)
);

WriteAttribute("value", Tuple.Create(" value=\"", 2669), Tuple.Create("\"", 2688)
, Tuple.Create(Tuple.Create("", 2677), Tuple.Create<System.Object, System.Int32>(team.Value, 2677), false)
);

WriteLiteral(">");

            Write(team.Name);

WriteLiteral("</option>\r\n");

            }

WriteLiteral("\t\t</select>\r\n\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

        Write(l("TeamRoom'Configure'TeamDescription"));

WriteLiteral("</div>\r\n\t</div>\r\n");

    }

WriteLiteral("<div");

WriteLiteral(" id=\"default-scope-filter\"");

WriteLiteral(" class=\"filter\"");

WriteLiteral(">\r\n\t<label");

WriteLiteral(" class=\"default-scope\"");

WriteLiteral(" name=\"default_scope_label\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

  Write(Html.Partial("_icon", new IconModel("project", "", "asset-icon")));

WriteLiteral("\r\n\t\t<span>\r\n");

WriteLiteral("\t\t\t");

      Write(l("Dropdown'DefaultScope"));

WriteLiteral(":\r\n\t\t</span>\r\n");

   if (isDefaultScopeClosed) {

WriteLiteral("\t\t\t<span");

WriteLiteral(" class=\"icon\"");

WriteLiteral(" style=\"color:red\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

          Write(Html.Partial("_icon", new IconModel("exclamation", l("Warning'ClosedDefaultProject"))));

WriteLiteral("\r\n\t\t\t</span>\r\n");

   }

WriteLiteral("\t</label>\r\n\t<select");

WriteLiteral(" name=\"defaultScope\"");

WriteLiteral(" ");

     Write(Html.Raw(track(currentDefaultScope)));

WriteLiteral(">\r\n");

       if (scopes.Count() == 0) { 
WriteLiteral("\t\t\t<option");

WriteLiteral(" value=\"\"");

WriteLiteral("></option>\r\n");

           }

WriteLiteral("\t\t");

     foreach (var scope in scopes) { 
WriteLiteral("\t\t\t<option");

WriteAttribute("selected", Tuple.Create(" selected=\"", 3435), Tuple.Create("\"", 3486)
, Tuple.Create(Tuple.Create("", 3446), Tuple.Create<System.Object, System.Int32>((currentDefaultScope == scope.OidToken), 3446), false)
);

WriteAttribute("value", Tuple.Create(" value=\"", 3487), Tuple.Create("\"", 3510)
, Tuple.Create(Tuple.Create("", 3495), Tuple.Create<System.Object, System.Int32>(scope.OidToken, 3495), false)
);

WriteAttribute("disabled", Tuple.Create(" disabled=\"", 3511), Tuple.Create("\"", 3535)
, Tuple.Create(Tuple.Create("", 3522), Tuple.Create<System.Object, System.Int32>(scope.Closed, 3522), false)
);

WriteAttribute("class", Tuple.Create(" class=\"", 3536), Tuple.Create("\"", 3575)
, Tuple.Create(Tuple.Create("", 3544), Tuple.Create<System.Object, System.Int32>((scope.Closed ? "closed" : ""), 3544), false)
);

WriteLiteral(">");

            Write(Html.Raw(Html.Nbsp(scope.Indent)));

            Write(scope.DisplayName);

WriteLiteral("</option>\r\n");

            }

WriteLiteral("\t</select>\r\n\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

      Write(l("TeamRoom'Configure'DefaultScopeDescription"));

WriteLiteral("</div>\r\n");

   if (isDefaultScopeClosed) {

WriteLiteral("\t\t<div");

WriteLiteral(" class=\"error\"");

WriteLiteral(">");

      Write(l("Warning'ClosedDefaultProject"));

WriteLiteral("</div>\r\n");

   }

WriteLiteral("</div>\r\n");

        }
    }
}
#pragma warning restore 1591
