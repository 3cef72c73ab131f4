namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ProjectSelect/_recent-panel.cshtml")]
    public class _Views_ProjectSelect__recent_panel_cshtml : ElviRa.Web.Views.RazorViewPage<
dynamic
>
    {
        public _Views_ProjectSelect__recent_panel_cshtml()
        {
        }
        public override void Execute()
        {

WriteLiteral("\r\n");


 var navFilters = ((IEnumerable<ElviRa.Web.Models.NavigationFilterViewModel>)ViewData["recentFilters"]);

WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"navigation-view recent-panel\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"search-wrapper\"");

WriteLiteral(">\r\n\t\t<input");

WriteLiteral(" type=\"search\"");

WriteLiteral(" class=\"search\"");

WriteAttribute("placeholder", Tuple.Create(" placeholder=\"", 243), Tuple.Create("\"", 277)
, Tuple.Create(Tuple.Create("", 257), Tuple.Create<System.Object, System.Int32>(
#nullable restore
#line 5 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                     l("Title'Search")

#line default
#line hidden
#nullable disable
, 257), false)
);

WriteLiteral(" id=\"navigator_project_search\"");

WriteLiteral("><input />\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"view recent-list\"");

WriteLiteral(">\r\n\t\t<h1>");

#nullable restore
#line 7 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
  Write(l("ProjectNavigator'RecentPanel'RecentTitle"));

#line default
#line hidden
#nullable disable

WriteLiteral(":</h1>\r\n\t\t<ul>\r\n");

#nullable restore
#line 9 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
             foreach (var item in navFilters) {

#line default
#line hidden
#nullable disable

WriteLiteral("\t\t\t\t<li");

WriteLiteral(" class=\"recent-scope\"");

WriteLiteral(" data-url=\"");

#nullable restore
#line 10 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                    Write(Url.Action("Save", "ProjectSelect"));

#line default
#line hidden
#nullable disable

WriteLiteral("\"");

WriteLiteral(" data-project=\"");

#nullable restore
#line 10 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                                                                  Write(item.Project?.Oid);

#line default
#line hidden
#nullable disable

WriteLiteral("\"");

WriteLiteral(" data-program=\"");

#nullable restore
#line 10 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                                                                                                    Write(item.Program?.Oid);

#line default
#line hidden
#nullable disable

WriteLiteral("\"");

WriteLiteral(" data-schedule=\"");

#nullable restore
#line 10 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                                                                                                                                        Write(item.Schedule?.Oid);

#line default
#line hidden
#nullable disable

WriteLiteral("\"");

WriteLiteral(" data-singlelevel=\"");

#nullable restore
#line 10 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                                                                                                                                                                                               Write(item.SingleLevelProject);

#line default
#line hidden
#nullable disable

WriteLiteral("\"");

WriteLiteral(" data-showclosed=\"");

#nullable restore
#line 10 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                                                                                                                                                                                                                                               Write(item.ClosedProjects);

#line default
#line hidden
#nullable disable

WriteLiteral("\"");

WriteLiteral(">\r\n\t\t\t\t\t<a");

WriteAttribute("class", Tuple.Create(" class=\"", 870), Tuple.Create("\"", 950)
, Tuple.Create(Tuple.Create("", 878), Tuple.Create("flex", 878), true)
, Tuple.Create(Tuple.Create(" ", 882), Tuple.Create("items-center", 883), true)
#nullable restore
#line 11 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                            , Tuple.Create(Tuple.Create(" ", 895), Tuple.Create<System.Object, System.Int32>(
#nullable restore
#line 11 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                string.IsNullOrEmpty(item.Path) ? "nopath" : null

#line default
#line hidden
#nullable disable
, 896), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t");

#nullable restore
#line 12 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("scope", "", "asset-icon")));

#line default
#line hidden
#nullable disable

WriteLiteral("\r\n\t\t\t\t\t\t<span>\r\n\t\t\t\t\t\t\t<span");

WriteLiteral(" class=\"path\"");

WriteLiteral(">");

#nullable restore
#line 14 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                    Write(item.Path);

#line default
#line hidden
#nullable disable

WriteLiteral("</span>\r\n\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"included-filters\"");

WriteLiteral(">\r\n");

#nullable restore
#line 16 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                 if(item.Project != null) {

#line default
#line hidden
#nullable disable

WriteLiteral("\t\t\t\t\t\t\t\t\t<span");

WriteAttribute("class", Tuple.Create(" class=\"", 1189), Tuple.Create("\"", 1249)
, Tuple.Create(Tuple.Create("", 1197), Tuple.Create("project", 1197), true)
#nullable restore
#line 17 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                             , Tuple.Create(Tuple.Create(" ", 1204), Tuple.Create<System.Object, System.Int32>(
#nullable restore
#line 17 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                                 item.Project.IsClosed ? "closed" : null

#line default
#line hidden
#nullable disable
, 1205), false)
);

WriteLiteral(">");

#nullable restore
#line 17 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                                                                      Write(item.Project.Oid.IsNull ? l("Text'AllProjectsSelection") : item.Project.Name);

#line default
#line hidden
#nullable disable

WriteLiteral(" </span>\r\n");

#nullable restore
#line 18 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
								}

#line default
#line hidden
#nullable disable

WriteLiteral("\r\n");

#nullable restore
#line 19 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
								 if(item.Program != null) {

#line default
#line hidden
#nullable disable

WriteLiteral("\t\t\t\t\t\t\t\t\t<span");

WriteLiteral(" class=\"program\"");

WriteLiteral(">");

#nullable restore
#line 20 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                                       Write(item.Program.Name);

#line default
#line hidden
#nullable disable

WriteLiteral("</span>\r\n");

#nullable restore
#line 21 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
								}

#line default
#line hidden
#nullable disable

WriteLiteral("\r\n");

#nullable restore
#line 22 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
								 if(item.Schedule != null) {

#line default
#line hidden
#nullable disable

WriteLiteral("\t\t\t\t\t\t\t\t\t<span");

WriteLiteral(" class=\"schedule\"");

WriteLiteral(">");

#nullable restore
#line 23 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                                         Write(item.Schedule.Name);

#line default
#line hidden
#nullable disable

WriteLiteral("</span>\r\n");

#nullable restore
#line 24 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
								}

#line default
#line hidden
#nullable disable

WriteLiteral("\r\n");

#nullable restore
#line 25 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
								 if(item.SingleLevelProject) {

#line default
#line hidden
#nullable disable

#nullable restore
#line 26 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("single-project", "'Single View'")));

#line default
#line hidden
#nullable disable

WriteLiteral("\t\t\t\t\t\t\t\t\t<span");

WriteLiteral(" class=\"single-level\"");

WriteLiteral(">single view</span>\r\n");

#nullable restore
#line 27 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
								}

#line default
#line hidden
#nullable disable

WriteLiteral("\r\n");

#nullable restore
#line 28 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
								 if(item.ClosedProjects) {

#line default
#line hidden
#nullable disable

#nullable restore
#line 29 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("closed-project", "'Closed Project'")));

#line default
#line hidden
#nullable disable

WriteLiteral("\t\t\t\t\t\t\t\t\t<span");

WriteLiteral(" class=\"closed-projects\"");

WriteLiteral(">closed projects</span>\r\n");

#nullable restore
#line 30 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
								}

#line default
#line hidden
#nullable disable

WriteLiteral("\t\t\t\t\t\t\t</div>\r\n\t\t\t\t\t\t</span>\r\n\t\t\t\t\t</a>\r\n\t\t\t\t</li>\r\n");

#nullable restore
#line 35 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
				}

#line default
#line hidden
#nullable disable

WriteLiteral("\r\n\t\t</ul>\r\n\t</div>\r\n</div>\r\n\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\tV1Next.entryPoints.ProjectNavigator.RecentPanel.initialize(\'");

#nullable restore
#line 40 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                                        Write(Url.Action("Find", "ProjectSelect"));

#line default
#line hidden
#nullable disable

WriteLiteral("\', \'");

#nullable restore
#line 40 "C:\dev\XMLE_10XPanel\ElviRa.Web\Views\ProjectSelect\_recent-panel.cshtml"
                                                                                                                Write(Url.Action("SaveProject", "ProjectSelect"));

#line default
#line hidden
#nullable disable

WriteLiteral("\');\r\n</script>\r\n");
        }
    }
}
