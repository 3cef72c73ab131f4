#pragma warning disable 1591

namespace ASP
{
	using System;
	using System.Web.Mvc;
	using System.Web.Mvc.Html;
	using ElviRa.Web.Models.ReleasePlanning;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
	[System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/orphaned-workitems-scope-team.cshtml")]
	public class _Views_ReleaseScheduling_orphaned_workitems_scope_team_cshtml : ElviRa.Web.Views.RazorViewPage<object>
	{
		public _Views_ReleaseScheduling_orphaned_workitems_scope_team_cshtml()
		{
		}
		public override void Execute()
		{

			
			var epic = (ReleaseSchedulingMovingWorkitemsWithTeams)ViewData["epic"];
			var scope = (ReleaseSchedulingScope)ViewData["scope"];
			var team = (ReleaseSchedulingTeam)ViewData["team"];
			var wereItemsTransferred = (bool)ViewData["wereItemsTransferred"];
			var uniteWorkitemsToScopeAndTeamLink = (string)ViewData["uniteWorkitemsToScopeAndTeamLink"];
			var uniteWorkitemsToScopeLink = (string)ViewData["uniteWorkitemsToScopeLink"];
			var uniteWorkitemsToTeamLink = (string)ViewData["uniteWorkitemsToTeamLink"];
			
			var formattedEpicLink = AssetLink(epic.OidToken, epic.Name, null, epic.IsClosed, epic.IsDeleted);
			var formattedScopeLink = AssetLink(scope.OidToken, scope.Name, null, scope.IsClosed, scope.IsDeleted);
			var formattedTeamLink = team != null ? AssetLink(team.OidToken, team.Name, null, team.IsClosed, team.IsDeleted) : new MvcHtmlString(l("Unassigned"));
			var teamName = team != null ? team.Name : l("Unassigned");

			var headerMessageFormat = l("ReleaseScheduling'Orphan'Header'Both'Message");
			var formattedHeaderMessage = string.Format(headerMessageFormat, formattedEpicLink, formattedScopeLink, formattedTeamLink);
			var orphanTagLine = l("ReleaseScheduling'OrphanHeader'TagLine");
			

WriteLiteral("\r\n\r\n<div>\r\n\t<form");

WriteLiteral(" action=\"\"");

WriteLiteral(" method=\"post\"");

WriteLiteral(" class=\"orphaned-workitems\"");

WriteLiteral(">\r\n\t\t<input");

WriteLiteral(" type=\"hidden\"");

WriteAttribute("value", Tuple.Create(" value=\"", 1505), Tuple.Create("\"", 1529)
			
			#line 19 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope-team.cshtml"
, Tuple.Create(Tuple.Create("", 1513), Tuple.Create<System.Object, System.Int32>(epic.OidToken
			
			#line default
			#line hidden
, 1513), false)
);

WriteLiteral(" name=\"epic\"");

WriteLiteral(">\r\n\t\t<input");

WriteLiteral(" type=\"hidden\"");

WriteAttribute("value", Tuple.Create(" value=\"", 1567), Tuple.Create("\"", 1613)
			
			#line 20 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope-team.cshtml"
, Tuple.Create(Tuple.Create("", 1575), Tuple.Create<System.Object, System.Int32>(scope != null ? scope.OidToken : ""
			
			#line default
			#line hidden
, 1575), false)
);

WriteLiteral(" name=\"scope\"");

WriteLiteral(">\r\n\t\t<input");

WriteLiteral(" type=\"hidden\"");

WriteAttribute("value", Tuple.Create(" value=\"", 1652), Tuple.Create("\"", 1696)
			
			#line 21 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope-team.cshtml"
, Tuple.Create(Tuple.Create("", 1660), Tuple.Create<System.Object, System.Int32>(team != null ? team.OidToken : ""
			
			#line default
			#line hidden
, 1660), false)
);

WriteLiteral(" name=\"team\"");

WriteLiteral(">\r\n\r\n");

WriteLiteral("\t\t");

			
			#line 24 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope-team.cshtml"
Write(Html.Partial("_orphaned-workitems-shared-content", new ViewDataDictionary
				{
					{"formattedHeaderMessage", formattedHeaderMessage},
					{"orphanTagLine", orphanTagLine},
					{"orphansProfilePath", "//Gadgets/ReleasePlanning/ReleaseScheduling/OrphanedWorkitemsByScopeAndTeam/Orphans"},
					{ "transferredProfilePath", "//Gadgets/ReleasePlanning/ReleaseScheduling/OrphanedWorkitemsByScopeAndTeam/Transferred" },
					{"scopeName", scope.Name},
					{"teamName", teamName},
					{"itemsTransferred", wereItemsTransferred},
					{ "showCheckBoxes", true}
				})
			);

			
			#line default
			#line hidden
WriteLiteral("\r\n\r\n\t</form>\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t\tV1.Uses(\"JALVERIA.Topics\");\r\n\r\n\t\tfunction uniteHandle" +
"r (e) {\r\n\t\t\tvar $uniteByScope = $(\'#cb-unite-by-scope\');\r\n\t\t\tvar $uniteByTeam =" +
" $(\'#cb-unite-by-team\');\r\n\r\n\t\t\tvar form = $(e.target).closest(\'form\');\r\n\r\n\t\t" +
"\tvar link = undefined;\r\n\t\t\tvar epic = \"");
			
			#line 39 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope-team.cshtml"
Write(epic.OidToken);

			
			#line default
			#line hidden
WriteLiteral("\";\r\n\t\t\tvar destinationScope = \'");
			
			#line 40 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope-team.cshtml"
Write(scope != null ? scope.OidToken : "");

			
			#line default
			#line hidden
WriteLiteral("\';\r\n\t\t\tvar destinationTeam = \'");
			
			#line 41 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope-team.cshtml"
Write(team != null ? team.OidToken : "");

			
			#line default
			#line hidden
WriteLiteral("\';\r\n\t\t\tvar uniteByTeam = $uniteByTeam.is(\":checked\");\r\n\t\t\tvar uniteByScope =" +
" $uniteByScope.is(\":checked\");\r\n\r\n\t\t\tif (uniteByTeam && uniteByScope) {\r\n\t\t\t\tl" +
"ink = \'");
			
			#line 45 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope-team.cshtml"
Write(uniteWorkitemsToScopeAndTeamLink);

			
			#line default
			#line hidden
WriteLiteral("\';\r\n\t\t\t} else if (uniteByTeam) {\r\n\t\t\t\tlink = \'");
			
			#line 47 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope-team.cshtml"
Write(uniteWorkitemsToTeamLink);

			
			#line default
			#line hidden
WriteLiteral("\';\r\n\t\t\t} else if (uniteByScope) {\r\n\t\t\t\tlink = \'");
			
			#line 49 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope-team.cshtml"
Write(uniteWorkitemsToScopeLink);

			
			#line default
			#line hidden
WriteLiteral("\';\r\n\t\t\t}\r\n\r\n\t\t\t$.post(link, form.serialize(), function () {\r\n\t\t\t\tfor" +
"m.closest(\'.ui-dialog-content\').dialog(\'close\');\r\n\t\t\t\tV1.Topics.Publish(\'Orphaned" +
"Workitems/United\', { epic: epic, scope: destinationScope, team: destinationTeam " +
"});\r\n\t\t\t});\r\n\t\t}\r\n\t\tV1Next.entryPoints.ReleaseScheduling.WireUniteClickEvents" +
"(uniteHandler);\r\n\t});\r\n\r\n</script>\r\n\r\n");

			
			#line 59 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope-team.cshtml"
Write(RenderScriptSite());

			
			#line default
			#line hidden
WriteLiteral("\r\n");

		}
	}
}
#pragma warning restore 1591
