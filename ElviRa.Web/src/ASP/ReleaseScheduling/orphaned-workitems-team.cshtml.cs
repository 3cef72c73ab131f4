namespace ASP
{
    #line 1 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\orphaned-workitems-team.cshtml"
    using System;
    
    #line default
    #line hidden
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
    
    #line 1 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\orphaned-workitems-team.cshtml"
    using ElviRa.Web.Models.ReleasePlanning;
    
    #line default
    #line hidden
    using ElviRa.Web.Views;
    
    #line 2 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\orphaned-workitems-team.cshtml"
    using ElviRa.Web.Models;
    
    #line default
    #line hidden
    
    #line 3 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\orphaned-workitems-team.cshtml"
    
    #line default
    #line hidden
    using ElviRa.Utility;
    
    #line 3 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\orphaned-workitems-team.cshtml"
    using ElviRa.Web.Controllers;
    
    #line default
    #line hidden
    
    #line 4 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\orphaned-workitems-team.cshtml"
    using ElviRa.Web.Helpers;
    
    #line default
    #line hidden
    
    #line 5 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\orphaned-workitems-team.cshtml"
    using ElviRa.Localization;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/orphaned-workitems-team.cshtml")]
    public partial class _Views_ReleaseScheduling_orphaned_workitems_team_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_ReleaseScheduling_orphaned_workitems_team_cshtml()
        {
        }
        public override void Execute()
        {

#line 1 "c:\Users\dev.user\Projects\v1-prod\ElviRa.Web\Views\ReleaseScheduling\orphaned-workitems-team.cshtml"
   
	ReleaseSchedulingMovingWorkitemsWithTeams epic = (ReleaseSchedulingMovingWorkitemsWithTeams)ViewData["epic"];
	ReleaseSchedulingTeam team = (ReleaseSchedulingTeam)ViewData["team"];
	bool wereItemsTransferred = (bool)ViewData["wereItemsTransferred"];
	string uniteWorkitemsLink = (string)ViewData["uniteWorkitemsLink"];

	MvcHtmlString epicDetailLink = this.AssetLink(epic.OidToken, epic.Name, null, epic.IsClosed, epic.IsDeleted);
	MvcHtmlString teamDetailLink = (team != null) ? this.AssetLink(team.OidToken, team.Name, null, team.IsClosed, team.IsDeleted) : new MvcHtmlString(l("Unassigned"));
	
	string headerMessageFormat = l("ReleaseScheduling'Orphan'Header'Team'Message");
	string headerMessage = string.Format(headerMessageFormat, epicDetailLink, teamDetailLink);
	string tagLine = l("ReleaseScheduling'OrphanHeader'TagLine");


#line default
#line hidden

WriteLiteral("\r\n\r\n<div>\r\n\t<form");

WriteLiteral(" action=\"\"");

WriteLiteral(" method=\"post\"");

WriteLiteral(" class=\"orphaned-workitems\"");

WriteLiteral(">\r\n\t\t<input");

WriteLiteral(" type=\"hidden\"");

WriteAttribute("value", Tuple.Create(" value=\"", 1075), Tuple.Create("\"", 1099), Tuple.Create(Tuple.Create("", 1083), Tuple.Create<System.Object, System.Int32>(epic.OidToken
, 1083), false)
);

WriteLiteral(" name=\"epic\"");

WriteLiteral(">\r\n\t\t<input");

WriteLiteral(" type=\"hidden\"");

WriteAttribute("value", Tuple.Create(" value=\"", 1137), Tuple.Create("\"", 1181), Tuple.Create(Tuple.Create("", 1145), Tuple.Create<System.Object, System.Int32>(team != null ? team.OidToken : ""
, 1145), false)
);

WriteLiteral(" name=\"team\"");

WriteLiteral(">\r\n\r\n");

WriteLiteral("\t\t");

Write(Html.Partial("_orphaned-workitems-shared-content", new ViewDataDictionary {
	{ "formattedHeaderMessage", headerMessage },
	{ "orphanTagLine", tagLine },
	{ "orphansProfilePath", "//Gadgets/ReleasePlanning/ReleaseScheduling/OrphanedWorkitemsByTeam/Orphans" },
	{ "transferredProfilePath", "//Gadgets/ReleasePlanning/ReleaseScheduling/OrphanedWorkitemsByTeam/Transferred" },
	{ "itemsTransferred", wereItemsTransferred },
	{ "showCheckBoxes", false }
}));

WriteLiteral("\r\n\r\n\t</form>\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t\tV1.Uses(\'V1.Topics\');\r\n\t\tfunction uniteHandler(e) {\r\n\t\t\tvar form = $(e.target).closest(\'form\');\r\n\t\t\tvar uniteLink = \"");

Write(uniteWorkitemsLink);

WriteLiteral("\";\r\n\t\t\tvar epic = \"");

Write(epic.OidToken);

WriteLiteral("\";\r\n\t\t\tvar destinationTeam = \'");

Write(team != null ? team.OidToken : "");

WriteLiteral("\';\r\n\r\n\t\t\t$.post(uniteLink, form.serialize(), function (success) {\r\n\t\t\t\tform.closest(\'.ui-dialog-content\').dialog(\'close\');\r\n\t\t\t\tV1.Topics.Publish(\'OrphanedWorkitems/United\', { epic: epic, team: destinationTeam });\r\n\t\t\t});\r\n\t\t}\r\n\t\tV1Next.entryPoints.ReleaseScheduling.WireUniteClickEvents(uniteHandler);\r\n\t});\r\n\r\n</script>\r\n\r\n");

Write(RenderScriptSite());

WriteLiteral("\r\n");

        }
    }
}
#pragma warning restore 1591
