namespace ASP {
    #line 1 ".\Views\_ViewStart.cshtml"
    using System;
    
    #line default
    #line hidden
    
    #line 11 ".\Views\_ViewStart.cshtml"
    
    #line default
    #line hidden
    
    #line 10 ".\Views\_ViewStart.cshtml"
    using System.Web.Configuration;
    
    #line default
    #line hidden
    using System.Web.Security;
    
    #line 9 ".\Views\_ViewStart.cshtml"
    using System.Web.UI.WebControls;
    
    #line default
    #line hidden
    using ElviRa.Web.Controllers;
    
    #line 8 ".\Views\_ViewStart.cshtml"
    using ElviRa.Web.Extensions;
    
    #line default
    #line hidden
    using ElviRa.Web.Settings;
    
    #line 7 ".\Views\_ViewStart.cshtml"
    
    #line default
    #line hidden
    
    #line 5 ".\Views\_ViewStart.cshtml"
    
    #line default
    #line hidden
    using ElviRa.Web.Models;
    
    #line 14 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
    using ElviRa.Web.Models.Visualization.Dependencies;
    
    #line default
    #line hidden
    
    #line 12 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
    
    #line default
    #line hidden
    
    #line 13 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
    using ElviRa.Web.Views;
    
    #line default
    #line hidden
    
    #line 11 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
    using ElviRa.Web.Extensions;
    
    #line default
    #line hidden
    
    #line 10 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
    
    #line default
    #line hidden
    
    #line 15 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
    using System.Web.Routing;
    
    #line default
    #line hidden
    
    #line 1 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
    using System.Web.Mvc.Html;
    
    #line default
    #line hidden
    using System.Web.Mvc;
    
    #line 2 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
    using System.Web.WebPages;
    
    #line default
    #line hidden
    using System.Web;
    using System.Collections.Generic;
    using System;
    using System.IO;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ProjectDependencies/project-story-dependencies.cshtml")]
    public class _Views_ProjectDependencies_project_story_dependencies_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_ProjectDependencies_project_story_dependencies_cshtml() {
        }
        public override void Execute() {
WriteLiteral("\r\n");

            
            #line 20 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
  
	var projectOidToken = (string)ViewData["projectOidToken"];
	var project = (string)ViewData["project"];
	var program = (string)ViewData["program"];
	var schedule = (string)ViewData["schedule"];
	var closed = (bool)ViewData["closed"];
	var single = (bool)ViewData["single"];
	var config = (string)ViewData["config"];
	var teams = (IEnumerable<TeamForFiltering>)ViewData["teams"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"visualization-container\"");

WriteLiteral(">\r\n\t<link");

WriteLiteral(" rel=\"dependencies\"");

WriteAttribute("href", Tuple.Create(" href=\"", 520), Tuple.Create("\"", 556)
            
            #line 31 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
, Tuple.Create(Tuple.Create("", 527), Tuple.Create<System.Object, System.Int32>(Url.Action("Dependencies")
            
            #line default
            #line hidden
, 527), false)
);

WriteLiteral(">\r\n\t<link");

WriteLiteral(" rel=\"saveconfig\"");

WriteAttribute("href", Tuple.Create(" href=\"", 583), Tuple.Create("\"", 640)
            
            #line 32 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
, Tuple.Create(Tuple.Create("", 590), Tuple.Create<System.Object, System.Int32>(Url.Action("SaveConfig", "ProjectDependencies")
            
            #line default
            #line hidden
, 590), false)
);

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"title\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"project\"");

WriteLiteral(">\r\n\t\t\t<span>\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 35 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
           Write(l("Visualization'DependenciesFor"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</span>\r\n\t\t\t<span>\r\n\t\t\t\t<a");

WriteLiteral(" class=\"pop-out iconButton standAlone\"");

WriteLiteral(" title=\"Open in new window\"");

WriteLiteral(" target=\"_blank\"");

WriteAttribute("href", Tuple.Create(" href=\"", 855), Tuple.Create("\"", 938)
            
            #line 37 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                                                                                                                                     , Tuple.Create(Tuple.Create("", 862), Tuple.Create<System.Object, System.Int32>(Url.Action("Page", "ProjectDependencies", new {oidToken = projectOidToken})
            
            #line default
            #line hidden
, 862), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            
            #line 38 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                Write(Html.Partial("_icon", new IconModel("external-ref")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t</a>\r\n\t\t\t\t<a");

WriteLiteral(" class=\"customize iconButton standAlone\"");

WriteLiteral(" title=\"View Options\"");

WriteLiteral(" href=\"#\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            
            #line 42 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                Write(Html.Partial("_icon", new IconModel("wrench")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t</a>\r\n\t\t\t\t<a");

WriteLiteral(" class=\"cancel iconButton standAlone\"");

WriteLiteral(" title=\"Close\"");

WriteLiteral(" href=\"#\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            
            #line 46 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                Write(Html.Partial("_icon", new IconModel("close")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t</a>\r\n\t\t\t</span>\r\n\t\t</div>\r\n");

WriteLiteral("\t\t");

            
            #line 50 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
   Write(Html.Partial("_secondary-filters", ViewData));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"visualization-header\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"visualization-filters\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"visualization-customization\"");

WriteLiteral(">\r\n\t\t\t\t<div");

WriteLiteral(" class=\"topology-config\"");

WriteLiteral(">\r\n\t\t\t\t\t<div");

WriteLiteral(" class=\"view-option-value\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" id=\"showId\"");

WriteLiteral(" value=\"showId\"");

WriteLiteral(" name=\"showNumber\"");

WriteLiteral(" checked=\"\"");

WriteLiteral(" rel=\"config\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<label>");

            
            #line 60 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                          Write(l("Number"));

            
            #line default
            #line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t</div>\r\n\r\n");

WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" class=\"view-option-value\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" id=\"showName\"");

WriteLiteral(" value=\"showName\"");

WriteLiteral(" name=\"showName\"");

WriteLiteral(" checked=\"\"");

WriteLiteral(" rel=\"config\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<label>");

            
            #line 65 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                          Write(l("Name"));

            
            #line default
            #line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t</div>\r\n\r\n");

WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" class=\"view-option-value\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" id=\"truncateText\"");

WriteLiteral(" value=\"truncateText\"");

WriteLiteral(" name=\"truncateText\"");

WriteLiteral(" checked=\"\"");

WriteLiteral(" rel=\"config\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<label>");

            
            #line 70 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                          Write(l("Truncate long names"));

            
            #line default
            #line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n");

WriteLiteral("\t\t\t\t");

WriteLiteral("<div");

WriteLiteral(" class=\"view-option-value\"");

WriteLiteral(">\r\n\t\t\t\t\t");

WriteLiteral("<input");

WriteLiteral(" type=\"button\"");

WriteLiteral(" id=\"save-config\"");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(" value=\"Update\"");

WriteLiteral(">");

WriteLiteral("\r\n\t\t\t\t\t");

WriteLiteral("<input");

WriteLiteral(" type=\"button\"");

WriteLiteral(" id=\"reset-config\"");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(" value=\"Reset\"");

WriteLiteral(">");

WriteLiteral("\r\n");

WriteLiteral("\t\t\t\t");

WriteLiteral("</div>");

WriteLiteral("\r\n\t\t\t");

WriteLiteral("</div>");

WriteLiteral("\r\n\t\t");

WriteLiteral("</div>");

WriteLiteral("\r\n\t");

WriteLiteral("</div>");

WriteLiteral("\r\n\r\n\t");

WriteLiteral("<div");

WriteLiteral(" class=\"EpicDependencyReportFilters\"");

WriteLiteral(">");

WriteLiteral("\r\n\t\t");

WriteLiteral("<div");

WriteLiteral(" class=\"EpicDependencyFilter\"");

WriteLiteral(">");

WriteLiteral("\r\n\t\t\t");

WriteLiteral("<span");

WriteLiteral(" class=\"filterLabel\"");

WriteLiteral(">");

            
            #line 85 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                                      Write(l("Filter'Dependency'Scope"));

            
            #line default
            #line hidden
WriteLiteral("</span>");

WriteLiteral("\r\n\t\t\t");

WriteLiteral("<select");

WriteLiteral(" class=\"dependencyScopeFilterInput\"");

WriteLiteral(" name=\"upstreamScope\"");

WriteLiteral(" rel=\"config\"");

WriteLiteral(">");

WriteLiteral("\r\n\t\t\t\t");

WriteLiteral("<option");

WriteLiteral(" value=\"\"");

WriteLiteral(">");

WriteLiteral("</option>");

WriteLiteral("\r\n\t\t\t\t");

WriteLiteral("<option");

WriteLiteral(" value=\"InScope\"");

WriteLiteral(">");

            
            #line 87 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                                                Write(l("Filter'Dependency'InScope"));

            
            #line default
            #line hidden
WriteLiteral("</option>");

WriteLiteral("\r\n\t\t\t\t");

WriteLiteral("<option");

WriteLiteral(" value=\"OutScope\"");

WriteLiteral(">");

            
            #line 88 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                                                  Write(l("Filter'Dependency'OutScope"));

            
            #line default
            #line hidden
WriteLiteral("</option>");

WriteLiteral("\r\n\t\t\t");

WriteLiteral("</select>");

WriteLiteral("\r\n\t\t\t");

WriteLiteral("<span");

WriteLiteral(" class=\"filterLabel\"");

WriteLiteral(">");

            
            #line 90 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                                      Write(l("Label'Team"));

            
            #line default
            #line hidden
WriteLiteral("</span>");

WriteLiteral("\r\n\t\t\t");

WriteLiteral("<select");

WriteLiteral(" class=\"teamFilterInput\"");

WriteLiteral(" name=\"team\"");

WriteLiteral(" rel=\"config\"");

WriteLiteral(">");

WriteLiteral("\r\n\t\t\t\t");

WriteLiteral("<option");

WriteLiteral(" value=\"\"");

WriteLiteral(">");

WriteLiteral("</option>");

WriteLiteral("\r\n");

            
            #line 93 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
				foreach (var team in teams) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t");

WriteLiteral("<option");

WriteAttribute("value", Tuple.Create(" value=\"", 2985), Tuple.Create("\"", 3003)
            
            #line 94 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                         , Tuple.Create(Tuple.Create("", 2993), Tuple.Create<System.Object, System.Int32>(team.id
            
            #line default
            #line hidden
, 2993), false)
);

WriteLiteral(">");

            
            #line 94 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                                                        Write(l(team.Name));

            
            #line default
            #line hidden
WriteLiteral("</option>");

WriteLiteral("\r\n");

            
            #line 95 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
				}

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t");

WriteLiteral("<option");

WriteLiteral(" value=\"NULL\"");

WriteLiteral(">");

            
            #line 96 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                                       Write(l("None"));

            
            #line default
            #line hidden
WriteLiteral("</option>");

WriteLiteral("\r\n\t\t\t");

WriteLiteral("</select>");

WriteLiteral("\r\n\t\t\t");

WriteLiteral("<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"confirm-btn filterGoButton\"");

WriteLiteral(" name=\"filterGo\"");

WriteLiteral(">");

            
            #line 97 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
                                                                        Write(l("Button'Go"));

            
            #line default
            #line hidden
WriteLiteral("</button>");

WriteLiteral("\r\n\t\t");

WriteLiteral("</div>");

WriteLiteral("\r\n\t");

WriteLiteral("</div>");

WriteLiteral("\r\n\r\n\t");

WriteLiteral("<div");

WriteLiteral(" class=\"visualization dependencies\"");

WriteLiteral(">");

WriteLiteral("</div>");

WriteLiteral("\r\n");

WriteLiteral("</div>");

WriteLiteral("\r\n\r\n");

            
            #line 103 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
ScriptSite.RegisterIsolatedScript(string.Format("\r\n\t\tprojdep = V1Next.entryPoints.Visualization.ProjectDependencies;\r\n\t\tprojdep.init({0}, 'backlog');\r\n\t\t$('button.filterGoButton').click(projdep.refresh.bind(projdep));\r\n\t", json(ViewData["config"])));

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 109 ".\Views\ProjectDependencies\project-story-dependencies.cshtml"
Write(RenderScriptSite());

            
            #line default
            #line hidden
WriteLiteral("\r\n");

        }
    }
}
namespace ASP {
    
    #line 1 ".\Views\_ViewStart.cshtml"
    using System;
    
    #line default
    #line hidden
    
    #line 11 ".\Views\_ViewStart.cshtml"
    
    #line default
    #line hidden
    
    #line 10 ".\Views\_ViewStart.cshtml"
    using System.Web.Configuration;
    
    #line default
    #line hidden
    using System.Web.Security;
    
    #line 9 ".\Views\_ViewStart.cshtml"
    using System.Web.UI.WebControls;
    
    #line default
    #line hidden
    using ElviRa.Web.Controllers;
    
    #line 8 ".\Views\_ViewStart.cshtml"
    using ElviRa.Web.Extensions;
    
    #line default
    #line hidden
    using ElviRa.Web.Settings;
    
    #line 7 ".\Views\_ViewStart.cshtml"
    
    #line default
    #line hidden
    
    #line 5 ".\Views\_ViewStart.cshtml"
    
    #line default
    #line hidden
    using ElviRa.Web.Models;
    
    #line 5 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
    
    #line default
    #line hidden
    
    #line 4 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
    using ElviRa.Web.Views;
    
    #line default
    #line hidden
    
    #line 1 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
    using System.Web.Mvc.Html;
    
    #line default
    #line hidden
    using System.Web.Mvc;
    
    #line 2 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
    using System.Web.WebPages;
    
    #line default
    #line hidden
    using System.Web;
    using System.Collections.Generic;
    using System;
    using System.IO;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ProjectDependencies/_secondary-filters.cshtml")]
    public class _Views_ProjectDependencies__secondary_filters_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_ProjectDependencies__secondary_filters_cshtml() {
        }
        public override void Execute() {
            
            #line 7 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
  
	var project = (string)ViewData["project"];
	var program = (string)ViewData["program"];
	var schedule = (string)ViewData["schedule"];
	var closed = (bool)ViewData["closed"];
	var single = (bool)ViewData["single"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"filters\"");

WriteLiteral(">\r\n    <h1>");

            
            #line 14 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
   Write(project);

            
            #line default
            #line hidden
WriteLiteral("</h1>\r\n");

            
            #line 15 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
     if (program != null) {

            
            #line default
            #line hidden
WriteLiteral("        <span");

WriteLiteral(" class=\"program\"");

WriteLiteral(">\r\n");

WriteLiteral("            ");

            
            #line 17 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
        Write(Html.Partial("_icon", new IconModel("program", "", "asset-icon")));

            
            #line default
            #line hidden
WriteLiteral("\r\n            <span>");

            
            #line 18 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
             Write(program);

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n        </span>\r\n");

            
            #line 20 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 22 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
    if (schedule != null) {

            
            #line default
            #line hidden
WriteLiteral("        <span");

WriteLiteral(" class=\"schedule\"");

WriteLiteral(">\r\n");

WriteLiteral("            ");

            
            #line 24 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
        Write(Html.Partial("_icon", new IconModel("schedule", "", "asset-icon")));

            
            #line default
            #line hidden
WriteLiteral("\r\n            <span>");

            
            #line 25 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
             Write(schedule);

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n        </span>\r\n");

            
            #line 27 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 29 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
    if (single) {

            
            #line default
            #line hidden
WriteLiteral("        <span");

WriteLiteral(" class=\"single-level\"");

WriteLiteral(">\r\n");

WriteLiteral("            ");

            
            #line 31 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
        Write(Html.Partial("_icon", new IconModel("single-project", "", "asset-icon")));

            
            #line default
            #line hidden
WriteLiteral("\r\n            <span>single view</span>\r\n        </span>\r\n");

            
            #line 34 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 36 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
    if (closed) {

            
            #line default
            #line hidden
WriteLiteral("        <span");

WriteLiteral(" class=\"closed-projects\"");

WriteLiteral(">\r\n");

WriteLiteral("            ");

            
            #line 38 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
        Write(Html.Partial("_icon", new IconModel("closed-project", "", "asset-icon")));

            
            #line default
            #line hidden
WriteLiteral("\r\n            <span>closed projects</span>\r\n        </span>\r\n");

            
            #line 41 ".\Views\ProjectDependencies\_secondary-filters.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("</div>");

        }
    }
}
namespace ASP {
    
    #line 1 ".\Views\_ViewStart.cshtml"
    using System;
    
    #line default
    #line hidden
    
    #line 11 ".\Views\_ViewStart.cshtml"
    
    #line default
    #line hidden
    
    #line 10 ".\Views\_ViewStart.cshtml"
    using System.Web.Configuration;
    
    #line default
    #line hidden
    using System.Web.Security;
    
    #line 9 ".\Views\_ViewStart.cshtml"
    using System.Web.UI.WebControls;
    
    #line default
    #line hidden
    using ElviRa.Web.Controllers;
    
    #line 8 ".\Views\_ViewStart.cshtml"
    using ElviRa.Web.Extensions;
    
    #line default
    #line hidden
    using ElviRa.Web.Settings;
    
    #line 7 ".\Views\_ViewStart.cshtml"
    
    #line default
    #line hidden
    
    #line 5 ".\Views\_ViewStart.cshtml"
    
    #line default
    #line hidden
    
    #line 1 ".\Views\ProjectRole\page.cshtml"
    using System.Web.Mvc.Html;
    
    #line default
    #line hidden
    using System.Web.Mvc;
    
    #line 2 ".\Views\ProjectRole\page.cshtml"
    using System.Web.WebPages;
    
    #line default
    #line hidden
    using System.Web;
    using System.Collections.Generic;
    using System;
    using System.IO;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ProjectRole/page.cshtml")]
    public class _Views_ProjectRole_page_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_ProjectRole_page_cshtml() {
        }
        public override void Execute() {
            
            #line 1 ".\Views\ProjectRole\page.cshtml"
Write(RenderGadgetByProfilePath("//Gadgets/Admin/Members/ProjectRoles"));

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
