namespace ASP
{
    #line 1 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
    using System;
    
    #line default
    #line hidden
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using WebActivatorEx;
    using ElviRa;
    using ElviRa.Web;
    using V1HtmlHelperExtensions = ElviRa.Web.Helpers.HtmlHelperExtensions;
    using V1UrlHelperExtensions = ElviRa.Web.Helpers.UrlHelperExtensions;
    
    #line 1 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
    using ElviRa.Web.Controllers;
    
    #line default
    #line hidden
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Models.ReleasePlanning;
    using ElviRa.Web.Views;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/page.cshtml")]
    public partial class _Views_ReleaseScheduling_page_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_ReleaseScheduling_page_cshtml()
        {
        }
        public override void Execute()
        {

#line 1 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
  
	string moveToCurrentScopeLink = (string)ViewData["moveToCurrentScopeLink"];
	string moveToCurrentScopeAndTeamLink = (string)ViewData["moveToCurrentScopeAndTeamLink"];
	string moveToCurrentScopeAndGoalLink = (string)ViewData["moveToCurrentScopeAndGoalLink"];
	string setFilterLink = (string)ViewData["setFilterLink"];
	string setTeamFilterLink = (string)ViewData["setTeamFilterLink"];
	string progressBarLink = (string)ViewData["progressBarLink"];
	string secondaryDetailsLink = (string)ViewData["secondaryDetailsLink"];
	string teamListLink = (string)ViewData["teamListLink"];
	string summaryInfoListLink = (string)ViewData["summaryInfoListLink"];
	string orphanedWorkItemsByScopeLink = (string)ViewData["orphanedWorkItemsByScopeLink"];
	string orphanedWorkItemsByTeamLink = (string)ViewData["orphanedWorkItemsByTeamLink"];
	string orphanedWorkitemsByScopeAndTeamLink = (string)ViewData["orphanedWorkitemsByScopeAndTeamLink"];
	string scopeOid = (string)ViewData["scopeOid"];
	string scopesJSON = (string)ViewData["scopesJSON"];
	string teamsJSON = (string)ViewData["teamsJSON"];
	string localizationStateAtom = (string)ViewData["localizationStateAtom"];
	string urlStateAtom = (string)ViewData["urlStateAtom"];
	bool showObjectives = (bool)ViewData["showObjectives"];

	ScopeTeamPerformance scopeTeamPerformance = (ScopeTeamPerformance)ViewData["scopeTeamPerformance"];
	string selectedTeamOid = (string)ViewData["selectedTeamOid"];
	string selectedScopeOid = (string)ViewData["selectedScopeOid"];
	string primaryScopeOid = (string)ViewData["primaryScopeOid"];
	IEnumerable<ScopeWithTeams> scopesWithTeams = (IEnumerable<ScopeWithTeams>)ViewData["scopesWithTeams"];

    var releaseSchedulingListGadgetPath = (string)ViewData["releaseSchedulingListGadgetPath"];

#line default
#line hidden

WriteLiteral("\r\n\r\n\r\n<link");

WriteLiteral(" rel=\"progress-bar\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1716), Tuple.Create("\"", 1741), Tuple.Create(Tuple.Create("", 1723), Tuple.Create<System.Object, System.Int32>(progressBarLink
, 1723), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"move-to-current-scope-link\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1783), Tuple.Create("\"", 1815), Tuple.Create(Tuple.Create("", 1790), Tuple.Create<System.Object, System.Int32>(moveToCurrentScopeLink
, 1790), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"move-to-current-scope-and-team-link\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1866), Tuple.Create("\"", 1905), Tuple.Create(Tuple.Create("", 1873), Tuple.Create<System.Object, System.Int32>(moveToCurrentScopeAndTeamLink
, 1873), false)
);

WriteLiteral(" />\r\n<link");

WriteLiteral(" rel=\"move-to-current-scope-and-goal-link\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1958), Tuple.Create("\"", 1997), Tuple.Create(Tuple.Create("", 1965), Tuple.Create<System.Object, System.Int32>(moveToCurrentScopeAndGoalLink
, 1965), false)
);

WriteLiteral(" />\r\n\r\n<link");

WriteLiteral(" rel=\"secondary-summary-link\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2039), Tuple.Create("\"", 2069), Tuple.Create(Tuple.Create("", 2046), Tuple.Create<System.Object, System.Int32>(secondaryDetailsLink
, 2046), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"summary-info-list-link\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2107), Tuple.Create("\"", 2136), Tuple.Create(Tuple.Create("", 2114), Tuple.Create<System.Object, System.Int32>(summaryInfoListLink
, 2114), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"orphaned-workitems-scope\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2176), Tuple.Create("\"", 2214), Tuple.Create(Tuple.Create("", 2183), Tuple.Create<System.Object, System.Int32>(orphanedWorkItemsByScopeLink
, 2183), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"orphaned-workitems-team\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2253), Tuple.Create("\"", 2290), Tuple.Create(Tuple.Create("", 2260), Tuple.Create<System.Object, System.Int32>(orphanedWorkItemsByTeamLink
, 2260), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"orphaned-workitems-scope-team\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2335), Tuple.Create("\"", 2380), Tuple.Create(Tuple.Create("", 2342), Tuple.Create<System.Object, System.Int32>(orphanedWorkitemsByScopeAndTeamLink
, 2342), false)
);

WriteLiteral(">\r\n\r\n<link");

WriteLiteral(" rel=\"set-scope-filter\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2414), Tuple.Create("\"", 2437), Tuple.Create(Tuple.Create("", 2421), Tuple.Create<System.Object, System.Int32>(setFilterLink
, 2421), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"set-team-filter\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2468), Tuple.Create("\"", 2495), Tuple.Create(Tuple.Create("", 2475), Tuple.Create<System.Object, System.Int32>(setTeamFilterLink
, 2475), false)
);

WriteLiteral(">\r\n\r\n<div");

WriteLiteral(" class=\"release-scheduling\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" id=\"release-scheduling-container\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" id=\"side-panel-anchor\"");

WriteLiteral("></div>\r\n\t\t<div");

WriteLiteral(" id=\"side-panel\"");

WriteLiteral(" class=\"scrollable-panel\"");

WriteLiteral(">\r\n");

#line 66 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
			Html.RenderAction("SummaryInfoList", new {
				scope = scopeOid, 
				expanded = Enumerable.Empty<string>()
			});

#line default
#line hidden

WriteLiteral("\r\n\t\t</div>\r\n\r\n\t\t<div");

WriteLiteral(" id=\"main-panel\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

#line 76 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
       Write(RenderGadgetByProfilePath(releaseSchedulingListGadgetPath, null));

#line default
#line hidden

WriteLiteral("\r\n");

WriteLiteral("\t\t</div>\r\n\t</div>\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function() {\r\n\t\tvar initialData = {\r\n\t\t\tReleaseScheduling: {\r\n\t\t\t\tscopes: ");

#line 89 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                   Write(Html.Raw(scopesJSON));

#line default
#line hidden

WriteLiteral(",\r\n\t\t\t\tshowObjectives: ");

#line 90 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                           Write(showObjectives.ToString().ToLowerInvariant());

#line default
#line hidden

WriteLiteral(",\r\n\t\t\t\tteams: ");

#line 91 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                  Write(Html.Raw(teamsJSON));

#line default
#line hidden

WriteLiteral(",\r\n\t\t\t\tselectedTeam: \'");

#line 92 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                          Write(selectedTeamOid);

#line default
#line hidden

WriteLiteral("\',\r\n\t\t\t\tselectedScope: \'");

#line 93 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                           Write(selectedScopeOid);

#line default
#line hidden

WriteLiteral("\',\r\n\t\t\t\tprimaryScope: \'");

#line 94 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                          Write(primaryScopeOid);

#line default
#line hidden

WriteLiteral("\',\r\n\t\t\t\tscopeTeamPerformance: {\r\n");

#line 96 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
					foreach (var epic in scopesWithTeams) {

#line default
#line hidden

WriteLiteral("\t\t\t\t\t\t");

WriteLiteral("\r\n\t\t\t\t\t\t\t\'");

#line 97 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                                Write(epic.AssetOidToken);

#line default
#line hidden

WriteLiteral("\' : {\r\n\t\t\t\t\t\t\t\t\'NULL\' : {\r\n\t\t\t\t\t\t\t\t\t\'PlannedBusinessValue\' : ");

#line 98 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
												  Write(epic.PlannedBusinessValue.HasValue ? epic.PlannedBusinessValue.ToString() : "null");

#line default
#line hidden

WriteLiteral(",\r\n\t\t\t\t\t\t\t\t\t\'AssessedBusinessValue\' : ");

#line 99 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
												  Write(epic.AssessedBusinessValue.HasValue ? epic.AssessedBusinessValue.ToString() : "null");

#line default
#line hidden

WriteLiteral(",\r\n\t\t\t\t\t\t\t\t},\r\n");

#line 101 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
						if (scopeTeamPerformance != null && epic.AssetOidToken == selectedScopeOid) {

#line default
#line hidden

WriteLiteral("\t\t\t\t\t\t\t\t");

WriteLiteral("\r\n\t\t\t\t\t\t\t\t\'");

#line 102 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
								  Write(selectedTeamOid);

#line default
#line hidden

WriteLiteral("\' : {\r\n\t\t\t\t\t\t\t\t\t\'PlannedBusinessValue\' : ");

#line 103 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
													  Write(scopeTeamPerformance.PlannedBusinessValue.HasValue ? scopeTeamPerformance.PlannedBusinessValue.ToString() : "null");

#line default
#line hidden

WriteLiteral(",\r\n\t\t\t\t\t\t\t\t\t\'AssessedBusinessValue\' : ");

#line 104 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
													  Write(scopeTeamPerformance.AssessedBusinessValue.HasValue ? scopeTeamPerformance.AssessedBusinessValue.ToString() : "null");

#line default
#line hidden

WriteLiteral(",\r\n\t\t\t\t\t\t\t\t}\r\n\t\t\t\t\t\t\t\t");

WriteLiteral("\r\n");

#line 107 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
						}

#line default
#line hidden

WriteLiteral("\t\t\t\t\t\t\t},\r\n\t\t\t\t\t\t");

WriteLiteral("\r\n");

#line 109 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
					}

#line default
#line hidden

WriteLiteral("\t\t\t\t}\r\n\t\t\t},\r\n\t\t\tlocalizationStateAtom: ");

#line 111 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                            Write(Html.Raw(localizationStateAtom));

#line default
#line hidden

WriteLiteral(",\r\n\t\t\turlStateAtom: ");

#line 112 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                      Write(Html.Raw(urlStateAtom));

#line default
#line hidden

WriteLiteral("\r\n\t\t};\r\n\r\n\t\tV1Next.entryPoints.loadReleaseScheduling().then(() => {\r\n\t\t\tvar st" +
"ore = V1Next.entryPoints.ReleaseScheduling.getStore(initialData);\r\n\t\t\tV1Next.entryPoints.R" +
"eleaseScheduling.Initialize(store, \"");

#line 117 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                                               Write(scopeOid);

#line default
#line hidden

WriteLiteral("\", \"");

#line 117 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                                                               Write(teamListLink);

#line default
#line hidden

WriteLiteral("\", \"");

#line 117 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\page.cshtml"
                                                                                 Write(secondaryDetailsLink);

#line default
#line hidden

WriteLiteral("\");\r\n\t\t});\r\n\t});\r\n</script>\r\n");

        }
    }
}
#pragma warning restore 1591
